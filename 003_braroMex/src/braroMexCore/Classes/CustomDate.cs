/*
 * Manages the start and end date placeholders of worksheet table layouts through LayoutEditorBL
 * and direct cell writes. AddandSetCurrentDatePlaceholder registers #STDT#, #ENDT# and optional
 * companion placeholders, then fills hidden formula rows across the table. SetNewTablePlaceholder
 * writes a custom date pair into a block of columns, inserting a copied block first unless
 * editing. The lookup methods read the date pair from the #STDT# row and the row below it.
 * DeleteDatePlaceholder combines two of them to find and remove matching columns. Most methods
 * rebuild the layout list from the sheet on every call, so they see the sheet's current state.
 */
using System;
using System.Collections.Generic;
using Microsoft.Office.Interop.Excel;
using System.Windows.Forms;

namespace braroMex.braroMexCore.Classes
{
    class CustomDate
    {
        /// <summary>
        /// Static backing fields, so one start and end pair is shared by every caller in the
        /// process.
        /// </summary>
        private static String _startDt;
        private static String _endDt;

        public static string startDt
        {
            get { return _startDt; }
            set { _startDt = value; }
        }
        public static string endDt
        {
            get { return _endDt; }
            set { _endDt = value; }
        }
        /// <summary>
        /// Does work only when #STDT# is not yet valid in the layout. Because lyt and lytList are
        /// ref, the caller's copies are replaced at the end with layouts freshly read from the
        /// sheet. If any AddPlaceholderToLayout call fails, the method returns with the sheet only
        /// partly updated and the layouts not re-read.
        /// </summary>
        public static void AddandSetCurrentDatePlaceholder(ref Worksheet currws, ref LayoutDetails lyt, ref List<LayoutDetails> lytList, int rowno, bool hasCons)
        {
            LayoutEditorBL _layoutEditorBL = new LayoutEditorBL();

            int rowDiff = ExtensionMethods.Asc(lyt.TablePlaceholder.EndCol) - ExtensionMethods.Asc(lyt.TablePlaceholder.StartCol);

            string exists = lyt.IsPlaceholderValid("#STDT#", PlaceholderType.Top);
            if (exists == "")
            {
                int st = rowno;

                bool isOptional = true;

                // A consolidated layout makes #STDT# mandatory and moves both the placeholder row
                // and the data rows down one. For example, rowno 10 becomes 11.
                if (hasCons)
                {
                    isOptional = false;
                }

                if (hasCons)
                {
                    rowno = rowno + 1;
                    st = st + 1;
                }

                // #STDT# and #ENDT# are registered at the same row and the table's start column.
                // #ENDT# is always mandatory.
                if (!_layoutEditorBL.AddPlaceholderToLayout("#STDT#", isOptional, ref lyt, ref currws, st, lyt.TablePlaceholder.StartCol, PlaceholderType.Top))
                {
                    return;
                }

                if (!_layoutEditorBL.AddPlaceholderToLayout("#ENDT#", false, ref lyt, ref currws, st, lyt.TablePlaceholder.StartCol, PlaceholderType.Top))
                {
                    return;
                }

                // Each companion placeholder that gets added pushes rowno down one more row. With
                // rowno 10, no consolidation, and both added, the hidden date rows become 12 and
                // 13, the unit and scale formula goes in row 11, and the joined date range goes in
                // row 10.
                String unitScaleExists = lyt.IsPlaceholderValid("#UNITSCALE#", PlaceholderType.Top);
                if (unitScaleExists == "")
                {
                    if (!_layoutEditorBL.AddPlaceholderToLayout("#UNITSCALE#", true, ref lyt, ref currws, st, lyt.TablePlaceholder.StartCol, PlaceholderType.Top))
                    {
                        return;
                    }
                    rowno = rowno + 1;
                }


                unitScaleExists = "";
                unitScaleExists = lyt.IsPlaceholderValid("#STDTENDTDATE#", PlaceholderType.Top);
                if (unitScaleExists == "")
                {
                    if (!_layoutEditorBL.AddPlaceholderToLayout("#STDTENDTDATE#", isOptional, ref lyt, ref currws, st, lyt.TablePlaceholder.StartCol, PlaceholderType.Top))
                    {
                        return;
                    }
                    rowno = rowno + 1;
                }

                // Joins the configured global unit and global scale expressions with a literal
                // apostrophe between them.
                string formula = "=" + CommonData._APPCONFIG.ViewGlobalUnit + "&" + '"' + "'" + '"' + "&" + CommonData._APPCONFIG.ViewGlobalScale;

                // Runs over every table column. Cells are set to General before a formula is
                // written so that Excel evaluates it, since a formula typed into a text-formatted
                // cell stays literal text. They are switched to text "@" afterwards, and the two
                // date rows are hidden.
                for (int j = ExtensionMethods.Asc(lyt.TablePlaceholder.StartCol); j <= ExtensionMethods.Asc(lyt.TablePlaceholder.EndCol); j++)
                {
                    currws.get_Range(ExtensionMethods.Chr(j) + rowno).NumberFormat = "General";
                    currws.get_Range(ExtensionMethods.Chr(j) + (rowno + 1)).NumberFormat = "General";
                    currws.get_Range(ExtensionMethods.Chr(j) + rowno).Value2 = GetPlaceholderValue.GlobalDateFormula("Current StartDate");
                    currws.get_Range(ExtensionMethods.Chr(j) + (rowno + 1)).Value2 = GetPlaceholderValue.GlobalDateFormula("Current EndDate");
                    currws.get_Range(ExtensionMethods.Chr(j) + rowno).NumberFormat = "@";
                    currws.get_Range(ExtensionMethods.Chr(j) + (rowno + 1)).NumberFormat = "@";
                    currws.get_Range(ExtensionMethods.Chr(j) + rowno).EntireRow.Hidden = true;
                    currws.get_Range(ExtensionMethods.Chr(j) + (rowno + 1)).EntireRow.Hidden = true;
                    currws.get_Range(ExtensionMethods.Chr(j) + (rowno - 1)).NumberFormat = "General";
                    currws.get_Range(ExtensionMethods.Chr(j) + ( rowno - 2)).NumberFormat = "General";
                    currws.get_Range(ExtensionMethods.Chr(j) + (rowno - 1)).Value2 = formula;
                    // Joins the two hidden date cells of this column with a hyphen. For column C
                    // and rowno 12 it gives =C12&"-"&C13, written to C10.
                    String formula1 = "=" + ExtensionMethods.Chr(j) + rowno + "&" + '"' + "-" + '"' + "&" + ExtensionMethods.Chr(j) + (rowno + 1);
                    currws.get_Range(ExtensionMethods.Chr(j) + ( rowno- 2) ).Value2 = formula1;
                    currws.get_Range(ExtensionMethods.Chr(j) + (rowno - 1)).NumberFormat = "@";
                    currws.get_Range(ExtensionMethods.Chr(j) + (rowno - 2)).NumberFormat = "@";                
                }
                // Re-reads the layouts so that lyt includes the placeholders just added. It is
                // found again through the table's start cell.
                lytList = _layoutEditorBL.GetLayoutDetailsFromSheet(currws.Name, true);
                lyt = _layoutEditorBL.GetLayoutForCell(lyt.TablePlaceholder.StartCol, lyt.TablePlaceholder.StartRow, ref lytList);
            }
        }

