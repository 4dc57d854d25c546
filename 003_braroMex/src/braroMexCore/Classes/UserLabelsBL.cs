/*
 * Writes and refreshes the user-label cells beside a layout's table. SetUserLabel finds each table
 * column (horizontal label placeholder) or row (vertical one) whose dimension domain elements
 * include a given DomHref. It rewrites that line's label cell so the new label takes the element's
 * slot in a separator-joined list. ReloadUserLabel walks the label cells of the left or top
 * #DIMUSRLBL# placeholder and hands each non-empty one to a single AddUserLabel form through
 * FillDetails and UpdateUserLabels.
 */
#region Using Directives
using System;
using Business = Microsoft.Office.Interop.Excel;
using Microsoft.Office.Interop.Excel;
using braroMex.braroMexCore.UI.Forms;

#endregion

namespace braroMex.braroMexCore.Classes
{
    partial class UserLabelsBL
    {
        /// <summary>
        /// Every table line whose domain elements contain DomHref is rewritten, not just the first.
        /// The method's only return statement returns true.
        /// </summary>
        public bool SetUserLabel(ref Microsoft.Office.Interop.Excel.Worksheet ws, ref LayoutDetails lytDet, string DomHref, string UserLabel, ref Placeholder usrLblPlc)
        {
            if (lytDet.IsPlaceholderHorizontal(usrLblPlc))
            {
                int startCol = lytDet.TablePlaceholder.StartCol.Asc();
                int endCol = lytDet.TablePlaceholder.EndCol.Asc();
                for (int i = startCol; i <= endCol; i++)
                {
                    // Domain elements for column i are looked up at the table's start row; columns
                    // with none, or without DomHref, are left as they are.
                    var domEles = GetPlaceholderValue.GetTopDimensionDomainForCell(i.Chr(),
                       lytDet.TablePlaceholder.StartRow, ref ws, ref lytDet);
                    if (domEles != null)
                    {
                        var domEle = domEles.Find(p => p.DomHref == DomHref);

                        if (domEle != null)
                        {
                            // index is the slot the new label fills and cnt the number of slots in
                            // the rebuilt text.
                            int index = domEles.IndexOf(domEle);
                            int cnt = domEles.Count;
                            string[] lblArr = null;
                            // The old text is split on AddUserLabel.s_Lbl and padded with nulls up
                            // to cnt so the other slots can be copied back; a blank cell leaves
                            // lblArr null and those slots empty.
                            string sheetVal =
                                (ws as Business._Worksheet).get_Range(i.Chr() + usrLblPlc.StartRow).Value2.ToNullString();
                            if (sheetVal != null && sheetVal != "")
                            {
                                lblArr = sheetVal.Split(AddUserLabel.s_Lbl);
                                if (lblArr.Length < cnt)
                                    Array.Resize(ref lblArr, cnt);
                            }
                            sheetVal = "";
                            // Every slot but the last is followed by a separator. Example: cnt 3,
                            // index 1 and old parts a, b, c with label N give a, N, c joined by
                            // separators. A padded null part adds nothing to the string. With
                            // lblArr null, other slots add only their separator and a last slot
                            // adds nothing.
                            for (int k = 0; k < cnt; k++)
                            {
                                if (k == index)
                                {
                                    if (k == cnt - 1)
                                    {
                                        sheetVal += UserLabel;
                                    }
                                    else
                                    {
                                        sheetVal += UserLabel + AddUserLabel.s_Lbl;
                                    }
                                }
                                else
                                {
                                    if (k == cnt - 1)
                                    {
                                        if (lblArr != null)
                                            sheetVal += lblArr[k];
                                    }
                                    else
                                    {
                                        if (lblArr != null)
                                            sheetVal += lblArr[k] + AddUserLabel.s_Lbl;
                                        else
                                        {
                                            sheetVal += AddUserLabel.s_Lbl;
                                        }
                                    }
                                }
                            }
                            // sheetVal_2 is cnt - 1 separators with no text; if the rebuild equals
                            // it, every slot is empty and the cell is cleared. Example: cnt 3, an
                            // empty label and a blank cell give two separators, written back as an
                            // empty string.
                            string sheetVal_2 = "";
                            int cnt1 = domEles.Count;
                            for (int j = 0; j < cnt1 - 1; j++)
                            {
                                sheetVal_2 += AddUserLabel.s_Lbl;
                            }
                            if (sheetVal == sheetVal_2)
                            {
                                sheetVal = "";
                            }
                            (ws as Business._Worksheet).get_Range(i.Chr() + usrLblPlc.StartRow).Value2 = sheetVal;
                        }
                    }
                }
            }
            else if (lytDet.IsPlaceholderVertical(usrLblPlc))
            {
                // The vertical case repeats the rebuild row by row, with left-dimension elements
                // looked up at the table's start column and the label cell in the placeholder's
                // column on row i.
                int startRow = lytDet.TablePlaceholder.StartRow;
                int endRow = lytDet.TablePlaceholder.EndRow;
                for (int i = startRow; i <= endRow; i++)
                {
                    var domEles = GetPlaceholderValue.GetLftDimenstionDomainForCell(lytDet.TablePlaceholder.StartCol,
                          i, ref ws, ref lytDet);

                    if (domEles != null)
                    {
                        var domEle = domEles.Find(p => p.DomHref == DomHref);

                        if (domEle != null)
                        {
                            int index = domEles.IndexOf(domEle);
                            int cnt = domEles.Count;
                            string[] lblArr = null;
                            string sheetVal =
                                (ws as Business._Worksheet).get_Range(usrLblPlc.StartCol + i).Value2.ToNullString();
                            if (sheetVal != null && sheetVal != "")
                            {
                                lblArr = sheetVal.Split(AddUserLabel.s_Lbl);
                                if (lblArr.Length < cnt)
                                    Array.Resize(ref lblArr, cnt);
                            }
                            sheetVal = "";
                            for (int k = 0; k < cnt; k++)
                            {
                                if (k == index)
                                {
                                    if (k == cnt - 1)
                                    {
                                        sheetVal += UserLabel;
                                    }
                                    else
                                    {
                                        sheetVal += UserLabel + AddUserLabel.s_Lbl;
                                    }
                                }
                                else
                                {
                                    if (k == cnt - 1)
                                    {
                                        if (lblArr != null)
                                            sheetVal += lblArr[k];
                                    }
                                    else
                                    {
                                        if (lblArr != null)
                                            sheetVal += lblArr[k] + AddUserLabel.s_Lbl;
                                        else
                                        {
                                            sheetVal += AddUserLabel.s_Lbl;
                                        }
                                    }
                                }
                            }
                            string sheetVal_2 = "";
                            int cnt1 = domEles.Count;
                            for (int j = 0; j < cnt1 - 1; j++)
                            {
                                sheetVal_2 += AddUserLabel.s_Lbl;
                            }
                            if (sheetVal == sheetVal_2)
                            {
                                sheetVal = "";
                            }
                            (ws as Business._Worksheet).get_Range(usrLblPlc.StartCol + i).Value2 = sheetVal;
                        }
                    }
                }
            }
            return true;
        }

