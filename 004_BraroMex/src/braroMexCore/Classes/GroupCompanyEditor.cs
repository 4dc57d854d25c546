/*
 * Adds, tags and removes "Group" and "Company" column sets in the worksheet layouts of a report,
 * driven by whether the report's nature is "Consolidated". A layout counts as split when its left
 * domain column, in a row above the table, holds a string whose dimension part matches the
 * configured consolidated nature-of-report dimension. Each table column's entry in the top domain
 * row then holds that layout's member at the "#DOM#" placeholder's position. AddCompanyToLayout
 * and DeleteCompanyFromLayout are the main entry points, and AddRemoveCompanyInDefaultExtLink
 * picks between them for a whole sheet. They rely on SetGroupCompanyDomain,
 * ClearGroupCompanyDomain and the group-header helpers, which change sheet rows and cells in
 * place, so layout coordinates are re-read from the sheet after each structural change.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Office.Interop.Excel;
using System.Text.RegularExpressions;
using TaxonomyLoader;
using braroMex.braroMexCore;
using braroMex.IXVIVEL.Utility;

namespace braroMex.braroMexCore.Classes
{
    class GroupCompanyEditor
    {
        #region Private Members
        /// <summary>
        /// Cache for GetCompanyDomainString, filled on the first call and kept for the process
        /// lifetime, so later changes to NatureOfReportConsolidated are not seen.
        /// </summary>
        private static string CompanyDomainString = null;
        #endregion

        #region Public Methods

        #region Add functionalities
        /// <summary>
        /// Adds the company to layout.
        /// </summary>
        /// <param name="lytDet">The lyt det.</param>
        /// <param name="currWs">The curr ws.</param>
        /// <param name="retRow">The ret row.</param>
        /// <param name="IsGenSheet">if set to <c>true</c> [is gen sheet].</param>
        public bool AddCompanyToLayout(LayoutDetails lytDet, Microsoft.Office.Interop.Excel.Worksheet currWs, out int retRow, bool IsGenSheet)
        {
            // bStatus only becomes true in the LayoutByCompany branch, after a copy of a layout is
            // made; every other branch returns false even when it changed the sheet.
            bool bStatus = false; retRow = 0;
            SheetDetails sDetails = new SheetDetails(currWs.Name);
            if (sDetails == null) { return false; }

            try
            {
                // If nature of report is not consolidated - return false
                if (CommonData._NatureofReport != "Consolidated")
                { return false; }

                // If layout is textblock or template - return false.
                if (lytDet.LayoutType == "LytTxb" || lytDet.LayoutType == "LytTpl") { return false; }

                // If group company attribute is not present - return false.
                if (!CommonData.IsAttributeAllowed(sDetails.ExtendedLink, "Consolidated")) { return false; }

                // Check for natureofreport domain is present in the layout.
                int rowNo = 0;
                // A layout that already has the nature-of-report dimension is already split into
                // Group/Company, so nothing is added twice.
                bool groupDomainPresent = IsNatureOfReportDimensionPresent(lytDet, currWs, out rowNo);
                if (groupDomainPresent) { return false; }

                LayoutEditorBL BL = new LayoutEditorBL();

                // For extended links listed in OnlyCompanyElr, no columns or layouts are copied:
                // every column of each related layout is tagged "Company" and the method returns
                // false.
                if (CommonData._APPCONFIG.OnlyCompanyElr.Contains(sDetails.ExtendedLink.ElrPart()))
                {
                    List<LayoutDetails> sheetLyts = BL.GetRelatedLayoutDetails(currWs.Name, lytDet.LayoutIndex);
                    if (sheetLyts == null || sheetLyts.Count <= 0)
                    {
                        return false;
                    }
                    // Reversing the list to add last layout first
                    sheetLyts.Reverse();
                    // The list is walked after Reverse, so the bottom layout is handled first; a
                    // template or text-block layout anywhere in the list stops the whole run with
                    // false.
                    for (int counter = 0; counter < sheetLyts.Count; counter++)
                    {
                        LayoutDetails dDetails = sheetLyts[counter];
                        if (dDetails.LayoutType == "LytTxb" || dDetails.LayoutType == "LytTpl")
                        {
                            return false;
                        }
                        string strStCol = dDetails.TablePlaceholder.StartCol;
                        string strEndCol = dDetails.TablePlaceholder.EndCol;

                        SetGroupCompanyDomain(strStCol, strEndCol, ref dDetails, currWs, "Company");
                    }
                    return false;
                }


                // Column mode: when LayoutByCompany is false, each table gets a copy of its own
                // columns placed to its right, and the copy becomes the Company half.
                if (!Convert.ToBoolean(lytDet.LytCustomization.LayoutByCompany))
                {
                    // Adds copy of company columns
                    // Get the related document's layout details - except for present one
                    LayoutEditorBL lytEdBL = new LayoutEditorBL();
                    List<LayoutDetails> sheetLyts = lytEdBL.GetRelatedLayoutDetails(currWs.Name, lytDet.LayoutIndex);
                    if (sheetLyts == null || sheetLyts.Count <= 0)
                    {
                        return false;
                    }
                    // Reversing the list to add last layout first
                    sheetLyts.Reverse();
                    for (int counter = 0; counter < sheetLyts.Count; counter++)
                    {
                        LayoutDetails dDetails = sheetLyts[counter];
                        if (dDetails.LayoutType == "LytTxb" || dDetails.LayoutType == "LytTpl")
                        {
                            return false;
                        }
                        // The plain group header row is removed before the Group/Company domain
                        // row is added, because AddGroupHeader and the domain row do not coexist
                        // on a split layout.
                        DeleteGroupHeader(dDetails.TablePlaceholder.StartCol, dDetails.TablePlaceholder.EndCol, ref dDetails, currWs);

                        // A layout that already has a Company column is left as it is, so repeated
                        // calls do not keep adding copies.
                        if (!IsComapanyPlaceholderPresent(dDetails, currWs, out string stcol))
                        {
                            // Copy and add the above topdata into the new comapany column
                            Range rngTo = currWs.get_Range(dDetails.TablePlaceholder.StartCol + Convert.ToString(dDetails.GetActualStartRow()), dDetails.TablePlaceholder.EndCol + Convert.ToString(dDetails.GetActualEndRow()));
                            // The copied table cells are inserted one column right of EndCol with
                            // xlShiftToRight, so anything to the right of the table moves over
                            // rather than being overwritten.
                            Range rngFrom = currWs.get_Range((dDetails.TablePlaceholder.EndCol.Asc() + 1).Chr() + Convert.ToString(dDetails.GetActualStartRow()));
                            rngFrom.Insert(Microsoft.Office.Interop.Excel.XlInsertShiftDirection.xlShiftToRight, rngTo.Copy(Type.Missing));

                            string strStCol = dDetails.TablePlaceholder.StartCol;
                            string strEndCol = dDetails.TablePlaceholder.EndCol;
                            // With StartCol B and EndCol D, copys is 3, newStCol is E and
                            // newEndCol is G: the copy has the same width as the original table.
                            int copys = strEndCol.Asc() - strStCol.Asc() + 1;
                            string newStCol = (strEndCol.Asc() + 1).Chr();
                            string newEndCol = (strEndCol.Asc() + copys).Chr();

                            // The copied cells still hold the original values and comments, so the
                            // new columns are cleared before they are tagged.
                            SetNewCompanyColumns(newStCol, newEndCol, dDetails, currWs);

                            // The layout end column is widened by the number of copied columns,
                            // and coordinates are re-read from the sheet so that the tagging below
                            // uses the current placeholder rows.
                            dDetails.EndCol = (dDetails.EndCol.Asc() + copys).Chr();
                            BL.GetLayoutDetailsFromLayoutCordinates(ref currWs, ref dDetails, true);

                            // The original columns are tagged Group first; that call also adds the
                            // "#DOM#" row if it is missing, so the Company call after it finds the
                            // row already present.
                            SetGroupCompanyDomain(strStCol, strEndCol, ref dDetails, currWs, "Group");
                            SetGroupCompanyDomain(newStCol, newEndCol, ref dDetails, currWs, "Company");
                        }
                    }
                }
                else
                {
                    // Layout mode: when LayoutByCompany is true, the whole layout is copied below,
                    // and the copy becomes the Company version while the original becomes Group.
                    LayoutEditorBL lytEdBL = new LayoutEditorBL();
                    List<LayoutDetails> sheetLyts = lytEdBL.GetRelatedLayoutDetails(currWs.Name, lytDet.LayoutIndex);

                    List<LayoutDetails> lDets = new List<LayoutDetails>();
                    if (sheetLyts == null || sheetLyts.Count <= 0)
                    {
                        return false;
                    }
                    // Reversing the list to add last layout first
                    sheetLyts.Reverse();
                    for (int counter = 0; counter < sheetLyts.Count; counter++)
                    {
                        LayoutDetails dDetails = sheetLyts[counter];
                        if (dDetails.LayoutType == "LytTxb" || dDetails.LayoutType == "LytTpl")
                        {
                            return false;
                        }
                        DeleteGroupHeader(dDetails.TablePlaceholder.StartCol, dDetails.TablePlaceholder.EndCol, ref dDetails, currWs);

                        string strStCol = dDetails.TablePlaceholder.StartCol;
                        string strEndCol = dDetails.TablePlaceholder.EndCol;
                        SetGroupCompanyDomain(strStCol, strEndCol, ref dDetails, currWs, "Group");
                        // The updated details are written back to the list because the second pass
                        // reads them by index.
                        sheetLyts[counter] = dDetails;
                    }

                    for (int counter = 0; counter < sheetLyts.Count; counter++)
                    {
                        LayoutDetails dDetails = sheetLyts[counter];

                        // Tagging added rows, so each layout is looked up again by LayoutID from a
                        // fresh read of the sheet, and its coordinates are recomputed before
                        // copying.
                        List<LayoutDetails> lDetsSheet = lytEdBL.GetLayoutDetailsFromSheet(currWs.Name, false);
                        dDetails = lDetsSheet.Find(p => p.LayoutID == dDetails.LayoutID);
                        lytEdBL.GetLayoutDetailsFromLayoutCordinates(ref currWs, ref dDetails, true);
                        lDets.Add(dDetails);
                    }
                    // lDets was built in reversed order; reversing again restores the sheet's
                    // top-to-bottom order for copying.
                    lDets.Reverse();

                    LayoutDetails copyLytDets = null;
                    for (int counter = 0; counter < lDets.Count; counter++)
                    {
                        CustomDateEditor DateEditor = new CustomDateEditor();
                        // The first copy is anchored on the last layout of the sheet; each later
                        // copy is anchored on the copy made just before it, so the copies form a
                        // block below all originals in the same order.
                        if (counter == 0)
                        {
                            copyLytDets = lDets[lDets.Count - 1];
                        }
                        // CopyLayout also writes a row value into retRow, which is passed back to
                        // the caller through the out parameter.
                        LayoutDetails newLytDet = DateEditor.CopyLayout(currWs, lDets[counter], copyLytDets, ref retRow);
                        copyLytDets = null;
                        copyLytDets = newLytDet;
                        // bStatus is set even when CopyLayout returns null; only the Company
                        // tagging is skipped for a null copy.
                        bStatus = true;
                        if (newLytDet != null)
                        {
                            string strStCol = newLytDet.TablePlaceholder.StartCol;
                            string strEndCol = newLytDet.TablePlaceholder.EndCol;

                            SetGroupCompanyDomain(strStCol, strEndCol, ref newLytDet, currWs, "Company");
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Called for a generated sheet (IsGenSheet true), the exception is rethrown to the
                // caller instead of being shown to the user.
                if (!IsGenSheet)
                {
                    MsgBox.Show(MessageResource.GEN_02, ex);
                }
                else
                {
                    throw ex;
                }
            }
            // Errors shown to the user fall through to here, so the caller gets whatever bStatus
            // held when the failure happened.
            return bStatus;
        }
        #endregion

        #region Delete Functionalites
        /// <summary>
        /// Undoes AddCompanyToLayout for the layout's related layouts, using the same three cases:
        /// only-company links, layout mode and column mode. Nothing happens unless the given layout
        /// carries the nature-of-report dimension.
        /// </summary>
        public void DeleteCompanyFromLayout(LayoutDetails lytDet, Microsoft.Office.Interop.Excel.Worksheet currWs)
        {
            try
            {
                int rowNo = 0;
                LayoutEditorBL BL = new LayoutEditorBL();
                bool groupDomainPresent = IsNatureOfReportDimensionPresent(lytDet, currWs, out rowNo);
                if (groupDomainPresent)
                {
                    SheetDetails sDetails = new SheetDetails(currWs.Name);
                    if (sDetails == null) { return; }
                    // Only-company links have no copied columns or layouts, so only the domain
                    // tags are cleared from layouts with a Company column.
                    if (CommonData._APPCONFIG.OnlyCompanyElr.Contains(sDetails.ExtendedLink.ElrPart()))
                    {
                        // Delete Company Columns for each layout
                        List<LayoutDetails> sheetLyts = GetRelatedLayoutsForGroupCompany(lytDet, currWs, "Company");
                        // Reversing the list to add last layout first
                        if (sheetLyts != null && sheetLyts.Count > 0)
                        {
                            sheetLyts.Reverse();
                            for (int counter = 0; counter < sheetLyts.Count; counter++)
                            {
                                LayoutDetails dDetails = sheetLyts[counter];
                                ClearGroupCompanyDomain(dDetails.TablePlaceholder.StartCol, dDetails.TablePlaceholder.EndCol, dDetails, currWs, null);
                            }
                        }
                        // Returning here keeps the LayoutByCompany logic below from also running
                        // for an only-company link.
                        return;
                    }

                    if (Convert.ToBoolean(lytDet.LytCustomization.LayoutByCompany))
                    {
                        // Delete Company Columns for each layout
                        List<LayoutDetails> sheetLyts = GetRelatedLayoutsForGroupCompany(lytDet, currWs, "Company");
                        // Reversing the list to add last layout first
                        if (sheetLyts != null && sheetLyts.Count > 0)
                        {
                            sheetLyts.Reverse();
                            for (int counter = 0; counter < sheetLyts.Count; counter++)
                            {
                                LayoutDetails dDetails = sheetLyts[counter];
                                // Entire rows from the layout's first actual row to two rows past
                                // its last row are deleted with xlShiftUp, which removes the
                                // copied layout and the two rows that follow it.
                                Range rngTo = currWs.get_Range(dDetails.GetActualStartCol() + dDetails.GetActualStartRow(), dDetails.GetActualEndCol() + (dDetails.GetActualEndRow() + 2)).EntireRow;
                                rngTo.Delete(XlDeleteShiftDirection.xlShiftUp);
                            }

                            sheetLyts = null;
                            // After the Company layouts are gone, the layouts that are left are
                            // fetched again as Group layouts and lose their domain tags.
                            sheetLyts = GetRelatedLayoutsForGroupCompany(lytDet, currWs, "Group");
                            sheetLyts.Reverse();
                            for (int counter = 0; counter < sheetLyts.Count; counter++)
                            {
                                LayoutDetails dDetails = sheetLyts[counter];
                                ClearGroupCompanyDomain(dDetails.TablePlaceholder.StartCol, dDetails.TablePlaceholder.EndCol, dDetails, currWs, null);
                            }
                        }
                    }
                    else
                    {
                        // Delete Company Columns for each layout
                        List<LayoutDetails> sheetLyts = BL.GetRelatedLayoutDetails(currWs.Name, lytDet.LayoutIndex);

                        // Reversing the list to add last layout first
                        if (sheetLyts != null && sheetLyts.Count > 0)
                        {
                            sheetLyts.Reverse();
                            for (int counter = 0; counter < sheetLyts.Count; counter++)
                            {
                                LayoutDetails dDetails = sheetLyts[counter];
                                // In column mode the Company half runs from the detected Company
                                // column to the table's EndCol; deleting it with xlShiftToLeft
                                // pulls any cells to its right back over.
                                if (IsComapanyPlaceholderPresent(dDetails, currWs, out string stcol))
                                {
                                    Range rngTo = currWs.get_Range(stcol + dDetails.GetActualStartRow(), dDetails.TablePlaceholder.EndCol + dDetails.GetActualEndRow());
                                    rngTo.Delete(XlDeleteShiftDirection.xlShiftToLeft);
                                }
                                ClearGroupCompanyDomain(dDetails.TablePlaceholder.StartCol, dDetails.TablePlaceholder.EndCol, dDetails, currWs, null);
                            }
                        }
                    }
                }

            }
            catch (Exception ex)
            {
                // Errors are shown to the user and not rethrown, unlike AddCompanyToLayout with
                // IsGenSheet set.
                MsgBox.Show(MessageResource.GEN_02, ex);
            }
        }


        /// <summary>
        /// Clear the company columns.
        /// </summary>
        /// <param name="startCol">The start col.</param>
        /// <param name="EndCol">The end col.</param>
        /// <param name="currWs">The curr ws.</param>
        public void ClearGroupCompanyDomain(string startCol, string EndCol, LayoutDetails lytDet, Microsoft.Office.Interop.Excel.Worksheet currWs, string strTag)
        {
            // rowNo receives the row of the nature-of-report domain row, which is the row whose
            // placeholder gets deleted.
            int rowNo = 0;
            try
            {
                // startCol, EndCol and strTag play no part here; the row and columns come from
                // lytDet, and nothing happens if the domain row is not found.
                bool groupDomainPresent = IsNatureOfReportDimensionPresent(lytDet, currWs, out rowNo);
                if (groupDomainPresent)
                {
                    LayoutEditorBL layEdBl = new LayoutEditorBL();
                    // Clears the dimension string from the left domain cell at the layout's
                    // StartRow, not at rowNo.
                    currWs.get_Range((lytDet.GetLeftDomainCol() + lytDet.StartRow)).Value2 = null;
                    Range rng = currWs.get_Range(lytDet.TablePlaceholder.StartCol + rowNo);
                    // DeletePlaceholderFromLayout takes no arguments and works on the current
                    // selection, so the cell on the domain row must be selected first.
                    rng.Select();
                    string strStatus = layEdBl.DeletePlaceholderFromLayout();

                    // For a consolidated report, the plain "Group" header row is put back once the
                    // domain row is removed, so the layout stays marked as Group.
                    if (CommonData._NatureofReport == "Consolidated")
                    {
                        // Get the related document's layout details - except for present one
                        LayoutEditorBL BL = new LayoutEditorBL();
                        List<LayoutDetails> sheetLyts = BL.GetLayoutDetailsFromSheet(currWs.Name, false);
                        // Deleting the row moved the layout, so its details are fetched again by
                        // LayoutID before the header is added.
                        lytDet = sheetLyts.Find(p => p.LayoutID == lytDet.LayoutID);
                        BL.GetLayoutDetailsFromLayoutCordinates(ref currWs, ref lytDet, true);
                        AddGroupHeader(lytDet.TablePlaceholder.StartCol, lytDet.TablePlaceholder.EndCol, ref lytDet, currWs);
                    }
                }

            }
            catch
            {
            }
        }
        #endregion


        #endregion

        #region Private Functions

        /// <summary>
        /// Sets the new company columns.
        /// </summary>
        /// <param name="startCol">The start col.</param>
        /// <param name="EndCol">The end col.</param>
        /// <param name="lytDet">The lyt det.</param>
        /// <param name="currWs">The curr ws.</param>
        private void SetNewCompanyColumns(string startCol, string EndCol, LayoutDetails lytDet, Microsoft.Office.Interop.Excel.Worksheet currWs)
        {
            // Any failure, including a bad column letter, ends the method silently and leaves the
            // columns partly cleared.
            try
            {
                for (int counter = startCol.Asc(); counter <= EndCol.Asc(); counter++)
                {
                    // Every new column gets width 22, whatever the width of the column it was
                    // copied from.
                    currWs.get_Range(counter.Chr() + lytDet.StartRow).EntireColumn.ColumnWidth = 22;
                    for (int RowNo = lytDet.TablePlaceholder.StartRow; RowNo <= lytDet.TablePlaceholder.EndRow; RowNo++)
                    {
                        Range rng = currWs.get_Range(counter.Chr() + RowNo);
                        // Locked cells keep their copied value, such as headers or labels; only
                        // unlocked cells, which hold entered data, are emptied.
                        if (!(bool)rng.Locked)
                        {
                            rng.Value2 = null;
                        }
                        string strComment = string.Empty;
                        try
                        {
                            // Reading Comment.Text throws when the cell has no comment; the empty
                            // catch leaves strComment empty, so ClearComments is skipped for that
                            // cell.
                            strComment = CommonData._WORKBOOK.Application.WorksheetFunction.Clean(rng.Comment.Text(Type.Missing, Type.Missing, Type.Missing));
                        }
                        catch
                        {
                        }
                        if (strComment != string.Empty)
                        {
                            rng.ClearComments();
                        }
                    }
                }
                // Sets width 22 on EndCol and the three columns after it at the table's start row,
                // which covers the columns right of the new block.
                Range myRange2 = currWs.get_Range(EndCol + lytDet.TablePlaceholder.StartRow, (EndCol.Asc() + 3).Chr() + lytDet.TablePlaceholder.StartRow);
                myRange2.ColumnWidth = 22;
            }
            catch
            {
            }
        }


        /// <summary>
        /// Sets the group company domain.
        /// </summary>
        /// <param name="startCol">The start col.</param>
        /// <param name="EndCol">The end col.</param>
        /// <param name="lytDet">The lyt det.</param>
        /// <param name="currWs">The curr ws.</param>
        public bool SetGroupCompanyDomain(string startCol, string EndCol, ref LayoutDetails lytDet, Microsoft.Office.Interop.Excel.Worksheet currWs, string strTag)
        {
            // rowNo ends up as the row of the nature-of-report domain row, found in the sheet or
            // created below.
            int rowNo = 0;
            try
            {
                // The company domain string is used first for the left domain cell, whatever
                // strTag is.
                string strDomString = GetCompanyDomainString();

                int iStCol = startCol.Asc();
                int iEndCol = EndCol.Asc();

                bool groupDomainPresent = IsNatureOfReportDimensionPresent(lytDet, currWs, out rowNo);
                // When the layout has no domain row yet, a "#DOM#" top placeholder row is added at
                // StartRow, and the dimension string is written into its left domain cell.
                if (!groupDomainPresent)
                {
                    LayoutEditorBL subBl = new LayoutEditorBL();
                    subBl.AddPlaceholderToLayout("#DOM#", true, ref lytDet, ref currWs, lytDet.StartRow, lytDet.TablePlaceholder.StartCol, PlaceholderType.Top);

                    // Only the first two parts of the company domain string, split on S_HycDimDom,
                    // are written back joined by the same separator. If the string has no
                    // separator, reading arrHYC[1] throws, and the catch ends the method, which
                    // still returns true.
                    string[] arrHYC = System.Text.RegularExpressions.Regex
                                              .Split(strDomString, DomainElement.S_HycDimDom);
                    currWs.get_Range(lytDet.GetLeftDomainCol() + lytDet.StartRow).Value2 =
                                        arrHYC[0] + DomainElement.S_HycDimDom + arrHYC[1];
                    rowNo = lytDet.StartRow;
                }

                int iTopDomRow = lytDet.GetTopDomainRow();

                // "Group" uses the standalone nature-of-report value and "Company" uses the
                // resolved company string; any other tag keeps the company string.
                if (strTag == "Group")
                {
                    strDomString = null;
                    strDomString = GetGroupDomainString();
                }
                else if (strTag == "Company")
                {
                    strDomString = null;
                    strDomString = GetCompanyDomainString();
                }

                // Each column between startCol and EndCol gets the chosen member merged into its
                // top domain cell, and a visible label on the domain row.
                for (int cur = iStCol; cur <= iEndCol; cur++)
                {
                    string strTopdom = ((Microsoft.Office.Interop.Excel.Range)currWs.get_Range(cur.Chr() + iTopDomRow, Type.Missing)).Value2.ToNullString();
                    List<string> lstDomains = new List<string>();
                    // A temporary "#DOM#" placeholder covering the table width on rowNo is built
                    // only to ask GetCurrentDomainPosition for this dimension's index in the top
                    // domain list.
                    Placeholder tPlaceholder = new Placeholder();
                    tPlaceholder.PlaceholderId = "#DOM#";
                    tPlaceholder.StartRow = rowNo;
                    tPlaceholder.EndRow = rowNo;
                    tPlaceholder.StartCol = lytDet.TablePlaceholder.StartCol;
                    tPlaceholder.EndCol = lytDet.TablePlaceholder.EndCol;
                    // get the current domain position
                    int currDomPostion = lytDet.GetCurrentDomainPosition(tPlaceholder);

                    // An existing list has its entry at that index replaced; an empty cell gets a
                    // list holding only this member. A position past the list's end throws, and
                    // the catch ends the whole method.
                    if (strTopdom != null)
                    {
                        lstDomains = Regex.Split(strTopdom, DomainElement.S_DimCom).ToList();
                        lstDomains.RemoveAt(currDomPostion);
                    }
                    lstDomains.Insert(currDomPostion, strDomString);

                    // Entries are joined back with S_DimCom, the same separator used for
                    // splitting, so the other dimensions in the cell keep their order.
                    currWs.get_Range(cur.Chr() + iTopDomRow, Type.Missing).Value2 = string.Join(DomainElement.S_DimCom, lstDomains.ToArray());
                    currWs.get_Range(cur.Chr() + rowNo).HorizontalAlignment = XlHAlign.xlHAlignCenter;

                    // Only "Group" and "Company" get a label in the domain row; any other tag
                    // leaves that cell unchanged.
                    if (strTag == "Group")
                    {
                        currWs.get_Range(cur.Chr() + rowNo).Value2 = "Group";
                    }
                    else if (strTag == "Company")
                    {
                        currWs.get_Range(cur.Chr() + rowNo).Value2 = "Company";
                    }

                }
            }
            catch
            {
            }
            // Returns true in every case, including after a swallowed exception, so the result
            // cannot tell a caller whether tagging succeeded.
            return true;
        }

        /// <summary>
        /// Adds the group header.
        /// </summary>
        /// <param name="startCol">The start col.</param>
        /// <param name="EndCol">The end col.</param>
        /// <param name="lytDet">The lyt det.</param>
        /// <param name="currWs">The curr ws.</param>
        public bool AddGroupHeader(string startCol, string EndCol, ref LayoutDetails lytDet, Microsoft.Office.Interop.Excel.Worksheet currWs)
        {
            // Returns true only when a header row was added; template and text-block layouts,
            // split layouts and layouts that already have a header all return false.
            int rowNo = 0;
            try
            {
                if (lytDet.LayoutType == "LytTxb" || lytDet.LayoutType == "LytTpl")
                {
                    return false;
                }

                // Check for natureofreport domain is present in the layout.
                bool groupDomainPresent = IsNatureOfReportDimensionPresent(lytDet, currWs, out rowNo);
                if (groupDomainPresent)
                {
                    return false;
                }

                // The check for an existing "#GRPHEAD#" in the top region keeps a second header
                // row from being added on repeated calls.
                if (lytDet.GetPlaceholderInRegion("#GRPHEAD#", PlaceholderType.Top).Count > 0)
                {
                    return false;
                }

                LayoutEditorBL subBl = new LayoutEditorBL();
                // The header placeholder is inserted at the layout's StartRow, and that same row
                // is labelled below.
                subBl.AddPlaceholderToLayout("#GRPHEAD#", true, ref lytDet, ref currWs, lytDet.StartRow, lytDet.TablePlaceholder.StartCol, PlaceholderType.Top);

                int iRow = lytDet.StartRow;
                for (int cur = startCol.Asc(); cur <= EndCol.Asc(); cur++)
                {
                    currWs.get_Range(cur.Chr() + iRow).HorizontalAlignment = XlHAlign.xlHAlignCenter;
                    currWs.get_Range(cur.Chr() + iRow).Value2 = "Group";
                    // Header cells are locked; SetNewCompanyColumns only clears unlocked cells, so
                    // these labels survive a column copy.
                    currWs.get_Range(cur.Chr() + iRow).Locked = true;

                }
                return true;
            }
            catch
            {
            }
            // Reached only when an exception was swallowed.
            return false;
        }

        /// <summary>
        /// Deletes the group header.
        /// </summary>
        /// <param name="startCol">The start col.</param>
        /// <param name="EndCol">The end col.</param>
        /// <param name="lytDet">The lyt det.</param>
        /// <param name="currWs">The curr ws.</param>
        public bool DeleteGroupHeader(string startCol, string EndCol, ref LayoutDetails lytDet, Microsoft.Office.Interop.Excel.Worksheet currWs)
        {
            try
            {
                if (lytDet.LayoutType == "LytTxb" || lytDet.LayoutType == "LytTpl")
                {
                    return false;
                }

                // Returns false when there is no header to remove, so it is harmless to call on
                // any layout.
                if (lytDet.GetPlaceholderInRegion("#GRPHEAD#", PlaceholderType.Top).Count == 0)
                {
                    return false;
                }

                int iRow = 0;
                // The first top placeholder with the "#GRPHEAD#" id gives the row to delete; 0
                // means none was found, since worksheet rows start at 1.
                foreach (Placeholder plcHolder in lytDet.TopPlaceholders())
                {
                    if (plcHolder.PlaceholderId == "#GRPHEAD#")
                    {
                        iRow = plcHolder.StartRow;
                        break;
                    }
                }

                if (iRow != 0)
                {
                    LayoutEditorBL subBl = new LayoutEditorBL();


                    Range rng = currWs.get_Range(lytDet.TablePlaceholder.StartCol + iRow, Type.Missing);
                    // As in ClearGroupCompanyDomain, the delete works on the selected cell, so the
                    // cell on the header row in the table's start column is selected first.
                    rng.Select();
                    string strStatus = subBl.DeletePlaceholderFromLayout();
                    // An empty status is taken as success; only then is the caller's StartRow,
                    // passed by ref, lowered by one.
                    if (strStatus == string.Empty)
                    {
                        lytDet.StartRow = lytDet.StartRow - 1;
                    }
                }

                // Returns true even when no header row was found or the delete returned a
                // non-empty status.
                return true;
            }
            catch
            {
            }
            return false;
        }

        /// <summary>
        /// ADDS/REMOVES the company in default extended link for the consolidated documents.
        /// </summary>
        /// <param name="sheetName">Name of the sheet.</param>
        public void AddRemoveCompanyInDefaultExtLink(string sheetName)
        {
            // The sheet is looked up by name in the shared workbook; the rest of the method works
            // only on that worksheet.
            Microsoft.Office.Interop.Excel.Worksheet currWs = CommonData._WORKBOOK.Sheets[sheetName] as Microsoft.Office.Interop.Excel.Worksheet;
            LayoutEditorBL lytEdBL = new LayoutEditorBL();

            SheetDetails sDetails = new SheetDetails(currWs.Name);
            if (sDetails == null) { return; }

            if (CommonData._NatureofReport == "Consolidated")
            {
                // On a consolidated report, sheets that are not the default group sheet only get a
                // plain "Group" header on each layout, and sheets for only-company links get
                // nothing.
                if (!SheetEditorBL.IsDefaultGroupSheet(currWs.Name))
                {
                    if (CommonData._APPCONFIG.OnlyCompanyElr.Contains(sDetails.ExtendedLink.ElrPart()))
                    {
                        return;
                    }
                    SheetEditorBL SBL = new SheetEditorBL();
                    SheetDetails workBook = SBL.GetSheetDetails(currWs.Name, true, true);//Get the Sheet details.
                    List<LayoutDetails> lDets = workBook.Layouts;
                    if (lDets == null || lDets.Count == 0)
                    {
                        return;
                    }

                    // Layouts are handled from the bottom up, so rows added for a lower layout do
                    // not move the stored rows of layouts above it that are still waiting.
                    lDets.Reverse();

                    for (int t = 0; t < lDets.Count; t++)
                    {
                        LayoutDetails lytDet = lDets[t];
                        AddGroupHeader(lytDet.TablePlaceholder.StartCol, lytDet.TablePlaceholder.EndCol, ref lytDet, currWs);
                    }
                }
                else
                {
                    // Add company Columns
                    List<LayoutDetails> lDets = lytEdBL.GetRootLayoutDetail(currWs, true);
                    if (lDets == null || lDets.Count == 0)
                    {
                        return;
                    }

                    lDets.Reverse();

                    for (int t = 0; t < lDets.Count; t++)
                    {
                        LayoutDetails lytDet = lDets[t];
                        // IsGenSheet is true here, so an exception inside AddCompanyToLayout is
                        // rethrown out of this method instead of being shown.
                        this.AddCompanyToLayout(lytDet, currWs, out _, true);
                    }
                }
            }
            else
            {

                // When the report is not consolidated, the split is undone: plain layouts lose
                // their group header and split layouts lose their Company part.
                List<LayoutDetails> lDets = lytEdBL.GetRootLayoutDetail(currWs, true);
                if (lDets == null || lDets.Count == 0)
                {
                    return;
                }

                lDets.Reverse();

                for (int t = 0; t < lDets.Count; t++)
                {
                    LayoutDetails lytDet = lDets[t];

                    int rowNo = 0;

                    if (!IsNatureOfReportDimensionPresent(lytDet, currWs, out rowNo))
                    {
                        DeleteGroupHeader(lytDet.TablePlaceholder.StartCol, lytDet.TablePlaceholder.EndCol, ref lytDet, currWs);
                    }
                    else
                    {
                        DeleteCompanyFromLayout(lytDet, currWs);
                    }
                }
            }
        }


        /// <summary>
        /// Gets the related layouts.
        /// </summary>
        /// <param name="lytDet">The lyt det.</param>
        /// <param name="currWs">The curr ws.</param>
        /// <param name="strTag">The STR tag.</param>
        public List<LayoutDetails> GetRelatedLayoutsForGroupCompany(LayoutDetails lytDet, Microsoft.Office.Interop.Excel.Worksheet currWs, string strTag)
        {
            // subLyts is created before any call that can throw, so a failure returns the layouts
            // gathered so far instead of null.
            List<LayoutDetails> subLyts = null;
            try
            {
                LayoutEditorBL lytEdBL = new LayoutEditorBL();
                subLyts = new List<LayoutDetails>();
                List<LayoutDetails> sheetLyts = lytEdBL.GetRelatedLayoutDetails(currWs.Name, lytDet.LayoutIndex);
                int iRowNo = 0;
                bool bIsNOFPresent = IsNatureOfReportDimensionPresent(lytDet, currWs, out iRowNo);
                // "Group" returns every related layout when lytDet has no domain row. Otherwise it
                // returns layouts with no Company column, plus layouts whose Company column starts
                // at the table's own StartCol (the whole table is Company, as on only-company
                // links).
                if (strTag == "Group")
                {
                    if (!bIsNOFPresent)
                    {
                        subLyts = sheetLyts;
                    }
                    else
                    {
                        foreach (LayoutDetails lyt in sheetLyts)
                        {
                            if (!IsComapanyPlaceholderPresent(lyt, currWs, out string strCol))
                            {
                                subLyts.Add(lyt);
                            }
                            else
                            {
                                if (strCol == lyt.TablePlaceholder.StartCol)
                                {
                                    subLyts.Add(lyt);
                                }
                            }
                        }
                    }
                }
                else if (strTag == "Company")
                {
                    // "Company" returns only layouts that have a Company column; any other tag
                    // returns an empty list.
                    foreach (LayoutDetails lyt in sheetLyts)
                    {
                        if (IsComapanyPlaceholderPresent(lyt, currWs, out string stcol))
                        {
                            subLyts.Add(lyt);
                        }
                    }
                }
            }
            catch
            {
            }
            return subLyts;
        }


        /// <summary>
        /// Scans the left domain column from the layout's StartRow down to, but not including, the
        /// table's first row. It splits each non-empty cell on S_HycDimDom and compares the
        /// ElementId of the second part with the second colon-separated field of
        /// NatureOfReportConsolidated. On the first match it returns true with rowno set to that
        /// row; otherwise it returns false with rowno 0. An entry without two colon-separated
        /// fields makes the Split index throw.
        /// </summary>
        public static bool IsNatureOfReportDimensionPresent(LayoutDetails lyt, Microsoft.Office.Interop.Excel.Worksheet currWs, out int rowno)
        {
            rowno = 0;
            for (int row = lyt.StartRow; row < lyt.TablePlaceholder.StartRow; row++)
            {
                string strDomString = ((Microsoft.Office.Interop.Excel.Range)currWs.get_Range(lyt.GetLeftDomainCol() + row, Type.Missing)).Value2.ToNullString();
                if (strDomString != null)
                {
                    string[] arrHypDim = Regex.Split(strDomString, DomainElement.S_HycDimDom);
                    if (arrHypDim.Length > 1)
                    {
                        if (arrHypDim[1].ElementId() == CommonData._APPCONFIG.NatureOfReportConsolidated.Split(':')[1])
                        {
                            rowno = row;
                            return true;
                        }
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Scans the table's columns left to right on the top domain row, using the same dimension
        /// test as IsNatureOfReportDimensionPresent. It returns the first matching column letter in
        /// stcol; with no match it returns false and stcol stays null. Only the second part of the
        /// whole cell string is compared, after splitting on S_HycDimDom.
        /// </summary>
        public static bool IsComapanyPlaceholderPresent(LayoutDetails lyt, Microsoft.Office.Interop.Excel.Worksheet currWs, out string stcol)
        {
            stcol = null;
            int iTopDomRow = lyt.GetTopDomainRow();

            for (int cur = lyt.TablePlaceholder.StartCol.Asc(); cur <= lyt.TablePlaceholder.EndCol.Asc(); cur++)
            {
                string strTopdom = ((Microsoft.Office.Interop.Excel.Range)currWs.get_Range(cur.Chr() + iTopDomRow, Type.Missing)).Value2.ToNullString();

                if (strTopdom != null)
                {
                    string[] arrTopDoms;

                    arrTopDoms = Regex.Split(strTopdom, DomainElement.S_HycDimDom);

                    if (arrTopDoms.Length > 1)
                    {
                        if (arrTopDoms[1].ElementId() == CommonData._APPCONFIG.NatureOfReportConsolidated.Split(':')[1])
                        {
                            stcol = cur.Chr();
                            return true;
                        }
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Single-column form of IsComapanyPlaceholderPresent: the same test on one column of the
        /// top domain row, with no scan and no column returned.
        /// </summary>
        public static bool IsCompanyPresentInColumn(LayoutDetails lyt, string stcol, Microsoft.Office.Interop.Excel.Worksheet ws)
        {
            int iTopDomRow = lyt.GetTopDomainRow();
            string strTopdom = ((Microsoft.Office.Interop.Excel.Range)ws.get_Range(stcol + iTopDomRow, Type.Missing)).Value2.ToNullString();

            if (strTopdom != null)
            {
                string[] arrTopDoms;

                arrTopDoms = Regex.Split(strTopdom, DomainElement.S_HycDimDom);

                if (arrTopDoms.Length > 1)
                {
                    if (arrTopDoms[1].ElementId() == CommonData._APPCONFIG.NatureOfReportConsolidated.Split(':')[1])
                    {
                        return true;
                    }
                }
            }
            return false;
        }
        #endregion


        #region Public Functions
        /// <summary>
        /// Tells which half the selected column belongs to. If the Company part starts at E and the
        /// table ends at G, selecting F gives "Company" and C gives "Group". Layouts without the
        /// domain row or without a Company column always give "Group", and null is returned only
        /// when an exception is caught.
        /// </summary>
        public static string GetLayoutTypeGroupCompany(string selCol, LayoutDetails lyt, Microsoft.Office.Interop.Excel.Worksheet currWs)
        {
            try
            {
                int rowNo = 0;
                bool groupDomainPresent = IsNatureOfReportDimensionPresent(lyt, currWs, out rowNo);
                if (groupDomainPresent)
                {
                    string stcol;
                    bool comapanyPlaceholderPresent = IsComapanyPlaceholderPresent(lyt, currWs, out stcol);
                    if (comapanyPlaceholderPresent)
                    {
                        if (selCol.Asc() >= stcol.Asc() && selCol.Asc() <= lyt.TablePlaceholder.EndCol.Asc())
                        {
                            return "Company";
                        }
                        return "Group";
                    }
                    return "Group";
                }
                return "Group";
            }
            catch
            {
            }
            return null;
        }


        /// <summary>
        /// NatureOfReportConsolidated is read as hypercube:dimension:domain ids. With exactly three
        /// parts, each id other than "0" is resolved to an href through TaxonomyManaging, and the
        /// parts are combined by DomainElement.GetDomainString. An empty result, or a setting
        /// without three parts, falls back to the raw setting. The result is cached in
        /// CompanyDomainString.
        /// </summary>
        public static string GetCompanyDomainString()
        {
            if (CompanyDomainString != null)
            {
                return CompanyDomainString;
            }
            string strCompanyReporting = string.Empty;

            TaxonomyManaging tManager = new TaxonomyManaging();

            string[] strNatureOfReport = null;
            strNatureOfReport = CommonData._APPCONFIG.NatureOfReportConsolidated.Split(':');

            DomainElement subDomain = new DomainElement();

            if (strNatureOfReport.Length == 3)
            {
                // Get Hypercube + Hycdimension + Domain
                subDomain.HycHref = strNatureOfReport[0] != "0" ? tManager.GetHrefById(strNatureOfReport[0]) : strNatureOfReport[0];
                subDomain.DimHref = strNatureOfReport[1] != "0" ? tManager.GetHrefById(strNatureOfReport[1]) : strNatureOfReport[1];
                subDomain.DomHref = strNatureOfReport[2] != "0" ? tManager.GetHrefById(strNatureOfReport[2]) : strNatureOfReport[2];

                strCompanyReporting = DomainElement.GetDomainString(subDomain);

                if (strCompanyReporting == string.Empty)
                {
                    strCompanyReporting = CommonData._APPCONFIG.NatureOfReportConsolidated;
                }
            }
            else
            {
                strCompanyReporting = CommonData._APPCONFIG.NatureOfReportConsolidated;
            }

            CompanyDomainString = strCompanyReporting;

            return strCompanyReporting;
        }

        /// <summary>
        /// Builds the same three hrefs as GetCompanyDomainString but returns them as a
        /// DomainElement, re-reading the setting on every call without a cache. A setting without
        /// three parts yields a new DomainElement with no hrefs set.
        /// </summary>
        public static DomainElement GetCompanyDomainElement()
        {
            string strCompanyReporting = string.Empty;

            TaxonomyManaging tManager = new TaxonomyManaging();

            string[] strNatureOfReport = null;
            strNatureOfReport = CommonData._APPCONFIG.NatureOfReportConsolidated.Split(':');

            DomainElement subDomain = new DomainElement();

            if (strNatureOfReport.Length == 3)
            {
                // Get Hypercube + Hycdimension + Domain
                subDomain.HycHref = strNatureOfReport[0] != "0" ? tManager.GetHrefById(strNatureOfReport[0]) : strNatureOfReport[0];
                subDomain.DimHref = strNatureOfReport[1] != "0" ? tManager.GetHrefById(strNatureOfReport[1]) : strNatureOfReport[1];
                subDomain.DomHref = strNatureOfReport[2] != "0" ? tManager.GetHrefById(strNatureOfReport[2]) : strNatureOfReport[2];
            }
            return subDomain;
        }

        /// <summary>
        /// Picks DefaultHypercubeCons when isCmpnyPres is true and DefaultHypercubeRes otherwise,
        /// and returns that id resolved to an href; isRestPres does not affect the result.
        /// </summary>
        public static string GetDefaultHypercube(bool isCmpnyPres, bool isRestPres)
        {
            string name = string.Empty;
            string strHycId = string.Empty;
            if (isCmpnyPres)
            {
                strHycId = CommonData._APPCONFIG.DefaultHypercubeCons;
            }
            else
            {
                strHycId = CommonData._APPCONFIG.DefaultHypercubeRes;
            }

            TaxonomyLoader.TaxonomyManaging tManager = new TaxonomyManaging();
            name = tManager.GetHrefById(strHycId);
            return name;
        }


        /// <summary>
        /// Returns the NatureOfReportStandalone setting as it is, with no taxonomy lookup and no
        /// caching, unlike the company string.
        /// </summary>
        public static string GetGroupDomainString()
        {
            return CommonData._APPCONFIG.NatureOfReportStandalone;
        }


        #endregion



    }
}
