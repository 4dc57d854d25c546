/*
 * Runs the add-in's workbook startup work: it turns sheet and workbook protection on and off with
 * the project security code, rebuilds a Navigator sheet of grouped hyperlinks from the table XML,
 * and writes the scoping answers into configured cells. ActionAfterStartup unprotects the
 * workbook, very-hides the locked sheets, sets the restated and report-nature flags in CommonData,
 * then calls SaveStartupDetails and LoadTaxonomy in that order. All shared state sits in static
 * CommonData members and in the static IsFirst and ToExit flags. The four lookup helpers scan the
 * same scoping questions and turn an answer value into an item name.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Office.Interop.Excel;
using System.Windows.Forms;
using braroMex.braroMexCore.UI.UserControls;
using braroMex.braroMexCore.Classes;
using braroMex.IXVIVEL.Utility;
using System.Xml.Linq;

namespace braroMex.braroMexCore.Classes
{
    class Startup
    {
        /// <summary>
        /// CancelStartup reads this flag, and the exit prompt only appears when it is true.
        /// </summary>
        public static bool IsFirst = false;
        /// <summary>
        /// Set to true just before the workbook is closed, and it stays true even when Close
        /// throws, because the empty catch does not reset it.
        /// </summary>
        public static bool ToExit = false;
        public void ReloadNavigatorSheet()
        {
            // Every sheet is unprotected first, so the clearing, merging and hyperlink writes
            // below do not fail on a protected Navigator.
            UnlockAllSheets("");
            Worksheet ws = null;

            try
            {
                // Indexing a sheet name that does not exist throws, so the catch branch is the
                // path that creates Navigator, placed after the startup sheet.
                ws = CommonData._WORKBOOK.Worksheets["Navigator"] as Worksheet;
            }
            catch
            {
                Worksheet s = CommonData._WORKBOOK.Sheets[CommonData._PROJECTCONFIG.StartupSheet] as Worksheet;
                ws = CommonData._WORKBOOK.Sheets.Add(Type.Missing, s, 1, XlSheetType.xlWorksheet) as Worksheet;
                ws.Name = "Navigator";
            }

            ws.Visible = XlSheetVisibility.xlSheetVisible;
            ws.Select();
            // DisplayGridlines belongs to the active window, which is why the sheet is selected
            // just before this line.
            CommonData._WORKBOOK.Application.ActiveWindow.DisplayGridlines = false;
            ws.Unprotect(CommonData._PROJECTCONFIG.SecurityCode);

            SheetTables sts = SheetTables.GetTableXml(CommonData.GetPath("Tablexml"));
            List<SheetTablesSheet> tempList = sts.Items.ToList();
            // Distinct keeps the order in which each group first appears, so groups are listed in
            // the same order as the XML.
            List<string> groupList = tempList.Select(sht => sht.Group).Distinct().ToList();
            // Row counter: B3 holds the More Options link, and adding 2 moves the first group
            // header to B5. For example, one group with two linked sheets fills B5 (header) and B6
            // and B7 (links), leaves B8 blank, and the next group starts at B9.
            int iCount = 3;

            // Rows B5:B100 and all hyperlinks are cleared so a rebuild does not leave stale
            // entries behind. Content written below row 100 is not cleared.
            ws.Range["B5", "B100"].Rows.Clear();
            ws.Hyperlinks.Delete();
            ws.Range["B5"].EntireColumn.ColumnWidth = 100;
            ws.Range["A1", "H1"].Merge(true);
            ws.Range["A1", "H1"].Borders.LineStyle = XlLineStyle.xlContinuous;
            ws.Range["A1"].Interior.ColorIndex = ExcelColor2003.LightOrange;
            ws.Range["A1"].Value2 = "Content Page";
            ws.Range["A1"].Font.Size = 18;

            ws.Range["B3"].Value2 = "More Options";
            // Hyperlinks.Add anchors on the current Selection, so the target cell has to be
            // selected before each Add. The same holds for r.Select and r2.Select below.
            ws.Range["B3"].Select();
            // Empty Address and SubAddress give a link with no target. The text "More Options" is
            // what the cell shows.
            ws.Hyperlinks.Add(CommonData._WORKBOOK.Application.Selection, "", "",
                       "Click Here for more options", "More Options");
            iCount = iCount + 2;

            foreach (string group in groupList)
            {
                // A group header row is written even when none of its sheets passes the
                // IsiFileSheet filter, so such a group shows a header with no links under it.
                Range r = ws.Range["B" + iCount];
                ws.Range["B" + iCount].Value2 = group;
                ws.Range["B" + iCount].Interior.ColorIndex = 15;
                ws.Range["B" + iCount].Font.ColorIndex = 1;
                ws.Range["B" + iCount].Borders.LineStyle = XlLineStyle.xlDot;
                r.Select();
                iCount++;

                foreach (SheetTablesSheet sht in tempList)
                {
                    if (sht.Group == group)
                    {
                        // Only sheets for which IsiFileSheet returns true get a link row, and each
                        // one takes the next row.
                        if (SheetEditorBL.IsiFileSheet(sht.SheetName))
                        {
                            Range r2 = ws.Range["B" + iCount];
                            ws.Range["B" + iCount].Value2 = sht.LinkName;
                            ws.Range["B" + iCount].Font.ColorIndex = 5;
                            ws.Range["B" + iCount].Borders.LineStyle = XlLineStyle.xlDot;
                            r2.Select();
                            ws.Range["B" + iCount].Font.Underline = XlUnderlineStyle.xlUnderlineStyleNone;
                            iCount++;
                            // Drops everything up to and including the first "]": "[A]Balance"
                            // becomes "Balance". When there is no "]", IndexOf returns -1, the
                            // start index is 0, and the whole title is kept.
                            string title = sht.SheetTitle.Substring(sht.SheetTitle.IndexOf("]") + 1);
                            // The sheet name is wrapped in single quotes so that names with spaces
                            // still resolve. The link jumps to D2 on that sheet.
                            Hyperlink oLink = ws.Hyperlinks.Add(CommonData._WORKBOOK.Application.Selection, "", "'" + sht.SheetName + "'!D2",
                                      "", title) as Hyperlink;
                        }
                    }
                }
                // Leaves one blank row between groups.
                iCount++;
            }
            ws.Select();
            ws.Range["B15"].Select();
            // The first call protects every sheet except those whose upper-cased name is in
            // _LOCKEDSHEETNAMES. The second call protects Navigator even when that list skips it.
            LockAllSheets("");
            //Lock Special Sheet only
            LockAllSheets("Navigator");
        }
        /// <summary>
        /// Acts only when the given sheet is the configured startup sheet and IsFirst is true. A No
        /// answer leaves everything unchanged.
        /// </summary>
        public void CancelStartup(ref Worksheet ws)
        {
            if (ws.Name == CommonData._PROJECTCONFIG.StartupSheet)
            {
                if (IsFirst)
                {
                    DialogResult result = MessageBox.Show(LngLbl.Get("Are you sure you want to exit braroMex?"),
                        LngLbl.Get("Confirm Exit"), MessageBoxButtons.YesNo, MessageBoxIcon.Warning);
                    if (result == DialogResult.No)
                        return;
                    try
                    {
                        ToExit=true;
                        // Marking the workbook as saved stops Excel from asking to save, so
                        // unsaved changes are dropped on close.
                        CommonData._WORKBOOK.Saved = true;
                        CommonData._WORKBOOK.Close();
                    }
                    catch
                    {
                    }
                }
            }
        }
        public void UnProtect()
        {
            // Workbook-level protection is changed only in Package mode. In any other mode both
            // methods do nothing.
            if (CommonData._PROJECTCONFIG.ProjectMode == ProjectModeKeys.Package)
            {
                CommonData._WORKBOOK.Unprotect(CommonData._PROJECTCONFIG.SecurityCode);
            }
        }
        public void Protect()
        {
            if (CommonData._PROJECTCONFIG.ProjectMode == ProjectModeKeys.Package)
            {
                // Arguments are password, Structure = true and Windows = false, so sheets cannot
                // be added, removed, renamed or unhidden while it is in force.
                CommonData._WORKBOOK.Protect(CommonData._PROJECTCONFIG.SecurityCode, true, false);
            }
        }
        /// <summary>
        /// An empty name means all sheets. Any other name protects just that sheet, which must
        /// exist or the Sheets lookup fails.
        /// </summary>
        public void LockAllSheets(string sheetName)
        {
            Worksheet ws;

            if (sheetName != "")
            {
                // Unprotecting first lets EnableSelection be set, and Protect then applies the new
                // settings.
                UnlockAllSheets(sheetName);
                ws = CommonData._WORKBOOK.Sheets[sheetName] as Worksheet;
                ws.EnableSelection = XlEnableSelection.xlNoRestrictions;
                // Positional arguments: password, DrawingObjects, Contents and Scenarios all true,
                // UserInterfaceOnly and AllowFormattingCells left at their defaults,
                // AllowFormattingColumns and AllowFormattingRows true.
                ws.Protect(CommonData._PROJECTCONFIG.SecurityCode, true, true, true, Type.Missing, Type.Missing, true, true);
            }
            else //This is used by startpu Tasks
            {
                UnlockAllSheets("");
                foreach (Microsoft.Office.Interop.Excel.Worksheet tw in CommonData._WORKBOOK.Worksheets)
                {
                    //Skip if it's locked sheets
                    if (CommonData._LOCKEDSHEETNAMES.Contains(tw.Name.ToUpper()))
                    { }
                    else
                    {
                        ws = tw;
                        ws.EnableSelection = XlEnableSelection.xlNoRestrictions;
                        ws.Protect(CommonData._PROJECTCONFIG.SecurityCode, true, true, true, Type.Missing, Type.Missing, true, true);
                    }
                }
            }
        }
        /// <summary>
        /// Mirrors LockAllSheets: an empty name unprotects every worksheet, and any other name
        /// unprotects only that sheet.
        /// </summary>
        public void UnlockAllSheets(string sheetName)
        {
            Worksheet ws;

            if (sheetName != "")
            {
                ws = CommonData._WORKBOOK.Sheets[sheetName] as Worksheet;
                ws.Unprotect(CommonData._PROJECTCONFIG.SecurityCode);
            }
            else //This is used by startpu Tasks
            {
                foreach (Microsoft.Office.Interop.Excel.Worksheet tw in CommonData._WORKBOOK.Worksheets)
                {
                    ws = tw;
                    ws.Unprotect(CommonData._PROJECTCONFIG.SecurityCode);
                }
            }
        }
        public void ActionAfterStartup()
        {
            // Workbook structure protection blocks changes to sheet visibility, so it is removed
            // before the locked sheets are hidden.
            CommonData._WORKBOOK.Unprotect(CommonData._PROJECTCONFIG.SecurityCode);

            foreach(string sheet in CommonData._LOCKEDSHEETNAMES)
            {   
                Worksheet aWs = CommonData._WORKBOOK.Sheets[sheet] as Worksheet;
                // VeryHidden sheets do not appear in Excel's Unhide dialog and can only be shown
                // again through code.
                aWs.Visible=XlSheetVisibility.xlSheetVeryHidden;
            }

            braroMex.IXVIVEL.Utility.ActionScopingQuestion asp = braroMex.IXVIVEL.Utility.ActionScopingQuestion.GetInstance();
            CommonData._IsRestated = false;
            // A scoping answer of "2" sets the restated flag. Any other value, including null,
            // leaves it false.
            if (asp.WhetherAccountsAreRestated == "2")
            {
                CommonData._IsRestated = true;
            }
            CommonData._NatureofReport = "Standalone";
            // A ReportNature of "2" gives "Consolidated". Any other value gives "Standalone".
            if (asp.ReportNature == "2")
            {
                CommonData._NatureofReport = "Consolidated";
            }

            //Save Current date and previus date
            SaveStartupDetails();

            string txPath = braroMex.IXVIVEL.Classes.DataStructure.TaxonomySelectedFilePath;

            LoadTaxonomy(txPath);
        }
        /// <summary>
        /// by right technically can be any file, just for better readibility in code
        /// </summary>
        /// <param name="txPath"></param>
        public void LoadTaxonomy(string txPath)
        {
            //Save where is the taxonomy we use into XML
            CommonData._PROJECTCONFIG.TaxonomyPath = txPath;
            // The path is saved to the project config before the blank check, so a blank path is
            // also written.
            CommonData._PROJECTCONFIG.WriteProjectConfig();
            //Fixed the Extension path. Now pointing to To-be Taxonomy
            CommonData.InstancePathForExtension = CommonData.GetPath("Taxonomy");
            // A null or empty path only shows a message, and no taxonomy is loaded.
            if (txPath == null || txPath == "")
                MessageBox.Show("Taxonomy path blank !!");
            else
            {
                TaxonomyHelper tax = new TaxonomyHelper();
                //Load Taxonomy from Download instead of Taxonomy folder
                tax.LoadTaxonomy(txPath, CommonData.GetPath("Download"), null, true);
            }
        }
        /// <summary>
        /// Note that Each sheet and Control has to be protected per se! as Office is SDI
        /// Call this function to remove cotrol/button that can't be cancelled after we exit package mode (e.g. Right CLick menu)
        /// Call this function to add control/button (e.g. Executing "SelectSheet" button in Actin Pane.
        /// </summary>
        public void DoPackageStartup()
        {
            RightClickPopup.DeleteFromActionPane();
            SelectSheetCntrl.AddToActionPane();
        }
        /// <summary>
        /// Each app-config entry has the form "Sheet!Cell". Splitting on '!' gives the sheet name
        /// in array[0] and the cell address in array[1], and each answer is written to that cell.
        /// </summary>
        public static void SaveStartupDetails()
        {
            braroMex.IXVIVEL.Utility.ActionScopingQuestion asp = braroMex.IXVIVEL.Utility.ActionScopingQuestion.GetInstance();
            string[] array = null;
            //CurrentStartDate
            array = CommonData._APPCONFIG.CurrentStartDate.Split('!');
            if (array != null)
            {
                Range rg = (CommonData._WORKBOOK.Sheets[array[0]] as Worksheet).Range[array[1]];
                // Setting the text format before writing keeps the dd/MM/yyyy string as typed,
                // instead of letting Excel turn it into a date serial.
                rg.NumberFormat = "@";
                rg.Value2 = asp.CurrentStartDate.ToString("dd/MM/yyyy");
            }

            //CurrentEndDate
            array = CommonData._APPCONFIG.CurrentEndDate.Split('!');
            if (array != null)
            {
                Range rg = (CommonData._WORKBOOK.Sheets[array[0]] as Worksheet).Range[array[1]];
                rg.NumberFormat = "@";
                rg.Value2 = asp.CurrentEndDate.ToString("dd/MM/yyyy");
            }
            //PreviousStartDate
            array = CommonData._APPCONFIG.PreviousStartDate.Split('!');
            if (array != null)
            {
                Range rg = (CommonData._WORKBOOK.Sheets[array[0]] as Worksheet).Range[array[1]];
                rg.NumberFormat = "@";
                rg.Value2 = asp.PreviousStartDate.ToString("dd/MM/yyyy");
            }
            // PreviousEndDate 
            array = CommonData._APPCONFIG.PreviousEndDate.Split('!');
            if (array != null)
            {
                Range rg = (CommonData._WORKBOOK.Sheets[array[0]] as Worksheet).Range[array[1]];
                rg.NumberFormat = "@";
                rg.Value2 = asp.PreviousEndDate.ToString("dd/MM/yyyy");
            }
            // PrevToPrevStartDate
            array = CommonData._APPCONFIG.PrevToPrevStartDate.Split('!');
            if (array != null)
            {
                Range rg = (CommonData._WORKBOOK.Sheets[array[0]] as Worksheet).Range[array[1]];
                // The period before the previous one starts one year before PreviousStartDate.
                DateTime dt = asp.PreviousStartDate.AddYears(-1);
                rg.NumberFormat = "@";
                rg.Value2 = dt.ToString("dd/MM/yyyy");
            }
           // PrevToPrevEndDate 
            array = CommonData._APPCONFIG.PrevToPrevEndDate.Split('!');
            if (array != null)
            {
                Range rg = (CommonData._WORKBOOK.Sheets[array[0]] as Worksheet).Range[array[1]];
                // That period ends on the day before PreviousStartDate, so it runs right up to the
                // previous period.
                DateTime dt = asp.PreviousStartDate.AddDays(-1);
                rg.NumberFormat = "@";
                rg.Value2 = dt.ToString("dd/MM/yyyy");
            }
            // GlobalScale
            array = CommonData._APPCONFIG.GlobalScale.Split('!');
            if (array != null)
            {
                Range rg = (CommonData._WORKBOOK.Sheets[array[0]] as Worksheet).Range[array[1]];
                // The scale and unit cells are not given the text format, so Excel interprets
                // these values as usual.
                rg.Value2 = GetScaleTextFromCustomConfig(asp.LevelOfRounding);
            }
             // GlobalUnit
            array = CommonData._APPCONFIG.GlobalUnit.Split('!');
            if (array != null)
            {
                Range rg = (CommonData._WORKBOOK.Sheets[array[0]] as Worksheet).Range[array[1]];
                rg.Value2 = GetUnitTextFromCustomConfig(asp.CurrencyName);
            }
            //IdentifierCell
            array = CommonData._APPCONFIG.IdentifierCell.Split('!');
            if (array != null)
            {
                Range rg = (CommonData._WORKBOOK.Sheets[array[0]] as Worksheet).Range[array[1]];
                rg.Value2 = asp.CompanyRegisterationNo;
            }
            // ViewGlobalUnit
            array = CommonData._APPCONFIG.ViewGlobalUnit.Split('!');
            if (array != null)
            {
                Range rg = (CommonData._WORKBOOK.Sheets[array[0]] as Worksheet).Range[array[1]];
                rg.Value2 = GetUnitIdFromCustomConfig(asp.CurrencyName);
            }
            // ViewGlobalScale
            array = CommonData._APPCONFIG.ViewGlobalScale.Split('!');
            if (array != null)
            {
                Range rg = (CommonData._WORKBOOK.Sheets[array[0]] as Worksheet).Range[array[1]];
                try
                {
                    // The multiplier string is parsed as an integer, and every "1" digit is then
                    // removed: "1000" gives "000", "1000000" gives "000000", and "1" gives "",
                    // which is stored as "0".
                    string scaleMultiplier = GetScaleMultiplierFromCustomConfig(asp.LevelOfRounding);
                    int inValue = Convert.ToInt32(scaleMultiplier);
                    string levelofRoundingValue = Convert.ToString(inValue).Replace("1", "");
                    if (levelofRoundingValue == "")
                    {
                        levelofRoundingValue = "0";
                    }
                    rg.NumberFormat = "@";
                    rg.Value2 = levelofRoundingValue;
                }
                catch
                {
                    // If the lookup result is not an integer, Convert.ToInt32 throws, and the raw
                    // rounding answer is written instead.
                    rg.Value2 = asp.LevelOfRounding;
                }
            }
        }
        /// <summary>
        /// Finds the first item whose value equals val in combo questions scoped to the currency
        /// description, and takes that item's Name. The Units XML can then replace it. Returns ""
        /// when nothing matches.
        /// </summary>
        public static string GetUnitTextFromCustomConfig(string val)
        {
            string unitText = "";
            foreach (IXVIVEL.Classes.Question question in IXVIVEL.Classes.DataStructure.CustomConfigureAppObject.Scoping.Question)
            {
                if (question != null)
                {
                    if (question.type.ToUpper().Equals("Combo".ToUpper()))
                    {
                        if (question.Scope == "Description of Currency in the report")
                        {
                            foreach (IXVIVEL.Classes.Item itm in question.Item)
                            {
                                if (itm.value == val)
                                {
                                    unitText = itm.Name;
                                    // break leaves only the item loop. A later matching question
                                    // can still overwrite unitText.
                                    break;
                                }
                            }
                        }
                    }
                }
            }
            //Override with what has been defined in xml if it exists
            XDocument doc = braroMex.braroMexCore.Classes.CommonData.GetXml("Units");
            // Looks for Unit elements whose Id equals the item name found above. The first match's
            // Label replaces the name, and with no match the name is kept.
            List<string> units = (from xele in doc.Root.Elements("Unit")
                                  where xele.Attribute("Id").Value == unitText
                        select xele.Attribute("Label").Value).ToList();
            if (units !=null)
            {
                if (units.Count>0)
                    unitText = units[0];
            }
            return unitText;
        }
        /// <summary>
        /// Same scan as the unit lookup, but over questions scoped to the level of rounding, with
        /// no XML override. Returns "" when nothing matches.
        /// </summary>
        public static string GetScaleTextFromCustomConfig(string val)
        {

            string scaleText = "";
            foreach (IXVIVEL.Classes.Question question in IXVIVEL.Classes.DataStructure.CustomConfigureAppObject.Scoping.Question)
            {
                if (question != null)
                {
                    if (question.type.ToUpper().Equals("Combo".ToUpper()))
                    {
                        if (question.Scope == "Level of rounding")
                        {
                            foreach (IXVIVEL.Classes.Item itm in question.Item)
                            {
                                if (itm.value == val)
                                {
                                    scaleText = itm.Name;
                                    break;
                                }
                            }
                        }
                    }
                }
            }
            return scaleText;
        }
        /// <summary>
        /// Uses the same question and match as GetUnitTextFromCustomConfig but skips the Units XML,
        /// so it returns the raw item Name.
        /// </summary>
        public static string GetUnitIdFromCustomConfig(string val)
        {
            string scaleText = "";
            foreach (IXVIVEL.Classes.Question question in IXVIVEL.Classes.DataStructure.CustomConfigureAppObject.Scoping.Question)
            {
                if (question != null)
                {
                    if (question.type.ToUpper().Equals("Combo".ToUpper()))
                    {
                        if (question.Scope == "Description of Currency in the report")
                        {
                            foreach (IXVIVEL.Classes.Item itm in question.Item)
                            {
                                if (itm.value == val)
                                {
                                    scaleText = itm.Name;
                                    break;
                                }
                            }
                        }
                    }
                }
            }
            return scaleText;

        }
        /// <summary>
        /// Gets the rounding item Name, then uses the ScaleMultiplier of the ScaleDetails entry
        /// whose label equals that name. With no such entry, the name itself is returned.
        /// </summary>
        public static string GetScaleMultiplierFromCustomConfig(string val)
        {
            string scaleText = "";
            foreach (IXVIVEL.Classes.Question question in IXVIVEL.Classes.DataStructure.CustomConfigureAppObject.Scoping.Question)
            {
                if (question != null)
                {
                    if (question.type.ToUpper().Equals("Combo".ToUpper()))
                    {
                        if (question.Scope == "Level of rounding")
                        {
                            foreach (IXVIVEL.Classes.Item itm in question.Item)
                            {
                                if (itm.value == val)
                                {
                                    scaleText = itm.Name;
                                    break;
                                }
                            }
                        }
                    }
                }
            }
            //Override with what has been defined in xml if it exists
            List<ScaleDetails> scaleList = ScaleDetails.GetScales();

            ScaleDetails sd = scaleList.Find(p => p.ScaleLabel == scaleText);

            if (sd != null)
                scaleText = sd.ScaleMultiplier;
            return scaleText;

        }
    }
}
