using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using System.Xml.Linq;
using System.Text.RegularExpressions;
using Microsoft.Office.Interop.Excel;
using System.Drawing;
using braroMex;
using System.Xml.XPath;
using System.Threading;
using System.Xml.Serialization;
using System.IO;
using System.Reflection;
using TaxonomyLoader;
using System.Security;
using System.Data;
using System.Diagnostics.CodeAnalysis;

namespace braroMex.braroMexCore.Classes
{
    internal partial class Startup
    {
        public static bool IsFirst = false;

        public static bool ToExit = false;
        public static bool IssAppRun = false;

        #region Reload the navigation sheet ..
        /// <summary>
        /// To re-Load Navigation Sheet
        /// </summary>
        public void ReloadNavigatorSheet()
        {

            Worksheet ws = null;
            TableXml txmlTable = TableXml.GetTableXml(CommonData.GetPath("Tablexml"));
            List<TableXmlSheet> listTables = braroMex.braroMexCore.Utility.UtilSheetXml.GetTableXmlSheets(txmlTable);
            var tsheet = (from sht in listTables select sht.Group).ToList().Distinct();
            List<string> groups = tsheet.ToList();

            List<BackupInformation> lretvalue = new List<BackupInformation>();

            GenerateFormat startupFN = new GenerateFormat();

            try
            {

                ws = CommonData._WORKBOOK.Worksheets["Content Page"] as Worksheet;
                lretvalue = ReadNavigation(groups);


            }
            catch
            {

                Worksheet _ws = CommonData._WORKBOOK.Sheets[CommonData._PROJECTCONFIG.StartupSheet] as Worksheet;
                ws = CommonData._WORKBOOK.Sheets.Add(System.Type.Missing, _ws, 1, XlSheetType.xlWorksheet) as Worksheet;



                ws.Name = "Content Page";


                Range oRange;

                oRange = ws.get_Range("A1");

                oRange.EntireRow.RowHeight = 65;

                int left = Convert.ToInt32(oRange.Left);
                int width = Convert.ToInt32(oRange.Width);
                int height = Convert.ToInt32(oRange.Height);
                Microsoft.Office.Interop.Excel.Shape shape = ws.Shapes.AddPicture(CommonData.braroMexFolder + "\\Images\\Templateheader.png", Microsoft.Office.Core.MsoTriState.msoTrue, Microsoft.Office.Core.MsoTriState.msoCTrue, left, 0, 782, 65);

                shape.Placement = XlPlacement.xlFreeFloating;

                try
                {
                    CommonData._WORKBOOK.Application.ActiveWindow.FreezePanes = false;
                    Range row = ws.get_Range("A2");
                    row.EntireRow.Activate();
                    CommonData._WORKBOOK.Application.ActiveWindow.FreezePanes = true;
                    Range cell = ws.get_Range("A1");
                    cell.EntireRow.Select();
                }
                catch (Exception ex)
                {
                    braroMex.IXVIVEL.Utility.ApplicationLog.WriteLog(ex);
                }
            }

            ws.Visible = XlSheetVisibility.xlSheetVisible;
            ws.Select(Type.Missing);

            CommonData._WORKBOOK.Application.ActiveWindow.DisplayGridlines = false;

            // Remove password for Content Page
            UnlockAllSheets(ws.Name);

            /// Fill the Navigation sheet based on the template data.

            int rows = 3;

            ws.get_Range("B5", "B100").Rows.Clear();
            ws.get_Range("C5", "H100").Rows.Clear();
            ws.Hyperlinks.Delete();
            ws.get_Range("B5").EntireColumn.ColumnWidth = 80;

            ws.get_Range("A2", "C2").Merge(true);
            ws.get_Range("A2", "C2").Borders.LineStyle = XlLineStyle.xlContinuous;
            ws.get_Range("A2", Type.Missing).Font.ColorIndex = ExcelColor2003.White;
            ws.get_Range("A2", Type.Missing).Interior.Color = ColorTranslator.ToOle(Color.FromArgb(150, 150, 150));
            ws.get_Range("A2", Type.Missing).Value2 = "Content Page";
            ws.get_Range("A2", Type.Missing).Font.Size = 18;

            ws.get_Range("B3", Type.Missing).Value2 = "More Options (Document Actions)";
            ws.get_Range("B3", Type.Missing).Select();

            ws.Hyperlinks.Add(CommonData._WORKBOOK.Application.Selection, "", "", "Click Here for more options", "More Options (Document Actions)");


            rows += 2;

            ws.get_Range("C" + rows, "C" + rows).Locked = false;
            ws.get_Range("C" + rows, "C" + rows).HorizontalAlignment = XlHAlign.xlHAlignLeft;
            ws.get_Range("C" + rows, "C" + rows).Interior.ColorIndex = ExcelColor2003.Gray25;
            ws.get_Range("C" + rows, "C" + rows).Value2 = "Remarks (not saved in XBRL)";
            ws.get_Range("C" + rows, "C" + rows).Font.ColorIndex = ExcelColor2003.Black;
            ws.get_Range("C" + rows, "C" + rows).Borders.LineStyle = XlLineStyle.xlDot;
            ws.get_Range("C" + rows, "C" + rows).ColumnWidth = 30;
            ws.get_Range("C" + rows, "C" + rows).WrapText = true;
            ws.get_Range("C" + rows, "C" + rows).Locked = true;


            foreach (string group in groups)
            {

                Range cell = ws.get_Range("B" + rows, Type.Missing);
                ws.get_Range("B" + rows, Type.Missing).Value2 = group;
                ws.get_Range("B" + rows, Type.Missing).Interior.ColorIndex = ExcelColor2003.Gray25;
                ws.get_Range("B" + rows, Type.Missing).Font.ColorIndex = ExcelColor2003.Black;
                ws.get_Range("B" + rows, Type.Missing).Borders.LineStyle = XlLineStyle.xlDot;


                cell.Select();

                rows++;

                foreach (TableXmlSheet sheet in listTables.Where(x => x.Group == group && SheetEditorBL.IsiFileSheet(x.SheetName)))
                {
                    cell = ws.get_Range("B" + rows, Type.Missing);
                    ws.get_Range("B" + rows, Type.Missing).Value2 = sheet.LinkName;
                    ws.get_Range("B" + rows, Type.Missing).Font.ColorIndex = ExcelColor2003.Blue;
                    ws.get_Range("B" + rows, Type.Missing).Borders.LineStyle = XlLineStyle.xlDot;
                    cell.Select();
                    ws.get_Range("B" + rows, Type.Missing).Font.Underline = XlUnderlineStyle.xlUnderlineStyleNone;

                    ws.get_Range("C" + rows, "C" + rows).Locked = false;
                    ws.get_Range("C" + rows, "C" + rows).Merge(true);
                    ws.get_Range("C" + rows, "C" + rows).HorizontalAlignment = XlHAlign.xlHAlignLeft;
                    ws.get_Range("C" + rows, "C" + rows).Borders.LineStyle = XlLineStyle.xlDot;
                    ws.get_Range("C" + rows, "C" + rows).WrapText = true;

                    Hyperlink h = ws.Hyperlinks.Add(CommonData._WORKBOOK.Application.Selection, "", "'" + sheet.SheetName + "'!A2", "", sheet.SheetTitle.Substring(sheet.SheetTitle.IndexOf("]") + 1)) as Hyperlink;
                    rows++;
                }

                rows++;

            }

            startupFN.CreateTopMenuButtons(ws);

            if (lretvalue.Count > 0)
                FillNavigation(ws, lretvalue, groups);



            ws.Select(Type.Missing);
            ws.get_Range("B15", Type.Missing).Select();

            LockAllSheets(ws.Name);

        }