        /// <summary>
        /// diff is the number of columns to fill: B to D gives 3. When not editing, the block
        /// startcol..endcol over the layout's actual rows is copied and inserted at strcol,
        /// shifting cells right, and writing starts at strcol. When editing, the existing columns
        /// from startcol on are overwritten.
        /// </summary>
        public static void SetNewTablePlaceholder(string startcol, string endcol, LayoutDetails lyt, ref Worksheet currws, string stDt, string ednDt, bool IsEdit, int rowno, string strcol)
        {
            int diff = ExtensionMethods.Asc(endcol) - ExtensionMethods.Asc(startcol) + 1;
            string insertAfter = "";
            Microsoft.Office.Interop.Excel.Range rangeCopy;
            Microsoft.Office.Interop.Excel.Range rangeInsert;
            if (!IsEdit)
            {
                rangeCopy = currws.get_Range(startcol + lyt.GetActualStartRow(), endcol + lyt.GetActualEndRow());
                rangeInsert = currws.get_Range(strcol + lyt.GetActualStartRow());
                rangeInsert.Insert(Microsoft.Office.Interop.Excel.XlInsertShiftDirection.xlShiftToRight, rangeCopy.Copy());
                insertAfter = strcol;
            }
            else
            {
                insertAfter = startcol;
            }

            string formula = "";
            bool exists = false;
            int rwNo = 0;

            // Finds the row of the #STDTENDTDATE# placeholder. When it is present, that row also
            // gets a joined range formula for each column.
            foreach (Placeholder tpPh in lyt.TopPlaceholders())
            {
                if (tpPh.PlaceholderId == "#STDTENDTDATE#")
                {
                    exists = true;
                    rwNo = tpPh.StartRow;
                    break;
                }
            }

            for (int i = 0; i < diff; i++)
            {
                Microsoft.Office.Interop.Excel.Range dtStart = currws.get_Range(ExtensionMethods.Chr(ExtensionMethods.Asc(insertAfter ) + i) + rowno);
                Microsoft.Office.Interop.Excel.Range dtEnd = currws.get_Range(ExtensionMethods.Chr(ExtensionMethods.Asc(insertAfter ) + i)+ (rowno + 1));

                String startCell = ExtensionMethods.Chr(ExtensionMethods.Asc(insertAfter ) + i) + rowno;
                String endCell = ExtensionMethods.Chr(ExtensionMethods.Asc(insertAfter ) + i) + (rowno+ 1);

                // Example for column E and rowno 8: =E8&" - "&E9.
                formula = "=" + ExtensionMethods.Chr(ExtensionMethods.Asc(insertAfter ) + i) + rowno + "&" + '"' + " - " + '"' + "&" + ExtensionMethods.Chr(ExtensionMethods.Asc(insertAfter ) + i) + (rowno + 1);

                // A pair in which both values contain "=" is written under General so it evaluates
                // as formulas. Otherwise the pair is stored as text. Either way, both cells end up
                // text-formatted.
                if (stDt.Contains("=") && ednDt.Contains("="))
                {
                    dtStart.NumberFormat = "General";
                    dtEnd.NumberFormat = "General";
                }
                else
                {
                    dtStart.NumberFormat = "@";
                    dtEnd.NumberFormat = "@";
                }
                dtStart.Value2 = stDt;
                dtEnd.Value2 = ednDt;

                if (exists)
                {
                    // The joined formula always contains "=", so General is always set before
                    // writing it.
                    if (formula.Contains("="))
                        currws.get_Range(ExtensionMethods.Chr(ExtensionMethods.Asc(insertAfter ) + i) + rwNo).NumberFormat = "General";
                    currws.get_Range(ExtensionMethods.Chr(ExtensionMethods.Asc(insertAfter ) + i) + rwNo).Value2 = formula;
                    currws.get_Range(ExtensionMethods.Chr(ExtensionMethods.Asc(insertAfter ) + i) + rwNo).NumberFormat = "@";
                }

                dtStart.NumberFormat = "@";
                dtEnd.NumberFormat = "@";

                // The custom-date comment is how IsCustomDatePlaceholder, and through it
                // DeleteDatePlaceholder, later recognise these cells.
                CommentData.AddCustomDateFormatComment(ref dtStart);
                CommentData.AddCustomDateFormatComment(ref dtEnd);
                dtStart.EntireColumn.ColumnWidth = 30;
                // Clears plain values in the table rows of each filled column. Formulas and the
                // "Add Text Block" text are kept. If reading Formula throws, temp stays empty and
                // the cell is treated as plain.
                for (int row = lyt.TablePlaceholder.StartRow; row <= lyt.TablePlaceholder.EndRow; row++)
                {
                    Microsoft.Office.Interop.Excel.Range rng = currws.get_Range(ExtensionMethods.Chr(ExtensionMethods.Asc(insertAfter ) + i) + row);
                    string cellVal = currws.get_Range(ExtensionMethods.Chr(ExtensionMethods.Asc(insertAfter ) + i) + row).Value2.ToNullString();
                    string temp = "";
                    try { temp = rng.Formula.ToString(); }
                    catch { }

                    if (!temp.StartsWith("="))
                    {
                        if (cellVal != null && cellVal != "Add Text Block")
                        {
                            rng.Value2 = null;
                        }
                    }
                }
            }

            // Sets width 30 on the columns from the table's start column up to the column just
            // before insertAfter.
            Microsoft.Office.Interop.Excel.Range c1 = currws.get_Range(lyt.TablePlaceholder.StartCol + lyt.TablePlaceholder.StartRow, ExtensionMethods.Chr(ExtensionMethods.Asc(insertAfter) - 1) + lyt.TablePlaceholder.StartRow);
                    c1.ColumnWidth = 30;
        }

