/*
 * Describes one layout on an Excel worksheet: a central table placeholder plus the placeholders
 * around it, with row and column offsets above and left of StartRow/StartCol where the layout's
 * metadata, primary tags and domain tags are kept. Every region query (global, top, bottom, left,
 * right) is worked out again on each call from the placeholders' positions compared with
 * TablePlaceholder, so TablePlaceholder must hold its final bounds before those queries mean
 * anything. ReadLayoutInformation and WriteLayoutInformation move the layout's own fields to and
 * from one ":~:"-delimited cell. The other methods check additions and deletions, format
 * placeholder ranges, and keep the domain tag cells in step when a #DOM# placeholder is added or
 * removed.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using System.Text.RegularExpressions;
using Microsoft.Office.Interop.Excel;
using braroMex.braroMexCore.Classes;

namespace braroMex.braroMexCore.Classes
{
    public partial class LayoutDetails : Placeholder
    {

        #region Attributes
        // Changes for Arelle Plugin - V2 -start
        private string layoutId;
        /// <summary>
        /// First field of the layout information cell. ReadLayoutInformation sets it and
        /// WriteLayoutInformation writes it first.
        /// </summary>
        public string LayoutID
        {
            get { return layoutId; }
            set { layoutId = value; }
        }
        // Changes for Arelle Plugin - V2 - end
        private string layoutName;
        /// <summary>
        /// Second field of the layout information cell. It is trimmed on read but not on write.
        /// </summary>
        public string LayoutName
        {
            get { return layoutName; }
            set { layoutName = value; }
        }
        private string mandatoryOpt;
        /// <summary>
        /// Third field of the layout information cell, copied as raw text.
        /// </summary>
        public string MandatoryOption
        {
            get { return mandatoryOpt; }
            set { mandatoryOpt = value; }
        }
        private string layoutAbsPrHref;
        /// <summary>
        /// Fifth field of the layout information cell. It is set on read only when the cell has at
        /// least six fields; otherwise it keeps its earlier value.
        /// </summary>
        public string LayoutAbsPrHref
        {
            get { return layoutAbsPrHref; }
            set { layoutAbsPrHref = value; }
        }
        private string layoutHycHref;
        /// <summary>
        /// Sixth field of the layout information cell, loaded under the same six-field condition as
        /// LayoutAbsPrHref.
        /// </summary>
        public string LayoutHycHref
        {
            get { return layoutHycHref; }
            set { layoutHycHref = value; }
        }
        private bool isActive;
        /// <summary>
        /// Fourth field of the layout information cell. It is written as bool.ToString
        /// ("True"/"False"), which Boolean.Parse accepts when read back.
        /// </summary>
        public bool IsActive
        {
            get { return isActive; }
            set { isActive = value; }
        }
        private List<Placeholder> placeHolders;
        /// <summary>
        /// Every placeholder of the layout except the table. Region lists are filtered from this
        /// list on demand, so its order carries into their results.
        /// </summary>
        public List<Placeholder> Placeholders
        {
            get
            {
                return placeHolders;
            }
            set
            {
                placeHolders = value;
            }
        }
        private Placeholder tablePlaceholder;
        /// <summary>
        /// The table the other placeholders are positioned against. Horizontal ones must share its
        /// StartCol, and vertical ones must share its StartRow.
        /// </summary>
        public Placeholder TablePlaceholder
        {
            get { return tablePlaceholder; }
            set { tablePlaceholder = value; }
        }
        #endregion

        #region Methods

        //Start Offset based on Rows and Columns
        public int GetActualStartRow()
        {
            // Four rows above the table start: the row of the layout information cell. For
            // StartRow 10 this is 6, and the next three offsets give 7, 8 and 9.
            return StartRow - 4;
        }

        /// <summary>
        /// Row holding the primary tags for top/bottom placeholders. It is cleared by
        /// ClearPrimaryTagPlaceholder and read by GetHycDimensionForExtDynDomainPlaceholder.
        /// </summary>
        public int GetTopPrimaryRow()
        {
            return StartRow - 3;
        }

        /// <summary>
        /// Row whose cells hold the joined domain tag lists for horizontal placeholders; see
        /// UpdateDomainTagPlaceholder.
        /// </summary>
        public int GetTopDomainRow()
        {
            return StartRow - 2;
        }
        public int GetReferenceRow()
        {
            return StartRow - 1;
        }

        //End Offset based on Rows
        public int GetActualEndRow()
        {
            // One row past the table end. For EndRow 20 this is 21.
            return EndRow + 1;
        }

        //Start Offset based on Columns
        public string GetActualStartCol()
        {
            // Column three positions before StartCol, found by arithmetic on the
            // ExtensionMethods.Asc value and turned back into a column with Chr.
            return ExtensionMethods.Chr(ExtensionMethods.Asc(StartCol) - 3);
        }

        /// <summary>
        /// Column holding primary tags for vertical placeholders. It has the same offset as
        /// GetActualStartCol.
        /// </summary>
        public string GetLeftPrimaryCol()
        {
            return ExtensionMethods.Chr(ExtensionMethods.Asc(StartCol) - 3);
        }

        public string GetLeftDomainCol()
        {
            // Column whose cells hold the joined domain tag lists for vertical placeholders, one
            // cell per row.
            return ExtensionMethods.Chr(ExtensionMethods.Asc(StartCol) - 2);
        }

        public string GetReferenceCol()
        {
            // Column just before StartCol. The layout information cell sits in this column at
            // GetActualStartRow.
            return ExtensionMethods.Chr(ExtensionMethods.Asc(StartCol) - 1);
        }
        //End Offset based on Columns
        public string GetActualEndCol()
        {
            // Column one position after EndCol, by the same Asc/Chr arithmetic.
            return ExtensionMethods.Chr(ExtensionMethods.Asc(EndCol) + 1);
        }

        public int GetTupleRelationRow()
        {
            // For tuple layouts this shares the offset of the top primary row.
            return StartRow - 3;
        }
        public int GetTupleHrefRow()
        {
            // For tuple layouts this shares the offset of the layout information row.
            return StartRow - 4;
        }
        /// <summary>
        /// Constructor
        /// </summary>
        public LayoutDetails()
        {
            // The list starts empty so the region filters can run on a new layout without a null
            // check.
            Placeholders = new List<Placeholder>();
            TablePlaceholder = new Placeholder();
            // Giving the table its id here lets FormatRange's "#TABLE#" checks skip locking,
            // colouring, alignment and labelling for it.
            TablePlaceholder.PlaceholderId = "#TABLE#";
        }

        /// <summary>
        /// Get all global placeholders
        /// </summary>
        /// <returns></returns>
        public List<Placeholder> GlobalPlaceholders()
        {
            // Any of the five global ids that occupies a single cell. Global placeholders are left
            // out of every other region.
            return Placeholders.FindAll(p => IsPlaceholderGlobal(p));
        }

        /// <summary>
        /// Get all top placeholders
        /// </summary>
        /// <returns></returns>
        public List<Placeholder> TopPlaceholders()
        {
            // Horizontal and fully above the table. With the table at rows 10–20, a placeholder at
            // row 8 is top, one at row 22 is bottom, and one at row 15 is in neither list.
            return Placeholders.FindAll(p => IsPlaceholderHorizontal(p) && p.StartRow < TablePlaceholder.StartRow);
        }

        /// <summary>
        /// Get all bottom placeholders
        /// </summary>
        /// <returns></returns>
        public List<Placeholder> BottomPlaceholders()
        {
            // Compares against the table's EndRow, so a placeholder overlapping the table's rows
            // is excluded.
            return Placeholders.FindAll(p => IsPlaceholderHorizontal(p) && p.StartRow > TablePlaceholder.EndRow);
        }

        /// <summary>
        /// Get all left placeholders
        /// </summary>
        /// <returns></returns>
        public List<Placeholder> LeftPlaceholders()
        {
            // Uses strict comparison of Asc values, so a single-column table never counts as its
            // own left or right neighbour.
            return Placeholders.FindAll(p => IsPlaceholderVertical(p) && ExtensionMethods.Asc(p.StartCol) < ExtensionMethods.Asc(TablePlaceholder.StartCol));
        }

        /// <summary>
        /// Get all right placeholders
        /// </summary>
        /// <returns></returns>
        public List<Placeholder> RightPlaceholders()
        {
            // Vertical and starting past the table's last column.
            return Placeholders.FindAll(p => IsPlaceholderVertical(p) && ExtensionMethods.Asc(p.StartCol) > ExtensionMethods.Asc(TablePlaceholder.EndCol));
        }

        /// <summary>
		/// To get Layout Information from the layout information cell
        /// on the basis of the layout delimiter
		/// </summary>
		/// <param name="ws"></param>
        public void ReadLayoutInformation(ref Worksheet ws)
        {
            // Reads the information cell at GetReferenceCol()/GetActualStartRow(). An empty cell
            // leaves every field unchanged.
            Object value = ws.Range[ExtensionMethods.Chr(ExtensionMethods.Asc(StartCol) - 1) + (StartRow - 4), Type.Missing].Value2;

            //check for cell value as null
            if (value != null)
            {
                // Fields are split on the literal ":~:". At least four fields must be present, or
                // the indexing below throws.
                string[] sLayoutInfo = Regex.Split(value.ToString(), ":~:");

                //// Changes for Arelle Plugin - V2 -start
                LayoutID = sLayoutInfo[0];
                LayoutName = sLayoutInfo[1].Trim();
                MandatoryOption = sLayoutInfo[2];
                // Throws FormatException unless the fourth field parses as a boolean, for example
                // "True" or "False".
                IsActive = Boolean.Parse(sLayoutInfo[3]);
                // Cells with only four or five fields keep the two hrefs from before.
                if (sLayoutInfo.Length >= 6)
                {
                    LayoutAbsPrHref = sLayoutInfo[4];
                    LayoutHycHref = sLayoutInfo[5];
                }
                // The full split array is passed on, including the fields already used above.
                ReadExtraLayoutInformation(sLayoutInfo);
            }
        }

        /// <summary>
        /// To set the Layout Information in the layout information cell
        /// delimiter added for each layout attribute
        /// </summary>
        /// <param name="ws"></param>
        public void WriteLayoutInformation(ref Worksheet ws)
        {
            // Changes for Arelle Plugin - V2 -start
            string extraLayoutInfo = LayoutID + ":~:" + LayoutName +
            ":~:" + MandatoryOption + ":~:" + IsActive + ":~:" + LayoutAbsPrHref + ":~:" + LayoutHycHref + ExtraLayoutInformation();
            // Writes to the same cell that ReadLayoutInformation reads. The field order matches
            // the indexes used there. Null hrefs concatenate as empty strings, for example
            // "L1:~:Sales:~:M:~:True:~::~:" followed by ExtraLayoutInformation() with no extra
            // delimiter added.
            ws.Range[ExtensionMethods.Chr(ExtensionMethods.Asc(StartCol) - 1) + (StartRow - 4), Type.Missing].Value2 = extraLayoutInfo;
        }

        /// <summary>
        /// To validate if duplicate(multiple occuring) placeholder is being added for current region
        /// </summary>
        /// <param name="newPlaceholderId"></param>
        /// <param name="region"></param>
        /// <returns>returns error message, empty if valid</returns>
        public string IsPlaceholderValid(string newPlaceholderId, string region)
        {
            // These four ids are always refused in the global region, before the multi-occurrence
            // check is made.
            if (region == PlaceholderType.Global &&
                (newPlaceholderId == "#DYNDOM#" || newPlaceholderId == "#EXTDOM#" ||
                newPlaceholderId == "#PRIM#" || newPlaceholderId == "#TABLE#"))
                return "Placeholder of type '" + Placeholder.GetLabelForForm(newPlaceholderId) + "' cannot be added in region '" + region + "'";

            // A type allowed to repeat is accepted at once, with no region search.
            bool multiple = Placeholder.CanPlaceholderMultiOccurInLayoutRegion(newPlaceholderId);
            if (multiple)
                return "";

            // Opposite regions are pooled: left with right, and top with bottom. A once-only id
            // already on the left therefore blocks adding it on the right. Any other region string
            // leaves the list empty, so the id is accepted.
            List<Placeholder> lstRegionPlaceholders = new List<Placeholder>();
            if (region == PlaceholderType.Global)
                lstRegionPlaceholders = GlobalPlaceholders();
            else if (region == PlaceholderType.Left || region == PlaceholderType.Right)
            {
                lstRegionPlaceholders = LeftPlaceholders();
                List<Placeholder> lstVertPlaceholders = RightPlaceholders();
                lstRegionPlaceholders.AddRange(lstVertPlaceholders);
            }
            else if (region == PlaceholderType.Top || region == PlaceholderType.Bottom)
            {
                lstRegionPlaceholders = TopPlaceholders();
                List<Placeholder> lstVertPlaceholders = BottomPlaceholders();
                lstRegionPlaceholders.AddRange(lstVertPlaceholders);
            }

            if (lstRegionPlaceholders.Find(p => p.PlaceholderId == newPlaceholderId) != null)
                return "Placeholder of type '" + Placeholder.GetLabelForForm(newPlaceholderId) + "' can occur only once in the region '" + region + "'";

            // An empty string means valid. Callers test for "" rather than null.
            return "";

        }

        /// <summary>
        /// Get placeholder region using its positions
        /// </summary>
        /// <param name="plc">plc</param>
        /// <returns>Placeholder Type</returns>
        public string GetPlaceholderRegion(Placeholder plc)
        {
            // Checks run in the same order and on the same conditions as the region list methods.
            // The first match wins, so a global placeholder is never reported as top or left. The
            // table itself, and anything overlapping the table's rows or columns, gives "".
            if (IsPlaceholderGlobal(plc))
                return PlaceholderType.Global;
            else if (IsPlaceholderHorizontal(plc) && plc.StartRow < TablePlaceholder.StartRow)
                return PlaceholderType.Top;
            else if (IsPlaceholderHorizontal(plc) && plc.StartRow > TablePlaceholder.EndRow)
                return PlaceholderType.Bottom;
            else if (IsPlaceholderVertical(plc) && ExtensionMethods.Asc(plc.StartCol) < ExtensionMethods.Asc(TablePlaceholder.StartCol))
                return PlaceholderType.Left;
            else if (IsPlaceholderVertical(plc) && ExtensionMethods.Asc(plc.StartCol) > ExtensionMethods.Asc(TablePlaceholder.EndCol))
                return PlaceholderType.Right;
            else return "";
        }
        /// <summary>
        /// To check if placeholder is global
        /// </summary>
        /// <param name="p"></param>
        /// <returns>bool</returns>
        public bool IsPlaceholderGlobal(Placeholder p)
        {
            // Null counts as not global, so the callers' !IsPlaceholderGlobal test passes and they
            // go on to their own position checks.
            if (p == null)
                return false;
            else if ((p.PlaceholderId == "#GLUN#" ||
                p.PlaceholderId == "#GLSCL#" ||
                p.PlaceholderId == "#GLSTDT#" ||
                p.PlaceholderId == "#GLENDT#" ||
                p.PlaceholderId == "#GLDOM#") &&
                (p.StartCol == p.EndCol) && (p.StartRow == p.EndRow))
                return true;
            else
                return false;
        }

        /// <summary>
        /// To check if placeholder is vertical
        /// </summary>
        /// <param name="p"></param>
        /// <returns>bool</returns>
        public bool IsPlaceholderVertical(Placeholder p)
        {
            // Vertical means one column wide and starting on the table's first row. The
            // placeholder may span several rows.
            if (!IsPlaceholderGlobal(p) && (p.StartCol == p.EndCol) && (p.StartRow == TablePlaceholder.StartRow))
                return true;
            else
                return false;
        }

        /// <summary>
        /// To check if placeholder is horizontal
        /// </summary>
        /// <param name="p"></param>
        /// <returns>bool</returns>
        public bool IsPlaceholderHorizontal(Placeholder p)
        {
            // Horizontal means one row high and starting in the table's first column.
            if (!IsPlaceholderGlobal(p) && (p.StartRow == p.EndRow) && (p.StartCol == TablePlaceholder.StartCol))
                return true;
            else
                return false;
        }

        /// <summary>
        /// To format range for excel rows and columns based on the placeholder
        /// Checked for all not only table
        /// </summary>
        /// <param name="plc">plc</param>
        /// <param name="range">range</param>
        public void FormatRange(Placeholder plc, ref Range range)
        {
            #region Set Basic Cell properties to all Placeholders and It's tags
            // Locking and fill colour come from the placeholder type, and the table keeps its own.
            if (plc.PlaceholderId != "#TABLE#")
            {
                range.Locked = plc.GetLocked();
                range.Interior.ColorIndex = Placeholder.GetColorForExcel(plc.PlaceholderId);
            }

            //For Domain- Making the font color black
            if (plc.PlaceholderId == "#GLDOM#" || plc.PlaceholderId == "#DOM#")
            {
                // Both branches set black font, so every placeholder type, the table included,
                // ends up black.
                range.Font.ColorIndex = ExcelColor2003.Black;
            }
            else
            {
                range.Font.ColorIndex = ExcelColor2003.Black;
            }
            //set border
            if (plc.PlaceholderId == "#STDT#" || plc.PlaceholderId == "#ENDT#" || plc.PlaceholderId == "#GLSTDT#" ||
                plc.PlaceholderId == "#GLENDT#")
            {
                // Both branches give a dotted border, so every placeholder, the table included,
                // gets one.
                range.Borders.LineStyle = XlLineStyle.xlDot;
            }
            else
            {
                range.Borders.LineStyle = XlLineStyle.xlDot;
            }
            // Text wrapping for scales and units
            range.WrapText = true;
            // Wrapping and shrinking apply to the table too, since this step sits outside the
            // table check.
            range.ShrinkToFit = true;
            if (plc.PlaceholderId != "#TABLE#")
            {
                range.VerticalAlignment = XlVAlign.xlVAlignTop; //align text to top for all
                // Left alignment is forced only in Project mode. Other modes keep the sheet's
                // current horizontal alignment.
                if (CommonData._PROJECTCONFIG.ProjectMode == ProjectModeKeys.Project)
                    range.HorizontalAlignment = XlHAlign.xlHAlignLeft;
            }
            #endregion

            if (plc.PlaceholderId == "#TABLE#")
            {
                //No change to table - contains values and formulae
            }
            else
            {
                #region Region specific placeholders rendering
                //GLOBAL AND HORIZONTAL - LABEL ON LEFT
                if (IsPlaceholderGlobal(plc) || IsPlaceholderHorizontal(plc))
                {
                    // The label cell for global and horizontal placeholders is directly left of
                    // StartCol on the same row.
                    Object value = ((Worksheet)range.Worksheet).Range[ExtensionMethods.Chr(ExtensionMethods.Asc(plc.StartCol) - 1) + plc.StartRow, Type.Missing].Value2;
                    // A label is written only into an empty cell, so existing labels and user text
                    // are never overwritten.
                    if (value == null)
                    {
                        ((Worksheet)range.Worksheet).Range[ExtensionMethods.Chr(ExtensionMethods.Asc(plc.StartCol) - 1) + plc.StartRow, Type.Missing].Value2 = Placeholder.GetLabelForExcel(plc.PlaceholderId);
                        ((Worksheet)range.Worksheet).Range[ExtensionMethods.Chr(ExtensionMethods.Asc(plc.StartCol) - 1) + plc.StartRow, Type.Missing].HorizontalAlignment
                                        = LngLbl.GetHorizontalAlignmentForLanguage(XlHAlign.xlHAlignRight);

                    }
                }
                #endregion

                //VERTICAL - LABEL ON TOP
                else if (IsPlaceholderVertical(plc))
                {
                    // The label cell for vertical placeholders is the cell directly above StartRow
                    // in the same column.
                    Object value = ((Worksheet)range.Worksheet).Range[plc.StartCol + (plc.StartRow - 1), Type.Missing].Value2;
                    if (value == null)
                    {
                        ((Worksheet)range.Worksheet).Range[plc.StartCol + (plc.StartRow - 1), Type.Missing].Value2 = Placeholder.GetLabelForExcel(plc.PlaceholderId);
                        //No horizontal alignment for vertical
                    }
                }
            }
            #region Formatting for date placeholders
            // Date placeholders get a per-cell comment showing the date format, and any old
            // validation is removed.
            if (plc.PlaceholderId == "#STDT#" || plc.PlaceholderId == "#ENDT#" || plc.PlaceholderId == "#GLENDT#" || plc.PlaceholderId == "#GLSTDT#")
            {
                try
                {
                    // Failures are swallowed so formatting goes on.
                    range.ClearComments();
                }
                catch { }
                // For a multi-cell placeholder, each cell in the StartRow..EndRow by
                // StartCol..EndCol rectangle gets its own comment. A single cell reuses the range
                // passed in.
                if (plc.StartRow != plc.EndRow || plc.StartCol != plc.EndCol)
                {
                    for (int rw = plc.StartRow; rw <= plc.EndRow; rw++)
                    {
                        for (int cl = ExtensionMethods.Asc(plc.StartCol); cl <= ExtensionMethods.Asc(plc.EndCol); cl++)
                        {
                            Range r = ((Worksheet)range.Worksheet).Range[ExtensionMethods.Chr(cl) + rw, Type.Missing];
                            CommentData.AddDateFormatComment(ref r);
                        }
                    }
                }
                else
                {
                    CommentData.AddDateFormatComment(ref range);
                }

                // Every id that reaches this line is one of the four date ids, so date
                // placeholders get the "General" number format.
                if (plc.PlaceholderId == "#STDT#" || plc.PlaceholderId == "#ENDT#" || plc.PlaceholderId == "#TABLE#" || plc.PlaceholderId == "#GLENDT#" || plc.PlaceholderId == "#GLSTDT#")
                    range.NumberFormat = "General";
                else
                    range.NumberFormat = "@";
                try
                {
                    // Any failure is swallowed, so a range with no validation still formats.
                    range.Validation.Delete();
                }
                catch { }
            }
            #endregion

            #region formatting for unit and scaling
            // Any existing rule is removed first, because Excel's Validation.Add fails on a cell
            // that already has validation. A stop-style list is then bound to the workbook name
            // UnitList.
            if (plc.PlaceholderId == "#UN#" || plc.PlaceholderId == "#GLUN#")
            {
                try
                {
                    range.Validation.Delete();
                }
                catch { }
                range.Validation.Add(XlDVType.xlValidateList, XlDVAlertStyle.xlValidAlertStop,
                        XlFormatConditionOperator.xlBetween, "=UnitList");
            }
            #endregion

            #region formatting for scales
            // Same sequence as for units, but bound to the ScaleList name.
            if (plc.PlaceholderId == "#SCL#" || plc.PlaceholderId == "#GLSCL#")
            {
                try
                {
                    range.Validation.Delete();
                }
                catch { }
                range.Validation.Add(XlDVType.xlValidateList, XlDVAlertStyle.xlValidAlertStop,
                        XlFormatConditionOperator.xlBetween, "=ScaleList");
            }
            #endregion

            #region formatting for formula cells
            // Runs last, so any cell whose formula text starts with "=" ends up locked even when
            // GetLocked() set the range unlocked above. This covers the table as well. Constant
            // cells return their text through Formula and stay as they are.
            for (int rw = plc.StartRow; rw <= plc.EndRow; rw++)
            {
                for (int cl = ExtensionMethods.Asc(plc.StartCol); cl <= ExtensionMethods.Asc(plc.EndCol); cl++)
                {
                    Object value = ((Worksheet)range.Worksheet).Range[ExtensionMethods.Chr(cl) + rw, Type.Missing].Formula;
                    if (value != null)
                    {
                        if (value.ToString() != "" && value.ToString().StartsWith("="))
                        {
                            ((Worksheet)range.Worksheet).Range[ExtensionMethods.Chr(cl) + rw, Type.Missing].Locked = true;
                        }
                    }

                }
            }
            #endregion
        }

        /// <summary>
        /// To validate placeholder before deleting
        /// </summary>
        /// <returns>string</returns>
        public string ValidatePlaceholderToDelete(string plcid, string region)
        {
            // Returns "" when deletion is allowed, otherwise the reason.
            string sMessage = "";
            // Deleting a #PRIM# placeholder is refused unless at least two exist, so one always
            // remains.
            if (plcid == "#PRIM#")
            {
                List<Placeholder> lstPrimPlc = Placeholders.FindAll(p => p.PlaceholderId == "#PRIM#");
                if (lstPrimPlc == null)
                {
                    sMessage = "This layout has no primary element";
                    return sMessage;
                }
                else if (lstPrimPlc.Count <= 1)
                {
                    sMessage = "A layout must have atleast one primary element";
                    return sMessage;
                }
            }
            if (region == PlaceholderType.Left || region == PlaceholderType.Right)
            {
                // Only the count of vertical placeholders is checked, not whether plcid is among
                // them. Removing the last one is refused while the table spans more than one row.
                // For a table at rows 10–12, tablerows is 3, so the delete is blocked.
                if ((LeftPlaceholders().Count + RightPlaceholders().Count) == 1)
                {
                    int tablerows = ((TablePlaceholder.EndRow - TablePlaceholder.StartRow) + 1);
                    if (tablerows > 1)
                    {
                        sMessage = "Table placeholder has more than 1 rows in layout. Cannot delete this placeholder";
                        return sMessage;
                    }
                }
            }
            else if (region == PlaceholderType.Top || region == PlaceholderType.Bottom)
            {
                // The horizontal case mirrors the vertical one, with columns. For a table from
                // StartCol to EndCol whose Asc values differ by 2, tablecols is 3, so the delete
                // is blocked.
                if ((TopPlaceholders().Count + BottomPlaceholders().Count) == 1)
                {
                    int tablecols = ExtensionMethods.Asc(TablePlaceholder.EndCol) - ExtensionMethods.Asc(TablePlaceholder.StartCol) + 1;
                    if (tablecols > 1)
                    {
                        sMessage = "Table placeholder has more than 1 columns in layout. Cannot delete this placeholder";
                        return sMessage;
                    }

                }
            }

            return sMessage;
        }

        /// <summary>
        /// Get Placeholder that has precedence in the layout
        /// </summary>
        /// <param name="plcIdentifier">Placeholder Identifier. e.g. #DYNDOM#</param>
        /// <returns>Precedence Placeholder</returns>
        public Placeholder GetPrecedencePlaceholder(string plcIdentifier)
        {
            // When an id occurs more than once, the first one flagged Precedence is returned. This
            // is null if none is flagged. A single match is returned whatever its flag, and no
            // match gives null.
            List<Placeholder> lstPlcHolders = Placeholders.FindAll(p => p.PlaceholderId == plcIdentifier);
            if (lstPlcHolders.Count > 1)
            {
                Placeholder plc = lstPlcHolders.Find(p => p.Precedence == true);
                return plc;
            }
            else if (lstPlcHolders.Count == 1)
                return lstPlcHolders[0];
            else
                return null;
        }

        /// <summary>
        /// Get list of placeholders in a region
        /// </summary>
        /// <param name="placeholderId">Placeholder Label</param>
        /// <param name="placeholderType">Placeholder Type</param>
        /// <returns>List of Placeholders</returns>
        public List<Placeholder> GetPlaceholderInRegion(string placeholderId, string placeholderType)
        {
            // A null or empty id returns null rather than an empty list.
            if (placeholderId == null || placeholderId == "")
                return null;
            List<Placeholder> ListPlaceholder = null; ;
            // Global, and any unrecognised type string, fall through to a search of all
            // placeholders regardless of region.
            if (placeholderType == PlaceholderType.Left)
                ListPlaceholder = LeftPlaceholders().FindAll(p => p.PlaceholderId == placeholderId);
            else if (placeholderType == PlaceholderType.Right)
                ListPlaceholder = RightPlaceholders().FindAll(p => p.PlaceholderId == placeholderId);
            else if (placeholderType == PlaceholderType.Top)
                ListPlaceholder = TopPlaceholders().FindAll(p => p.PlaceholderId == placeholderId);
            else if (placeholderType == PlaceholderType.Bottom)
                ListPlaceholder = BottomPlaceholders().FindAll(p => p.PlaceholderId == placeholderId);
            else
                ListPlaceholder = Placeholders.FindAll(p => p.PlaceholderId == placeholderId);
            return ListPlaceholder;
        }

        /// <summary>
        /// Zero-based index of plc among the #DOM# placeholders of its orientation, used as the
        /// insert or remove slot in the domain tag cells. Placeholders that are neither vertical
        /// nor horizontal give 0.
        /// </summary>
        public int GetCurrentDomainPosition(Placeholder plc)
        {
            int count = 0;
            if (IsPlaceholderVertical(plc))
            {
                // Walks the left list in Placeholders order, then the right list. Non-#DOM#
                // entries are skipped, and each list stops at its first #DOM# that is not before
                // plc. For #DOM# entries at Asc values 2 and 3 and plc at 4, the result is 2.
                foreach (Placeholder leftplc in LeftPlaceholders())
                {
                    Placeholder tmpplc = leftplc;
                    if (tmpplc.PlaceholderId == "#DOM#")
                    {
                        if (ExtensionMethods.Asc(tmpplc.StartCol) < ExtensionMethods.Asc(plc.StartCol))
                            count++;
                        else break;
                    }
                }
                foreach (Placeholder rightplc in RightPlaceholders())
                {
                    Placeholder tmpplc = rightplc;
                    if (tmpplc.PlaceholderId == "#DOM#")
                    {
                        if (ExtensionMethods.Asc(tmpplc.StartCol) < ExtensionMethods.Asc(plc.StartCol))
                            count++;
                        else break;
                    }
                }
            }
            else if (IsPlaceholderHorizontal(plc))
            {
                // Horizontal placeholders are ordered by StartRow instead, with the same stop rule
                // for top and then bottom.
                foreach (Placeholder topplc in TopPlaceholders())
                {
                    Placeholder tmpplc = topplc;
                    if (tmpplc.PlaceholderId == "#DOM#")
                    {
                        if (tmpplc.StartRow < plc.StartRow)
                            count++;
                        else break;
                    }
                }
                foreach (Placeholder bmplc in BottomPlaceholders())
                {
                    Placeholder tmpplc = bmplc;
                    if (tmpplc.PlaceholderId == "#DOM#")
                    {
                        if (tmpplc.StartRow < plc.StartRow)
                            count++;
                        else break;
                    }
                }
            }
            return count;
        }

        /// <summary>
        /// Update domain tag placeholders when domain placeholder is added or deleted
        /// </summary>
        /// <param name="plc">placeholder</param>
        /// <param name="currWs">current worksheet</param>
        /// <param name="isPlcAdd">true if placeholder added, false if deleted</param>
        public void UpdateDomainTagPlaceholder(Placeholder plc, ref Worksheet currWs, bool isPlcAdd)
        {
            // The position must be at most the entry count for Insert and below it for RemoveAt,
            // or List throws ArgumentOutOfRangeException. An empty cell starts an empty list, so
            // on add only position 0 works.
            int position = GetCurrentDomainPosition(plc);
            if (IsPlaceholderVertical(plc))
            {
                // For a vertical placeholder, each of its rows has one tag cell in the left domain
                // column.
                string col = GetLeftDomainCol();
                for (int row = plc.StartRow; row <= plc.EndRow; row++)
                {
                    string cellValue = ExtensionMethods.ToNullString((object)((Worksheet)currWs).Range[col + row, Type.Missing].Value2);
                    List<string> lst = new List<string>();
                    if (cellValue != null)
                        lst = Regex.Split(cellValue, DomainElement.S_DimCom).ToList();

                    if (isPlcAdd)
                    {
                        // A new domain gets the placeholder value "0" in its slot, shifting later
                        // entries. For entries [x, y] and position 1 the cell becomes x, 0, y
                        // joined by DomainElement.S_DimCom.
                        lst.Insert(position, "0");
                    }
                    else
                    {
                        lst.RemoveAt(position);
                    }

                    ((Worksheet)currWs).Range[col + row, Type.Missing].Value2 = string.Join(DomainElement.S_DimCom, lst.ToArray());
                }
            }
            else if (IsPlaceholderHorizontal(plc))
            {
                // For a horizontal placeholder, each of its columns has one tag cell in the top
                // domain row.
                int struckt = GetTopDomainRow();
                for (int col = ExtensionMethods.Asc(plc.StartCol); col <= ExtensionMethods.Asc(plc.EndCol); col++)
                {
                    string cellValue = ExtensionMethods.ToNullString((object)((Worksheet)currWs).Range[ExtensionMethods.Chr(col) + struckt, Type.Missing].Value2);
                    List<string> lst = new List<string>();
                    if (cellValue != null)
                        lst = Regex.Split(cellValue, DomainElement.S_DimCom).ToList();

                    if (isPlcAdd)
                    {
                        lst.Insert(position, "0");
                    }
                    else
                    {
                        lst.RemoveAt(position);
                    }

                    ((Worksheet)currWs).Range[ExtensionMethods.Chr(col) + struckt, Type.Missing].Value2 = string.Join(DomainElement.S_DimCom, lst.ToArray());
                }
            }
        }

        public string GetHycDimensionForDomainPlaceholder(Placeholder plc, ref Worksheet currWs)
        {
            // Non-#DOM# placeholders give "" without touching the sheet.
            if (plc.PlaceholderId != "#DOM#")
                return "";
            if (IsPlaceholderVertical(plc))
            {
                // A vertical domain reads the top domain row in its own column. A horizontal one
                // reads the left domain column on its start row.
                return ((object)((Worksheet)currWs).Range[plc.StartCol + GetTopDomainRow().ToString(), Type.Missing].Value2).ToString();
            }
            else
            {
                return ((object)((Worksheet)currWs).Range[GetLeftDomainCol() + plc.StartRow, Type.Missing].Value2).ToString();
            }
        }

        /// <summary>
        /// Blanks the primary tag cells that line up with plc. A horizontal placeholder uses the
        /// top primary row across StartCol..EndCol. A vertical one uses the left primary column
        /// from plc.StartRow down to this layout's EndRow.
        /// </summary>
        public void ClearPrimaryTagPlaceholder(Placeholder plc, ref Worksheet ws)
        {
            if (IsPlaceholderHorizontal(plc))
            {
                ((Worksheet)ws).Range[plc.StartCol + GetTopPrimaryRow(), plc.EndCol + GetTopPrimaryRow()].Value2 = "";

            }
            else if (IsPlaceholderVertical(plc))
            {
                ((Worksheet)ws).Range[GetLeftPrimaryCol() + plc.StartRow, GetLeftPrimaryCol() + EndRow].Value2 = "";
            }
        }

        /// <summary>
        /// Get list of placeholders in a region
        /// </summary>
        /// <param name="placeholderId">Placeholder Label</param>
        /// <param name="placeholderType">Placeholder Type</param>
        /// <returns>List of Placeholders</returns>
        public List<Placeholder> GetPlaceholderOfType(string placeholderId, string placeholderType)
        {
            // Selects exactly as GetPlaceholderInRegion does, including null for an empty id and
            // the all-placeholders fallback.
            if (placeholderId == null || placeholderId == "")
                return null;
            List<Placeholder> ListPlaceholder = null; ;
            if (placeholderType == PlaceholderType.Left)
                ListPlaceholder = LeftPlaceholders().FindAll(p => p.PlaceholderId == placeholderId);
            else if (placeholderType == PlaceholderType.Right)
                ListPlaceholder = RightPlaceholders().FindAll(p => p.PlaceholderId == placeholderId);
            else if (placeholderType == PlaceholderType.Top)
                ListPlaceholder = TopPlaceholders().FindAll(p => p.PlaceholderId == placeholderId);
            else if (placeholderType == PlaceholderType.Bottom)
                ListPlaceholder = BottomPlaceholders().FindAll(p => p.PlaceholderId == placeholderId);
            else
                ListPlaceholder = Placeholders.FindAll(p => p.PlaceholderId == placeholderId);
            return ListPlaceholder;
        }

        public string GetHycDimensionForExtDynDomainPlaceholder(Placeholder plc1, ref Worksheet curWs)
        {
            // Reads the top primary row in plc1's start column. It goes through ToNullString
            // rather than calling ToString on the cell value.
            return ExtensionMethods.ToNullString((object)((Worksheet)curWs).Range[plc1.StartCol + GetTopPrimaryRow(), Type.Missing].Value2);
        }
        #endregion

        public bool isTupleLayout()
        {
            // A layout counts as a tuple layout if any placeholder, in any region, has the id
            // "#TUPLE#".
            bool isTuple = false;
            if (Placeholders.Find(p => p.PlaceholderId == "#TUPLE#") != null)
            {
                isTuple = true;
            }
            return isTuple;
        }
        
    }

}