        /// <summary>
        /// To read all entries of reference between the Template and Content Documents
        /// </summary>
        /// <param name="groups"></param>
        /// <returns></returns>
        public List<BackupInformation> ReadNavigation(List<string> groups)
        {

            Worksheet ws = CommonData._WORKBOOK.Worksheets["Content Page"] as Worksheet;

            List<BackupInformation> lretvalue = new List<BackupInformation>();

            int count = 0;
            bool isgroup = false;
            for (int i = 6; i < 100; i++)
            {
                isgroup = false;
                object test = ws.get_Range("B" + i, Type.Missing).Value2;
                if (test != null)
                {
                    count = 0;
                    if (groups != null && groups.Count > 0)
                    {
                        foreach (string group in groups)
                        {
                            if (test.ToNullString() == group)
                            {
                                isgroup = true;
                                break;
                            }
                        }


                    }

                    if (isgroup)
                    {
                        continue;
                    }

                    string address = (test.ToNullString()); ;

                    if (CommonData.MappedTitleParts != null && CommonData.MappedTitleParts.Keys.Count > 0 && CommonData.MappedTitleParts.ContainsKey(address))
                    {
                        address = CommonData.MappedTitleParts[address];
                    }
                    BackupInformation info = new BackupInformation();

                    info.address = address;
                    Range _r = ws.get_Range("C" + i, Type.Missing);
                    Object _o = _r.Value2;

                    info.value = _o.ToNullString();

                    lretvalue.Add(info);

                }
                else
                {
                    count++;
                }

                if (count > 1)
                {
                    break;
                }
            }

            return lretvalue;
        }

