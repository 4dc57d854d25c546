/*
 * Provides the Excel action-pane control whose grouped buttons change the layout under the active
 * cell: footnotes and text blocks in value cells, line-item order, domain and typed-domain rows,
 * custom date columns, restated and consolidated or standalone columns, tuple rows, and serial or
 * user-label placeholders. Most handlers follow one path. CheckDoubleClick guards against cell
 * edit mode. GetPlaceholderLayoutForActiveCell turns the active cell into a column name, row,
 * LayoutDetails and Placeholder. The handler then checks the PlaceholderId and report settings,
 * and makes any sheet edit between Startup.UnlockAllSheets and Startup.LockAllSheets. Workbook,
 * project configuration and report settings come from the static CommonData, not from fields of
 * this control. AddToActionPane and DeleteFromActionPane mount and remove instances of the
 * control.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using braroMex.braroMexCore.Classes;
using Microsoft.Office.Interop.Excel;
using System;
using System.Text.RegularExpressions;
using System.Drawing;
using braroMex.braroMexCore.UI.Forms;
using TaxonomyLoader;
using System.Linq;
using XPPanel = braroMex.braroMexCore.UI.UserControls.UIComponents.XPPanel;
using braroMex.IXVIVEL.UI.UserControls;

namespace braroMex.braroMexCore.UI.UserControls
{
    public class RightClickPopup : UserControl
    {
        /// <summary>
        /// Created with each popup instance. The handlers that edit sheets call the static
        /// Startup.UnlockAllSheets and LockAllSheets, and the two move handlers create a local
        /// Startup for UnProtect and Protect.
        /// </summary>
        Startup st = new Startup();

        /// <summary>
        /// Runs InitializeComponent first, because the panels and buttons it creates are used by
        /// every following line. TogglePanelState is then called once on each of the nine panels.
        /// </summary>
        public RightClickPopup()
        {
            InitializeComponent();
            xpPanel1.TogglePanelState();
            xpPanel2.TogglePanelState();
            xpPanel3.TogglePanelState();
            xpPanel4.TogglePanelState();
            xpPanel5.TogglePanelState();
            xpPanel6.TogglePanelState();
            xpPanel7.TogglePanelState();
            xpPanel8.TogglePanelState();
            xpPanel9.TogglePanelState();
            // The Restated panel (xpPanel5) and the Consolidated panel (xpPanel6) are shown or
            // hidden from CommonData only here. A later change to _IsRestated or _NatureofReport
            // is reflected only in a popup built afterwards, such as the new instance that
            // AddToActionPane adds.
            if (CommonData._IsRestated)
                xpPanel5.Visible = true;
            else
                xpPanel5.Visible = false;
            if (CommonData._NatureofReport == "Consolidated")
                xpPanel6.Visible = true;
            else
                xpPanel6.Visible = false;
            // InitializeComponent added btnShwHidDom to the Domain panel. Removing it here means
            // the button, and with it btnShwHidDom_Click, cannot be reached from this pane.
            xpPanel3.Controls.Remove(btnShwHidDom);
        }
        /// <summary>
        /// Selecting the active sheet throws while Excel is editing a cell. The catch turns that
        /// into a message and a false result, and callers return at once on false, before reading
        /// any worksheet data. Any other exception thrown by Select ends in the same message.
        /// </summary>
        public bool CheckDoubleClick()
        {
            try
            {
                (CommonData._WORKBOOK.Application.ActiveSheet as Worksheet).Select();
                return (true);
            }
            catch
            {
                MessageBox.Show(LngLbl.Get("Worksheet is in edit-mode. Press Esc and then click any braroMex Menu"));
                return (false);

            }


        }
        /// <summary>
        /// Works through several stages and returns false at the first miss. The active workbook
        /// must be CommonData._WORKBOOK, compared by Name. The sheet must have active SheetDetails
        /// with at least one layout. LayoutEditorBL must find a layout containing the cell, and
        /// then a placeholder inside that layout. colName and rowNo are written only on success.
        /// lyt can already hold a layout when the placeholder lookup fails, so callers must go by
        /// the return value.
        /// </summary>
        public static bool GetPlaceholderLayoutForActiveCell(ref string colName, ref int rowNo, ref Placeholder plc, ref LayoutDetails lyt)
        {
            if (CommonData._WORKBOOK.Application.ActiveWorkbook.Name != CommonData._WORKBOOK.Name)
                return (false);
            Worksheet ws = CommonData._WORKBOOK.ActiveSheet as Worksheet;
            int col = CommonData._WORKBOOK.Application.ActiveCell.Column;
            int row = CommonData._WORKBOOK.Application.ActiveCell.Row;
            SheetEditorBL se = new SheetEditorBL();
            // A null SheetDetails and an inactive sheet are treated alike: both end the lookup
            // with false.
            SheetDetails sd = se.GetSheetDetails(ws.Name, true, true);
            if (sd == null || !sd.IsActive)
                return (false);
            List<LayoutDetails> ldl = sd.Layouts;
            if (ldl == null || ldl.Count == 0)
                return (false);
            LayoutEditorBL le = new LayoutEditorBL();
            // col.Chr() gives the column text that the layout lookups take and that later calls
            // join with the row as colName + rowNo for get_Range. ldl is passed by ref, as
            // GetLayoutForCell declares it.
            lyt = le.GetLayoutForCell(col.Chr(), row, ref ldl);
            if (lyt == null)
                return (false);
            plc = le.GetPlaceholderForCell(col.Chr(), row, ref lyt);
            if (plc == null)
                return (false);
            colName = col.Chr();
            rowNo = row;
            return (true);
        }
        /// <summary>
        /// Hands everything to ShowFootNoteEditor, which runs the edit-mode, workbook, sheet and
        /// placeholder checks itself.
        /// </summary>
        public void btnFn_Click(object sender, EventArgs e)
        {
            ShowFootNoteEditor();
        }
        /// <summary>
        /// Clears the footnote of a value cell, which is a #TABLE# placeholder. The stored footnote
        /// is deleted through FootNotesBL(true).DeleteFootNote first. After that, the footnote
        /// comment on the cell is removed, between UnlockAllSheets and LockAllSheets like the other
        /// sheet edits in this control.
        /// </summary>
        public void btnClrFn_Click(object sender, EventArgs e)
        {
            if (!CheckDoubleClick()) return;
            if (CommonData._WORKBOOK.Application.ActiveWorkbook.Name != CommonData._WORKBOOK.Name)
                return;
            Worksheet ws = CommonData._WORKBOOK.ActiveSheet as Worksheet;
            // The sheet named by _PROJECTCONFIG.StartupSheet is excluded from the value-cell,
            // domain, line-item and tuple actions. The date, restated and consolidated handlers do
            // not test it.
            if (ws.Name == CommonData._PROJECTCONFIG.StartupSheet)
            {
                MessageBox.Show(LngLbl.Get("This option is not available for Startup Sheet"));
                return;
            }
            string colName = "";
            int rowNo = 0;
            Placeholder plc = null;
            LayoutDetails lyt = null;
            if (!GetPlaceholderLayoutForActiveCell(ref colName, ref rowNo, ref plc, ref lyt))
            {
                MessageBox.Show(LngLbl.Get("Invalid Cell or Sheet"));
                return;
            }
            if (plc.PlaceholderId != "#TABLE#")
            {
                MessageBox.Show(LngLbl.Get("This option is available only for the value cells.") + Environment.NewLine + LngLbl.Get("Please select a value cell"));
                return;
            }
            object val = CommonData._WORKBOOK.Application.ActiveCell.Value2;
            Microsoft.Office.Interop.Excel.Range r = ws.get_Range((colName + rowNo), Type.Missing);
            // The user confirms only when the cell has a non-empty value and already carries a
            // footnote comment. Cancel leaves the handler with nothing changed.
            if (val != null && val.ToString() != "" && CommentData.HasFootnoteComment(ref r))
            {
                if (MessageBox.Show(LngLbl.Get("Do you want to delete footnote for this cell?"), LngLbl.Get("Confirm Delete"), MessageBoxButtons.OKCancel) == DialogResult.Cancel) return;
            }
            if (!CommentData.HasFootnoteComment(ref r))
            {
                MessageBox.Show(LngLbl.Get("Cannot clear footnote because no footnote data is entered"));
            }
            // The true argument pairs with the true that ShowFootNoteEditor passes to
            // FrmHtmlEditor. btnClrRtx_Click pairs false with the false that the rich-text editor
            // receives.
            FootNotesBL fbl = new FootNotesBL(true);
            if (!fbl.DeleteFootNote(rowNo, colName, ref ws))
            {
                MessageBox.Show(LngLbl.Get("Clearing footnote failed"));
            }
            Startup.UnlockAllSheets(ws.Name);
            // The comment is removed from the same address, colName + rowNo. This happens after
            // the stored footnote has been deleted, and while the sheets are unlocked.
            Microsoft.Office.Interop.Excel.Range _r = ws.get_Range((colName + rowNo), Type.Missing);
            CommentData.DeleteFootnoteComment(ref _r);
            Startup.LockAllSheets(ws.Name);
        }
        public void btnRtx_Click(object sender, EventArgs e)
        {
            ShowRichTextEditor();
        }
        /// <summary>
        /// Resets a text-block value cell. The cell must be #TABLE# and IsCurrentCellText must
        /// accept it. The literal "Add Text Block" marks the empty state, so a null value or that
        /// literal means there is nothing to clear. After a successful DeleteFootNote the cell gets
        /// the same literal back and is locked. The empty check therefore treats a cleared cell as
        /// empty the next time.
        /// </summary>
        public void btnClrRtx_Click(object sender, EventArgs e)
        {
            if (!CheckDoubleClick()) return;
            if (CommonData._WORKBOOK.Application.ActiveWorkbook.Name != CommonData._WORKBOOK.Name)
                return;
            Worksheet ws = CommonData._WORKBOOK.ActiveSheet as Worksheet;
            if (ws.Name == CommonData._PROJECTCONFIG.StartupSheet)
            {
                MessageBox.Show(LngLbl.Get("This option is not available for Startup Sheet"));
                return;
            }
            string colName = "";
            int rowNo = 0;
            Placeholder plc = null;
            LayoutDetails lyt = null;
            if (!GetPlaceholderLayoutForActiveCell(ref colName, ref rowNo, ref plc, ref lyt))
            {
                MessageBox.Show(LngLbl.Get("Invalid Cell or Sheet"));
                return;
            }
            if (plc.PlaceholderId != "#TABLE#")
            {
                MessageBox.Show(LngLbl.Get("This option is available only for the value cells.") + Environment.NewLine + LngLbl.Get("Please select a value cell"));
                return;
            }
            if (CheckPrimaryElement.IsCurrentCellText(colName, rowNo, ref ws))
            {
                object val = ws.get_Range((colName + rowNo), Type.Missing).Value2;
                if (val == null || val.ToString() == "Add Text Block")
                {
                    MessageBox.Show(LngLbl.Get("Cannot clear Text block item because no text data is entered"));
                    return;
                }
                // Confirmation is asked only when the value equals TextData.RichTextKey. Any other
                // text value is cleared without a prompt.
                if (val != null && val.ToString() == TextData.RichTextKey)
                {
                    if (MessageBox.Show(LngLbl.Get("Do you want to delete rich-text for this cell?"), LngLbl.Get("Confirm Delete"), MessageBoxButtons.OKCancel) == DialogResult.Cancel) return;
                }
                // FootNotesBL is built with false here, while the footnote clear uses true. The
                // same DeleteFootNote call serves both kinds of cell content.
                FootNotesBL fbl = new FootNotesBL(false);
                if (fbl.DeleteFootNote(rowNo, colName, ref ws))
                {
                    Startup.UnlockAllSheets(ws.Name);
                    // The literal is written and the cell locked while the sheets are unlocked.
                    // LockAllSheets then restores protection with the cell locked.
                    ws.get_Range((colName + rowNo)).Value2 = "Add Text Block";
                    ws.get_Range((colName + rowNo)).Locked = true;
                    Startup.LockAllSheets(ws.Name);
                    MessageBox.Show(LngLbl.Get("Text block deleted sucessfully"));
                }
                else
                {
                    MessageBox.Show(LngLbl.Get("Unable to remove Text block. Please try again"));
                }
            }
            else
            {
                MessageBox.Show(LngLbl.Get("Selected row is not String-Item type. Please Select a row which is String-Item Type"));
            }
        }
        /// <summary>
        /// Adds a domain row for the #DOM# placeholder under the active cell. When TypedMembers
        /// finds typed members in the layout and fills xsde, the typed path runs with the sheets
        /// unlocked. Otherwise the dimension path asks for confirmation and opens AddDimDom. The
        /// typed path opens AddTypedDomain in every case but one: a single typed member that
        /// IsNumericTypeTypedMember accepts, with a single left #DOM# placeholder. In that case the
        /// next number is generated and written here.
        /// </summary>
        public void btnAddDom_Click(object sender, EventArgs e)
        {
            if (!CheckDoubleClick()) return;
            Worksheet ws = CommonData._WORKBOOK.ActiveSheet as Worksheet;
            if (ws.Name == CommonData._PROJECTCONFIG.StartupSheet)
            {
                MessageBox.Show("This option is not available for" + " Startup Sheet");
                return;
            }
            string colName = "";
            int rowNo = 0;
            Placeholder plc = null;
            LayoutDetails lyt = null;
            if (!GetPlaceholderLayoutForActiveCell(ref colName, ref rowNo, ref plc, ref lyt))
            {
                MessageBox.Show(LngLbl.Get("Invalid Cell or Sheet"));
                return;
            }
            if (rowNo == 0)
            {
                MessageBox.Show(LngLbl.Get("Please select a Cell that is part of layout"));
                return;
            }
            if (plc.PlaceholderId != "#DOM#")
            {
                MessageBox.Show(LngLbl.Get("Please select a Cell in Domain placeholder only"));
                return;
            }
            List<XsdElement> xsde = new List<XsdElement>();
            if (TypedMembers.IsTypedMemberPresentInLayout(ws, lyt, ref xsde))
            {
                Startup st = new Startup();
                Startup.UnlockAllSheets(ws.Name);
                TaxonomyManaging ts = new TaxonomyManaging();
                LayoutEditorBL led = new LayoutEditorBL();
                CustomItemType ci = new CustomItemType();
                // plcs holds the #DOM# placeholders in the left region. A count above one sends a
                // numeric typed member to the dialog instead of the automatic numbering below.
                List<Placeholder> plcs = lyt.GetPlaceholderInRegion("#DOM#", PlaceholderType.Left);

                if (xsde.Count > 1)
                {
                    AddTypedDomain testdialognew = new AddTypedDomain(lyt, ref ws, xsde);
                    testdialognew.ShowDialog();
                }
                else
                {
                    XsdElement xe = xsde[0];
                    if (!TypedMembers.IsNumericTypeTypedMember(xe.TypedDomainRef, ref ci))
                    {
                        AddTypedDomain testdialognew = new AddTypedDomain(lyt, ref ws, xsde);
                        testdialognew.ShowDialog();
                    }
                    else
                    {
                        if (plcs.Count > 1)
                        {
                            AddTypedDomain testdialognew = new AddTypedDomain(lyt, ref ws, xsde);
                            testdialognew.ShowDialog();
                        }
                        else
                        {
                            DomainElement de = new DomainElement();
                            List<DomainElement> DE = new List<DomainElement>();
                            DE.Add(de);
                            string href = ts.GetHrefById(xe.Id);
                            List<string> href1 = new List<string>();
                            href1.Add(href);
                            // GetLatestIntegerValue runs before SetTypedDomainInLayout, so i
                            // reflects the layout before the new row exists. rowNo goes by ref, so
                            // the value lands on whatever row SetTypedDomainInLayout leaves in it.
                            // Values below 10 get one leading zero: i = 7 becomes "07", while i =
                            // 12 stays "12" and i = 123 stays "123".
                            int i = TypedMembers.GetLatestIntegerValue(ws, lyt, href, rowNo);
                            TypedMembers.SetTypedDomainInLayout(ref ws, ref lyt, DE, href1, true, ref rowNo);
                            string domid = Convert.ToString(i);
                            if (i < 10)
                                domid = "0" + domid;
                            // The text format "@" is set before Value2 is written, so Excel keeps
                            // "07" as text and does not turn it into the number 7. The target cell
                            // is in lyt.StartCol at the row that is current after
                            // SetTypedDomainInLayout.
                            ws.get_Range((lyt.StartCol) + rowNo, Type.Missing).NumberFormat = "@";
                            ws.get_Range((lyt.StartCol) + rowNo, Type.Missing).Value2 = domid;
                        }
                    }

                }

                Startup.LockAllSheets(ws.Name);
            }
            else
            {

                // GetHycDimensionForDomainPlaceholder returns one string holding dimension and
                // domain, split on DomainElement.S_HycDimDom, which Regex.Split treats as a
                // pattern. Index [1] requires the separator to be present in the string. dimPrefix
                // is read from a header cell. For a vertical placeholder that cell is in the
                // placeholder's column, on the row before the table's StartRow. Otherwise it is in
                // the placeholder's row, in the column built from the table's StartCol through
                // Asc() - 1 and Chr(). The header cell must be non-null for ToString.
                string prevalue = lyt.GetHycDimensionForDomainPlaceholder(plc, ref ws);
                string dim = Regex.Split(prevalue, DomainElement.S_HycDimDom)[0];
                string domain = Regex.Split(prevalue, DomainElement.S_HycDimDom)[1];
                string dimPrefix = "";
                if (lyt.IsPlaceholderVertical(plc))
                    dimPrefix = ((ws.get_Range(plc.StartCol + (lyt.TablePlaceholder.StartRow - 1), Type.Missing).Value2).ToString());
                else
                    dimPrefix = ((ws.get_Range((lyt.TablePlaceholder.StartCol.Asc() - 1).Chr() + plc.StartRow, Type.Missing).Value2).ToString());
                if (MessageBox.Show(LngLbl.Get("Do you want to add new domain for Dimensions") + "?", LngLbl.Get("Confirm Add Domain"), MessageBoxButtons.YesNo) == DialogResult.No) return;


                // AddDimDom gets the sheet, layout and placeholder by ref and makes the change
                // itself. Unlike the typed path, this path does no unlock or lock in the handler.
                AddDimDom testDialog = new AddDimDom(ref ws, ref lyt, ref plc);

                testDialog.ShowDialog();
            }

        }
        /// <summary>
        /// Removes the domain at the active cell. With typed members present, the user confirms,
        /// and TypedMembers.DeleteTypedDomainFromLayout removes the entry at rowNo and colName
        /// while the sheets are unlocked. Without typed members, LayoutEditorBL deletes by row for
        /// a vertical placeholder and by column for a horizontal one. A placeholder that is neither
        /// leaves the sheet unchanged. The non-typed path asks no question and does no unlock or
        /// lock in this handler.
        /// </summary>
        public void btnDelCurrDom_Click(object sender, EventArgs e)
        {
            if (!CheckDoubleClick()) return;
            Worksheet ws = CommonData._WORKBOOK.ActiveSheet as Worksheet;
            if (ws.Name == CommonData._PROJECTCONFIG.StartupSheet)
            {
                MessageBox.Show(LngLbl.Get("This option is not available for ") + " Startup Sheet");
                return;
            }
            string colName = "";
            int rowNo = 0;
            Placeholder plc = null;
            LayoutDetails lyt = null;
            if (!GetPlaceholderLayoutForActiveCell(ref colName, ref rowNo, ref plc, ref lyt))
            {
                MessageBox.Show(LngLbl.Get("Invalid Cell or Sheet"));
                return;
            }
            if (rowNo == 0)
            {
                MessageBox.Show(LngLbl.Get("Please select a Cell that is part of layout"));
                return;
            }
            if (plc.PlaceholderId != "#DOM#")
            {
                MessageBox.Show(LngLbl.Get("Please select a Cell in Domain placeholder only"));
                return;
            }

            List<XsdElement> xsde = new List<XsdElement>();
            if (TypedMembers.IsTypedMemberPresentInLayout(ws, lyt, ref xsde))
            {
                if (MessageBox.Show(LngLbl.Get("Do you really want to delete selected typed domain?"), LngLbl.Get("Confirm Delete"), MessageBoxButtons.YesNo) == DialogResult.Yes)
                {
                    Startup st = new Startup();
                    Startup.UnlockAllSheets(ws.Name);
                    string href = "";
                    bool IsNumericType = false;
                    TaxonomyManaging ts = new TaxonomyManaging();
                    foreach (XsdElement xe in xsde)
                    {
                        CustomItemType ci = new CustomItemType();
                        href = ts.GetHrefById(xe.Id);
                        if (TypedMembers.IsNumericTypeTypedMember(xe.TypedDomainRef, ref ci))
                        {
                            IsNumericType = true;
                        }

                    }
                    // xsde is the full list filled by IsTypedMemberPresentInLayout. It is handed
                    // over together with rowNo and colName of the active cell, and lyt goes by
                    // ref.
                    TypedMembers.DeleteTypedDomainFromLayout(ws, rowNo, colName, ref lyt, xsde);
                    Startup.LockAllSheets(ws.Name);
                }

            }
            else
            {
              
                // Orientation picks the key: a vertical placeholder is deleted by row number, a
                // horizontal one by column name.
                if (lyt.IsPlaceholderVertical(plc))
                {
                    LayoutEditorBL le = new LayoutEditorBL();
                    le.DeleteVerticalDomComb(ref ws, ref lyt, ref plc, rowNo);
                }
                else if (lyt.IsPlaceholderHorizontal(plc))
                {
                    LayoutEditorBL le = new LayoutEditorBL();
                    le.DeleteHorizontalDomComb(ref ws, ref lyt, ref plc, colName);
                }
            }

        }
        /// <summary>
        /// Removes a whole dimension from a vertical layout. The guards run in order. The
        /// placeholder must be #DOM# and vertical. It must sit in the column built from the table's
        /// StartCol through Asc() - 1 and Chr(). The layout must have more than one left #DOM#
        /// placeholder. The user then confirms, and rows are deleted with the sheets unlocked.
        /// </summary>
        public void btnShwHidDom_Click(object sender, EventArgs e)
        {
            if (!CheckDoubleClick()) return;
            Worksheet ws = CommonData._WORKBOOK.ActiveSheet as Worksheet;
            if (ws.Name == CommonData._PROJECTCONFIG.StartupSheet)
            {
                MessageBox.Show(LngLbl.Get("This option is not available for") + " Startup Sheet");
                return;
            }
            string colName = "";
            int rowNo = 0;
            Placeholder plc = null;
            LayoutDetails lyt = null;
            if (!GetPlaceholderLayoutForActiveCell(ref colName, ref rowNo, ref plc, ref lyt))
            {
                MessageBox.Show(LngLbl.Get("Invalid Cell or Sheet"));
                return;
            }
            if (rowNo == 0)
            {
                MessageBox.Show(LngLbl.Get("Please select a Cell that is part of layout"));
                return;
            }
            if (plc.PlaceholderId != "#DOM#")
            {
                MessageBox.Show(LngLbl.Get("Please select a Cell in Domain placeholder only"));
                return;
            }
            if (!lyt.IsPlaceholderVertical(plc))
            {
                MessageBox.Show(LngLbl.Get("Cannot reset the dimension for horizontal placeholders"));
                return;
            }
            if (plc.StartCol != (lyt.TablePlaceholder.StartCol.Asc() - 1).Chr())
            {
                MessageBox.Show(LngLbl.Get("This option is available for last domain placeholder only"));
                return;
            }
            int dcnt = 0;
            // dcnt counts the #DOM# placeholders among the layout's left placeholders. A count of
            // exactly one refuses the action.
            foreach (Placeholder lplc in lyt.LeftPlaceholders())
            {
                if (lplc.PlaceholderId == "#DOM#")
                {
                    dcnt++;
                }
            }
            if (dcnt == 1)
            {
                MessageBox.Show(LngLbl.Get("This option is not available for first domain placeholder"));
                return;
            }
            {
                string dimPrefix = "";
                // The name shown in the confirmation comes from the placeholder's column, on the
                // row before the table's StartRow. The prompt also warns that the action cannot be
                // undone.
                dimPrefix = ((ws.get_Range(plc.StartCol + (lyt.TablePlaceholder.StartRow - 1), Type.Missing).Value2).ToString());
                if (MessageBox.Show($"{LngLbl.Get("Confirm Removing Dimension ")}{dimPrefix}{LngLbl.Get(" from layout?")}{Environment.NewLine}{LngLbl.Get("Please note this action cannot be undone")}", LngLbl.Get("Confirm Delete Dimension"), MessageBoxButtons.YesNo) == DialogResult.No) return;

                LayoutEditorBL led = new LayoutEditorBL();
                int j = 0;
                Startup st = new Startup();
                Startup.UnlockAllSheets(ws.Name);

                if (lyt.IsPlaceholderVertical(plc))
                {
                    // Reads the placeholder column from the table's StartRow to its EndRow in one
                    // call. The loops below index the result from 1, with column 1, as a
                    // one-column array.
                    System.Array arr = CommonData.ReadAllValues(ws.get_Range((plc.StartCol) + Convert.ToString((lyt.TablePlaceholder.StartRow)), (plc.StartCol) + Convert.ToString((lyt.TablePlaceholder.EndRow))));
                    // isCommonDim stays true only when every cell matches the first, with null
                    // read as "". A table with a single row also leaves it true. In that case
                    // nothing is deleted and the user is pointed to the delete-domain option.
                    bool isCommonDim = true;
                    string tempDim = "";
                    for (int i = 1; i <= arr.Length; i++)
                    {
                        object val = arr.GetValue(i, 1);
                        string prevalue = "";
                        if (val != null)
                            prevalue = val.ToString();
                        if (i == 1)
                        {
                            tempDim = prevalue;
                        }
                        else
                        {
                            if (prevalue != tempDim)
                            {
                                isCommonDim = false;
                                break;
                            }
                        }
                    }
                    if (isCommonDim)
                    {
                        MessageBox.Show(LngLbl.Get("Cannot clear the dimension. Please use delete domain option"));
                    }
                    else
                    {
                        // Every row with a non-null value is passed to DeleteRowsFromTable, and j
                        // counts the rows already passed. The target row is StartRow + (i - 1) -
                        // j. With StartRow 10 and non-null values at positions 1, 2 and 4, the
                        // calls target rows 10, 10 and 11. The offset assumes that each earlier
                        // call removed one row above the next target. Rows with a null value stay.
                        for (int i = 1; i <= arr.Length; i++)
                        {
                            object val = arr.GetValue(i, 1);

                            if (val != null)
                            {

                                led.DeleteRowsFromTable(1, ref ws, (lyt.TablePlaceholder.StartRow) + (i - 1) - j, lyt.TablePlaceholder.StartCol, false);
                                j = j + 1;
                            }
                        }
                   

                        // EndRow shrinks by the number of deleted rows, 3 in the example above.
                        // The layout is then re-read from its coordinates and reformatted, so its
                        // placeholders match the smaller table.
                        lyt.EndRow = lyt.EndRow - j;
                        led.GetLayoutDetailsFromLayoutCordinates(ref ws, ref lyt, true);
                        led.ReFormatLayout(lyt, ref ws);
                        MessageBox.Show(LngLbl.Get("Dimension cleared successfully"));
                    }
                }

                Startup.LockAllSheets(ws.Name);
            }

        }
        /// <summary>
        /// Shows taxonomy details for a line-item (#PRIM#) or domain (#DOM#) cell with a non-empty
        /// value. The href is not taken from the active cell. It is read from the primary or domain
        /// column on the same row for a vertical placeholder, or from the primary or domain row in
        /// the same column for a horizontal one. An empty href ends the handler without a message.
        /// The active cell's value goes to TaxonomyElementDetails together with the element.
        /// </summary>
        private void btnXbrlDetails_Click(object sender, EventArgs e)
        {
            if (!CheckDoubleClick()) return;
            Worksheet ws = CommonData._WORKBOOK.ActiveSheet as Worksheet;
            if (ws.Name == CommonData._PROJECTCONFIG.StartupSheet)
            {
                MessageBox.Show(LngLbl.Get("This option is not available for Startup Sheet"));
                return;
            }
            string colName = "";
            int rowNo = 0;
            Placeholder plc = null;
            LayoutDetails lyt = null;
            if (!GetPlaceholderLayoutForActiveCell(ref colName, ref rowNo, ref plc, ref lyt))
            {
                MessageBox.Show(LngLbl.Get("Invalid Cell or Sheet"));
                return;
            }
            if (rowNo == 0)
            {
                MessageBox.Show(LngLbl.Get("Please select a Cell that is part of layout"));
                return;
            }
            if (plc.PlaceholderId != "#DOM#" && plc.PlaceholderId != "#PRIM#")
            {
                MessageBox.Show(LngLbl.Get("Please select a Cell in either Lineitem or Domain placeholder only"));
                return;
            }
            object val = ws.get_Range((colName + rowNo), Type.Missing).Value2;
            if (val == null || val.ToString() == "")
            {
                return;
            }
            if (plc.PlaceholderId == "#PRIM#")
            {
                string href = "";
                if (lyt.IsPlaceholderVertical(plc))
                    href = ((ws.get_Range((lyt.GetLeftPrimaryCol() + rowNo), Type.Missing).Value2)).ToNullString();
                else
                    href = ((ws.get_Range((colName + lyt.GetTopPrimaryRow()), Type.Missing).Value2)).ToNullString();
                if (href == null || href == "")
                    return;
                PrimaryElement pel = new PrimaryElement();
                // SetElHrfLabRol fills the PrimaryElement from the href string alone. Nothing else
                // from the cell is used to build it.
                pel.SetElHrfLabRol(href);
                TaxonomyElementDetails _tdl = new TaxonomyElementDetails(pel, val.ToString());
                _tdl.ShowDialog();
            }
            else if (plc.PlaceholderId == "#DOM#")
            {

               
                string href = "";
                if (lyt.IsPlaceholderVertical(plc))
                    href = ((ws.get_Range((lyt.GetLeftDomainCol() + rowNo), Type.Missing).Value2)).ToNullString();
                else
                    href = ((ws.get_Range((colName + lyt.GetTopDomainRow()), Type.Missing).Value2)).ToNullString();
                if (href == null || href == "")
                    return;
                // GetCurrentDomainPosition gives the placeholder's position among the layout's
                // domains, and that position indexes the list GetDomainList returns for href.
                // DomPos must therefore be below that list's count.
                int DomPos = lyt.GetCurrentDomainPosition(plc);
                DomainElement pel = DomainElement.GetDomainList(href)[DomPos];
                TaxonomyElementDetails _tdl = new TaxonomyElementDetails(pel, val.ToString());
                _tdl.ShowDialog();

            }
        }

        /// <summary>
        /// Hides the "Task Pane" command bar and removes every control from the workbook's
        /// ActionsPane. The controls are copied with ToList first, because removing items from a
        /// collection while enumerating it directly would invalidate the enumerator.
        /// </summary>
        public static void DeleteFromActionPane()
        {
            CommonData._WORKBOOK.Application.CommandBars["Task Pane"].Visible = false;
            //Remove any existing.
            foreach (Control c in CommonData._WORKBOOK.ActionsPane.Controls.Cast<Control>().ToList())
            {
                CommonData._WORKBOOK.ActionsPane.Controls.Remove(c);
            }
        }
        /// <summary>
        /// Docks the task pane on the right and sets its width to 180, or to 220 when
        /// TaxonomyManaging.language is "ar". It then adds a new RightClickPopup and shows the
        /// pane. Each call adds another instance, so calling DeleteFromActionPane first keeps a
        /// single popup in the pane. A new instance also reads the restated and consolidated flags
        /// again in its constructor.
        /// </summary>
        public static void AddToActionPane()
        {
            CommonData._WORKBOOK.Application.CommandBars["Task Pane"].Position = Microsoft.Office.Core.MsoBarPosition.msoBarRight;
            CommonData._WORKBOOK.Application.CommandBars["Task Pane"].Width = 180;
            if (TaxonomyManaging.language == "ar")
            {
                CommonData._WORKBOOK.Application.CommandBars["Task Pane"].Width = 220;
            }
            CommonData._WORKBOOK.ActionsPane.Controls.Add(new RightClickPopup());
            CommonData._WORKBOOK.ActionsPane.Visible = true;
            CommonData._WORKBOOK.ActionsPane.Show();
            CommonData._WORKBOOK.Application.DisplayDocumentActionTaskPane = true;
        }

        /// <summary>
        /// Moves a line item in a vertical layout above the preceding element of the same indent
        /// level. The moved block starts at the item's row. It ends one row before the next element
        /// with the same or lower IndentLevel, or at lyt.EndRow - 1 when there is none. The block
        /// is cut and inserted at the row of the last same-level element above it. Horizontal
        /// layouts read their elements into pelst but are not moved. The work runs inside UnProtect
        /// and UnlockAllSheets, and ends with LockAllSheets and Protect.
        /// </summary>
        private void btnMoveup_Click(object sender, EventArgs e)
        {
            if (!CheckDoubleClick()) return;
            Worksheet ws = CommonData._WORKBOOK.ActiveSheet as Worksheet;
            if (ws.Name == CommonData._PROJECTCONFIG.StartupSheet)
            {
                MessageBox.Show(LngLbl.Get("This option is not available for") + " Startup Sheet");
                return;
            }
            string colName = "";
            int rowNo = 0;
            Placeholder plc = null;
            LayoutDetails lyt = null;
            if (!GetPlaceholderLayoutForActiveCell(ref colName, ref rowNo, ref plc, ref lyt))
            {
                MessageBox.Show(LngLbl.Get("Invalid Cell or Sheet"));
                return;
            }
            if (rowNo == 0)
            {
                MessageBox.Show(LngLbl.Get("Please select a Cell that is part of layout"));
                return;
            }
            if (plc.PlaceholderId != "#PRIM#")
            {
                MessageBox.Show(LngLbl.Get("Please select a Cell in Primary placeholder only"));
                return;
            }
            // A null value in the active cell ends the handler before any protection is changed.
            // ToString on the next line depends on this check.
            if (((ws.get_Range((colName + rowNo), Type.Missing).Value2)) == null) return;

            string abstractElmParentHref = ((ws.get_Range((colName + rowNo), Type.Missing).Value2)).ToString();
            LayoutTaxonomy lt = new LayoutTaxonomy(lyt);
            List<PrimaryElement> pels = new List<PrimaryElement>();
            List<PrimaryElement> pelst = new List<PrimaryElement>();
            bool isverti = false;
            if (plc.PlaceholderId == "#PRIM#")
            {
                if (lyt.IsPlaceholderVertical(plc))
                {
                    isverti = true;
                    pels = lt.GetLeftPrimaryElements(ref ws, plc);
                    if (pels == null)
                    {
                        pels = new List<PrimaryElement>();
                    }
                }
                else if (lyt.IsPlaceholderHorizontal(plc))
                {
                    isverti = false;
                    pelst = lt.GetTopPrimaryElements(ref ws, plc);
                    if (pelst == null)
                    {
                        pelst = new List<PrimaryElement>();
                    }
                }
            }
            Startup st = new Startup();
            st.UnProtect();
            Startup.UnlockAllSheets(ws.Name);
            PrimaryElement prel = GetPlaceholderValue.GetPrimaryElementForCell(colName, rowNo, ref ws, ref lyt, plc);
            // prelUp is the element in the row directly above. The move goes ahead only when that
            // element exists and its IndentLevel is at least the item's. An item right under a row
            // with a lower IndentLevel stays in place.
            PrimaryElement prelUp = GetPlaceholderValue.GetPrimaryElementForCell(colName, rowNo - 1, ref ws, ref lyt, plc);
            if (prelUp != null)
            {
                {
                    if (isverti)
                    {
                        if (prelUp.IndentLevel >= prel.IndentLevel)
                        {
                            List<PrimaryElement> prelLm = new List<PrimaryElement>();
                            PrimaryElement prelstr = new PrimaryElement();
                            PrimaryElement prelend = new PrimaryElement();

                            // prelLm collects every element at the item's level, in tree order.
                            // prelend becomes the first element after the item's block and marks
                            // where the block ends.
                            GetSameLevelElementList(pels, prel, ref prelLm);
                            GetExpansionOfElement(pels, prel, ref prelend);

                            // prelsd is the item's entry in the same-level list, matched by
                            // LabelValue. The loop then keeps the last other entry with a smaller
                            // row, and that entry's row becomes the insertion point. If no such
                            // entry exists, prelstr keeps a null LabelValue and nothing moves.
                            PrimaryElement prelsd = prelLm.Find(p => p.LabelValue == prel.LabelValue);
                            foreach (PrimaryElement prel1 in prelLm)
                            {
                                if (prel1.LabelValue != prelsd.LabelValue)
                                {
                                    if (prelsd.Row > (prel1.Row))
                                    {
                                        prelstr = prel1;
                                    }
                                }
                            }
                            if (prelstr.LabelValue != null)
                            {
                                int frm = 0;
                                int to = 0;
                                int frmBef = 0;
                                int toBef = 0;

                                // Example: the item is at row 15, the next element at the same or
                                // a lower level is at row 18, and the preceding same-level element
                                // is at row 12. Then frm = 15, to = 17 and frmBef = toBef = 12.
                                // Rows 15 to 17, from GetActualStartCol to GetActualEndCol, are
                                // cut and inserted at row 12 with a downward shift. The block now
                                // occupies rows 12 to 14, and the former rows 12 to 14 sit at 15
                                // to 17.
                                frm = prelsd.Row;
                                if (prelend.LabelValue != null)
                                    to = prelend.Row - 1;
                                else
                                    to = lyt.EndRow - 1;

                                frmBef = prelstr.Row;
                                toBef = prelstr.Row; ;

                                Microsoft.Office.Interop.Excel.Range r = ws.get_Range(lyt.GetActualStartCol() + frm, lyt.GetActualEndCol() + to);
                                Microsoft.Office.Interop.Excel.Range r1 = ws.get_Range(lyt.GetActualStartCol() + frmBef, lyt.GetActualEndCol() + toBef);

                                // Passing r.Cut() into Insert inserts the cut cells at r1 instead
                                // of blank cells, the usual Excel pattern for moving cells by cut
                                // and insert.
                                r1.Insert(Microsoft.Office.Interop.Excel.XlInsertShiftDirection.xlShiftDown, r.Cut());
                            }
                        }
                    }
                }

            }
            Startup.LockAllSheets(ws.Name);
            st.Protect();
        }

        /// <summary>
        /// Mirrors the move up by moving the following same-level block above the current one.
        /// prelstr is the first element after the item's block. prelafter marks the end of
        /// prelstr's own block. prelend, the first same-level element below the item, must exist
        /// for the move to happen. Only vertical layouts move, and the element in the row below
        /// must exist with an IndentLevel at least the item's.
        /// </summary>
        private void btnMovedown_Click(object sender, EventArgs e)
        {
            if (!CheckDoubleClick()) return;
            Worksheet ws = CommonData._WORKBOOK.ActiveSheet as Worksheet;
            if (ws.Name == CommonData._PROJECTCONFIG.StartupSheet)
            {
                MessageBox.Show(LngLbl.Get("This option is not available for" + " Startup Sheet"));
                return;
            }
            string colName = "";
            int rowNo = 0;
            Placeholder plc = null;
            LayoutDetails lyt = null;
            if (!GetPlaceholderLayoutForActiveCell(ref colName, ref rowNo, ref plc, ref lyt))
            {
                MessageBox.Show(LngLbl.Get("Invalid Cell or Sheet"));
                return;
            }
            if (rowNo == 0)
            {
                MessageBox.Show(LngLbl.Get("Please select a Cell that is part of layout"));
                return;
            }
            if (plc.PlaceholderId != "#PRIM#")
            {
                MessageBox.Show(LngLbl.Get("Please select a Cell in Primary placeholder only"));
                return;
            }
            if (((ws.get_Range((colName + rowNo), Type.Missing).Value2)) == null) return;

            string abstractElmParentHref = ((ws.get_Range((colName + rowNo), Type.Missing).Value2)).ToString();
            LayoutTaxonomy lt = new LayoutTaxonomy(lyt);
            List<PrimaryElement> pels = new List<PrimaryElement>();
            List<PrimaryElement> pelst = new List<PrimaryElement>();
            bool isverti = false;
            if (plc.PlaceholderId == "#PRIM#")
            {

                if (lyt.IsPlaceholderVertical(plc))
                {
                    isverti = true;
                    pels = lt.GetLeftPrimaryElements(ref ws, plc);
                    if (pels == null)
                    {
                        pels = new List<PrimaryElement>();
                    }
                }
                else if (lyt.IsPlaceholderHorizontal(plc))
                {
                    isverti = false;
                    pelst = lt.GetTopPrimaryElements(ref ws, plc);
                    if (pelst == null)
                    {
                        pelst = new List<PrimaryElement>();
                    }
                }
            }
            Startup st = new Startup();
            st.UnProtect();
            Startup.UnlockAllSheets(ws.Name);
            PrimaryElement prel = GetPlaceholderValue.GetPrimaryElementForCell(colName, rowNo, ref ws, ref lyt, plc);
            // Despite its name, prelUp here holds the element one row below the active cell, read
            // with rowNo + 1.
            PrimaryElement prelUp = GetPlaceholderValue.GetPrimaryElementForCell(colName, rowNo + 1, ref ws, ref lyt, plc);

            if (isverti)
            {
                if (prelUp != null && prelUp.IndentLevel >= prel.IndentLevel)
                {
                    List<PrimaryElement> prelLm = new List<PrimaryElement>();
                    PrimaryElement prelstr = new PrimaryElement();
                    PrimaryElement prelend = new PrimaryElement();
                    PrimaryElement prelafter = new PrimaryElement();

                    PrimaryElement prelsd = new PrimaryElement();
                    GetSameLevelElementList(pels, prel, ref prelLm);
                    GetExpansionOfElement(pels, prel, ref prelstr);
                    prelsd = prelLm.Find(p => p.LabelValue == prel.LabelValue);
                    foreach (PrimaryElement prel1 in prelLm)
                    {
                        if (prel1.LabelValue != prelsd.LabelValue)
                        {
                            if (prelsd.Row < prel1.Row)
                            {
                                prelend = prel1;
                                break;

                            }
                        }
                    }
                    GetExpansionOfElement(pels, prelstr, ref prelafter);
                    if (prelend.LabelValue != null)
                    {
                        int frm = 0;
                        int to = 0;
                        int frmBef = 0;
                        int toBef = 0;
                        // Example: the item's block covers rows 15 to 17, the next element's block
                        // covers rows 18 to 20, and another element follows at row 21. Then frm =
                        // 18, to = 20 and frmBef = toBef = 15. Rows 18 to 20 are cut and inserted
                        // at row 15, so that block takes rows 15 to 17 and the item's block moves
                        // to 18 to 20. With no element after it, to falls back to lyt.EndRow - 1.
                        frm = prelstr.Row;
                        if (prelafter.LabelValue != null)
                            to = prelafter.Row - 1;
                        else
                            to = lyt.EndRow - 1;
                        frmBef = prelsd.Row;
                        toBef = prelsd.Row;
                        Microsoft.Office.Interop.Excel.Range r = ws.get_Range(lyt.GetActualStartCol() + frm, lyt.GetActualEndCol() + to);
                        Microsoft.Office.Interop.Excel.Range r1 = ws.get_Range(lyt.GetActualStartCol() + frmBef, lyt.GetActualEndCol() + toBef);

                        r1.Insert(Microsoft.Office.Interop.Excel.XlInsertShiftDirection.xlShiftDown, r.Cut());
                    }
                }

            }
            Startup.LockAllSheets(ws.Name);
            st.Protect();
        }
        /// <summary>
        /// Opens AddCustomdate for the active cell with both flags false. It runs only when
        /// IsCurrentDatePlaceholderPresent finds the current-date placeholder at colName and rowNo.
        /// The edit handler passes true for the first flag, and the restated add handler passes
        /// true for the second.
        /// </summary>
        private void btnDateAdd_Click(object sender, EventArgs e)
        {
            if (!CheckDoubleClick()) return;
            Worksheet ws = CommonData._WORKBOOK.ActiveSheet as Worksheet;
            string colName = "";
            int rowNo = 0;
            Placeholder plc = null;
            LayoutDetails lyt = null;
            if (!GetPlaceholderLayoutForActiveCell(ref colName, ref rowNo, ref plc, ref lyt))
            {
                MessageBox.Show(LngLbl.Get("Invalid Cell or Sheet"));
                return;
            }
            if (rowNo == 0)
            {
                MessageBox.Show(LngLbl.Get("Please select a Cell that is part of layout"));
                return;
            }
            if (!CustomDate.IsCurrentDatePlaceholderPresent(ref ws, colName, rowNo))
            {
                MessageBox.Show(LngLbl.Get("Please add current date placeholder or remove it completely."));
                return;
            }
            AddCustomdate ac = new AddCustomdate(ref ws, colName, rowNo, false, false);
            ac.ShowDialog();
        }
        /// <summary>
        /// IsCustomDatePlaceholder both tests the cell and fills startDate and endDate by ref. If
        /// it matches with either date null, an error message is shown. If it matches with both
        /// dates, the user confirms the date range shown, and DeleteDatePlaceholder runs with the
        /// sheets unlocked. No PlaceholderId test is made here; the date-placeholder test alone
        /// decides.
        /// </summary>
        private void btnDateDelete_Click(object sender, EventArgs e)
        {
            if (!CheckDoubleClick()) return;
            Worksheet ws = CommonData._WORKBOOK.ActiveSheet as Worksheet;
            string colName = "";
            int rowNo = 0;
            Placeholder plc = null;
            LayoutDetails lyt = null;
            if (!GetPlaceholderLayoutForActiveCell(ref colName, ref rowNo, ref plc, ref lyt))
            {
                MessageBox.Show(LngLbl.Get("Invalid Cell or Sheet"));
                return;
            }
            if (rowNo == 0)
            {
                MessageBox.Show(LngLbl.Get("Please select a Cell that is part of layout"));
                return;
            }
            string startDate = "";
            string endDate = "";
            Microsoft.Office.Interop.Excel.Range r = ws.get_Range((colName + rowNo), Type.Missing);
            if (CustomDate.IsCustomDatePlaceholder(ref ws, colName, rowNo, ref startDate, ref endDate))
            {
                if (startDate != null && endDate != null)
                {
                    if (MessageBox.Show(LngLbl.Get("Do you want to the delete date-column for dates " + startDate + " to " + endDate), LngLbl.Get("Confirm Delete"), MessageBoxButtons.YesNo) == DialogResult.Yes)
                    {
                        Startup st = new Startup();
                        Startup.UnlockAllSheets(ws.Name);
                        CustomDate.DeleteDatePlaceholder(ref ws, colName, rowNo, startDate, endDate);
                        Startup.LockAllSheets(ws.Name);
                    }
                }
                else
                {
                    MessageBox.Show(LngLbl.Get("Error in deleting date plceholder"));
                    return;
                }

            }
            else
                MessageBox.Show(LngLbl.Get("Delete Custom Date is not available for this placeholder"));

        }
        /// <summary>
        /// The dates read from the cell are stored in the static CustomDate.startDt and endDt
        /// before AddCustomdate is built with the edit flag. Anything reading those fields during
        /// or after construction sees this column's range. A match with a null date does nothing
        /// and shows no message.
        /// </summary>
        private void btnDateEdit_Click(object sender, EventArgs e)
        {
            if (!CheckDoubleClick()) return;
            Worksheet ws = CommonData._WORKBOOK.ActiveSheet as Worksheet;
            string colName = "";
            int rowNo = 0;
            Placeholder plc = null;
            LayoutDetails lyt = null;
            if (!GetPlaceholderLayoutForActiveCell(ref colName, ref rowNo, ref plc, ref lyt))
            {
                MessageBox.Show(LngLbl.Get("Invalid Cell or Sheet"));
                return;
            }
            if (rowNo == 0)
            {
                MessageBox.Show(LngLbl.Get("Please select a Cell that is part of layout"));
                return;
            }
            string startDate = "";
            string endDate = "";
            Microsoft.Office.Interop.Excel.Range r = ws.get_Range((colName + rowNo), Type.Missing);
            if (CustomDate.IsCustomDatePlaceholder(ref ws, colName, rowNo, ref startDate, ref endDate))
            {
                if (startDate != null && endDate != null)
                {
                    CustomDate.startDt = startDate;
                    CustomDate.endDt = endDate;
                    AddCustomdate ac = new AddCustomdate(ref ws, colName, rowNo, true, false);
                    ac.ShowDialog();
                }

            }
            else
                MessageBox.Show(LngLbl.Get("Edit Custom Date is not available for this placeholder"));
        }
        /// <summary>
        /// Walks the element tree depth first and appends each element whose IndentLevel equals
        /// prelNew's, in visiting order. It descends into Children only for elements at a different
        /// level, so a match's own descendants are not searched. Example: roots A (level 0) with
        /// children B and C (level 1), and D (level 0) with child E (level 1). For a level-1 item
        /// the result is B, C, E.
        /// </summary>
        private void GetSameLevelElementList(List<PrimaryElement> PrimaryElements, PrimaryElement prelNew, ref List<PrimaryElement> prelList)
        {
            foreach (PrimaryElement prel in PrimaryElements)
            {
                if (prel.IndentLevel == prelNew.IndentLevel)
                {
                    prelList.Add(prel);
                }
                else
                {
                    GetSameLevelElementList(prel.Children, prelNew, ref prelList);
                }
            }
        }
        /// <summary>
        /// Searches depth first for the first element, other than prelNew by LabelValue, whose Row
        /// is greater than prelNew.Row and whose IndentLevel is not above prelNew's, and stores it
        /// in prel. prelNew's own children are not searched. Callers pass a fresh PrimaryElement
        /// and read a non-null LabelValue afterwards as a match. The check after each step stops
        /// the loop once a deeper call has stored one. Example: A row 10 level 0, B row 11 level 1,
        /// C row 12 level 1, D row 13 level 0. For C, A and B fail the row test and C is skipped,
        /// so D is stored.
        /// </summary>
        private void GetExpansionOfElement(List<PrimaryElement> PrimaryElements, PrimaryElement prelNew, ref PrimaryElement prel)
        {
            foreach (PrimaryElement prel1 in PrimaryElements)
            {
                if (prel1.LabelValue != prelNew.LabelValue)
                {
                    if (prelNew.Row < prel1.Row && prel1.IndentLevel <= prelNew.IndentLevel)
                    {
                        prel = prel1;
                        return;
                    }
                    GetExpansionOfElement(prel1.Children, prelNew, ref prel);
                }
                if (prel.LabelValue != null)
                {
                    break;
                }
            }
        }
        /// <summary>
        /// Adds restated columns for the active column when the report is restated. The column must
        /// not be the current period, so its dates are compared with GlobalCurrentStartDate and
        /// GlobalCurrentEndDate formatted as dd/MM/yyyy. When IsRestatedPlaceholderPresent finds
        /// none for this column, the start date comes from the row of the first top #STDT#
        /// placeholder and the end date from the row below it, both in colName. AddRestatedDomain
        /// runs only when both dates are non-empty.
        /// </summary>
        private void btnSet_Click(object sender, EventArgs e)
        {
            if (!CheckDoubleClick()) return;
            Worksheet ws = CommonData._WORKBOOK.ActiveSheet as Worksheet;
            string colName = "";
            int rowNo = 0;
            Placeholder plc = null;
            LayoutDetails lyt = null;
            if (!GetPlaceholderLayoutForActiveCell(ref colName, ref rowNo, ref plc, ref lyt))
            {
                MessageBox.Show(LngLbl.Get("Invalid Cell or Sheet"));
                return;
            }
            if (rowNo == 0)
            {
                MessageBox.Show(LngLbl.Get("Please select a Cell that is part of layout"));
                return;
            }
            if (!CommonData._IsRestated)
            {
                MessageBox.Show(LngLbl.Get("Report type is not set to restated so this option is not available."));
                return;
            }

            string startDate = "";
            string endDate = "";
            string currentStart = GetPlaceholderValue.GlobalCurrentStartDate().ToString("dd/MM/yyyy");
            string currentEnd = GetPlaceholderValue.GlobalCurrentEndDate().ToString("dd/MM/yyyy");

            if (CustomDate.IsDatePlaceholder(ref ws, colName, rowNo, currentStart, currentEnd))
            {
                MessageBox.Show(LngLbl.Get("Can't set restated option to current date."));
                return;
            }
            // Sheets are unlocked before the presence test and relocked after it, whether or not
            // anything was added.
            Startup st = new Startup();
            Startup.UnlockAllSheets(ws.Name);
            if (!GenerateTemplate.IsRestatedPlaceholderPresent(lyt, colName, ref ws))
            {
                foreach (Placeholder plc1 in lyt.TopPlaceholders())
                {
                    if (plc1.PlaceholderId == "#STDT#")
                    {
                        Microsoft.Office.Interop.Excel.Range r = ws.get_Range((colName + plc1.StartRow), Type.Missing);
                        Microsoft.Office.Interop.Excel.Range r1 = ws.get_Range((colName + (plc1.StartRow + 1)), Type.Missing);
                        startDate = r.Value2.ToNullString();
                        endDate = r1.Value2.ToNullString();
                        break;
                    }
                }
                if (startDate != null && endDate != null)
                {
                    if (startDate != "" && endDate != "")
                    {
                        GenerateTemplate.AddRestatedDomain(lyt, ref ws, startDate, endDate);
                    }
                }
            }
            Startup.LockAllSheets(ws.Name);
        }

        /// <summary>
        /// Removes the restated columns of the active column after confirmation. It passes false as
        /// the last argument of RemoveRestatedDomain, where btnDelete_Click passes true. The #STDT#
        /// loop has no break, so when several top #STDT# placeholders exist the dates come from the
        /// last one, while btnSet_Click stops at the first. Nothing is removed when either date is
        /// empty.
        /// </summary>
        private void btnClear_Click(object sender, EventArgs e)
        {
            if (!CheckDoubleClick()) return;
            Worksheet ws = CommonData._WORKBOOK.ActiveSheet as Worksheet;
            string colName = "";
            int rowNo = 0;
            Placeholder plc = null;
            LayoutDetails lyt = null;
            if (!GetPlaceholderLayoutForActiveCell(ref colName, ref rowNo, ref plc, ref lyt))
            {
                MessageBox.Show(LngLbl.Get("Invalid Cell or Sheet"));
                return;
            }
            if (rowNo == 0)
            {
                MessageBox.Show(LngLbl.Get("Please select a Cell that is part of layout"));
                return;
            }
            if (!CommonData._IsRestated)
            {
                MessageBox.Show(LngLbl.Get("Report type is not set to restated so this option is not available."));
                return;
            }
            string startDate = "";
            string endDate = "";
            if (MessageBox.Show("Do you really want to clear restated columns?", "Confrim", MessageBoxButtons.YesNo) == DialogResult.Yes)
            {
                Startup st = new Startup();
                Startup.UnlockAllSheets(ws.Name);
                if (GenerateTemplate.IsRestatedPlaceholderPresent(lyt, colName, ref ws))
                {
                    foreach (Placeholder plc1 in lyt.TopPlaceholders())
                    {
                        if (plc1.PlaceholderId == "#STDT#")
                        {
                            Microsoft.Office.Interop.Excel.Range r = ws.get_Range((colName + plc1.StartRow), Type.Missing);
                            Microsoft.Office.Interop.Excel.Range r1 = ws.get_Range((colName + (plc1.StartRow + 1)), Type.Missing);
                            startDate = r.Value2.ToNullString();
                            endDate = r1.Value2.ToNullString();
                        }
                    }
                    if (startDate != null && endDate != null)
                    {
                        if (startDate != "" && endDate != "")
                        {
                            GenerateTemplate.RemoveRestatedDomain(lyt, ref ws, startDate, endDate, false);
                        }
                    }
                }
                Startup.LockAllSheets(ws.Name);
            }
        }
        /// <summary>
        /// Opens AddCustomdate for the active cell with the second flag true, after the same layout
        /// and restated checks as the other restated buttons. The dialog makes any sheet change
        /// itself.
        /// </summary>
        private void btnAdd_Click(object sender, EventArgs e)
        {
            if (!CheckDoubleClick()) return;
            Worksheet ws = CommonData._WORKBOOK.ActiveSheet as Worksheet;
            string colName = "";
            int rowNo = 0;
            Placeholder plc = null;
            LayoutDetails lyt = null;
            if (!GetPlaceholderLayoutForActiveCell(ref colName, ref rowNo, ref plc, ref lyt))
            {
                MessageBox.Show(LngLbl.Get("Invalid Cell or Sheet"));
                return;
            }
            if (rowNo == 0)
            {
                MessageBox.Show(LngLbl.Get("Please select a Cell that is part of layout"));
                return;
            }
            if (!CommonData._IsRestated)
            {
                MessageBox.Show(LngLbl.Get("Report type is not set to restated so this option is not available."));
                return;
            }
            AddCustomdate ac = new AddCustomdate(ref ws, colName, rowNo, false, true);
            ac.ShowDialog();
        }
        /// <summary>
        /// Same sequence as btnClear_Click, including the date read from the last top #STDT#
        /// placeholder. It differs only in passing true as the last argument of
        /// RemoveRestatedDomain.
        /// </summary>
        private void btnDelete_Click(object sender, EventArgs e)
        {
            if (!CheckDoubleClick()) return;
            Worksheet ws = CommonData._WORKBOOK.ActiveSheet as Worksheet;
            string colName = "";
            int rowNo = 0;
            Placeholder plc = null;
            LayoutDetails lyt = null;
            if (!GetPlaceholderLayoutForActiveCell(ref colName, ref rowNo, ref plc, ref lyt))
            {
                MessageBox.Show(LngLbl.Get("Invalid Cell or Sheet"));
                return;
            }
            if (rowNo == 0)
            {
                MessageBox.Show(LngLbl.Get("Please select a Cell that is part of layout"));
                return;
            }
            if (!CommonData._IsRestated)
            {
                MessageBox.Show(LngLbl.Get("Report type is not set to restated so this option is not available."));
                return;
            }
            string startDate = "";
            string endDate = "";
            if (MessageBox.Show(LngLbl.Get("Do you really want to delete restated columns?"), LngLbl.Get("Confrim Delete"), MessageBoxButtons.YesNo) == DialogResult.Yes)
            {
                Startup st = new Startup();
                Startup.UnlockAllSheets(ws.Name);
                if (GenerateTemplate.IsRestatedPlaceholderPresent(lyt, colName, ref ws))
                {
                    foreach (Placeholder plc1 in lyt.TopPlaceholders())
                    {
                        if (plc1.PlaceholderId == "#STDT#")
                        {
                            Microsoft.Office.Interop.Excel.Range r = ws.get_Range((colName + plc1.StartRow), Type.Missing);
                            Microsoft.Office.Interop.Excel.Range r1 = ws.get_Range((colName + (plc1.StartRow + 1)), Type.Missing);
                            startDate = r.Value2.ToNullString();
                            endDate = r1.Value2.ToNullString();
                        }
                    }
                    if (startDate != null && endDate != null)
                    {
                        if (startDate != "" && endDate != "")
                        {
                            GenerateTemplate.RemoveRestatedDomain(lyt, ref ws, startDate, endDate, true);
                        }
                    }
                }
                Startup.LockAllSheets(ws.Name);
            }
        }
        /// <summary>
        /// Passes the table's full column span, StartCol to EndCol, to SetConsolidatedDomain, so
        /// the whole table is set whatever column is active. The active cell only has to lie inside
        /// a layout. The action is refused unless _NatureofReport equals "Consolidated" exactly,
        /// compared as an ordinal string.
        /// </summary>
        private void btnSetConsolidate_Click(object sender, EventArgs e)
        {
            if (!CheckDoubleClick()) return;
            Worksheet ws = CommonData._WORKBOOK.ActiveSheet as Worksheet;
            string colName = "";
            int rowNo = 0;
            Placeholder plc = null;
            LayoutDetails lyt = null;
            if (!GetPlaceholderLayoutForActiveCell(ref colName, ref rowNo, ref plc, ref lyt))
            {
                MessageBox.Show(LngLbl.Get("Invalid Cell or Sheet"));
                return;
            }
            if (rowNo == 0)
            {
                MessageBox.Show(LngLbl.Get("Please select a Cell that is part of layout"));
                return;
            }

            if (CommonData._NatureofReport != "Consolidated")
            {
                MessageBox.Show(LngLbl.Get("Nature of Report is not set to consolidated so this option is not available."));
                return;
            }

            Startup st = new Startup();
            Startup.UnlockAllSheets(ws.Name);
            GenerateTemplate.SetConsolidatedDomain(lyt, lyt.TablePlaceholder.StartCol, lyt.TablePlaceholder.EndCol, ref ws);
            Startup.LockAllSheets(ws.Name);
        }
        /// <summary>
        /// Adds the consolidated dimension when IsConsolidatedPlaceholderPresent finds none, and
        /// that call also fills href by ref. Every layout on the sheet is loaded again with
        /// GetLayoutDetailsFromSheet and passed by ref, together with the current layout, to
        /// AddNatureOfReportDimension. When the domain already exists a message is shown and the
        /// sheet is not touched.
        /// </summary>
        private void btnAddConsolidate_Click(object sender, EventArgs e)
        {
            if (!CheckDoubleClick()) return;
            Worksheet ws = CommonData._WORKBOOK.ActiveSheet as Worksheet;
            string colName = "";
            int rowNo = 0;
            Placeholder plc = null;
            LayoutDetails lyt = null;
            if (!GetPlaceholderLayoutForActiveCell(ref colName, ref rowNo, ref plc, ref lyt))
            {
                MessageBox.Show(LngLbl.Get("Invalid Cell or Sheet"));
                return;
            }
            if (rowNo == 0)
            {
                MessageBox.Show(LngLbl.Get("Please select a Cell that is part of layout"));
                return;
            }

            if (CommonData._NatureofReport != "Consolidated")
            {
                MessageBox.Show(LngLbl.Get("Nature of Report is not set to consolidated so this option is not available."));
            }

            string href = "";
            if (!GenerateTemplate.IsConsolidatedPlaceholderPresent(lyt, ref ws, ref href))
            {
                Startup st = new Startup();
                Startup.UnlockAllSheets(ws.Name);
                LayoutEditorBL lb = new LayoutEditorBL();
                List<LayoutDetails> layouts = lb.GetLayoutDetailsFromSheet(ws.Name, true);
                GenerateTemplate.AddNatureOfReportDimension(lyt, ref ws, ref layouts, "Consolidated");

                Startup.LockAllSheets(ws.Name);
            }
            else
            {
                MessageBox.Show(LngLbl.Get("Consolidated domain already present in the layout."));
            }

        }
        /// <summary>
        /// After confirmation, removes the "Consolidated" domain from the current layout, with true
        /// as the last argument, while the sheets are unlocked.
        /// </summary>
        private void btnDeleteConsolidated_Click(object sender, EventArgs e)
        {
            if (!CheckDoubleClick()) return;
            Worksheet ws = CommonData._WORKBOOK.ActiveSheet as Worksheet;
            string colName = "";
            int rowNo = 0;
            Placeholder plc = null;
            LayoutDetails lyt = null;
            if (!GetPlaceholderLayoutForActiveCell(ref colName, ref rowNo, ref plc, ref lyt))
            {
                MessageBox.Show(LngLbl.Get("Invalid Cell or Sheet"));
                return;
            }
            if (rowNo == 0)
            {
                MessageBox.Show(LngLbl.Get("Please select a Cell that is part of layout"));
                return;
            }

            if (CommonData._NatureofReport != "Consolidated")
            {
                MessageBox.Show(LngLbl.Get("Nature of Report is not set to consolidated so this option is not available."));
            }
            if (MessageBox.Show(LngLbl.Get("Do you really want to delete consolidated columns?"), LngLbl.Get("Confrim Delete"), MessageBoxButtons.YesNo) == DialogResult.Yes)
            {
                Startup st = new Startup();
                Startup.UnlockAllSheets(ws.Name);
                LayoutEditorBL lb = new LayoutEditorBL();
                List<LayoutDetails> layouts = lb.GetLayoutDetailsFromSheet(ws.Name, true);
                GenerateTemplate.RemoveNatureOfReportDomain(lyt, ref ws, "Consolidated", true);
                Startup.LockAllSheets(ws.Name);
            }

        }
        /// <summary>
        /// Standalone counterpart of btnSetConsolidate_Click, over the same StartCol to EndCol
        /// span. It is gated on the same "Consolidated" setting, which is also the only setting
        /// that shows this panel.
        /// </summary>
        private void btnSetStandalone_Click(object sender, EventArgs e)
        {
            if (!CheckDoubleClick()) return;
            Worksheet ws = CommonData._WORKBOOK.ActiveSheet as Worksheet;
            string colName = "";
            int rowNo = 0;
            Placeholder plc = null;
            LayoutDetails lyt = null;
            if (!GetPlaceholderLayoutForActiveCell(ref colName, ref rowNo, ref plc, ref lyt))
            {
                MessageBox.Show(LngLbl.Get("Invalid Cell or Sheet"));
                return;
            }
            if (rowNo == 0)
            {
                MessageBox.Show(LngLbl.Get("Please select a Cell that is part of layout"));
                return;
            }

            if (CommonData._NatureofReport != "Consolidated")
            {
                MessageBox.Show(LngLbl.Get("Nature of Report is not set to consolidated so this option is not available."));
                return;
            }

            Startup st = new Startup();
            Startup.UnlockAllSheets(ws.Name);
            GenerateTemplate.SetStandaloneDomain(lyt, lyt.TablePlaceholder.StartCol, lyt.TablePlaceholder.EndCol, ref ws);
            Startup.LockAllSheets(ws.Name);
        }
        /// <summary>
        /// Standalone counterpart of btnAddConsolidate_Click. It uses IsStandaloneDomainPresent and
        /// the "Standalone" name, and reloads all sheet layouts in the same way before the add.
        /// </summary>
        private void btnAddStandalone_Click(object sender, EventArgs e)
        {
            if (!CheckDoubleClick()) return;
            Worksheet ws = CommonData._WORKBOOK.ActiveSheet as Worksheet;
            string colName = "";
            int rowNo = 0;
            Placeholder plc = null;
            LayoutDetails lyt = null;
            if (!GetPlaceholderLayoutForActiveCell(ref colName, ref rowNo, ref plc, ref lyt))
            {
                MessageBox.Show(LngLbl.Get("Invalid Cell or Sheet"));
                return;
            }
            if (rowNo == 0)
            {
                MessageBox.Show(LngLbl.Get("Please select a Cell that is part of layout"));
                return;
            }

            if (CommonData._NatureofReport != "Consolidated")
            {
                MessageBox.Show(LngLbl.Get("Nature of Report is not set to consolidated so this option is not available."));
            }

            string href = "";
            if (!GenerateTemplate.IsStandaloneDomainPresent(lyt, ref ws, ref href))
            {
                Startup st = new Startup();
                Startup.UnlockAllSheets(ws.Name);
                LayoutEditorBL lb = new LayoutEditorBL();
                List<LayoutDetails> layouts = lb.GetLayoutDetailsFromSheet(ws.Name, true);
                GenerateTemplate.AddNatureOfReportDimension(lyt, ref ws, ref layouts, "Standalone");

                Startup.LockAllSheets(ws.Name);
            }
            else
            {
                MessageBox.Show(LngLbl.Get("Standalone domain is already present in the layout."));
            }

        }
        /// <summary>
        /// After confirmation, removes the "Standalone" domain from the current layout with true as
        /// the last argument, in the same way the consolidated delete does.
        /// </summary>
        private void btnDeleteStandalone_Click(object sender, EventArgs e)
        {
            if (!CheckDoubleClick()) return;
            Worksheet ws = CommonData._WORKBOOK.ActiveSheet as Worksheet;
            string colName = "";
            int rowNo = 0;
            Placeholder plc = null;
            LayoutDetails lyt = null;
            if (!GetPlaceholderLayoutForActiveCell(ref colName, ref rowNo, ref plc, ref lyt))
            {
                MessageBox.Show(LngLbl.Get("Invalid Cell or Sheet"));
                return;
            }
            if (rowNo == 0)
            {
                MessageBox.Show(LngLbl.Get("Please select a Cell that is part of layout"));
                return;
            }

            if (CommonData._NatureofReport != "Consolidated")
            {
                MessageBox.Show(LngLbl.Get("Nature of Report is not set to consolidated so this option is not available."));
            }
            if (MessageBox.Show(LngLbl.Get("Do you really want to delete standalone columns?"), LngLbl.Get("Confrim Delete"), MessageBoxButtons.YesNo) == DialogResult.Yes)
            {
                Startup st = new Startup();
                Startup.UnlockAllSheets(ws.Name);
                LayoutEditorBL lb = new LayoutEditorBL();
                List<LayoutDetails> layouts = lb.GetLayoutDetailsFromSheet(ws.Name, true);
                GenerateTemplate.RemoveNatureOfReportDomain(lyt, ref ws, "Standalone", true);
                Startup.LockAllSheets(ws.Name);
            }
        }

        /// <summary>
        /// InitializeComponent attaches this pattern to the Expanded events of xpPanel1 through
        /// xpPanel6. When the sender already reports the Expanded state the handler returns, and
        /// only other states reach ToggleStates. The sender is cast with as, so it must be an
        /// XPPanel.
        /// </summary>
        private void xpPanel1_Expanded(object sender, EventArgs e)
        {
            if ((sender as XPPanel).PanelState == UIComponents.XPPanelState.Expanded)
                return;
            ToggleStates(sender);

        }

        private void ToggleStates(object sender)
        {
        }

        /// <summary>
        /// Same early return on the Expanded state, for xpPanel2.
        /// </summary>
        private void xpPanel2_Expanded(object sender, EventArgs e)
        {
            if ((sender as XPPanel).PanelState == UIComponents.XPPanelState.Expanded)
                return;
            ToggleStates(sender);
        }

        /// <summary>
        /// Same early return on the Expanded state, for xpPanel3.
        /// </summary>
        private void xpPanel3_Expanded(object sender, EventArgs e)
        {
            if ((sender as XPPanel).PanelState == UIComponents.XPPanelState.Expanded)
                return;
            ToggleStates(sender);
        }

        /// <summary>
        /// Same early return on the Expanded state, for xpPanel5.
        /// </summary>
        private void xpPanel5_Expanded(object sender, EventArgs e)
        {
            if ((sender as XPPanel).PanelState == UIComponents.XPPanelState.Expanded)
                return;
            ToggleStates(sender);
        }

        /// <summary>
        /// Same early return on the Expanded state, for xpPanel6.
        /// </summary>
        private void xpPanel6_Expanded(object sender, EventArgs e)
        {
            if ((sender as XPPanel).PanelState == UIComponents.XPPanelState.Expanded)
                return;
            ToggleStates(sender);
        }

        /// <summary>
        /// Same early return on the Expanded state, for xpPanel4.
        /// </summary>
        private void xpPanel4_Expanded(object sender, EventArgs e)
        {
            if ((sender as XPPanel).PanelState == UIComponents.XPPanelState.Expanded)
                return;
            ToggleStates(sender);
        }

        /// <summary>
        /// Same early return on the Expanded state as the other panel handlers.
        /// </summary>
        private void xpPanel7_Expanded(object sender, EventArgs e)
        {
            if ((sender as XPPanel).PanelState == UIComponents.XPPanelState.Expanded)
                return;
            ToggleStates(sender);

        }
        /// <summary>
        /// Opens FrmHtmlEditor with false for a #TABLE# cell that IsCurrentCellText accepts and
        /// whose value is non-null. A text cell with a null value does nothing and shows no
        /// message. The workbook, startup-sheet and placeholder guards are the same as in the clear
        /// handlers.
        /// </summary>
        private void ShowRichTextEditor()
        {
            if (!CheckDoubleClick()) return;
            if (CommonData._WORKBOOK.Application.ActiveWorkbook.Name != CommonData._WORKBOOK.Name)
                return;
            Worksheet ws = CommonData._WORKBOOK.ActiveSheet as Worksheet;
            if (ws.Name == CommonData._PROJECTCONFIG.StartupSheet)
            {
                MessageBox.Show(LngLbl.Get("This option is not available for Startup Sheet"));
                return;
            }
            string colName = "";
            int rowNo = 0;
            Placeholder plc = null;
            LayoutDetails lyt = null;
            if (!GetPlaceholderLayoutForActiveCell(ref colName, ref rowNo, ref plc, ref lyt))
            {
                MessageBox.Show(LngLbl.Get("Invalid Cell or Sheet"));
                return;
            }
            if (plc.PlaceholderId != "#TABLE#")
            {
                MessageBox.Show(LngLbl.Get("This option is available only for the value cells.") + Environment.NewLine + LngLbl.Get("Please select a value cell"));
                return;
            }
            if (CheckPrimaryElement.IsCurrentCellText(colName, rowNo, ref ws))
            {
                object val = ws.get_Range((colName + rowNo), Type.Missing).Value2;
                if (val != null)
                {
                    FrmHtmlEditor ht = new FrmHtmlEditor(false, rowNo, colName, "");
                    ht.ShowDialog();
                }
            }
            else
            {
                MessageBox.Show(LngLbl.Get("Selected row is not String-Item type. Please Select a row which is String-Item Type"));
                return;
            }

        }
        /// <summary>
        /// Opens FrmHtmlEditor with true for a #TABLE# cell. Any non-null value qualifies, whether
        /// text or number. An empty cell produces a message asking for a value first.
        /// </summary>
        private void ShowFootNoteEditor()
        {
            if (!CheckDoubleClick()) return;
            if (CommonData._WORKBOOK.Application.ActiveWorkbook.Name != CommonData._WORKBOOK.Name)
                return;
            Worksheet ws = CommonData._WORKBOOK.ActiveSheet as Worksheet;
            if (ws.Name == CommonData._PROJECTCONFIG.StartupSheet)
            {
                MessageBox.Show(LngLbl.Get("This option is not available for Startup Sheet"));
                return;
            }
            string colName = "";
            int rowNo = 0;
            Placeholder plc = null;
            LayoutDetails lyt = null;
            if (!GetPlaceholderLayoutForActiveCell(ref colName, ref rowNo, ref plc, ref lyt))
            {
                MessageBox.Show(LngLbl.Get("Invalid Cell or Sheet"));
                return;
            }
            if (plc.PlaceholderId != "#TABLE#")
            {
                MessageBox.Show(LngLbl.Get("This option is available only for the value cells.") + Environment.NewLine + LngLbl.Get("Please select a value cell"));
                return;
            }
            if (ws.get_Range((colName + rowNo), Type.Missing).Value2 != null)
            {
                FrmHtmlEditor ht = new FrmHtmlEditor(true, rowNo, colName, "");
                ht.ShowDialog();
            }
            else
            {
                MessageBox.Show(LngLbl.Get("Please enter the value to view the footnote"));
                return;
            }
        }

        /// <summary>
        /// For a #TABLE# cell in a layout where isTupleLayout is true, reads the cell in the active
        /// column on GetTupleRelationRow. It splits that value at ":" and reverses the parts before
        /// handing them, with the sheet, to AddTupleChild. For example, "a:b:c" becomes c, b, a.
        /// The relation cell must be non-null for ToString. Messages here skip LngLbl.Get, unlike
        /// most handlers.
        /// </summary>
        private void btnTupleAdd_Click(object sender, EventArgs e)
        {
            if (!CheckDoubleClick()) return;
            Worksheet ws = CommonData._WORKBOOK.ActiveSheet as Worksheet;
            if (ws.Name == CommonData._PROJECTCONFIG.StartupSheet)
            {
                MessageBox.Show("This option is not available for " + " Startup Sheet");
                return;
            }
            string colName = "";
            int rowNo = 0;
            Placeholder plc = null;
            LayoutDetails lyt = null;
            if (!GetPlaceholderLayoutForActiveCell(ref colName, ref rowNo, ref plc, ref lyt))
            {
                MessageBox.Show("Invalid Cell or Sheet");
                return;
            }
            if (plc.PlaceholderId == "#TABLE#" && lyt.isTupleLayout())
            {
                TupleRelation tr = new TupleRelation();

                string[] vals = Regex.Split((ws.get_Range((colName + lyt.GetTupleRelationRow()), Type.Missing).Value2).ToString(), ":");

                vals = vals.Reverse().ToArray();

                List<string> prelist = new List<string>();
                TaxonomyManaging tm = new TaxonomyManaging();
                AddTupleChild atc = new AddTupleChild(vals.ToList(), ws);
                atc.ShowDialog();
            }
            else
            {
                MessageBox.Show("Invalid Table Placeholder");
            }

        }

        private void btnTupleDelete_Click(object sender, EventArgs e)
        {
            if (!CheckDoubleClick()) return;
            Worksheet ws = CommonData._WORKBOOK.ActiveSheet as Worksheet;
            // The whole row of the active cell is captured before any check, and only this range
            // is deleted later.
            Microsoft.Office.Interop.Excel.Range r = ws.Application.ActiveCell.EntireRow;
            if (ws.Name == CommonData._PROJECTCONFIG.StartupSheet)
            {
                MessageBox.Show("This option is not available for " + " Startup Sheet");
                return;
            }
            string colName = "";
            int rowNo = 0;
            Placeholder plc = null;
            LayoutDetails lyt = null;
            if (!GetPlaceholderLayoutForActiveCell(ref colName, ref rowNo, ref plc, ref lyt))
            {
                MessageBox.Show("Invalid Cell or Sheet");
                return;
            }
            if (rowNo == 0)
            {
                MessageBox.Show("Please select a Cell that is part of layout");
                return;
            }
            if (plc.PlaceholderId == "#TABLE#" && lyt.isTupleLayout())
            {
                // With more than one table row (EndRow - StartRow > 0), the confirmed delete
                // removes the whole sheet row with an upward shift, inside unlock and lock. With a
                // single table row the row stays and its values are blanked instead, with no
                // prompt and no unlock.
                if (lyt.TablePlaceholder.EndRow - lyt.TablePlaceholder.StartRow > 0)
                {
                    if (MessageBox.Show("Do you want to Delete the Tuple?", "Confirm Delete?", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
                    {
                        if (r != null)
                        {
                            Startup.UnlockAllSheets(ws.Name);
                            r.Delete(Microsoft.Office.Interop.Excel.XlDeleteShiftDirection.xlShiftUp);
                            Startup.LockAllSheets(ws.Name);
                        }
                    }
                }
                else
                {
                    // The loop runs from the start column index up to the end column index,
                    // excluding it. Indexes 3 to 6 clear columns 3, 4 and 5 of the active row.
                    int _startCol = lyt.TablePlaceholder.StartCol.Asc();
                    int _endCol = lyt.TablePlaceholder.EndCol.Asc();
                    for (int i = _startCol; i < _endCol; i++)
                    {
                        Microsoft.Office.Interop.Excel.Range _cell = ws.get_Range(i.Chr() + rowNo, Type.Missing);
                        _cell.Value2 = "";
                    }
                }

            }
            else
            {
                MessageBox.Show("Please select a Cell in Table Placeholder of tuple layout");
                return;
            }


        }

        private void RightClickPopup_Load(object sender, EventArgs e)
        {

        }

        /// <summary>
        /// After Yes, DimDomBL.SaveExistingDomComb runs with no arguments, and the active sheet is
        /// selected again with Select(true). This handler skips CheckDoubleClick and the layout
        /// lookup, so it runs whatever the active cell is.
        /// </summary>
        private void btnSaveDomComb_Click(object sender, EventArgs e)
        {
            DialogResult dr = MessageBox.Show("Do you want to save domain combinations", "Confirmation?", MessageBoxButtons.YesNo, MessageBoxIcon.Question);
            if (dr == DialogResult.Yes)
            {
                Worksheet ws = CommonData._WORKBOOK.ActiveSheet as Microsoft.Office.Interop.Excel.Worksheet;
                DimDomBL dbl = new DimDomBL();
                dbl.SaveExistingDomComb();
                ws.Select(true);
            }
        }

        /// <summary>
        /// Sets a width of 20 on every table column, StartCol to EndCol inclusive, and on each left
        /// #SERIAL#, #PRMUSRLBL# or #DIMUSRLBL# column. It then copies, row by row over the #PRIM#
        /// placeholder's rows, the interior ColorIndex of the #PRIM# column into the plcId column.
        /// Nothing is coloured when either placeholder is absent from the left region.
        /// </summary>
        private void ReFormat(ref Microsoft.Office.Interop.Excel.Worksheet ws, ref LayoutDetails lytDet, string plcId)
        {
            int startCol = lytDet.TablePlaceholder.StartCol.Asc();
            int endCol = lytDet.TablePlaceholder.EndCol.Asc();
            for (int i = startCol; i <= endCol; i++)
            {
                ws.get_Range(i.Chr() + lytDet.TablePlaceholder.StartRow, Type.Missing).EntireColumn.ColumnWidth = 20;
            }
            foreach (Placeholder plc in lytDet.LeftPlaceholders())
            {
                if (plc.PlaceholderId == "#SERIAL#" || plc.PlaceholderId == "#PRMUSRLBL#" || plc.PlaceholderId == "#DIMUSRLBL#")
                {
                    ws.get_Range((plc.StartCol + plc.StartRow), Type.Missing).EntireColumn.ColumnWidth = 20;
                }
            }
            Placeholder prim = lytDet.LeftPlaceholders().Find(p => p.PlaceholderId == "#PRIM#");
            Placeholder plcnew = lytDet.LeftPlaceholders().Find(p => p.PlaceholderId == plcId);
            if (prim != null && plcnew != null)
            {
                int endRow = prim.EndRow;
                for (int i = prim.StartRow; i <= endRow; i++)
                {
                    ws.get_Range((plcnew.StartCol + i), Type.Missing).Interior.ColorIndex = ws.get_Range((prim.StartCol + i), Type.Missing).Interior.ColorIndex;
                    // The #PRIM# cell's ColorIndex is cast to ExcelColor2003 for the Gray25 test,
                    // so locking a serial cell follows the colour of its #PRIM# row, not of the
                    // serial cell. The whole serial range is then centred.
                    if (plcnew.PlaceholderId == "#SERIAL#" && (ExcelColor2003)ws.get_Range((prim.StartCol + i), Type.Missing).Interior.ColorIndex == ExcelColor2003.Gray25)
                    {
                        ws.get_Range(plcnew.StartCol + i, Type.Missing).Locked = true;
                    }
                }
                if (plcnew.PlaceholderId == "#SERIAL#")
                    ws.get_Range((plcnew.StartCol + plcnew.StartRow), (plcnew.EndCol + plcnew.EndRow)).HorizontalAlignment = Microsoft.Office.Interop.Excel.XlHAlign.xlHAlignCenter;
            }
        }

        /// <summary>
        /// Adds user-label placeholders to every layout on the active sheet, in the reverse of the
        /// order GetSheetDetails returns, because the list is reversed in place. #PRMUSRLBL# is
        /// added beside left or top #PRIM# regions and #DIMUSRLBL# beside left or top #DOM#
        /// regions, each only when absent. RestoreLayoutPlcInfo then runs with "#DIMUSRLBL#". There
        /// is no CheckDoubleClick or layout check, so sd must be non-null.
        /// </summary>
        private void btnShowUsrLbl_Click(object sender, EventArgs e)
        {
            //Add PRMUSRLBL for all the existing templates
            Worksheet ws = CommonData._WORKBOOK.ActiveSheet as Worksheet;
            SheetEditorBL sbl = new SheetEditorBL();
            SheetDetails sd = sbl.GetSheetDetails(ws.Name, true, true);
            Startup st = new Startup();
            LayoutEditorBL leb = new LayoutEditorBL();
            Startup.UnlockAllSheets(ws.Name);
            sd.Layouts.Reverse();
            for (int i = 0; i < sd.Layouts.Count; i++)
            {
                LayoutDetails lytDet = sd.Layouts[i];
                // The left #PRMUSRLBL# goes in the column from Asc() - 1 and Chr() of the table's
                // StartCol, or Asc() - 2 when a left #SERIAL# exists. The top one goes at StartRow
                // - 2, or StartRow - 3 with a top #SERIAL#; a StartRow of 10 gives row 8, or row
                // 7. ReFormat runs only after left insertions.
                if (lytDet.GetPlaceholderInRegion("#PRIM#", PlaceholderType.Left).Count > 0 && lytDet.LeftPlaceholders().Find(p => p.PlaceholderId == "#PRMUSRLBL#") == null)
                {
                    if (lytDet.LeftPlaceholders().Find(p => p.PlaceholderId == "#SERIAL#") == null)
                        leb.AddPlaceholderToLayout("#PRMUSRLBL#", false, ref lytDet, ref ws, lytDet.TablePlaceholder.StartRow, (lytDet.TablePlaceholder.StartCol.Asc() - 1).Chr(), PlaceholderType.Left);
                    else
                        leb.AddPlaceholderToLayout("#PRMUSRLBL#", false, ref lytDet, ref ws, lytDet.TablePlaceholder.StartRow, (lytDet.TablePlaceholder.StartCol.Asc() - 2).Chr(), PlaceholderType.Left);
                    ReFormat(ref ws, ref lytDet, "#PRMUSRLBL#");
                }
                if (lytDet.GetPlaceholderInRegion("#PRIM#", PlaceholderType.Top).Count > 0 && lytDet.TopPlaceholders().Find(p => p.PlaceholderId == "#PRMUSRLBL#") == null)
                {
                    if (lytDet.TopPlaceholders().Find(p => p.PlaceholderId == "#SERIAL#") == null)
                        leb.AddPlaceholderToLayout("#PRMUSRLBL#", false, ref lytDet, ref ws, lytDet.TablePlaceholder.StartRow - 2, lytDet.TablePlaceholder.StartCol, PlaceholderType.Top);
                    else
                        leb.AddPlaceholderToLayout("#PRMUSRLBL#", false, ref lytDet, ref ws, lytDet.TablePlaceholder.StartRow - 3, lytDet.TablePlaceholder.StartCol, PlaceholderType.Top);
                }
                // The left #DIMUSRLBL# uses the Asc() - 1 column with no #SERIAL# adjustment. The
                // top #DIMUSRLBL# further down uses StartRow - 2.
                if (lytDet.GetPlaceholderInRegion("#DOM#", PlaceholderType.Left).Count > 0 && lytDet.LeftPlaceholders().Find(p => p.PlaceholderId == "#DIMUSRLBL#") == null)
                {
                    leb.AddPlaceholderToLayout("#DIMUSRLBL#", false, ref lytDet, ref ws, lytDet.TablePlaceholder.StartRow, (lytDet.TablePlaceholder.StartCol.Asc() - 1).Chr(), PlaceholderType.Left);
                    ReFormat(ref ws, ref lytDet, "#DIMUSRLBL#");
                }
                if (lytDet.GetPlaceholderInRegion("#DOM#", PlaceholderType.Top).Count > 0 && lytDet.TopPlaceholders().Find(p => p.PlaceholderId == "#DIMUSRLBL#") == null)
                {
                    leb.AddPlaceholderToLayout("#DIMUSRLBL#", false, ref lytDet, ref ws, lytDet.TablePlaceholder.StartRow - 2, lytDet.TablePlaceholder.StartCol, PlaceholderType.Top);
                }

                // RestoreLayoutPlcInfo runs for every layout, including layouts where nothing was
                // added in this pass.
                SavePlcInfoBL splinfo = new SavePlcInfoBL();
                splinfo.RestoreLayoutPlcInfo(ref ws, ref lytDet, "#DIMUSRLBL#");
            }
            Startup.LockAllSheets(ws.Name);
        }

        /// <summary>
        /// For each layout on the sheet that holds a #PRMUSRLBL# or #DIMUSRLBL# placeholder,
        /// SaveLayoutPlcInfo runs first, while the placeholders still exist. All such placeholders
        /// are then deleted one at a time. Layouts are processed in reversed order, as in the show
        /// handler.
        /// </summary>
        private void btnHideUsrLbl_Click(object sender, EventArgs e)
        {
            Worksheet ws = CommonData._WORKBOOK.ActiveSheet as Worksheet;
            Startup.UnlockAllSheets(ws.Name);
            SheetEditorBL sbl = new SheetEditorBL();
            LayoutEditorBL leb = new LayoutEditorBL();
            SheetDetails sd = sbl.GetSheetDetails(ws.Name, true, true);
            sd.Layouts.Reverse();
            SavePlcInfoBL splinfo = new SavePlcInfoBL();
            for (int i = 0; i < sd.Layouts.Count; i++)
            {
                LayoutDetails lytDet = sd.Layouts[i];
                Placeholder plc = lytDet.Placeholders.Find(p => p.PlaceholderId == "#PRMUSRLBL#" || p.PlaceholderId == "#DIMUSRLBL#");
                if (plc != null)
                {
                    splinfo.SaveLayoutPlcInfo(ref ws, ref lytDet, "#PRMUSRLBL#");
                }
                // Each pass searches lytDet.Placeholders again after DeletePlaceholderFromLayout.
                // The loop therefore works from the layout as each deletion leaves it, and ends
                // only when no user-label placeholder remains.
                while (plc != null)
                {
                    leb.DeletePlaceholderFromLayout(ref ws, ref lytDet, ref plc);
                    plc = lytDet.Placeholders.Find(p => p.PlaceholderId == "#PRMUSRLBL#" || p.PlaceholderId == "#DIMUSRLBL#");
                }

            }
            Startup.LockAllSheets(ws.Name);
        }

        /// <summary>
        /// Serial counterpart of btnShowUsrLbl_Click. A left #SERIAL# goes in the Asc() - 1 column,
        /// followed by ReFormat, and a top one at StartRow - 2. RestoreLayoutPlcInfo with
        /// "#SERIAL#" then runs for each layout, all with the sheets unlocked.
        /// </summary>
        private void btnShowSerPlc_Click(object sender, EventArgs e)
        {
            Worksheet ws = CommonData._WORKBOOK.ActiveSheet as Worksheet;
            SheetEditorBL sbl = new SheetEditorBL();
            SheetDetails sd = sbl.GetSheetDetails(ws.Name, true, true);
            Startup st = new Startup();
            LayoutEditorBL leb = new LayoutEditorBL();
            Startup.UnlockAllSheets(ws.Name);
            sd.Layouts.Reverse();
            for (int i = 0; i < sd.Layouts.Count; i++)
            {
                LayoutDetails lytDet = sd.Layouts[i];
                if (lytDet.GetPlaceholderInRegion("#PRIM#", PlaceholderType.Left).Count > 0 && lytDet.LeftPlaceholders().Find(p => p.PlaceholderId == "#SERIAL#") == null)
                {
                    leb.AddPlaceholderToLayout("#SERIAL#", false, ref lytDet, ref ws, lytDet.TablePlaceholder.StartRow, (lytDet.TablePlaceholder.StartCol.Asc() - 1).Chr(), PlaceholderType.Left);
                    ReFormat(ref ws, ref lytDet, "#SERIAL#");
                }
                if (lytDet.GetPlaceholderInRegion("#PRIM#", PlaceholderType.Top).Count > 0 && lytDet.TopPlaceholders().Find(p => p.PlaceholderId == "#SERIAL#") == null)
                {
                    leb.AddPlaceholderToLayout("#SERIAL#", false, ref lytDet, ref ws, lytDet.TablePlaceholder.StartRow - 2, lytDet.TablePlaceholder.StartCol, PlaceholderType.Top);
                }

                SavePlcInfoBL splinfo = new SavePlcInfoBL();
                splinfo.RestoreLayoutPlcInfo(ref ws, ref lytDet, "#SERIAL#");
            }
            Startup.LockAllSheets(ws.Name);
        }

        /// <summary>
        /// Serial counterpart of btnHideUsrLbl_Click. SaveLayoutPlcInfo with "#SERIAL#" runs before
        /// the first deletion, and Find runs again after each deletion until no #SERIAL#
        /// placeholder remains in the layout.
        /// </summary>
        private void btnHideSerPlc_Click(object sender, EventArgs e)
        {
            Worksheet ws = CommonData._WORKBOOK.ActiveSheet as Worksheet;
            Startup.UnlockAllSheets(ws.Name);
            SheetEditorBL sbl = new SheetEditorBL();
            LayoutEditorBL leb = new LayoutEditorBL();
            SheetDetails sd = sbl.GetSheetDetails(ws.Name, true, true);
            sd.Layouts.Reverse();
            SavePlcInfoBL splinfo = new SavePlcInfoBL();
            for (int i = 0; i < sd.Layouts.Count; i++)
            {
                LayoutDetails lytDet = sd.Layouts[i];
                Placeholder plc = lytDet.Placeholders.Find(p => p.PlaceholderId == "#SERIAL#");
                if (plc != null)
                {
                    splinfo.SaveLayoutPlcInfo(ref ws, ref lytDet, "#SERIAL#");
                }
                while (plc != null)
                {
                    leb.DeletePlaceholderFromLayout(ref ws, ref lytDet, ref plc);
                    plc = lytDet.Placeholders.Find(p => p.PlaceholderId == "#SERIAL#");
                }

            }
            Startup.LockAllSheets(ws.Name);
        }

        /// <summary>
        /// Designer container, disposed with the control when it is non-null. InitializeComponent
        /// shown here never assigns it, so it stays null.
        /// </summary>
        private IContainer components = null;

        /// <summary>
        /// Standard designer dispose: managed components are released only on an explicit dispose,
        /// and base.Dispose always runs.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds nine XPPanel groups and their buttons, and applies text and geometry from the
        /// control's resources through ApplyResources. It wires each button's Click event to its
        /// handler, and the Expanded events of xpPanel1 through xpPanel6 to theirs. Layout is
        /// suspended on the panels and the control during setup and resumed at the end. The Value
        /// Cell, LineItem, Domain, Custom Date, Restated, Consolidated, Tuple, User Label and
        /// Serial panels hold 4, 3, 4, 3, 4, 6, 2, 2 and 2 buttons.
        /// </summary>
        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(RightClickPopup));
            this.btnDelCurrDom = new System.Windows.Forms.Button();
            this.btnShwHidDom = new System.Windows.Forms.Button();
            this.btnAddDom = new System.Windows.Forms.Button();
            this.btnXbrlDetails = new System.Windows.Forms.Button();
            this.btnMovedown = new System.Windows.Forms.Button();
            this.btnDateDelete = new System.Windows.Forms.Button();
            this.btnDateEdit = new System.Windows.Forms.Button();
            this.btnDateAdd = new System.Windows.Forms.Button();
            this.xpPanel2 = new UIComponents.XPPanel(109);
            this.btnMoveup = new System.Windows.Forms.Button();
            this.xpPanel3 = new UIComponents.XPPanel(108);
            this.btnSaveDomComb = new System.Windows.Forms.Button();
            this.xpPanel4 = new UIComponents.XPPanel(113);
            this.xpPanel5 = new UIComponents.XPPanel(109);
            this.btnDelete = new System.Windows.Forms.Button();
            this.btnClear = new System.Windows.Forms.Button();
            this.btnSet = new System.Windows.Forms.Button();
            this.btnAdd = new System.Windows.Forms.Button();
            this.xpPanel6 = new UIComponents.XPPanel(187);
            this.btnDeleteStandalone = new System.Windows.Forms.Button();
            this.btnDeleteConsolidated = new System.Windows.Forms.Button();
            this.btnAddConsolidate = new System.Windows.Forms.Button();
            this.btnSetConsolidate = new System.Windows.Forms.Button();
            this.btnSetStandalone = new System.Windows.Forms.Button();
            this.btnAddStandalone = new System.Windows.Forms.Button();
            this.btnClrFn = new System.Windows.Forms.Button();
            this.btnClrRtx = new System.Windows.Forms.Button();
            this.btnRtx = new System.Windows.Forms.Button();
            this.btnFn = new System.Windows.Forms.Button();
            this.xpPanel1 = new UIComponents.XPPanel(136);
            this.xpPanel7 = new UIComponents.XPPanel(85);
            this.btnTupleDelete = new System.Windows.Forms.Button();
            this.btnTupleAdd = new System.Windows.Forms.Button();
            this.xpPanel9 = new UIComponents.XPPanel(85);
            this.btnHideSerPlc = new System.Windows.Forms.Button();
            this.btnShowSerPlc = new System.Windows.Forms.Button();
            this.xpPanel8 = new UIComponents.XPPanel(85);
            this.btnHideUsrLbl = new System.Windows.Forms.Button();
            this.btnShowUsrLbl = new System.Windows.Forms.Button();
            this.xpPanel2.SuspendLayout();
            this.xpPanel3.SuspendLayout();
            this.xpPanel4.SuspendLayout();
            this.xpPanel5.SuspendLayout();
            this.xpPanel6.SuspendLayout();
            this.xpPanel1.SuspendLayout();
            this.xpPanel7.SuspendLayout();
            this.xpPanel9.SuspendLayout();
            this.xpPanel8.SuspendLayout();
            this.SuspendLayout();
            // 
            // btnDelCurrDom
            // 
            this.btnDelCurrDom.BackColor = System.Drawing.Color.PaleGreen;
            resources.ApplyResources(this.btnDelCurrDom, "btnDelCurrDom");
            this.btnDelCurrDom.Name = "btnDelCurrDom";
            this.btnDelCurrDom.UseVisualStyleBackColor = false;
            this.btnDelCurrDom.Click += new System.EventHandler(this.btnDelCurrDom_Click);
            // 
            // btnShwHidDom
            // 
            this.btnShwHidDom.BackColor = System.Drawing.Color.PaleGreen;
            resources.ApplyResources(this.btnShwHidDom, "btnShwHidDom");
            this.btnShwHidDom.Name = "btnShwHidDom";
            this.btnShwHidDom.UseVisualStyleBackColor = false;
            this.btnShwHidDom.Click += new System.EventHandler(this.btnShwHidDom_Click);
            // 
            // btnAddDom
            // 
            this.btnAddDom.BackColor = System.Drawing.Color.PaleGreen;
            resources.ApplyResources(this.btnAddDom, "btnAddDom");
            this.btnAddDom.Name = "btnAddDom";
            this.btnAddDom.UseVisualStyleBackColor = false;
            this.btnAddDom.Click += new System.EventHandler(this.btnAddDom_Click);
            // 
            // btnXbrlDetails
            // 
            this.btnXbrlDetails.BackColor = System.Drawing.Color.DarkSalmon;
            resources.ApplyResources(this.btnXbrlDetails, "btnXbrlDetails");
            this.btnXbrlDetails.Name = "btnXbrlDetails";
            this.btnXbrlDetails.UseVisualStyleBackColor = false;
            this.btnXbrlDetails.Click += new System.EventHandler(this.btnXbrlDetails_Click);
            // 
            // btnMovedown
            // 
            this.btnMovedown.BackColor = System.Drawing.Color.PaleTurquoise;
            resources.ApplyResources(this.btnMovedown, "btnMovedown");
            this.btnMovedown.Name = "btnMovedown";
            this.btnMovedown.UseVisualStyleBackColor = false;
            this.btnMovedown.Click += new System.EventHandler(this.btnMovedown_Click);
            // 
            // btnDateDelete
            // 
            this.btnDateDelete.BackColor = System.Drawing.Color.Salmon;
            resources.ApplyResources(this.btnDateDelete, "btnDateDelete");
            this.btnDateDelete.Name = "btnDateDelete";
            this.btnDateDelete.UseVisualStyleBackColor = false;
            this.btnDateDelete.Click += new System.EventHandler(this.btnDateDelete_Click);
            // 
            // btnDateEdit
            // 
            this.btnDateEdit.BackColor = System.Drawing.Color.Salmon;
            resources.ApplyResources(this.btnDateEdit, "btnDateEdit");
            this.btnDateEdit.Name = "btnDateEdit";
            this.btnDateEdit.UseVisualStyleBackColor = false;
            this.btnDateEdit.Click += new System.EventHandler(this.btnDateEdit_Click);
            // 
            // btnDateAdd
            // 
            this.btnDateAdd.BackColor = System.Drawing.Color.Salmon;
            resources.ApplyResources(this.btnDateAdd, "btnDateAdd");
            this.btnDateAdd.Name = "btnDateAdd";
            this.btnDateAdd.UseVisualStyleBackColor = false;
            this.btnDateAdd.Click += new System.EventHandler(this.btnDateAdd_Click);
            // 
            // xpPanel2
            // 
            this.xpPanel2.BackColor = System.Drawing.Color.Transparent;
            this.xpPanel2.Caption = "LineItem Options";
            this.xpPanel2.CaptionCornerType = UIComponents.CornerType.Top;
            this.xpPanel2.CaptionGradient.End = System.Drawing.Color.Lavender;
            this.xpPanel2.CaptionGradient.Start = System.Drawing.Color.Lavender;
            this.xpPanel2.CaptionGradientMode = System.Drawing.Drawing2D.LinearGradientMode.Horizontal;
            this.xpPanel2.CaptionUnderline = System.Drawing.Color.FromArgb(255, 255, 255);
            this.xpPanel2.Controls.Add(this.btnXbrlDetails);
            this.xpPanel2.Controls.Add(this.btnMovedown);
            this.xpPanel2.Controls.Add(this.btnMoveup);
            this.xpPanel2.CurveRadius = 1;
            resources.ApplyResources(this.xpPanel2, "xpPanel2");
            this.xpPanel2.ForeColor = System.Drawing.SystemColors.WindowText;
            this.xpPanel2.HorzAlignment = System.Drawing.StringAlignment.Near;
            ((UIComponents.ImageItemCollection)(this.xpPanel2.ImageItems)).ImageSet = null;
            this.xpPanel2.Name = "xpPanel2";
            this.xpPanel2.OutlineColor = System.Drawing.SystemColors.GradientActiveCaption;
            this.xpPanel2.PanelGradient.End = System.Drawing.SystemColors.GradientActiveCaption;
            this.xpPanel2.PanelGradient.Start = System.Drawing.SystemColors.ControlLightLight;
            this.xpPanel2.PanelGradientMode = System.Drawing.Drawing2D.LinearGradientMode.Horizontal;
            this.xpPanel2.TextColors.Foreground = System.Drawing.Color.Black;
            this.xpPanel2.TextHighlightColors.Foreground = System.Drawing.Color.Gray;
            this.xpPanel2.VertAlignment = System.Drawing.StringAlignment.Center;
            this.xpPanel2.XPPanelStyle = UIComponents.XPPanelStyle.Custom;
            this.xpPanel2.Expanded += new System.EventHandler(this.xpPanel2_Expanded);
            // 
            // btnMoveup
            // 
            this.btnMoveup.BackColor = System.Drawing.Color.PaleTurquoise;
            resources.ApplyResources(this.btnMoveup, "btnMoveup");
            this.btnMoveup.Name = "btnMoveup";
            this.btnMoveup.UseVisualStyleBackColor = false;
            this.btnMoveup.Click += new System.EventHandler(this.btnMoveup_Click);
            // 
            // xpPanel3
            // 
            this.xpPanel3.BackColor = System.Drawing.Color.Transparent;
            this.xpPanel3.Caption = "Domain Options";
            this.xpPanel3.CaptionCornerType = UIComponents.CornerType.Top;
            this.xpPanel3.CaptionGradient.End = System.Drawing.Color.Lavender;
            this.xpPanel3.CaptionGradient.Start = System.Drawing.Color.Lavender;
            this.xpPanel3.CaptionGradientMode = System.Drawing.Drawing2D.LinearGradientMode.Horizontal;
            this.xpPanel3.CaptionUnderline = System.Drawing.Color.FromArgb(255, 255, 255);
            this.xpPanel3.Controls.Add(this.btnSaveDomComb);
            this.xpPanel3.Controls.Add(this.btnShwHidDom);
            this.xpPanel3.Controls.Add(this.btnAddDom);
            this.xpPanel3.Controls.Add(this.btnDelCurrDom);
            this.xpPanel3.CurveRadius = 1;
            resources.ApplyResources(this.xpPanel3, "xpPanel3");
            this.xpPanel3.ForeColor = System.Drawing.SystemColors.WindowText;
            this.xpPanel3.HorzAlignment = System.Drawing.StringAlignment.Near;
            ((UIComponents.ImageItemCollection)(this.xpPanel3.ImageItems)).ImageSet = null;
            this.xpPanel3.Name = "xpPanel3";
            this.xpPanel3.OutlineColor = System.Drawing.SystemColors.GradientActiveCaption;
            this.xpPanel3.PanelGradient.End = System.Drawing.SystemColors.GradientActiveCaption;
            this.xpPanel3.PanelGradient.Start = System.Drawing.Color.White;
            this.xpPanel3.PanelGradientMode = System.Drawing.Drawing2D.LinearGradientMode.Horizontal;
            this.xpPanel3.TextColors.Foreground = System.Drawing.Color.Black;
            this.xpPanel3.TextHighlightColors.Foreground = System.Drawing.Color.Gray;
            this.xpPanel3.VertAlignment = System.Drawing.StringAlignment.Center;
            this.xpPanel3.XPPanelStyle = UIComponents.XPPanelStyle.Custom;
            this.xpPanel3.Expanded += new System.EventHandler(this.xpPanel3_Expanded);
            // 
            // btnSaveDomComb
            // 
            this.btnSaveDomComb.BackColor = System.Drawing.Color.PaleGreen;
            resources.ApplyResources(this.btnSaveDomComb, "btnSaveDomComb");
            this.btnSaveDomComb.Name = "btnSaveDomComb";
            this.btnSaveDomComb.UseVisualStyleBackColor = false;
            this.btnSaveDomComb.Click += new System.EventHandler(this.btnSaveDomComb_Click);
            // 
            // xpPanel4
            // 
            this.xpPanel4.BackColor = System.Drawing.Color.Transparent;
            this.xpPanel4.Caption = "Custom Date Options";
            this.xpPanel4.CaptionCornerType = UIComponents.CornerType.Top;
            this.xpPanel4.CaptionGradient.End = System.Drawing.Color.Lavender;
            this.xpPanel4.CaptionGradient.Start = System.Drawing.Color.Lavender;
            this.xpPanel4.CaptionGradientMode = System.Drawing.Drawing2D.LinearGradientMode.Horizontal;
            this.xpPanel4.CaptionUnderline = System.Drawing.Color.FromArgb(255, 255, 255);
            this.xpPanel4.Controls.Add(this.btnDateDelete);
            this.xpPanel4.Controls.Add(this.btnDateEdit);
            this.xpPanel4.Controls.Add(this.btnDateAdd);
            this.xpPanel4.CurveRadius = 1;
            resources.ApplyResources(this.xpPanel4, "xpPanel4");
            this.xpPanel4.ForeColor = System.Drawing.SystemColors.WindowText;
            this.xpPanel4.HorzAlignment = System.Drawing.StringAlignment.Near;
            ((UIComponents.ImageItemCollection)(this.xpPanel4.ImageItems)).ImageSet = null;
            this.xpPanel4.Name = "xpPanel4";
            this.xpPanel4.OutlineColor = System.Drawing.SystemColors.GradientActiveCaption;
            this.xpPanel4.PanelGradient.End = System.Drawing.SystemColors.GradientActiveCaption;
            this.xpPanel4.PanelGradient.Start = System.Drawing.Color.White;
            this.xpPanel4.PanelGradientMode = System.Drawing.Drawing2D.LinearGradientMode.Horizontal;
            this.xpPanel4.TextColors.Foreground = System.Drawing.Color.Black;
            this.xpPanel4.TextHighlightColors.Foreground = System.Drawing.Color.Gray;
            this.xpPanel4.VertAlignment = System.Drawing.StringAlignment.Center;
            this.xpPanel4.XPPanelStyle = UIComponents.XPPanelStyle.Custom;
            this.xpPanel4.Expanded += new System.EventHandler(this.xpPanel4_Expanded);
            // 
            // xpPanel5
            // 
            this.xpPanel5.BackColor = System.Drawing.Color.Transparent;
            this.xpPanel5.Caption = "Restated Domain Options";
            this.xpPanel5.CaptionCornerType = UIComponents.CornerType.Top;
            this.xpPanel5.CaptionGradient.End = System.Drawing.Color.Lavender;
            this.xpPanel5.CaptionGradient.Start = System.Drawing.Color.Lavender;
            this.xpPanel5.CaptionGradientMode = System.Drawing.Drawing2D.LinearGradientMode.Horizontal;
            this.xpPanel5.CaptionUnderline = System.Drawing.Color.FromArgb(255, 255, 255);
            this.xpPanel5.Controls.Add(this.btnDelete);
            this.xpPanel5.Controls.Add(this.btnClear);
            this.xpPanel5.Controls.Add(this.btnSet);
            this.xpPanel5.Controls.Add(this.btnAdd);
            this.xpPanel5.CurveRadius = 1;
            resources.ApplyResources(this.xpPanel5, "xpPanel5");
            this.xpPanel5.ForeColor = System.Drawing.SystemColors.WindowText;
            this.xpPanel5.HorzAlignment = System.Drawing.StringAlignment.Near;
            ((UIComponents.ImageItemCollection)(this.xpPanel5.ImageItems)).ImageSet = null;
            this.xpPanel5.Name = "xpPanel5";
            this.xpPanel5.OutlineColor = System.Drawing.SystemColors.GradientActiveCaption;
            this.xpPanel5.PanelGradient.End = System.Drawing.SystemColors.GradientActiveCaption;
            this.xpPanel5.PanelGradient.Start = System.Drawing.Color.White;
            this.xpPanel5.PanelGradientMode = System.Drawing.Drawing2D.LinearGradientMode.Horizontal;
            this.xpPanel5.TextColors.Foreground = System.Drawing.Color.Black;
            this.xpPanel5.TextHighlightColors.Foreground = System.Drawing.Color.Gray;
            this.xpPanel5.VertAlignment = System.Drawing.StringAlignment.Center;
            this.xpPanel5.XPPanelStyle = UIComponents.XPPanelStyle.Custom;
            this.xpPanel5.Expanded += new System.EventHandler(this.xpPanel5_Expanded);
            // 
            // btnDelete
            // 
            this.btnDelete.BackColor = System.Drawing.Color.LightPink;
            resources.ApplyResources(this.btnDelete, "btnDelete");
            this.btnDelete.Name = "btnDelete";
            this.btnDelete.UseVisualStyleBackColor = false;
            this.btnDelete.Click += new System.EventHandler(this.btnDelete_Click);
            // 
            // btnClear
            // 
            this.btnClear.BackColor = System.Drawing.Color.LightPink;
            resources.ApplyResources(this.btnClear, "btnClear");
            this.btnClear.Name = "btnClear";
            this.btnClear.UseVisualStyleBackColor = false;
            this.btnClear.Click += new System.EventHandler(this.btnClear_Click);
            // 
            // btnSet
            // 
            this.btnSet.BackColor = System.Drawing.Color.LightPink;
            resources.ApplyResources(this.btnSet, "btnSet");
            this.btnSet.Name = "btnSet";
            this.btnSet.UseVisualStyleBackColor = false;
            this.btnSet.Click += new System.EventHandler(this.btnSet_Click);
            // 
            // btnAdd
            // 
            this.btnAdd.BackColor = System.Drawing.Color.LightPink;
            resources.ApplyResources(this.btnAdd, "btnAdd");
            this.btnAdd.Name = "btnAdd";
            this.btnAdd.UseVisualStyleBackColor = false;
            this.btnAdd.Click += new System.EventHandler(this.btnAdd_Click);
            // 
            // xpPanel6
            // 
            this.xpPanel6.BackColor = System.Drawing.Color.Transparent;
            this.xpPanel6.Caption = "Consolidated Options";
            this.xpPanel6.CaptionCornerType = UIComponents.CornerType.Top;
            this.xpPanel6.CaptionGradient.End = System.Drawing.Color.Lavender;
            this.xpPanel6.CaptionGradient.Start = System.Drawing.Color.Lavender;
            this.xpPanel6.CaptionGradientMode = System.Drawing.Drawing2D.LinearGradientMode.Horizontal;
            this.xpPanel6.CaptionUnderline = System.Drawing.Color.FromArgb(255, 255, 255);
            this.xpPanel6.Controls.Add(this.btnDeleteStandalone);
            this.xpPanel6.Controls.Add(this.btnDeleteConsolidated);
            this.xpPanel6.Controls.Add(this.btnAddConsolidate);
            this.xpPanel6.Controls.Add(this.btnSetConsolidate);
            this.xpPanel6.Controls.Add(this.btnSetStandalone);
            this.xpPanel6.Controls.Add(this.btnAddStandalone);
            this.xpPanel6.CurveRadius = 1;
            resources.ApplyResources(this.xpPanel6, "xpPanel6");
            this.xpPanel6.ForeColor = System.Drawing.SystemColors.WindowText;
            this.xpPanel6.HorzAlignment = System.Drawing.StringAlignment.Near;
            ((UIComponents.ImageItemCollection)(this.xpPanel6.ImageItems)).ImageSet = null;
            this.xpPanel6.Name = "xpPanel6";
            this.xpPanel6.OutlineColor = System.Drawing.SystemColors.GradientActiveCaption;
            this.xpPanel6.PanelGradient.End = System.Drawing.SystemColors.GradientActiveCaption;
            this.xpPanel6.PanelGradient.Start = System.Drawing.Color.White;
            this.xpPanel6.PanelGradientMode = System.Drawing.Drawing2D.LinearGradientMode.Horizontal;
            this.xpPanel6.TextColors.Foreground = System.Drawing.Color.Black;
            this.xpPanel6.TextHighlightColors.Foreground = System.Drawing.Color.Gray;
            this.xpPanel6.VertAlignment = System.Drawing.StringAlignment.Center;
            this.xpPanel6.XPPanelStyle = UIComponents.XPPanelStyle.Custom;
            this.xpPanel6.Expanded += new System.EventHandler(this.xpPanel6_Expanded);
            // 
            // btnDeleteStandalone
            // 
            this.btnDeleteStandalone.BackColor = System.Drawing.Color.NavajoWhite;
            resources.ApplyResources(this.btnDeleteStandalone, "btnDeleteStandalone");
            this.btnDeleteStandalone.Name = "btnDeleteStandalone";
            this.btnDeleteStandalone.UseVisualStyleBackColor = false;
            this.btnDeleteStandalone.Click += new System.EventHandler(this.btnDeleteStandalone_Click);
            // 
            // btnDeleteConsolidated
            // 
            this.btnDeleteConsolidated.BackColor = System.Drawing.Color.NavajoWhite;
            resources.ApplyResources(this.btnDeleteConsolidated, "btnDeleteConsolidated");
            this.btnDeleteConsolidated.Name = "btnDeleteConsolidated";
            this.btnDeleteConsolidated.UseVisualStyleBackColor = false;
            this.btnDeleteConsolidated.Click += new System.EventHandler(this.btnDeleteConsolidated_Click);
            // 
            // btnAddConsolidate
            // 
            this.btnAddConsolidate.BackColor = System.Drawing.Color.NavajoWhite;
            resources.ApplyResources(this.btnAddConsolidate, "btnAddConsolidate");
            this.btnAddConsolidate.Name = "btnAddConsolidate";
            this.btnAddConsolidate.UseVisualStyleBackColor = false;
            this.btnAddConsolidate.Click += new System.EventHandler(this.btnAddConsolidate_Click);
            // 
            // btnSetConsolidate
            // 
            this.btnSetConsolidate.BackColor = System.Drawing.Color.NavajoWhite;
            resources.ApplyResources(this.btnSetConsolidate, "btnSetConsolidate");
            this.btnSetConsolidate.Name = "btnSetConsolidate";
            this.btnSetConsolidate.UseVisualStyleBackColor = false;
            this.btnSetConsolidate.Click += new System.EventHandler(this.btnSetConsolidate_Click);
            // 
            // btnSetStandalone
            // 
            this.btnSetStandalone.BackColor = System.Drawing.Color.NavajoWhite;
            resources.ApplyResources(this.btnSetStandalone, "btnSetStandalone");
            this.btnSetStandalone.Name = "btnSetStandalone";
            this.btnSetStandalone.UseVisualStyleBackColor = false;
            this.btnSetStandalone.Click += new System.EventHandler(this.btnSetStandalone_Click);
            // 
            // btnAddStandalone
            // 
            this.btnAddStandalone.BackColor = System.Drawing.Color.NavajoWhite;
            resources.ApplyResources(this.btnAddStandalone, "btnAddStandalone");
            this.btnAddStandalone.Name = "btnAddStandalone";
            this.btnAddStandalone.UseVisualStyleBackColor = false;
            this.btnAddStandalone.Click += new System.EventHandler(this.btnAddStandalone_Click);
            // 
            // btnClrFn
            // 
            this.btnClrFn.BackColor = System.Drawing.Color.LightYellow;
            resources.ApplyResources(this.btnClrFn, "btnClrFn");
            this.btnClrFn.Name = "btnClrFn";
            this.btnClrFn.UseVisualStyleBackColor = false;
            this.btnClrFn.Click += new System.EventHandler(this.btnClrFn_Click);
            // 
            // btnClrRtx
            // 
            this.btnClrRtx.BackColor = System.Drawing.Color.LightYellow;
            resources.ApplyResources(this.btnClrRtx, "btnClrRtx");
            this.btnClrRtx.Name = "btnClrRtx";
            this.btnClrRtx.UseVisualStyleBackColor = false;
            this.btnClrRtx.Click += new System.EventHandler(this.btnClrRtx_Click);
            // 
            // btnRtx
            // 
            this.btnRtx.BackColor = System.Drawing.Color.LightYellow;
            resources.ApplyResources(this.btnRtx, "btnRtx");
            this.btnRtx.Name = "btnRtx";
            this.btnRtx.UseVisualStyleBackColor = false;
            this.btnRtx.Click += new System.EventHandler(this.btnRtx_Click);
            // 
            // btnFn
            // 
            this.btnFn.BackColor = System.Drawing.Color.LightYellow;
            resources.ApplyResources(this.btnFn, "btnFn");
            this.btnFn.Name = "btnFn";
            this.btnFn.UseVisualStyleBackColor = false;
            this.btnFn.Click += new System.EventHandler(this.btnFn_Click);
            // 
            // xpPanel1
            // 
            this.xpPanel1.BackColor = System.Drawing.Color.Transparent;
            this.xpPanel1.Caption = "Value Cell Options";
            this.xpPanel1.CaptionCornerType = UIComponents.CornerType.Top;
            this.xpPanel1.CaptionGradient.End = System.Drawing.Color.Lavender;
            this.xpPanel1.CaptionGradient.Start = System.Drawing.Color.Lavender;
            this.xpPanel1.CaptionGradientMode = System.Drawing.Drawing2D.LinearGradientMode.Horizontal;
            this.xpPanel1.CaptionUnderline = System.Drawing.Color.FromArgb(255, 255, 255);
            this.xpPanel1.Controls.Add(this.btnRtx);
            this.xpPanel1.Controls.Add(this.btnFn);
            this.xpPanel1.Controls.Add(this.btnClrFn);
            this.xpPanel1.Controls.Add(this.btnClrRtx);
            this.xpPanel1.CurveRadius = 1;
            resources.ApplyResources(this.xpPanel1, "xpPanel1");
            this.xpPanel1.ForeColor = System.Drawing.SystemColors.WindowText;
            this.xpPanel1.HorzAlignment = System.Drawing.StringAlignment.Near;
            ((UIComponents.ImageItemCollection)(this.xpPanel1.ImageItems)).ImageSet = null;
            this.xpPanel1.Name = "xpPanel1";
            this.xpPanel1.OutlineColor = System.Drawing.SystemColors.GradientActiveCaption;
            this.xpPanel1.PanelGradient.End = System.Drawing.SystemColors.GradientActiveCaption;
            this.xpPanel1.PanelGradient.Start = System.Drawing.SystemColors.ControlLightLight;
            this.xpPanel1.PanelGradientMode = System.Drawing.Drawing2D.LinearGradientMode.Vertical;
            this.xpPanel1.TextColors.Foreground = System.Drawing.Color.Black;
            this.xpPanel1.TextHighlightColors.Foreground = System.Drawing.Color.Gray;
            this.xpPanel1.VertAlignment = System.Drawing.StringAlignment.Center;
            this.xpPanel1.XPPanelStyle = UIComponents.XPPanelStyle.Custom;
            this.xpPanel1.Expanded += new System.EventHandler(this.xpPanel1_Expanded);
            // 
            // xpPanel7
            // 
            this.xpPanel7.BackColor = System.Drawing.Color.Transparent;
            this.xpPanel7.Caption = "Tuple Options";
            this.xpPanel7.CaptionCornerType = UIComponents.CornerType.Top;
            this.xpPanel7.CaptionGradient.End = System.Drawing.Color.Lavender;
            this.xpPanel7.CaptionGradient.Start = System.Drawing.Color.Lavender;
            this.xpPanel7.CaptionGradientMode = System.Drawing.Drawing2D.LinearGradientMode.Horizontal;
            this.xpPanel7.CaptionUnderline = System.Drawing.Color.FromArgb(255, 255, 255);
            this.xpPanel7.Controls.Add(this.btnTupleDelete);
            this.xpPanel7.Controls.Add(this.btnTupleAdd);
            this.xpPanel7.CurveRadius = 1;
            resources.ApplyResources(this.xpPanel7, "xpPanel7");
            this.xpPanel7.ForeColor = System.Drawing.SystemColors.WindowText;
            this.xpPanel7.HorzAlignment = System.Drawing.StringAlignment.Near;
            ((UIComponents.ImageItemCollection)(this.xpPanel7.ImageItems)).ImageSet = null;
            this.xpPanel7.Name = "xpPanel7";
            this.xpPanel7.OutlineColor = System.Drawing.SystemColors.GradientActiveCaption;
            this.xpPanel7.PanelGradient.End = System.Drawing.SystemColors.GradientActiveCaption;
            this.xpPanel7.PanelGradient.Start = System.Drawing.Color.White;
            this.xpPanel7.PanelGradientMode = System.Drawing.Drawing2D.LinearGradientMode.Horizontal;
            this.xpPanel7.TextColors.Foreground = System.Drawing.Color.Black;
            this.xpPanel7.TextHighlightColors.Foreground = System.Drawing.Color.Gray;
            this.xpPanel7.VertAlignment = System.Drawing.StringAlignment.Center;
            this.xpPanel7.XPPanelStyle = UIComponents.XPPanelStyle.Custom;
            // 
            // btnTupleDelete
            // 
            this.btnTupleDelete.BackColor = System.Drawing.Color.Ivory;
            resources.ApplyResources(this.btnTupleDelete, "btnTupleDelete");
            this.btnTupleDelete.Name = "btnTupleDelete";
            this.btnTupleDelete.UseVisualStyleBackColor = false;
            this.btnTupleDelete.Click += new System.EventHandler(this.btnTupleDelete_Click);
            // 
            // btnTupleAdd
            // 
            this.btnTupleAdd.BackColor = System.Drawing.Color.Ivory;
            resources.ApplyResources(this.btnTupleAdd, "btnTupleAdd");
            this.btnTupleAdd.Name = "btnTupleAdd";
            this.btnTupleAdd.UseVisualStyleBackColor = false;
            this.btnTupleAdd.Click += new System.EventHandler(this.btnTupleAdd_Click);
            // 
            // xpPanel9
            // 
            this.xpPanel9.BackColor = System.Drawing.Color.Transparent;
            this.xpPanel9.Caption = "Serial Placeholder Options";
            this.xpPanel9.CaptionCornerType = UIComponents.CornerType.Top;
            this.xpPanel9.CaptionGradient.End = System.Drawing.Color.Lavender;
            this.xpPanel9.CaptionGradient.Start = System.Drawing.Color.Lavender;
            this.xpPanel9.CaptionGradientMode = System.Drawing.Drawing2D.LinearGradientMode.Horizontal;
            this.xpPanel9.CaptionUnderline = System.Drawing.Color.FromArgb(255, 255, 255);
            this.xpPanel9.Controls.Add(this.btnHideSerPlc);
            this.xpPanel9.Controls.Add(this.btnShowSerPlc);
            this.xpPanel9.CurveRadius = 1;
            resources.ApplyResources(this.xpPanel9, "xpPanel9");
            this.xpPanel9.ForeColor = System.Drawing.SystemColors.WindowText;
            this.xpPanel9.HorzAlignment = System.Drawing.StringAlignment.Near;
            ((UIComponents.ImageItemCollection)(this.xpPanel9.ImageItems)).ImageSet = null;
            this.xpPanel9.Name = "xpPanel9";
            this.xpPanel9.OutlineColor = System.Drawing.SystemColors.GradientActiveCaption;
            this.xpPanel9.PanelGradient.End = System.Drawing.SystemColors.GradientActiveCaption;
            this.xpPanel9.PanelGradient.Start = System.Drawing.Color.White;
            this.xpPanel9.PanelGradientMode = System.Drawing.Drawing2D.LinearGradientMode.Horizontal;
            this.xpPanel9.TextColors.Foreground = System.Drawing.Color.Black;
            this.xpPanel9.TextHighlightColors.Foreground = System.Drawing.Color.Gray;
            this.xpPanel9.VertAlignment = System.Drawing.StringAlignment.Center;
            this.xpPanel9.XPPanelStyle = UIComponents.XPPanelStyle.Custom;
            // 
            // btnHideSerPlc
            // 
            this.btnHideSerPlc.BackColor = System.Drawing.Color.LavenderBlush;
            resources.ApplyResources(this.btnHideSerPlc, "btnHideSerPlc");
            this.btnHideSerPlc.Name = "btnHideSerPlc";
            this.btnHideSerPlc.UseVisualStyleBackColor = false;
            this.btnHideSerPlc.Click += new System.EventHandler(this.btnHideSerPlc_Click);
            // 
            // btnShowSerPlc
            // 
            this.btnShowSerPlc.BackColor = System.Drawing.Color.LavenderBlush;
            resources.ApplyResources(this.btnShowSerPlc, "btnShowSerPlc");
            this.btnShowSerPlc.Name = "btnShowSerPlc";
            this.btnShowSerPlc.UseVisualStyleBackColor = false;
            this.btnShowSerPlc.Click += new System.EventHandler(this.btnShowSerPlc_Click);
            // 
            // xpPanel8
            // 
            this.xpPanel8.BackColor = System.Drawing.Color.Transparent;
            this.xpPanel8.Caption = "User Label Placeholder Options";
            this.xpPanel8.CaptionCornerType = UIComponents.CornerType.Top;
            this.xpPanel8.CaptionGradient.End = System.Drawing.Color.Lavender;
            this.xpPanel8.CaptionGradient.Start = System.Drawing.Color.Lavender;
            this.xpPanel8.CaptionGradientMode = System.Drawing.Drawing2D.LinearGradientMode.Horizontal;
            this.xpPanel8.CaptionUnderline = System.Drawing.Color.FromArgb(255, 255, 255);
            this.xpPanel8.Controls.Add(this.btnHideUsrLbl);
            this.xpPanel8.Controls.Add(this.btnShowUsrLbl);
            this.xpPanel8.CurveRadius = 1;
            resources.ApplyResources(this.xpPanel8, "xpPanel8");
            this.xpPanel8.ForeColor = System.Drawing.SystemColors.WindowText;
            this.xpPanel8.HorzAlignment = System.Drawing.StringAlignment.Near;
            ((UIComponents.ImageItemCollection)(this.xpPanel8.ImageItems)).ImageSet = null;
            this.xpPanel8.Name = "xpPanel8";
            this.xpPanel8.OutlineColor = System.Drawing.SystemColors.GradientActiveCaption;
            this.xpPanel8.PanelGradient.End = System.Drawing.SystemColors.GradientActiveCaption;
            this.xpPanel8.PanelGradient.Start = System.Drawing.Color.White;
            this.xpPanel8.PanelGradientMode = System.Drawing.Drawing2D.LinearGradientMode.Horizontal;
            this.xpPanel8.TextColors.Foreground = System.Drawing.Color.Black;
            this.xpPanel8.TextHighlightColors.Foreground = System.Drawing.Color.Gray;
            this.xpPanel8.VertAlignment = System.Drawing.StringAlignment.Center;
            this.xpPanel8.XPPanelStyle = UIComponents.XPPanelStyle.Custom;
            // 
            // btnHideUsrLbl
            // 
            this.btnHideUsrLbl.BackColor = System.Drawing.Color.Azure;
            resources.ApplyResources(this.btnHideUsrLbl, "btnHideUsrLbl");
            this.btnHideUsrLbl.Name = "btnHideUsrLbl";
            this.btnHideUsrLbl.UseVisualStyleBackColor = false;
            this.btnHideUsrLbl.Click += new System.EventHandler(this.btnHideUsrLbl_Click);
            // 
            // btnShowUsrLbl
            // 
            this.btnShowUsrLbl.BackColor = System.Drawing.Color.Azure;
            resources.ApplyResources(this.btnShowUsrLbl, "btnShowUsrLbl");
            this.btnShowUsrLbl.Name = "btnShowUsrLbl";
            this.btnShowUsrLbl.UseVisualStyleBackColor = false;
            this.btnShowUsrLbl.Click += new System.EventHandler(this.btnShowUsrLbl_Click);
            // 
            // RightClickPopup
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.SystemColors.GradientActiveCaption;
            this.Controls.Add(this.xpPanel9);
            this.Controls.Add(this.xpPanel8);
            this.Controls.Add(this.xpPanel7);
            this.Controls.Add(this.xpPanel6);
            this.Controls.Add(this.xpPanel5);
            this.Controls.Add(this.xpPanel4);
            this.Controls.Add(this.xpPanel3);
            this.Controls.Add(this.xpPanel2);
            this.Controls.Add(this.xpPanel1);
            this.Name = "RightClickPopup";
            this.Load += new System.EventHandler(this.RightClickPopup_Load);
            this.xpPanel2.ResumeLayout(false);
            this.xpPanel3.ResumeLayout(false);
            this.xpPanel4.ResumeLayout(false);
            this.xpPanel5.ResumeLayout(false);
            this.xpPanel6.ResumeLayout(false);
            this.xpPanel1.ResumeLayout(false);
            this.xpPanel7.ResumeLayout(false);
            this.xpPanel9.ResumeLayout(false);
            this.xpPanel8.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        private System.Windows.Forms.Button btnDelCurrDom;
        /// <summary>
        /// Created, coloured and wired in InitializeComponent, then taken out of xpPanel3 by the
        /// constructor.
        /// </summary>
        private System.Windows.Forms.Button btnShwHidDom;
        private System.Windows.Forms.Button btnAddDom;
        private System.Windows.Forms.Button btnXbrlDetails;
        private System.Windows.Forms.Button btnMovedown;
        private System.Windows.Forms.Button btnDateDelete;
        private System.Windows.Forms.Button btnDateEdit;
        private System.Windows.Forms.Button btnDateAdd;
        /// <summary>
        /// LineItem panel holding btnXbrlDetails, btnMovedown and btnMoveup.
        /// </summary>
        private UIComponents.XPPanel xpPanel2;
        /// <summary>
        /// Domain panel holding btnSaveDomComb and btnAddDom, btnDelCurrDom, and btnShwHidDom until
        /// the constructor removes it.
        /// </summary>
        private UIComponents.XPPanel xpPanel3;
        private UIComponents.XPPanel xpPanel4;
        /// <summary>
        /// Restated panel, visible only if CommonData._IsRestated was true when this popup was
        /// constructed.
        /// </summary>
        private UIComponents.XPPanel xpPanel5;
        private System.Windows.Forms.Button btnSet;
        /// <summary>
        /// Consolidated panel, visible only if _NatureofReport was "Consolidated" at construction.
        /// It holds both the consolidated and the standalone buttons.
        /// </summary>
        private UIComponents.XPPanel xpPanel6;
        private System.Windows.Forms.Button btnDeleteStandalone;
        private System.Windows.Forms.Button btnDeleteConsolidated;
        private System.Windows.Forms.Button btnAddConsolidate;
        private System.Windows.Forms.Button btnSetConsolidate;
        private System.Windows.Forms.Button btnSetStandalone;
        private System.Windows.Forms.Button btnAddStandalone;
        private System.Windows.Forms.Button btnClrFn;
        private System.Windows.Forms.Button btnClrRtx;
        private System.Windows.Forms.Button btnRtx;
        private System.Windows.Forms.Button btnFn;
        /// <summary>
        /// Value Cell panel holding the footnote and rich-text edit and clear buttons.
        /// </summary>
        private UIComponents.XPPanel xpPanel1;
        /// <summary>
        /// Tuple panel holding btnTupleDelete and btnTupleAdd.
        /// </summary>
        private UIComponents.XPPanel xpPanel7;
        private System.Windows.Forms.Button btnTupleDelete;
        private System.Windows.Forms.Button btnTupleAdd;
        private System.Windows.Forms.Button btnSaveDomComb;
        private System.Windows.Forms.Button btnAdd;
        private System.Windows.Forms.Button btnClear;
        private System.Windows.Forms.Button btnMoveup;
        private System.Windows.Forms.Button btnDelete;
        /// <summary>
        /// Serial panel holding btnHideSerPlc and btnShowSerPlc.
        /// </summary>
        private UIComponents.XPPanel xpPanel9;
        private System.Windows.Forms.Button btnHideSerPlc;
        private System.Windows.Forms.Button btnShowSerPlc;
        /// <summary>
        /// User Label panel holding btnHideUsrLbl and btnShowUsrLbl.
        /// </summary>
        private UIComponents.XPPanel xpPanel8;
        private System.Windows.Forms.Button btnHideUsrLbl;
        private System.Windows.Forms.Button btnShowUsrLbl;
    }
}