        /// <summary>
        /// Scans the table columns on the #STDT# row and the row below for the first run of
        /// adjacent columns whose pair equals stDt and endDt. It returns true with strcol set to
        /// the run's first column and endcol set to its last. For example, in a table B..F where C
        /// and D match and E differs, strcol is C and endcol is D. A run reaching the table end
        /// gets the table's EndCol. Without #STDT# or a match it returns false and the refs are
        /// left untouched.
        /// </summary>
        public static bool GetDatePlaceholderDetails(ref Worksheet currws, LayoutDetails lyt, string stDt, string endDt, ref string strcol, ref string endcol)
        {
            bool exists = false;
            foreach (Placeholder phdr in lyt.TopPlaceholders())
            {
                if (phdr.PlaceholderId == "#STDT#")
                {
                    exists = false;
                    int rw = 0, rw2 = 0;
                    rw = phdr.StartRow;
                    rw2 = phdr.StartRow + 1;
                    for (int i = ExtensionMethods.Asc(lyt.TablePlaceholder.StartCol); i <= ExtensionMethods.Asc(lyt.TablePlaceholder.EndCol); i++)
                    {
                        String cellStartVal = currws.get_Range(ExtensionMethods.Chr(i) + rw).Value2.ToNullString();
                        String cellEndVal = currws.get_Range(ExtensionMethods.Chr(i) + rw2).Value2.ToNullString();

                        if (!exists)
                        {
                            if (cellStartVal != null && cellEndVal != null)
                            {
                                if (cellStartVal == stDt && cellEndVal == endDt)
                                {
                                    exists = true;
                                    strcol = ExtensionMethods.Chr(i);
                                }
                            }
                        }

                        if (exists)
                        {
                            if (cellStartVal != stDt || cellEndVal != endDt)
                            {
                                endcol = ExtensionMethods.Chr(i - 1);
                                return true;
                            }
                        }
                    }
                    if(exists)
                    {
                        endcol = lyt.TablePlaceholder.EndCol;
                        return true;
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Returns true when both #STDT# and #ENDT# are present, or when neither is. It returns
        /// false only when exactly one of them exists.
        /// </summary>
        public static bool IsCurrentDatePlaceholderPresent(ref Worksheet currws, string col, int row)
        {
            LayoutEditorBL _layoutEditorBL = new LayoutEditorBL();
            List<LayoutDetails> lytList = _layoutEditorBL.GetLayoutDetailsFromSheet(currws.Name, true);
            LayoutDetails lyt = _layoutEditorBL.GetLayoutForCell(col, row, ref lytList);
            bool exists_stdt=false, exists_endt =false;

            foreach (Placeholder s in lyt.TopPlaceholders())
            {
                if (s.PlaceholderId == "#STDT#")
                {
                    exists_stdt = true;             
                }
                else if (s.PlaceholderId == "#ENDT#")
                {
                    exists_endt = true;
                }
            }
            if (exists_stdt && exists_endt)
                return true;
            else if(!exists_stdt && !exists_endt)
                return true;

            return false;

        }

        /// <summary>
        /// Checks column col at the start row of every top placeholder, not only #STDT#. On the
        /// first cell carrying the custom-date comment, it returns that cell's value and the value
        /// below it through the refs.
        /// </summary>
        public static bool IsCustomDatePlaceholder(ref Worksheet currws, string col, int row, ref string stdt, ref string enddt)
        {
            LayoutEditorBL _layoutEditorBL = new LayoutEditorBL();
            List<LayoutDetails> lytList = _layoutEditorBL.GetLayoutDetailsFromSheet(currws.Name, true);
            LayoutDetails lyt = _layoutEditorBL.GetLayoutForCell(col, row, ref lytList);
            bool exists = false;
            foreach (Placeholder s in lyt.TopPlaceholders() )
            {
                Microsoft.Office.Interop.Excel.Range rgSt = currws.get_Range(col + s.StartRow);
                Microsoft.Office.Interop.Excel.Range rgEnd = currws.get_Range(col + (s.StartRow + 1));
                if (CommentData.HasCustomDateComment(ref rgSt ))
                {
                    exists = true;
                    stdt = rgSt.Value2.ToNullString();
                    enddt = rgEnd.Value2.ToNullString();
                    break;
                }
            }
            if (exists)
                return true;
            return false;
        }

        /// <summary>
        /// Compares column col on the #STDT# row and the row below with the given pair. A null
        /// value in either cell never matches.
        /// </summary>
        public static bool IsDatePlaceholder(ref Worksheet currws, string col, int row, string stdt, string enddt)
        {
            LayoutEditorBL _layoutEditorBL = new LayoutEditorBL();
            List<LayoutDetails> lytList = _layoutEditorBL.GetLayoutDetailsFromSheet(currws.Name, true);
            LayoutDetails lyt = _layoutEditorBL.GetLayoutForCell(col, row, ref lytList);
            bool exists = false;
            foreach (Placeholder s in lyt.TopPlaceholders())
            {
                if (s.PlaceholderId == "#STDT#")
                {
                    Microsoft.Office.Interop.Excel.Range rgSt = currws.get_Range(col + s.StartRow);
                    Microsoft.Office.Interop.Excel.Range rgEnd = currws.get_Range(col + (s.StartRow + 1));
                    String startdt = rgSt.Value2.ToNullString();
                    String endt =rgEnd.Value2.ToNullString();
                    if (startdt != null && endt != null)
                    {
                        if (startdt == stdt && endt == enddt)
                        {
                            exists = true;
                            break;
                        }
                    }
                }
            }
            if (exists)
                return true;
            return false;
        }

        /// <summary>
        /// Deletes a table column only if both checks hold. Its #STDT# pair must match stDt and
        /// endDt, and it must carry the custom-date comment holding that same pair. Columns filled
        /// without the comment are kept. Each check re-reads the layouts from the sheet.
        /// </summary>
        public static void DeleteDatePlaceholder(ref Worksheet currws, string col, int row, string stDt, string endDt)
        {
             LayoutEditorBL _layoutEditorBL = new LayoutEditorBL();
             List<LayoutDetails> lytList = _layoutEditorBL.GetLayoutDetailsFromSheet(currws.Name, true);
             LayoutDetails lyt = _layoutEditorBL.GetLayoutForCell(col, row, ref lytList);

             String allcol = "";
             for (int i = ExtensionMethods.Asc(lyt.TablePlaceholder.StartCol);
                 i <= ExtensionMethods.Asc(lyt.TablePlaceholder.EndCol); i++)
             {
                 if (IsDatePlaceholder(ref currws,
                         ExtensionMethods.Chr(i).ToString(), lyt.StartRow,stDt,endDt))
                 {
                     // Builds a list such as ",C,E", which is trimmed to "C,E" before being split.
                     allcol += "," + ExtensionMethods.Chr(i);
                 }
             }

             if (allcol != "")
             {
                 allcol = allcol.TrimStart(',');
                 String[] strarr = allcol.Split(',');

                 // Deletes from right to left because each deletion shifts cells left. Removing C
                 // first would move E to D, so the stored letter E would then point at the wrong
                 // column.
                 for (int i = strarr.Length-1; i > -1; i--)
                 {                     
                    string stdt = "", enddt ="";
                    if (IsCustomDatePlaceholder(ref currws, strarr[i].ToString(), lyt.StartRow,
                    ref stdt,ref enddt))
                    {
                        if(stdt ==stDt && enddt == endDt)
                        {
                             Microsoft.Office.Interop.Excel.Range rg = currws.get_Range(strarr[i] + lyt.GetActualStartRow(), strarr[i] + lyt.GetActualEndRow());
                             rg.Delete(Microsoft.Office.Interop.Excel.XlDeleteShiftDirection.xlShiftToLeft);
                        }
                    }
                     
                 }
                 
             }
          }

        /// <summary>
        /// Uses the row of #STDT# if it exists. Otherwise it starts at the layout's StartRow and
        /// adds rows for the rows other placeholders take. It adds 1 for a consolidated or
        /// standalone domain without a restated placeholder, 2 for one with a restated placeholder,
        /// and 1 for a restated placeholder alone. For example, StartRow 5 with both consolidated
        /// and restated gives 7.
        /// </summary>
        public static void GetDatePlaceholderRow(ref Worksheet currws, LayoutDetails lyt, ref int RowNo)
        {
            bool exists = false;
            foreach (Placeholder s in lyt.TopPlaceholders())
            {
                   if (s.PlaceholderId == "#STDT#")
                   {
                        RowNo = s.StartRow;
                        exists = true;
                        break;
                   }
            }

            if (!exists)
            {
                RowNo = lyt.StartRow;
                
                string templateType = "";
                string cell_restated = "";
                if (GenerateTemplate.IsConsolidatedPlaceholderPresent(lyt, ref currws, ref templateType) || GenerateTemplate.IsStandaloneDomainPresent(lyt, ref currws, ref templateType))
                {
                    if (!GenerateTemplate.IsRestatedPlaceholderPresentInLayout(lyt, ref currws, ref cell_restated))
                    {
                        RowNo = RowNo + 1;
                    }
                    else
                    {
                        RowNo = RowNo + 2;
                    }
                }
                else
                {
                  if(GenerateTemplate.IsRestatedPlaceholderPresentInLayout(lyt, ref currws, ref cell_restated))
                      RowNo = RowNo + 1;
                }
            }
        }
    }
}