        /// <summary>
        /// To bring over remarks retrieved in ReadNavigation to the new doc
        /// </summary>
        /// <param name="navWs"></param>
        /// <param name="lretvalue"></param>
        /// <param name="groups"></param>
        public void FillNavigation(Worksheet navWs, List<BackupInformation> lretvalue, List<string> groups)
        {

            int count = 0;
            for (int i = 6; i < 100; i++)
            {
                object test = navWs.get_Range("B" + i, Type.Missing).Value2;
                if (test != null)
                {
                    count = 0;

                    Range _c = navWs.get_Range("C" + i, Type.Missing);

                    BackupInformation info = lretvalue.Find(p => p.address == test.ToNullString());
                    if (info != null)
                    {
                        _c.Value2 = (object)info.value;
                    }
                }
                else
                {
                    count++;
                }

                if (count > 1)
                {
                    break;
                }
            }
        }

        public void CancelStartup(ref Worksheet ws)
        {
            DialogResult result = new DialogResult();
            if (ws.Name != CommonData._PROJECTCONFIG.StartupSheet)
            { }
            else
            {
                if (IsFirst)
                {
                    result = MessageBox.Show(LngLbl.Get("Are you sure you want to exit braroMex?"), LngLbl.Get("Confirm Exit"), MessageBoxButtons.YesNo, MessageBoxIcon.Warning);


                    ////check if user clicked 'No'

                    if (result == DialogResult.No)
                    {
                        return;
                    }

                    ////else execute normally

                    else
                    {
                        try
                        {

                            ToExit = true;
                            if (CommonData._WORKBOOK != null)
                                CommonData._WORKBOOK.Saved = true;
                            if (CommonData._WORKBOOK != null)
                                CommonData._WORKBOOK.Close(Type.Missing, Type.Missing, Type.Missing);
                        }
                        catch
                        {

                        }


                    }

                }
            }
        }


        public void UnProtect()
        {

            if (CommonData._PROJECTCONFIG.ProjectMode == ProjectModeKeys.Package)
            {

                string password = CommonData.SecureStringToString(CommonData._PROJECTCONFIG.SecurityCode);
                CommonData._WORKBOOK.Unprotect(password);
            }

        }

        public void Protect()
        {

            if (CommonData._PROJECTCONFIG.ProjectMode == ProjectModeKeys.Package)
            {

                string password = CommonData.SecureStringToString(CommonData._PROJECTCONFIG.SecurityCode);
                CommonData._WORKBOOK.Protect(password, true, false);
            }

        }


        /// <summary>
        ///  Lock all worksheets so that users do not edit them
        /// </summary>
        /// <param name="sheetName"></param>
        public static void LockAllSheets(string sheetName)
        {

            if (sheetName != String.Empty)
            {

                UnlockAllSheets(sheetName);

                if (CommonData._LOCKEDSHEETNAMES.Contains(sheetName.ToUpper())) { return; }

                // protect the Worksheet

                try
                {
                    Worksheet ws = CommonData._WORKBOOK.Sheets[sheetName] as Worksheet;
                    ws.EnableSelection = XlEnableSelection.xlNoRestrictions;
                    ws.Protect(CommonData.SecureStringToString(CommonData._PROJECTCONFIG.SecurityCode), true, true, true, Type.Missing, Type.Missing, true, true);


                }
                catch
                {

                }


            }
            else
            {
                // Remove passwords on all worksheets
                UnlockAllSheets("");

                // protect all worksheets
                foreach (Worksheet ws in CommonData._WORKBOOK.Worksheets)
                {

                    if (CommonData._LOCKEDSHEETNAMES.Contains(ws.Name.ToUpper())) continue;
                    // protect the Worksheet
                    ws.EnableSelection = XlEnableSelection.xlNoRestrictions;
                    ws.Protect(CommonData.SecureStringToString(CommonData._PROJECTCONFIG.SecurityCode), true, true, true, Type.Missing, Type.Missing, true, true);

                }
            }
        }

        /// <summary>
        /// Remove lock of all sheets
        /// </summary>
        /// <param name="sheetName"></param>
        public static void UnlockAllSheets(string sheetName)
        {

            if (sheetName != String.Empty)
            {
                try
                {
                    Worksheet ws = CommonData._WORKBOOK.Sheets[sheetName] as Worksheet;

                    ws.Unprotect(CommonData.SecureStringToString(CommonData._PROJECTCONFIG.SecurityCode));
                }
                catch
                {

                }


            }
            else
            {
                foreach (Worksheet ws in CommonData._WORKBOOK.Worksheets)
                {
                    ws.Unprotect(CommonData.SecureStringToString(CommonData._PROJECTCONFIG.SecurityCode));
                }
            }
        }
        #endregion