        /// <summary>
        /// isHorizontal selects the top or left #DIMUSRLBL# placeholder; if that side has none,
        /// nothing is done.
        /// </summary>
        public void ReloadUserLabel(ref Microsoft.Office.Interop.Excel.Worksheet ws, ref LayoutDetails lytDet,
            bool isHorizontal)
        {
            if (!isHorizontal)
            {
                var usrLblPlc = lytDet.LeftPlaceholders().Find(p => p.PlaceholderId == "#DIMUSRLBL#");
                if (usrLblPlc != null)
                {
                    // The scan starts at the placeholder's own start row and runs to the table's
                    // end row.
                    int startRow = usrLblPlc.StartRow;
                    int endRow = lytDet.TablePlaceholder.EndRow;
                    // One form instance serves every cell and is closed once after the loop;
                    // UpdateUserLabels runs only when FillDetails returns true for that cell.
                    AddUserLabel frmUsrLbl = new AddUserLabel();
                    for (int i = startRow; i <= endRow; i++)
                    {
                        var sheetLbl =
                            (ws as Business._Worksheet).get_Range(usrLblPlc.StartCol + i)
                                .Value2.ToNullString();
                        // Blank label cells are skipped, so only cells already holding text are
                        // passed to the form.
                        if (sheetLbl != null && sheetLbl != "")
                        {
                            var fnd = frmUsrLbl.FillDetails(usrLblPlc.StartCol, i, ref ws, ref lytDet, ref usrLblPlc,false);
                            if(fnd)
                            frmUsrLbl.UpdateUserLabels();
                        }
                    }
                    frmUsrLbl.Close();
                }


            }
            else
            {
                var usrLblPlc = lytDet.TopPlaceholders().Find(p => p.PlaceholderId == "#DIMUSRLBL#");
                if (usrLblPlc != null)
                {
                    int startCol = usrLblPlc.StartCol.Asc();
                    // The bound is the layout's EndCol and the test is i < endCol, so that last
                    // column is not visited.
                    int endCol = lytDet.EndCol.Asc();
                    AddUserLabel frmUsrLbl = new AddUserLabel();
                    for (int i = startCol; i < endCol; i++)
                    {
                        var sheetLbl =
                            (ws as Business._Worksheet).get_Range(i.Chr() + usrLblPlc.StartRow)
                                .Value2.ToNullString();
                        if (sheetLbl != null && sheetLbl != "")
                        {
                            var fnd = frmUsrLbl.FillDetails(i.Chr(), usrLblPlc.StartRow, ref ws, ref lytDet, ref usrLblPlc, false);
                            if (fnd)
                                frmUsrLbl.UpdateUserLabels();
                        }
                    }
                    frmUsrLbl.Close();
                }
            }
        }
    }
}
