/*
 * Reads and writes user labels for the primary and domain elements of worksheet layouts. Each
 * label is read either from a label placeholder on the worksheet (#PRMUSRLBL#, #DIMUSRLBL#) or
 * from a per-layout block in columns D and E of the MAINSHEET sheet. SetUserLabelsInBackEnd writes
 * those blocks and GetHiddenUserLabelInfo reads them back; a block is keyed by the layout ID and
 * closed by #LBLEND#, with #LEND# after it. Per-layout readers feed the sheet-wide merges
 * GetUserDefPrimLabel and GetUserDefDomLabel, and Create drives these over sheets named in
 * CommonData._LOCKEDSHEETNAMES. Create gathers unseen labels into caller-owned lists and retries
 * failing sheets.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Microsoft.Office.Interop.Excel;
using braroMex.IXVIVEL.Utility;
using braroMex.braroMexCore.UI.Forms;
using System.Text.RegularExpressions;
using TXTextControl;

namespace braroMex.braroMexCore.Classes
{
    /// <summary>
    /// Holds no fields: every method builds its own lists and helper objects and reaches the
    /// workbook through CommonData._WORKBOOK or the worksheet passed in. Calls share state only
    /// through the workbook cells and the lists that Create receives by ref.
    /// </summary>
    class UserLabels
    {
        #region CommonProperties

        /// <summary>
        /// Loads the sheet's details by worksheet name and merges each layout's labelled primary
        /// elements in layout order. An element whose ElHref was already collected from an earlier
        /// layout is dropped, so the first layout's label wins. Repeats inside a single layout's
        /// list are never compared with each other and stay.
        /// </summary>
        public List<PrimaryElement> GetUserDefPrimLabel(Worksheet ws)
        {
            List<PrimaryElement> usrPrimLbl = new List<PrimaryElement>();
            LayoutEditorBL lytEditBL = new LayoutEditorBL();
            SheetEditorBL sheetEditBL = new SheetEditorBL();

            SheetDetails sheetDetails = sheetEditBL.GetSheetDetails(ws.Name, true, true);
            for (int i = 0; i < sheetDetails.Layouts.Count; i++)
            {
                List<PrimaryElement> lytUsrLbl = GetLytUserDefPrimLabel(ws, sheetDetails.Layouts[i]);

                if (lytUsrLbl.Count != 0)
                {
                    for (int j = 0; j < lytUsrLbl.Count; j++)
                    {
                        // Removing while moving forward needs j-- so the element shifted into slot
                        // j is checked next. E.g. for [a, b, c] with a already collected: a is
                        // removed at j = 0, j becomes -1, the loop raises it to 0, and b is
                        // checked.
                        if (usrPrimLbl.Find(p => p.ElHref == lytUsrLbl[j].ElHref) != null)
                        {
                            lytUsrLbl.RemoveAt(j);
                            j--;
                        }
                    }

                    usrPrimLbl.AddRange(lytUsrLbl);
                }
            }

            return usrPrimLbl;
        }

        /// <summary>
        /// Same merge as the overload above, but it uses sheet details the caller already holds and
        /// returns an empty list when shtDet is null instead of loading them.
        /// </summary>
        public List<PrimaryElement> GetUserDefPrimLabel(Worksheet ws, SheetDetails shtDet)
        {
            List<PrimaryElement> usrPrimLbl = new List<PrimaryElement>();

            if (shtDet != null)
            {
                for (int i = 0; i < shtDet.Layouts.Count; i++)
                {
                    List<PrimaryElement> lytUsrLbl = GetLytUserDefPrimLabel(ws, shtDet.Layouts[i]);

                    if (lytUsrLbl.Count != 0)
                    {
                        for (int j = 0; j < lytUsrLbl.Count; j++)
                        {
                            if (usrPrimLbl.Find(p => p.ElHref == lytUsrLbl[j].ElHref) != null)
                            {
                                lytUsrLbl.RemoveAt(j);
                                j--;
                            }
                        }

                        usrPrimLbl.AddRange(lytUsrLbl);
                    }
                }
            }

            return usrPrimLbl;
        }

        /// <summary>
        /// Writes one layout's labels into MAINSHEET as a block: #LBLSTART#, then the layout ID,
        /// then one row per element (element reference in D, label in E), then #LBLEND# and a
        /// closing #LEND#. It returns true whenever at least one list is non-null, even if both are
        /// empty and nothing is written. E.g. an empty prmEles with a null domEles returns true
        /// without touching the sheet; only two nulls return false.
        /// </summary>
        public bool SetUserLabelsInBackEnd(Worksheet ws, LayoutDetails lyt, List<PrimaryElement> prmEles, List<DomainElement> domEles)
        {
            bool retVal = false;

            if (prmEles != null || domEles != null)
            {
                if ((prmEles != null && prmEles.Count > 0) || (domEles != null && domEles.Count > 0))
                {
                    // ws is only read, for the element references of the layout; every write goes
                    // to this MAINSHEET worksheet.
                    Worksheet mainsheettemp = CommonData._WORKBOOK.Sheets["MAINSHEET"] as Worksheet;
                    int i = 1;
                    bool lblFound = false;

                    // Range.Find starts after D1 and wraps, searching by columns for a whole,
                    // case-sensitive match. The Column == 4 test accepts the layout ID only in
                    // column D, the column where block markers and IDs are stored.
                    Range cell = mainsheettemp.Cells.Find(lyt.LayoutID, mainsheettemp.Cells[1, 4], XlFindLookIn.xlValues, XlLookAt.xlWhole, XlSearchOrder.xlByColumns, XlSearchDirection.xlNext, true);

                    if (cell != null && cell.Column == 4)
                    {
                        int row = cell.Row;
                        i = row + 1;
                        // The first #LEND# in the same search order marks the end of the label
                        // area; its row is where this layout's existing block is moved.
                        cell = mainsheettemp.Cells.Find("#LEND#", mainsheettemp.Cells[1, 4], XlFindLookIn.xlValues, XlLookAt.xlWhole, XlSearchOrder.xlByColumns, XlSearchDirection.xlNext, true);
                        int end = cell.Row;

                        // Walks down from the row after the layout ID until it meets that block's
                        // #LBLEND#.
                        for (int j = i; true; j++)
                        {
                            if (mainsheettemp.get_Range("D" + j).Value2.ToNullString() == "#LBLEND#")
                            {
                                // The block's end marker becomes #LEND#. The rows from the layout
                                // ID through it are then cut and pasted with their top at the row
                                // just above the #LEND# found before. The #LBLSTART# row above the
                                // ID is outside the cut and stays where it was.
                                mainsheettemp.get_Range("D" + j).Value2 = "#LEND#";

                                mainsheettemp.get_Range("D" + row, "E" + j).Cut(mainsheettemp.get_Range("D" + (end - 1)));
                                lblFound = true;
                                break;
                            }
                        }
                    }

                    // To add the labels for layouts
                    cell = mainsheettemp.Cells.Find("#LEND#", mainsheettemp.Cells[1, 4], XlFindLookIn.xlValues, XlLookAt.xlWhole, XlSearchOrder.xlByColumns, XlSearchDirection.xlNext, true);
                    // Label rows are written from the row of the first #LEND# now found,
                    // overwriting that marker; the closing #LBLEND# and #LEND# are written again
                    // after the last label row.
                    i = cell.Row;

                    // A new block needs its start marker and the layout ID row; when an existing
                    // block was moved, it already carries its ID row, so neither is written.
                    if (!lblFound)
                    {
                        mainsheettemp.get_Range("D" + i).Value2 = "#LBLSTART#";
                        i++;

                        mainsheettemp.get_Range("D" + i).Value2 = lyt.LayoutID;
                        i++;
                    }

                    // To Get User Defined Primary Labels
                    Placeholder primEle = lyt.Placeholders.Find(p => p.PlaceholderId == "#PRIM#");

                    if (primEle != null && prmEles != null && prmEles.Count > 0)
                    {
                        // For a horizontal #PRIM#, element references lie along the top primary
                        // row, one per table column, walked by character code from StartCol to
                        // EndCol. For a vertical one they lie down the left primary column, one
                        // per table row.
                        if (lyt.IsPlaceholderHorizontal(primEle))
                        {
                            for (int j = ExtensionMethods.Asc(lyt.TablePlaceholder.StartCol); j <= ExtensionMethods.Asc(lyt.TablePlaceholder.EndCol); j++)
                            {
                                string elHref = ws.get_Range(ExtensionMethods.Chr(j) + lyt.GetTopPrimaryRow()).Value2.ToNullString();

                                if (elHref != null)
                                {
                                    // The element is resolved at the table's start row in this
                                    // column. Its label comes from prmEles only when both ElHref
                                    // and LabelRole match; a null reference cell or an unmatched
                                    // element writes no row.
                                    PrimaryElement prmEle = GetPlaceholderValue.GetPrimaryElementForCell(ExtensionMethods.Chr(j), lyt.TablePlaceholder.StartRow, ref ws, ref lyt, primEle);

                                    if (prmEle != null)
                                    {
                                        PrimaryElement prmEleLblAdded = prmEles.Find(p => p.ElHref == prmEle.ElHref && p.LabelRole == prmEle.LabelRole);

                                        if (prmEleLblAdded != null)
                                        {
                                            mainsheettemp.get_Range("D" + i).Value2 = elHref;
                                            mainsheettemp.get_Range("E" + i).Value2 = prmEleLblAdded.UserLabel;
                                            i++;
                                        }
                                    }
                                }
                            }
                        }
                        else
                        {
                            for (int j = lyt.TablePlaceholder.StartRow; j <= lyt.TablePlaceholder.EndRow; j++)
                            {
                                string elHref = ws.get_Range(lyt.GetLeftPrimaryCol() + j).Value2.ToNullString();

                                if (elHref != null)
                                {
                                    // Same lookup as the horizontal case, resolving the element at
                                    // the table's start column for this row.
                                    PrimaryElement prmEle = GetPlaceholderValue.GetPrimaryElementForCell(lyt.TablePlaceholder.StartCol, j, ref ws, ref lyt, primEle);

                                    if (prmEle != null)
                                    {
                                        PrimaryElement prmEleLblAdded = prmEles.Find(p => p.ElHref == prmEle.ElHref && p.LabelRole == prmEle.LabelRole);

                                        if (prmEleLblAdded != null)
                                        {
                                            mainsheettemp.get_Range("D" + i).Value2 = elHref;
                                            mainsheettemp.get_Range("E" + i).Value2 = prmEleLblAdded.UserLabel;
                                            i++;
                                        }
                                    }
                                }
                            }
                        }

                    }

                    Placeholder domEle = lyt.Placeholders.Find(p => p.PlaceholderId == "#DOM#");

                    // To Get User Defined Dim Labels
                    if (domEle != null && domEles != null && domEles.Count > 0)
                    {
                        // Domain labels use the same two layouts of the table as primary labels:
                        // the top domain row across columns, or the left domain column down rows.
                        if (lyt.IsPlaceholderHorizontal(domEle))
                        {
                            for (int j = ExtensionMethods.Asc(lyt.TablePlaceholder.StartCol); j <= ExtensionMethods.Asc(lyt.TablePlaceholder.EndCol); j++)
                            {
                                string elHref = ws.get_Range(ExtensionMethods.Chr(j) + lyt.GetTopDomainRow()).Value2.ToNullString();

                                if (elHref != null)
                                {
                                    string userLbl = string.Empty;

                                    // One header cell can resolve to several domain elements.
                                    // Their labels are joined with ':' in that order, and an
                                    // element without a matching user label leaves an empty slot,
                                    // so positions stay aligned.
                                    List<DomainElement> domElesTmp = GetPlaceholderValue.GetDimensionDomainForCell(ExtensionMethods.Chr(j), lyt.TablePlaceholder.StartRow, ref ws, ref lyt);

                                    if (domElesTmp != null)
                                    {
                                        foreach (DomainElement dom in domElesTmp)
                                        {
                                            // An element matches only when DomHref, DimHref and
                                            // HycHref all agree.
                                            DomainElement domTmp = domEles.Find(p => p.DomHref == dom.DomHref && p.DimHref == dom.DimHref && p.HycHref == dom.HycHref);

                                            if (domTmp != null)
                                            {
                                                userLbl += domTmp.UserLabel + ':';
                                            }
                                            else
                                            {
                                                userLbl += ':';
                                            }
                                        }

                                        // Stripping trailing separators drops unlabelled elements
                                        // at the end while keeping inner empty slots. Labels A,
                                        // none, B give "A::B:" and then "A::B". Labels none, none
                                        // give "::" and then an empty string, which writes no row.
                                        userLbl = userLbl.TrimEnd(':');

                                        if (!string.IsNullOrEmpty(userLbl))
                                        {
                                            mainsheettemp.get_Range("D" + i).Value2 = elHref;
                                            mainsheettemp.get_Range("E" + i).Value2 = userLbl;
                                            i++;
                                        }
                                    }
                                }
                            }
                        }
                        else
                        {
                            for (int j = lyt.TablePlaceholder.StartRow; j <= lyt.TablePlaceholder.EndRow; j++)
                            {
                                string elHref = ws.get_Range(lyt.GetLeftDomainCol() + j).Value2.ToNullString();

                                if (elHref != null)
                                {
                                    string userLbl = string.Empty;

                                    // Vertical case: the same join per table row, with the domain
                                    // elements resolved at the table's start column.
                                    List<DomainElement> domElesTmp = GetPlaceholderValue.GetDimensionDomainForCell(lyt.TablePlaceholder.StartCol, j, ref ws, ref lyt);

                                    if (domElesTmp != null)
                                    {
                                        foreach (DomainElement dom in domElesTmp)
                                        {
                                            DomainElement domTmp = domEles.Find(p => p.DomHref == dom.DomHref && p.DimHref == dom.DimHref && p.HycHref == dom.HycHref);

                                            if (domTmp != null)
                                            {
                                                userLbl += domTmp.UserLabel + ':';
                                            }
                                            else
                                            {
                                                userLbl += ':';
                                            }
                                        }

                                        userLbl = userLbl.TrimEnd(':');

                                        if (!string.IsNullOrEmpty(userLbl))
                                        {
                                            mainsheettemp.get_Range("D" + i).Value2 = elHref;
                                            mainsheettemp.get_Range("E" + i).Value2 = userLbl;
                                            i++;
                                        }
                                    }
                                }
                            }
                        }
                    }

                    // The block always ends with #LBLEND# and a #LEND# on the next row; i points
                    // one past the last label row written.
                    mainsheettemp.get_Range("D" + i).Value2 = "#LBLEND#";
                    i++;
                    mainsheettemp.get_Range("D" + i).Value2 = "#LEND#";
                }

                retVal = true;
            }

            return retVal;
        }

        /// <summary>
        /// Reads back the block stored for one layout. It finds the layout ID in column D of
        /// MAINSHEET and returns, for each following row, the tag from the Chr(4) column and the
        /// value from the Chr(5) column, up to but excluding the #LBLEND# row. An ID that is
        /// missing or found outside column D gives an empty list. Without an end marker the scan
        /// stops at row 15000, and every blank row before that is returned with null tag and value.
        /// </summary>
        public List<SavePlcInfoBL.PlcData> GetHiddenUserLabelInfo(LayoutDetails lytDet)
        {
            List<SavePlcInfoBL.PlcData> retVal = new List<SavePlcInfoBL.PlcData>();

            Worksheet mainsheettemp = CommonData._WORKBOOK.Sheets["MAINSHEET"] as Worksheet;
            Range cell = mainsheettemp.Cells.Find(lytDet.LayoutID, mainsheettemp.Cells[1, 4], XlFindLookIn.xlValues, XlLookAt.xlWhole, XlSearchOrder.xlByColumns, XlSearchDirection.xlNext, true);

            if (cell != null && cell.Column == 4)
            {
                int row = cell.Row;
                int i = row + 1;
                int j;
                string tag;

                for (j = i; j <= 15000; j++)
                {
                    tag = mainsheettemp.get_Range(ExtensionMethods.Chr(4) + j).Value2.ToNullString();
                    if (tag == "#LBLEND#")
                        break;

                    else
                    {
                        SavePlcInfoBL.PlcData plcData = new SavePlcInfoBL.PlcData();

                        plcData.tag = tag;
                        plcData.value = mainsheettemp.get_Range(ExtensionMethods.Chr(5) + j).Value2.ToNullString();

                        retVal.Add(plcData);
                    }
                }
            }

            return retVal;

        }

        /// <summary>
        /// Collects the primary elements of one layout that carry a non-blank user label. With a
        /// #PRMUSRLBL# placeholder, each label is read from the worksheet beside its element: that
        /// placeholder's start column on the same row when vertical, or its start row in the same
        /// column when horizontal. Otherwise the label is looked up by tag in the layout's stored
        /// MAINSHEET block. Root layouts and layouts without #PRIM# return an empty list.
        /// </summary>
        public List<PrimaryElement> GetLytUserDefPrimLabel(Worksheet ws, LayoutDetails lytDet)
        {
            // The stored block is read up front even when a #PRMUSRLBL# placeholder exists and the
            // block goes unused.
            List<SavePlcInfoBL.PlcData> lytDefPrimLblHidden = GetHiddenUserLabelInfo(lytDet);
            List<PrimaryElement> lytDefPrimLbl = new List<PrimaryElement>();
            Placeholder Prmuserele = lytDet.Placeholders.Find(p => p.PlaceholderId == "#PRMUSRLBL#");

            Placeholder primEle = lytDet.Placeholders.Find(p => p.PlaceholderId == "#PRIM#");

            if (primEle != null && !lytDet.IsRoot)
            {
                if (lytDet.IsPlaceholderVertical(primEle))
                {
                    string elColumn = primEle.StartCol;

                    for (int j = primEle.StartRow; j <= primEle.EndRow; j++)
                    {
                        PrimaryElement prmEle = GetPlaceholderValue.GetPrimaryElementForCell(elColumn, j, ref ws, ref lytDet, primEle);

                        if (prmEle != null)
                        {
                            string userLbl;
                            if (Prmuserele != null)
                                userLbl = ws.get_Range(Prmuserele.StartCol + j).Value2.ToNullString();
                            else
                            {
                                // The tag is this row's value in the left primary column; it must
                                // equal a stored tag for the label to be found.
                                string tag = ws.get_Range(lytDet.GetLeftPrimaryCol() + j).Value2.ToNullString();
                                userLbl = lytDefPrimLblHidden.Find(p => p.tag == tag).value;
                            }

                            // UserLabel is set on every resolved element, but only elements whose
                            // label is non-null and not whitespace are returned.
                            prmEle.UserLabel = userLbl;

                            if (userLbl != null && !string.IsNullOrEmpty(prmEle.UserLabel.Trim()))
                            {
                                lytDefPrimLbl.Add(prmEle);
                            }
                        }
                    }
                }
                else
                {
                    int elRow = primEle.StartRow;

                    // Horizontal case: walks the placeholder's columns by character code along its
                    // start row, reading the tag from the top primary row.
                    for (int j = ExtensionMethods.Asc(primEle.StartCol); j <= ExtensionMethods.Asc(primEle.EndCol); j++)
                    {
                        PrimaryElement prmEle = GetPlaceholderValue.GetPrimaryElementForCell(ExtensionMethods.Chr(j), elRow, ref ws, ref lytDet, primEle);

                        if (prmEle != null)
                        {
                            string userLbl;
                            if (Prmuserele != null)
                                userLbl = ws.get_Range(ExtensionMethods.Chr(j) + Prmuserele.StartRow).Value2.ToNullString();
                            else
                            {
                                string tag = ws.get_Range(ExtensionMethods.Chr(j) + lytDet.GetTopPrimaryRow()).Value2.ToNullString();
                                userLbl = lytDefPrimLblHidden.Find(p => p.tag == tag).value;
                            }

                            prmEle.UserLabel = userLbl;

                            if (userLbl != null && !string.IsNullOrEmpty(prmEle.UserLabel.Trim()))
                            {
                                lytDefPrimLbl.Add(prmEle);
                            }
                        }
                    }
                }
            }

            return lytDefPrimLbl;
        }

        /// <summary>
        /// Collects one layout's labelled domain elements, grouped by DimHref, first from the left
        /// #DOM# side and then from the top one. For each table row (left) or column (top) it
        /// resolves that line's domain elements and fills their LabelValue from the #DOM# header
        /// cells. It reads the line's label text, splits it by AddUserLabel.s_Lbl and gives part n
        /// to element n. Within one DimHref only the first element seen for a DomHref is kept.
        /// </summary>
        public Dictionary<string, List<DomainElement>> GetLytUserDefDomLabel(Worksheet ws, LayoutDetails lytDet)
        {
            List<SavePlcInfoBL.PlcData> lytDefDomLblHidden = GetHiddenUserLabelInfo(lytDet);
            Dictionary<string, List<DomainElement>> lytUsrDefDomLbl = new Dictionary<string, List<DomainElement>>();

            int count = 0;
            Placeholder leftDistEle = null;
            Placeholder topDistEle = null;

            // These finds only test whether each side has a #DOM# placeholder; both variables are
            // then reused to hold that side's #DIMUSRLBL# placeholder, or null.
            Placeholder domEle = lytDet.LeftPlaceholders().Find(p => p.PlaceholderId == "#DOM#");
            if (domEle != null)
            {
                leftDistEle = domEle;
            }
            domEle = lytDet.TopPlaceholders().Find(p => p.PlaceholderId == "#DOM#");
            if (domEle != null)
            {
                topDistEle = domEle;
            }

            if (leftDistEle != null)
            {
                // To Get User Defined Dim Labels            
                leftDistEle = lytDet.LeftPlaceholders().Find(p => p.PlaceholderId == "#DIMUSRLBL#");

                // Left side: one pass per table row from StartRow to EndRow.
                int end = lytDet.TablePlaceholder.EndRow;
                int i = lytDet.TablePlaceholder.StartRow;
                for (int j = i; j <= end; j++)
                {
                    // Any exception within a row is caught by the empty catch below, so that row
                    // adds nothing and the loop moves to the next row.
                    try
                    {
                        List<DomainElement> domEles = GetPlaceholderValue.GetLftDimenstionDomainForCell(lytDet.TablePlaceholder.StartCol, j, ref ws, ref lytDet);

                        string userLblDom = null;
                        if (leftDistEle != null)
                        {
                            // With a left #DIMUSRLBL#, the label text is the cell one column left
                            // of the table's start column on this row.
                            userLblDom = ws.get_Range((ExtensionMethods.Chr(ExtensionMethods.Asc(lytDet.TablePlaceholder.StartCol) - 1)) + j).Value2.ToNullString();
                        }
                        else
                        {
                            // Without it, this row's tag in the left domain column is the key into
                            // the stored MAINSHEET block.
                            string tag = ws.get_Range(lytDet.GetLeftDomainCol() + j).Value2.ToNullString();
                            SavePlcInfoBL.PlcData userLabelData = lytDefDomLblHidden.Find(p => p.tag == tag);
                            if (!string.IsNullOrEmpty(userLabelData.value))
                            {
                                userLblDom = userLabelData.value;
                            }
                        }

                        List<Placeholder> Elements = lytDet.LeftPlaceholders().FindAll(p => p.PlaceholderId == "#DOM#");
                        // to get the exact DomainElements when it is a aggregate domain  in Dim labels from backend sheet
                        if (Elements != null)
                        {
                            // Sorting the left #DOM# placeholders by start column orders them left
                            // to right, so placeholder i1 is paired with Flag[i1].
                            Elements.Sort((x, y) => x.StartCol.CompareTo(y.StartCol));
                        }
                        count = Elements.Count;
                        string Dimtags = ws.get_Range((lytDet.GetLeftDomainCol() + j)).Value2.ToNullString();
                        string[] Flag = null;
                        if (Dimtags != null)
                        {
                            // The row's tag is split by DomainElement.S_DimCom into one flag per
                            // #DOM# placeholder.
                            Flag = Regex.Split(Dimtags, DomainElement.S_DimCom).ToArray();
                        }
                        // Flags "0" and "Total" have no domain element, so eleCount advances only
                        // for other flags with a filled header cell. E.g. flags [d1, Total, d2]
                        // with all headers filled: placeholder 0 fills domEles[0], placeholder 1
                        // is skipped, and placeholder 2 fills domEles[1].
                        int eleCount = 0;
                        for (int i1 = 0; i1 < count; i1++)
                        {
                            object cellVal = ws.get_Range(Elements[i1].StartCol + j).Value2;
                            if (domEles != null && cellVal != null)
                            {
                                if (Flag != null && Flag[i1] != "0" && Flag[i1] != "Total")
                                {
                                    domEles[eleCount].LabelValue = cellVal.ToString();
                                    eleCount++;
                                }
                            }
                        }

                        if (userLblDom != null)
                        {
                            // Parts are matched to elements by position. If there are fewer parts
                            // than elements, the array is padded with nulls, so with three
                            // elements and two parts the third element gets no label. Blank or
                            // whitespace parts leave their element out.
                            string[] userLbls = userLblDom.Split(AddUserLabel.s_Lbl);
                            if (userLbls.Length < domEles.Count)
                                Array.Resize(ref userLbls, domEles.Count);

                            foreach (var eleIndx in Enumerable.Range(0, domEles.Count))
                            {
                                if (!string.IsNullOrEmpty(userLbls[eleIndx]) && !string.IsNullOrEmpty(userLbls[eleIndx].Trim()))
                                {
                                    domEles[eleIndx].UserLabel = userLbls[eleIndx];

                                    // Groups by DimHref; an element whose DomHref is already in
                                    // its group is not added a second time.
                                    if (lytUsrDefDomLbl.Keys.Contains(domEles[eleIndx].DimHref))
                                    {
                                        if (lytUsrDefDomLbl[domEles[eleIndx].DimHref].Find(p => p.DomHref == domEles[eleIndx].DomHref) == null)
                                        {
                                            lytUsrDefDomLbl[domEles[eleIndx].DimHref].Add(domEles[eleIndx]);
                                        }
                                    }
                                    else
                                    {
                                        List<DomainElement> domLbl = new List<DomainElement>();
                                        domLbl.Add(domEles[eleIndx]);
                                        lytUsrDefDomLbl.Add(domEles[eleIndx].DimHref, domLbl);
                                    }
                                }
                            }
                        }
                    }
                    catch { }
                }
            }
            // Top side: the same steps per table column, with j running over character codes from
            // StartCol to EndCol. Chr(Asc(StartCol) + (j - i)) equals Chr(j), because i is
            // Asc(StartCol).
            if (topDistEle != null)
            {
                // To Get User Defined Dim Labels            
                topDistEle = lytDet.TopPlaceholders().Find(p => p.PlaceholderId == "#DIMUSRLBL#");

                int end = ExtensionMethods.Asc(lytDet.TablePlaceholder.EndCol);
                int i = ExtensionMethods.Asc(lytDet.TablePlaceholder.StartCol);
                for (int j = i; j <= end; j++)
                {
                    try
                    {
                        List<DomainElement> domEles = GetPlaceholderValue.GetTopDimensionDomainForCell(ExtensionMethods.Chr(ExtensionMethods.Asc(lytDet.TablePlaceholder.StartCol) + (j - i)), lytDet.TablePlaceholder.StartRow, ref ws, ref lytDet);

                        string userLblDom = null;
                        if (topDistEle != null)
                        {
                            // With a top #DIMUSRLBL#, the label text is in this column on that
                            // placeholder's start row.
                            userLblDom = ws.get_Range(ExtensionMethods.Chr(ExtensionMethods.Asc(lytDet.TablePlaceholder.StartCol) + (j - i)) + topDistEle.StartRow).Value2.ToNullString();
                        }
                        else
                        {
                            // Without it, the tag in this column on the top domain row is the key
                            // into the stored MAINSHEET block.
                            string tag = ws.get_Range(ExtensionMethods.Chr(ExtensionMethods.Asc(lytDet.TablePlaceholder.StartCol) + (j - i)) + lytDet.GetTopDomainRow()).Value2.ToNullString();
                            SavePlcInfoBL.PlcData userLabelData = lytDefDomLblHidden.Find(p => p.tag == tag);
                            if (!string.IsNullOrEmpty(userLabelData.value))
                            {
                                userLblDom = userLabelData.value;
                            }
                        }

                        List<Placeholder> Elements = lytDet.TopPlaceholders().FindAll(p => p.PlaceholderId == "#DOM#");
                        // to get the exact DomainElements when it is a aggregate domain  in Dim labels from backend sheet
                        if (Elements != null)
                        {
                            // Top #DOM# placeholders are ordered by start row, top to bottom, so
                            // index i1 lines up with Flag[i1].
                            Elements.Sort((x, y) => x.StartRow.CompareTo(y.StartRow));
                        }
                        count = Elements.Count;
                        string Dimtags = ws.get_Range((ExtensionMethods.Chr(j) + lytDet.GetTopDomainRow())).Value2.ToNullString();
                        string[] Flag = null;
                        if (Dimtags != null)
                        {
                            Flag = Regex.Split(Dimtags, DomainElement.S_DimCom).ToArray();
                        }
                        int eleCount = 0;
                        for (int i1 = 0; i1 < count; i1++)
                        {
                            // Each header cell is read at this table column's offset from the
                            // placeholder's start column, on the placeholder's start row.
                            object cellVal = ws.get_Range(ExtensionMethods.Chr((ExtensionMethods.Asc(Elements[i1].StartCol) + (j - i))) + Elements[i1].StartRow).Value2;
                            if (domEles != null && cellVal != null)
                            {
                                if (Flag != null && Flag[i1] != "0" && Flag[i1] != "Total")
                                {
                                    domEles[eleCount].LabelValue = cellVal.ToString();
                                    eleCount++;
                                }
                            }
                        }

                        if (userLblDom != null)
                        {
                            string[] userLbls = userLblDom.Split(AddUserLabel.s_Lbl);
                            if (userLbls.Length < domEles.Count)
                                Array.Resize(ref userLbls, domEles.Count);

                            foreach (var eleIndx in Enumerable.Range(0, domEles.Count))
                            {
                                if (!string.IsNullOrEmpty(userLbls[eleIndx]) && !string.IsNullOrEmpty(userLbls[eleIndx].Trim()))
                                {
                                    domEles[eleIndx].UserLabel = userLbls[eleIndx].ToString();

                                    if (lytUsrDefDomLbl.Keys.Contains(domEles[eleIndx].DimHref))
                                    {
                                        if (lytUsrDefDomLbl[domEles[eleIndx].DimHref].Find(p => p.DomHref == domEles[eleIndx].DomHref) == null)
                                        {
                                            lytUsrDefDomLbl[domEles[eleIndx].DimHref].Add(domEles[eleIndx]);
                                        }
                                    }
                                    else
                                    {
                                        List<DomainElement> domLbl = new List<DomainElement>();
                                        domLbl.Add(domEles[eleIndx]);
                                        lytUsrDefDomLbl.Add(domEles[eleIndx].DimHref, domLbl);
                                    }
                                }
                            }
                        }
                    }
                    catch { }
                }
            }
            return lytUsrDefDomLbl;
        }
        #endregion

        #region CommonSheetProperties

        /// <summary>
        /// Merges the per-layout domain labels of every layout on the sheet by DimHref, loading the
        /// sheet details by worksheet name. An existing key's list is appended to without any
        /// DomHref check, so one domain labelled in two layouts appears twice here; the overload
        /// taking SheetDetails drops such repeats.
        /// </summary>
        public Dictionary<string, List<DomainElement>> GetUserDefDomLabel(Worksheet ws)
        {
            Dictionary<string, List<DomainElement>> usrPrimLbl = new Dictionary<string, List<DomainElement>>();
            LayoutEditorBL lytEditBL = new LayoutEditorBL();
            SheetEditorBL sheetEditBL = new SheetEditorBL();

            SheetDetails sheetDetails = sheetEditBL.GetSheetDetails(ws.Name, true, true);
            for (int i = 0; i < sheetDetails.Layouts.Count; i++)
            {
                Dictionary<string, List<DomainElement>> lytUsrLbl = GetLytUserDefDomLabel(ws, sheetDetails.Layouts[i]);

                if (lytUsrLbl.Count != 0)
                {
                    for (int j = 0; j < lytUsrLbl.Count; j++)
                    {
                        // ElementAt walks the dictionary by position, so j counts keys, not domain
                        // elements.
                        KeyValuePair<string, List<DomainElement>> domEle = lytUsrLbl.ElementAt(j);
                        string key = domEle.Key;

                        if (usrPrimLbl.Keys.Contains(key))
                        {
                            usrPrimLbl[key].AddRange(lytUsrLbl[key]);
                        }
                        else
                        {
                            // A new key stores the layout's own list object, so later AddRange
                            // calls for that key grow that same list.
                            usrPrimLbl.Add(key, lytUsrLbl[key]);
                        }
                    }
                }
            }

            return usrPrimLbl;
        }

        /// <summary>
        /// Same merge over sheet details the caller supplies, except that elements whose DomHref is
        /// already under the key are removed before appending, so the first layout's element wins.
        /// A null shtDet gives an empty dictionary.
        /// </summary>
        public Dictionary<string, List<DomainElement>> GetUserDefDomLabel(Worksheet ws, SheetDetails shtDet)
        {
            Dictionary<string, List<DomainElement>> usrPrimLbl = new Dictionary<string, List<DomainElement>>();

            if (shtDet != null)
            {
                for (int i = 0; i < shtDet.Layouts.Count; i++)
                {
                    Dictionary<string, List<DomainElement>> lytUsrLbl = GetLytUserDefDomLabel(ws, shtDet.Layouts[i]);

                    if (lytUsrLbl.Count != 0)
                    {
                        for (int j = 0; j < lytUsrLbl.Count; j++)
                        {
                            KeyValuePair<string, List<DomainElement>> domEle = lytUsrLbl.ElementAt(j);
                            string key = domEle.Key;

                            if (usrPrimLbl.Keys.Contains(key))
                            {
                                for (int k = 0; k < lytUsrLbl[key].Count; k++)
                                {
                                    if (usrPrimLbl[key].Find(p => p.DomHref == lytUsrLbl[key].ElementAt(k).DomHref) != null)
                                    {
                                        // RemoveAt with k-- rechecks the element that shifts into
                                        // slot k; the removal edits the list inside the layout's
                                        // dictionary.
                                        lytUsrLbl[key].RemoveAt(k);
                                        k--;
                                    }
                                }

                                usrPrimLbl[key].AddRange(lytUsrLbl[key]);
                            }
                            else
                            {
                                usrPrimLbl.Add(key, lytUsrLbl[key]);
                            }
                        }
                    }
                }
            }

            return usrPrimLbl;
        }
        #endregion

        #region update company label
        /// <summary>
        /// Fills the caller's domain and primary lists with the user labels of sheets whose
        /// upper-cased name is in CommonData._LOCKEDSHEETNAMES. When SheetsToRetain is non-null, a
        /// sheet is kept only if SheetsForNotesCompanyLabel also contains its name as written,
        /// compared case-sensitively. Sheets that throw are retried for up to five passes in total;
        /// any still failing are logged and listed in a message together with the last exception.
        /// </summary>
        internal void Create(ref List<DomainElement> allDomEles, ref List<PrimaryElement> allPrimEles, List<string> SheetsToRetain, List<string> SheetsForNotesCompanyLabel)
        {
            List<string> sheets = new List<string>();

            for (int Sheetcnt = 1; Sheetcnt <= CommonData._WORKBOOK.Worksheets.Count; Sheetcnt++)
            {
                Worksheet ws_header = CommonData._WORKBOOK.Worksheets[Sheetcnt] as Worksheet;
                if (!CommonData._LOCKEDSHEETNAMES.Contains(ws_header.Name.ToUpper()))
                {
                }
                else
                {
                    if (SheetsToRetain != null)
                    {
                        if (!SheetsForNotesCompanyLabel.Contains(ws_header.Name))
                        {
                            continue;
                        }
                    }

                    sheets.Add(ws_header.Name);
                }
            }

            int callCount = 0;
            // Holds the last exception raised in any pass; it stays null when no sheet fails.
            Exception ex = null;
            // Each pass gets only the sheets that threw in the previous one. E.g. a sheet failing
            // in passes one and two and succeeding in three leaves the list empty, so no message
            // is shown.
            while (callCount < 5 && sheets.Count > 0)
            {
                sheets = CallCreateMultiple(sheets, ref allDomEles, ref allPrimEles, ref ex);
                callCount++;
            }

            if (sheets.Count > 0)
            {
                ApplicationLog.WriteLog(ex);
                MsgBox.Show(MessageResource.GEN_02 + Environment.NewLine + "CompanyLabel-failed for: " + Environment.NewLine + string.Join(",", sheets.ToArray()), ex);
            }
        }

        /// <summary>
        /// Runs one pass over the named sheets and returns the names that threw, storing the last
        /// exception in expection. A domain element is added when no element with its DomHref is
        /// present yet; a primary element when none with its ElHref and LabelRole is. Each added
        /// element has its UserLabel HTML-encoded in place as it is added.
        /// </summary>
        private List<string> CallCreateMultiple(List<string> allSheets, ref List<DomainElement> allDomEles, ref List<PrimaryElement> allPrimEles, ref Exception expection)
        {
            List<string> arrayfailedsheets = new List<string>();
            foreach (string sheetnm in allSheets)
            {
                try
                {
                    Worksheet ws = CommonData._WORKBOOK.Sheets[sheetnm] as Worksheet;

                    Dictionary<string, List<DomainElement>> domlabel = GetUserDefDomLabel(ws);
                    List<PrimaryElement> primelements = GetUserDefPrimLabel(ws);

                    foreach (KeyValuePair<string, List<DomainElement>> domEles in domlabel)
                    {
                        foreach (DomainElement de in domEles.Value)
                        {
                            // Elements added before a sheet throws stay in the shared lists, so on
                            // a retry they are found here and not encoded a second time.
                            if (allDomEles.Find(p => p.DomHref == de.DomHref) == null)
                            {
                                de.UserLabel = System.Web.HttpUtility.HtmlEncode(de.UserLabel);
                                allDomEles.Add(de);
                            }
                        }
                    }

                    foreach (PrimaryElement pe in primelements)
                    {
                        if (allPrimEles.Find(p => p.ElHref == pe.ElHref && p.LabelRole == pe.LabelRole) == null)
                        {
                            pe.UserLabel = System.Web.HttpUtility.HtmlEncode(pe.UserLabel);
                            allPrimEles.Add(pe);
                        }
                    }
                    // DoEvents lets the Windows Forms message loop handle pending messages between
                    // sheets.
                    System.Windows.Forms.Application.DoEvents();
                }
                catch (Exception exp)
                {
                    expection = exp;
                    arrayfailedsheets.Add(sheetnm);
                    CommonData.GcCollect();
                }
                // CommonData.GcCollect runs after every sheet, and a failed sheet also gets one
                // extra call inside the catch.
                CommonData.GcCollect();
            }
            return arrayfailedsheets;
        }

        #endregion

    }
}