        #region Lookup Information from the Action Pane..

        /// <summary>
        /// Take the information for the Action Pane..
        /// </summary>
        internal void LookupActionForStartup(bool loadFromScoping)
        {


            CommonData._WORKBOOK.Unprotect(CommonData.SecureStringToString(CommonData._PROJECTCONFIG.SecurityCode));

            // Hide the locked sheets
            foreach (string sheet in CommonData._LOCKEDSHEETNAMES)
            {
                try
                {
                    Worksheet ws = CommonData._WORKBOOK.Sheets[sheet] as Worksheet;
                    ws.Visible = XlSheetVisibility.xlSheetVeryHidden;
                }
                catch { }
            }

            if (loadFromScoping)
            {
                braroMex.IXVIVEL.Utility.ActionScopingQuestion ctrl = braroMex.IXVIVEL.Utility.ActionScopingQuestion.GetInstance();

                CommonData._IsRestated = false;
                if (ctrl.WhetherThereAreRestatementsToComparativeAmountsText != null && ctrl.WhetherThereAreRestatementsToComparativeAmountsText.ToLower() == "yes")
                {
                    CommonData._IsRestated = true;
                }


                CommonData._NatureofReport = "Standalone";
                if (ctrl.NatureOfFinancialStatementsCompanyLevelOrConsolidatedText != null && ctrl.NatureOfFinancialStatementsCompanyLevelOrConsolidatedText.ToLower() == "Consolidated".ToLower())
                {
                    CommonData._NatureofReport = "Consolidated";
                }
                CommonData._IsFirstyrIPO = false;
                if (ctrl.IsFirstYearIncorporation)
                {
                    CommonData._IsFirstyrIPO = true;
                }
                CommonData._CurrTaxonomyVersion = ctrl.TaxonomySelectedWithVersion;



                SelectSheetCtrlHelper util = new SelectSheetCtrlHelper();

                if (CommonData._IsPrevIPOState != string.Empty)
                {
                    if (CommonData._IsPrevIPOState.ToLower() != CommonData._IsFirstyrIPO.ToString().ToLower())
                    {
                        if (CommonData._IsFirstyrIPO)
                        {
                            CommonData.ApplyLoadRestoreSettings = true;
                            CommonData.LoadOptimizedSettings();
                            CommonData.ApplyLoadRestoreSettings = false;
                            util.HandleFirstYearIPO();
                        }
                    }
                }




                string[] dets = null;

                dets = CommonData._APPCONFIG.CurrentStartDate.Split('!');

                if (dets != null)
                {
                    Range r = (CommonData._WORKBOOK.Sheets[dets[0]] as Worksheet).get_Range(dets[1], Type.Missing);
                    r.NumberFormat = "@";
                    r.Value2 = Convert.ToDateTime(ctrl.CurrentStartDate).ToString("dd/MM/yyyy");
                }

                dets = null;

                dets = CommonData._APPCONFIG.CurrentEndDate.Split('!');

                if (dets != null)
                {
                    Range r = (CommonData._WORKBOOK.Sheets[dets[0]] as Worksheet).get_Range(dets[1], Type.Missing);
                    r.NumberFormat = "@";
                    r.Value2 = Convert.ToDateTime(ctrl.CurrentEndDate).ToString("dd/MM/yyyy");
                }

                dets = null;

                dets = CommonData._APPCONFIG.PreviousStartDate.Split('!');

                if (dets != null && ctrl.PreviousStartDate != null)
                {
                    Range r = (CommonData._WORKBOOK.Sheets[dets[0]] as Worksheet).get_Range(dets[1], Type.Missing);
                    r.NumberFormat = "@";
                    if (!string.IsNullOrEmpty(ctrl.PreviousStartDate))
                    {
                        r.Value2 = Convert.ToDateTime(ctrl.PreviousStartDate).ToString("dd/MM/yyyy");
                    }
                    else
                    {
                        r.Value2 = ctrl.PreviousStartDate;
                    }

                }

                dets = null;

                dets = CommonData._APPCONFIG.PreviousEndDate.Split('!');

                if (dets != null && ctrl.PreviousEndDate != null)
                {
                    Range r = (CommonData._WORKBOOK.Sheets[dets[0]] as Worksheet).get_Range(dets[1], Type.Missing);
                    r.NumberFormat = "@";

                    if (!string.IsNullOrEmpty(ctrl.PreviousEndDate))
                    {
                        r.Value2 = Convert.ToDateTime(ctrl.PreviousEndDate).ToString("dd/MM/yyyy");
                    }
                    else
                    {
                        r.Value2 = ctrl.PreviousEndDate;
                    }




                }


                DateTime date = DateTime.MinValue;
                dets = null;

                dets = CommonData._APPCONFIG.PrevToPrevEndDate.Split('!');

                if (dets != null && ctrl.PreviousStartDate != null)
                {
                    Range r = (CommonData._WORKBOOK.Sheets[dets[0]] as Worksheet).get_Range(dets[1], Type.Missing);

                    if (DateTime.TryParse(ctrl.PreviousStartDate, out date))
                    {
                        date = date.AddDays(-1);
                        r.NumberFormat = "@";
                        r.Value2 = date.ToString("dd/MM/yyyy");
                    }




                }


                dets = null;

                dets = CommonData._APPCONFIG.PrevToPrevStartDate.Split('!');

                if (dets != null && DateTime.MinValue.Equals(date) == false)
                {
                    Range r = (CommonData._WORKBOOK.Sheets[dets[0]] as Worksheet).get_Range(dets[1], Type.Missing);

                    date = date.AddYears(-1).AddDays(1);

                    r.NumberFormat = "@";
                    r.Value2 = date.ToString("dd/MM/yyyy");
                }
                dets = null;

                dets = CommonData._APPCONFIG.GlobalScale.Split('!');

                if (dets != null)
                {
                    Range r = (CommonData._WORKBOOK.Sheets[dets[0]] as Worksheet).get_Range(dets[1], Type.Missing);
                    r.Value2 = ctrl.LevelOfRoundingText;
                }


                dets = null;

                dets = CommonData._APPCONFIG.GlobalUnit.Split('!');

                if (dets != null)
                {
                    Range r = (CommonData._WORKBOOK.Sheets[dets[0]] as Worksheet).get_Range(dets[1], Type.Missing);
                    r.Value2 = ctrl.DescriptionOfPresentationCurrencyText;
                }

                dets = null;

                dets = CommonData._APPCONFIG.IdentifierCell.Split('!');

                if (dets != null)
                {
                    Range r = (CommonData._WORKBOOK.Sheets[dets[0]] as Worksheet).get_Range(dets[1], Type.Missing);
                    r.Value2 = ctrl.CompanyRegisterationNoText;
                }

                dets = null;

                dets = CommonData._APPCONFIG.GlobalUnitScale.Split('!');
                if (dets != null)
                {
                    Range r = (CommonData._WORKBOOK.Sheets[dets[0]] as Worksheet).get_Range(dets[1], Type.Missing);

                    string unitscaletext = string.Empty;
                    string unitid = ctrl.DescriptionOfPresentationCurrencyValue;
                    string scaleMultiplier = GetScaleMultiplierFromCustomConfig(ctrl.LevelOfRoundingText);
                    string str = Convert.ToDouble(scaleMultiplier).ToString("#,##0").Replace("1", string.Empty).TrimStart(",".ToCharArray());
                    if (str == string.Empty)
                    {
                        unitscaletext = unitid;
                    }
                    else
                    {
                        unitscaletext = unitid + "'" + str;
                    }



                    r.Value2 = unitscaletext;
                }

                dets = null;

                dets = CommonData._APPCONFIG.ViewGlobalUnit.Split('!');

                if (dets != null)
                {
                    Range r = (CommonData._WORKBOOK.Sheets[dets[0]] as Worksheet).get_Range(dets[1], Type.Missing);
                    r.Value2 = ctrl.DescriptionOfPresentationCurrencyText;
                }
                dets = null;

                dets = CommonData._APPCONFIG.ViewGlobalScale.Split('!');

                if (dets != null)
                {
                    Range r = (CommonData._WORKBOOK.Sheets[dets[0]] as Worksheet).get_Range(dets[1], Type.Missing);
                    try
                    {
                        string scaleMultiplier = GetScaleMultiplierFromCustomConfig(ctrl.LevelOfRoundingText);
                        int intscale = Convert.ToInt32(scaleMultiplier);
                        string _intscale = Convert.ToString(intscale).Replace("1", string.Empty);
                        if (_intscale == string.Empty) _intscale = "0";
                        r.NumberFormat = "@";
                        r.Value2 = _intscale;

                    }
                    catch
                    {
                        r.Value2 = ctrl.LevelOfRoundingValue;
                    }

                }

                dets = null;

                dets = CommonData._APPCONFIG.RestatedStatus.Split('!');

                if (dets != null)
                {
                    Range r = (CommonData._WORKBOOK.Sheets[dets[0]] as Worksheet).get_Range(dets[1], Type.Missing);
                    r.Value2 = CommonData._IsRestated;
                }

                dets = null;

                dets = CommonData._APPCONFIG.ConsolidatedStatus.Split('!');

                if (dets != null)
                {
                    Range r = (CommonData._WORKBOOK.Sheets[dets[0]] as Worksheet).get_Range(dets[1], Type.Missing);
                    r.Value2 = CommonData._NatureofReport;
                }

                dets = null;

                dets = CommonData._APPCONFIG.IPOStatus.Split('!');

                if (dets != null)
                {
                    Range r = (CommonData._WORKBOOK.Sheets[dets[0]] as Worksheet).get_Range(dets[1], Type.Missing);
                    r.NumberFormat = "@";
                    r.Value2 = ctrl.IsFirstYearIncorporation.ToString();
                }

                dets = null;

                dets = CommonData._APPCONFIG.TaxonomyVersion.Split('!');

                if (dets != null)
                {
                    Range r = (CommonData._WORKBOOK.Sheets[dets[0]] as Worksheet).get_Range(dets[1], Type.Missing);
                    r.NumberFormat = "@";
                    r.Value2 = CommonData._CurrTaxonomyVersion;

                }


                dets = null;

                dets = CommonData._APPCONFIG.MandatoryExtendedlinkAsPerScopingQuestion.Split('!');

                if (dets != null)
                {
                    Range r = (CommonData._WORKBOOK.Sheets[dets[0]] as Worksheet).get_Range(dets[1], Type.Missing);
                    r.NumberFormat = "@";
                    r.Value2 = string.Join(",", braroMex.IXVIVEL.Utility.ActionScopingQuestion.MandatoryExtendedlinkAsPerScopingQuestion.ToArray());

                }
                dets = null;

                dets = CommonData._APPCONFIG.MandatoryExtendedlinkAsPerScopingQuestionRemove.Split('!');

                if (dets != null)
                {
                    Range r = (CommonData._WORKBOOK.Sheets[dets[0]] as Worksheet).get_Range(dets[1], Type.Missing);
                    r.NumberFormat = "@";
                    r.Value2 = string.Join(",", braroMex.IXVIVEL.Utility.ActionScopingQuestion.MandatoryExtendedlinkAsPerScopingQuestionRemove.ToArray());
                }

                dets = null;

                dets = CommonData._APPCONFIG.RoleUrisToDelete.Split('!');

                if (dets != null)
                {
                    Range r = (CommonData._WORKBOOK.Sheets[dets[0]] as Worksheet).get_Range(dets[1], Type.Missing);
                    r.NumberFormat = "@";
                    if (UI.UserControls.SelectSheetCntrl._RoleUrisToDelete != null && UI.UserControls.SelectSheetCntrl._RoleUrisToDelete.Count > 0)
                    {
                        r.Value2 = string.Join(",", UI.UserControls.SelectSheetCntrl._RoleUrisToDelete.ToArray());
                    }

                }

                // Taxonomy Path
                CommonData._PROJECTCONFIG.TaxonomyPath = braroMex.IXVIVEL.Classes.DataStructure.TaxonomySelectedFilePath;
                // Write the _PROJECTCONFIG file
                CommonData._PROJECTCONFIG.WriteProjectConfig();

                // Selected Taxonomy for Instance and Schema Generation
                CommonData.InstancePathForExtension = CommonData.GetPath("Taxonomy");
            }
            else
            {


                string[] dets = null;

                dets = CommonData._APPCONFIG.RestatedStatus.Split('!');

                if (dets != null)
                {
                    Range r = (CommonData._WORKBOOK.Sheets[dets[0]] as Worksheet).get_Range(dets[1], Type.Missing);
                    CommonData._IsRestated = Boolean.Parse(r.Value2.ToString());
                }


                dets = null;

                dets = CommonData._APPCONFIG.ConsolidatedStatus.Split('!');

                if (dets != null)
                {
                    Range r = (CommonData._WORKBOOK.Sheets[dets[0]] as Worksheet).get_Range(dets[1], Type.Missing);
                    CommonData._NatureofReport = r.Value2.ToString();
                }

                dets = null;

                dets = CommonData._APPCONFIG.IPOStatus.Split('!');

                if (dets != null)
                {
                    Range r = (CommonData._WORKBOOK.Sheets[dets[0]] as Worksheet).get_Range(dets[1], Type.Missing);
                    CommonData._IsFirstyrIPO = Convert.ToBoolean(r.Value2.ToString());
                }

                dets = null;

                dets = CommonData._APPCONFIG.TaxonomyVersion.Split('!');

                if (dets != null)
                {
                    Range r = (CommonData._WORKBOOK.Sheets[dets[0]] as Worksheet).get_Range(dets[1], Type.Missing);
                    CommonData._CurrTaxonomyVersion = r.Value2.ToString();
                    braroMex.IXVIVEL.Utility.ActionScopingQuestion.GetInstance().TaxonomySelectedWithVersion = CommonData._CurrTaxonomyVersion;


                }


                dets = null;

                dets = CommonData._APPCONFIG.MandatoryExtendedlinkAsPerScopingQuestion.Split('!');

                if (dets != null)
                {
                    Range r = (CommonData._WORKBOOK.Sheets[dets[0]] as Worksheet).get_Range(dets[1], Type.Missing);
                    r.NumberFormat = "@";
                    string MandatoryExtendedlinkAsPerScopingQuestion = Convert.ToString(r.Value2);
                    braroMex.IXVIVEL.Utility.ActionScopingQuestion.MandatoryExtendedlinkAsPerScopingQuestion = MandatoryExtendedlinkAsPerScopingQuestion == string.Empty ? new List<string>() : MandatoryExtendedlinkAsPerScopingQuestion.Split(',').ToList();

                }
                dets = null;

                dets = CommonData._APPCONFIG.MandatoryExtendedlinkAsPerScopingQuestionRemove.Split('!');

                if (dets != null)
                {
                    Range r = (CommonData._WORKBOOK.Sheets[dets[0]] as Worksheet).get_Range(dets[1], Type.Missing);
                    r.NumberFormat = "@";
                    string MandatoryExtendedlinkAsPerScopingQuestionRemove = Convert.ToString(r.Value2);
                    braroMex.IXVIVEL.Utility.ActionScopingQuestion.MandatoryExtendedlinkAsPerScopingQuestionRemove = MandatoryExtendedlinkAsPerScopingQuestionRemove == string.Empty ? new List<string>() : MandatoryExtendedlinkAsPerScopingQuestionRemove.Split(',').ToList();


                }
                dets = null;

                dets = CommonData._APPCONFIG.RoleUrisToDelete.Split('!');

                if (dets != null)
                {
                    Range r = (CommonData._WORKBOOK.Sheets[dets[0]] as Worksheet).get_Range(dets[1], Type.Missing);
                    r.NumberFormat = "@";
                    if (r.Value2 != null && r.Value2.ToString() != "")
                    {
                        string RoleUrisToDelete = r.Value2.ToString();
                        UI.UserControls.SelectSheetCntrl._RoleUrisToDelete = RoleUrisToDelete.Split(',').ToList();
                    }

                }
                // Taxonomy Path
                braroMex.IXVIVEL.Classes.DataStructure.TaxonomySelectedFilePath = CommonData._PROJECTCONFIG.TaxonomyPath;
                // Write the _PROJECTCONFIG file
                CommonData._PROJECTCONFIG.WriteProjectConfig();

                // Selected Taxonomy for Instance and Schema Generation
                CommonData.InstancePathForExtension = CommonData.GetPath("Taxonomy");

                CommonData._PrevNatureofReport = GetPlaceholderValue.GetNatureofReport();

                CommonData._PrevRestated = GetPlaceholderValue.GetRestatedStatus();

                CommonData._CurrentYear = GetPlaceholderValue.GetCurrentYearDatePrevStatus();

                CommonData._PreviousYear = GetPlaceholderValue.GetPreviousYearDatePrevStatus();

                braroMex.IXVIVEL.Utility.ActionScopingQuestion ctrl = braroMex.IXVIVEL.Utility.ActionScopingQuestion.GetInstance();

                CommonData._IsPrevIPOState = GetPlaceholderValue.GetIPOStatus();
                CommonData._PrevTaxonomyVersion = GetPlaceholderValue.GetTaxonomyVersion(); ;
                Worksheet active = CommonData._WORKBOOK.ActiveSheet as Worksheet;
                foreach (Worksheet ws in CommonData._WORKBOOK.Worksheets)
                    if (ws.Name == "Content Page")
                    {
                        UnlockAllSheets(ws.Name);
                        new GenerateFormat().CreateTopMenuButtons(ws);
                        LockAllSheets(ws.Name);
                    }
                active.Activate();


            }
        }

        /// <summary>
        /// To load the taxonomy at first
        /// </summary>
        public void LoadTaxonomyAtStart(object txPath)
        {
            TaxonomyLoading taxOm = new TaxonomyLoading(CommonData.GetPath("Download"), null, null);
            taxOm.LoadEntireTaxonomy(txPath.ToString(), true, true, false);

            MemoryStream stream = new MemoryStream();
            System.Runtime.Serialization.Formatters.Binary.BinaryFormatter bf = new System.Runtime.Serialization.Formatters.Binary.BinaryFormatter();


            bf.Serialize(stream, TaxonomyManaging._DTS);
            stream.Seek(0, SeekOrigin.Begin);
            System.Runtime.Serialization.Formatters.Binary.BinaryFormatter bf2 = new System.Runtime.Serialization.Formatters.Binary.BinaryFormatter();

            TaxonomyManaging._DTS2 = bf2.Deserialize(stream) as DTS;
            stream.Close();
            stream.Dispose();
        }
        #endregion

        #region Load data to data structures from Config XMLs
        /// <summary>
        /// Load all config XMLs for reporting level required_fields, extended_fields only
        /// </summary>
        private void LoadStartupXmls()
        {
            CommonData.GetNoAttributesExtendLinksList();
            CommonData.GetMandatoryElementList();
            CommonData.GeBalanceSheetList();
            CommonData.GetCountryElementList();
            CommonData.GetCurrencyElementList();
            CommonData.GeDefaultSerialAndCompanyColViewSheetList();
            ProjectConfig pCon = new ProjectConfig();

            CommonData.FullViewLinkData = LinkData.GetLinkDataList("LinkDataFullView");

            if (!CommonData.linksAlreadyReplaced && pCon.IsTriggered.ToLower() != "true")
                CommonData.LinkElementData = LinkData.GetLinkDataList("LinkData");
            else
                CommonData.LinkElementData = CommonData.FullViewLinkData;


            CommonData.GetGuidanceNotesElementId();

            CommonData.GetInstructionforElementId();

            CommonData.GetAdjustWidthSheetList();
            braroMex.braroMexCore.Utility.MinimumTaggingBL.GetMinimumTaggingXml();
        }

        /// <summary>
        /// Execute Package Startup
        /// </summary>
        public void DoPackageStartup()
        {
            LoadStartupXmls();
            UI.UserControls.Toolbox.DeleteFromActionPane();
            UI.UserControls.SelectSheetCntrl.AddToActionPane();
        }
        #endregion

        #region Get multiplier and unit label from custom config
        public static string GetUnitTextFromCustomConfig(string val)
        {
            string scaleText = string.Empty;
            scaleText = val;

            XDocument scalesDoc = CommonData.GetXml("Units");

            List<string> scales = (from xele in scalesDoc.Root.Elements("Unit") where xele.Attribute("Label").Value == scaleText select xele.Attribute("Id").Value).ToList();

            if (scales != null && scales.Count > 0)
            {
                scaleText = scales[0];
            }
            return scaleText;
        }

        public static string GetScaleTextFromCustomConfig(string val)
        {
            string unitText = string.Empty;
            foreach (IXVIVEL.Classes.Question data in braroMex.IXVIVEL.Classes.DataStructure.CustomConfigureAppObject.Scoping.Question)
            {
                if (data != null)
                {
                    if (data.type.ToUpper().Equals("Combo".ToUpper()))
                    {
                        if (data.Label == "Level of rounding")
                        {
                            foreach (IXVIVEL.Classes.Item item in data.Item)
                            {
                                if (item.value == val)
                                {
                                    unitText = item.Name;
                                    break;
                                }



                            }
                        }

                    }
                }
            }


            return unitText;
        }

        public static string GetUnitIdFromCustomConfig(string val)
        {
            string unitid = string.Empty;
            foreach (IXVIVEL.Classes.Question data in braroMex.IXVIVEL.Classes.DataStructure.CustomConfigureAppObject.Scoping.Question)
            {
                if (data != null)
                {
                    if (data.type.ToUpper().Equals("Combo".ToUpper()))
                    {
                        if (data.Label == "Description of Currency in the report")
                        {
                            foreach (IXVIVEL.Classes.Item item in data.Item)
                            {
                                if (item.value == val)
                                {
                                    unitid = item.Name;
                                    break;
                                }

                            }
                        }

                    }
                }


            }
            return unitid;
        }

        public static string GetScaleMultiplierFromCustomConfig(string val)
        {
            string scaleText = string.Empty;


            scaleText = val;

            List<ScaleDetails> scales = ScaleDetails.GetScales();

            ScaleDetails scale = scales.Find(p => p.ScaleLabel == scaleText);

            if (scale != null)
            {
                scaleText = scale.ScaleMultiplier;
            }

            return scaleText;

        }
        #endregion
    }
}
