/*
 * Builds the add-in's custom menu on Excel's worksheet menu bar and routes its clicks.
 * CreateCustomMenuBraroMex reads a menu description from an XML file beside the executing assembly
 * into a CustomMenu. It adds one temporary top-level popup, unless a popup with the same caption
 * is already there. Each root entry becomes either a single button or a sub-popup holding one
 * button per item, so menus nest at most two levels below the top popup. menuItem_Click first
 * selects the active sheet, then switches on the clicked button's Parameter to open forms,
 * generate an instance, launch tools or import data, working on the shared CommonData._WORKBOOK.
 */
using System;
using System.Collections.Generic;
using Microsoft.Office.Core;
using System.IO;
using System.Reflection;
using Microsoft.Office.Interop.Excel;
using System.Windows.Forms;
using braroMex.IXVIVEL;
using braroMex.IXVIVEL.UI.UserControls;
using braroMex.IXVIVEL.UI.Forms;
using braroMex.IXVIVEL.Classes;
using System.Configuration;
using braroMex.braroMexCore.Classes;

using System.Diagnostics;

using TaxonomyLoader;

namespace braroMex.IXVIVEL.Utility
{
    /// <summary>
    /// Holds one ResourceManager, built when the type is first used, for the resources tied to this
    /// type; ReadResources hands back that same instance on every call.
    /// </summary>
    public class ManageResourceReader
    {
        private static System.Resources.ResourceManager Rm = new System.Resources.ResourceManager(typeof(ManageResourceReader));


        public static System.Resources.ResourceManager ReadResources()
        {
            return Rm;
        }
    }

    public partial class ActionCreateMenu
    {
        /// <summary>
        /// Holds the top-level popup only while CreateCustomMenuBraroMex runs; its finally block
        /// resets it to null, so it is null again once that call returns.
        /// </summary>
        public CommandBarPopup mainMenu;
        /// <summary>
        /// Replaced with a new empty list at the start of every CreateCustomMenuBraroMex call.
        /// </summary>
        public List<CommandBarButton> m_btnList;

        /// <summary>
        /// The MenuItems setting is appended to the assembly folder with no separator added, so the
        /// setting must begin with one. For example, folder "C:\AddIn" plus "\Menu.xml" gives
        /// "C:\AddIn\Menu.xml". CodeBase is a file URI, and Uri.LocalPath turns it into a plain
        /// local path.
        /// </summary>
        private string GetMenuXMLFileName()
        {
            string path = Path.GetDirectoryName(new Uri(Assembly.GetExecutingAssembly().CodeBase).LocalPath);
            path += ConfigurationSettings.AppSettings["MenuItems"];
            return path;
        }

        /// <summary>
        /// When the file does not exist this returns an empty CustomMenu rather than null. When it
        /// does exist, the result of Load is passed straight through, and the caller checks it for
        /// null.
        /// </summary>
        private CustomMenu GetMenuObject()
        {
            string path = GetMenuXMLFileName();
            CustomMenu objWizardApp = new CustomMenu();
            if (File.Exists(path))
                objWizardApp = ActionXMLSerializer<CustomMenu>.Load(path, null);

            return objWizardApp;
        }

        /// <summary>
        /// Reads the menu description, then adds the menu to Excel's classic menu bar once. Any
        /// exception is shown to the user, and a menu that was partly built stays in place.
        /// </summary>
        public void CreateCustomMenuBraroMex( ThisWorkbook wb)
        {
            m_btnList = new List<CommandBarButton>();
            CommandBarPopup _mainBraroMexMenu = null;
            CommandBar myCBS;
            ThisWorkbook wb_active;
            CustomMenu objCustomMenu = GetMenuObject();
            wb_active = wb;
            try
            {
                myCBS = wb_active.Application.CommandBars["Worksheet Menu Bar"];
                if (objCustomMenu != null)
                {
                        //run through all pop up sub menus oc Menu Bar
                        foreach (CommandBarPopup popup in myCBS.Controls)
                        {
                            // If a popup with the menu's title is already present, the method
                            // stops here, so calling it again does not add a second copy.
                            if (popup.Caption == objCustomMenu.Title)
                            {
                                return;
                            }
                        }//end for each
                        // The final argument true makes the popup temporary, so Excel drops it
                        // when the application closes and it is rebuilt on the next start.
                        mainMenu = myCBS.Controls.Add(MsoControlType.msoControlPopup, Missing.Value, Missing.Value, Missing.Value, true) as CommandBarPopup;
                        mainMenu.Caption = objCustomMenu.Title;
                        _mainBraroMexMenu = mainMenu;

                        //create Menu Bar items
                        if (objCustomMenu.Main != null)
                        {
                            // Order in the XML is kept: the root entries are added in sequence,
                            // each through CreateMenuItem.
                            foreach (CustomMenuMain rootMenu in objCustomMenu.Main)
                            {
                                CreateMenuItem(rootMenu, mainMenu);
                            }
                        }
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.ToString());
            }
            finally
            {
                // Clears the local references and the mainMenu field whether or not building
                // succeeded; later code cannot read the popup back from mainMenu.
                mainMenu = null;
                myCBS =null;
                _mainBraroMexMenu = null;
                myCBS = null;
                objCustomMenu = null;
            }
        }

        /// <summary>
        /// A root with no items becomes one button carrying the root's Key. Otherwise it becomes a
        /// popup captioned with Label and tooltipped with Title, and each item becomes a button
        /// carrying the item's Key; in that case the root's own Key is not used.
        /// </summary>
        void CreateMenuItem(CustomMenuMain root, CommandBarPopup mainMenu)
        {
            //create menu
            if (root.Item == null || root.Item.Count == 0)
            {
                AddMenuItem(root.Label, root.Title, root.Key, mainMenu);
            }
            else
            {
                //create pop up menu and pass it to other function
                CommandBarPopup popup = AddMenuPopup(root.Label, root.Title, mainMenu);
                foreach (CustomMenuMainItem item in root.Item)
                {
                    AddMenuItem(item.Label, item.Title, item.Key, popup);
                }
            }
        }

        /// <summary>
        /// Adds a temporary popup under the given parent. The tooltip is set only when it differs
        /// from "", so a null value still gets assigned.
        /// </summary>
        private CommandBarPopup AddMenuPopup(string menuPopupCaption, string menuTooltip, CommandBarPopup m_AddInMenu)
        {
            CommandBarPopup popup = m_AddInMenu.Controls.Add(MsoControlType.msoControlPopup, Missing.Value, Missing.Value, Missing.Value, true) as CommandBarPopup;
            popup.Caption = menuPopupCaption;
            if (menuTooltip != "")
                popup.TooltipText = menuTooltip;
            popup.Visible = true;
            return popup;
        }

        /// <summary>
        /// If selecting the active sheet throws, for example while a cell is being edited, the user
        /// gets a message and the click does nothing else.
        /// </summary>
        private void menuItem_Click(CommandBarButton Ctrl, ref bool CancelDefault)
        {
            //For any menu click, select the active sheet so that events raised for the task pane fire properly.
            try
            {
                ((CommonData._WORKBOOK.Application.ActiveSheet as Worksheet)).Select();
            }
            catch 
            {
                MessageBox.Show("Worksheet is in edit-mode. Press Esc and then click any braroMex Menu");
                return;
            }
            try
            {
                // Parameter holds the menu key and must match one of these case strings exactly,
                // including spellings such as "TaxonmyViewer". An unmatched key does nothing.
                switch (Ctrl.Parameter)
                {

                    #region"Start Up Wizard"
                    case "EditStartup":
                        FrmScopingQuestion objScopingQuestion = FrmScopingQuestion.GetInstance();
                        // With a registration number already set, both grids are cleared and the
                        // current placeholder values are stored in CommonData's _Prev*,
                        // _CurrentYear and _PreviousYear fields before the form reloads. On a
                        // first run the form just loads.
                        if (!string.IsNullOrEmpty(ActionScopingQuestion.GetInstance().CompanyRegisterationNo))
                        {
                            objScopingQuestion.dgMainQuestion.Rows.Clear();
                            objScopingQuestion.dgSubQuestion.Rows.Clear();
                            CommonData._PrevNatureofReport = GetPlaceholderValue.GetNatureofReport();
                            CommonData._PrevRestated = GetPlaceholderValue.GetRestatedStatus();
                            CommonData._CurrentYear = GetPlaceholderValue.GetCurrentYearDatePrevStatus();
                            CommonData._PreviousYear = GetPlaceholderValue.GetPreviousYearDatePrevStatus();
                            CommonData._IsPrevIPOState = GetPlaceholderValue.GetIPOStatus();
                            CommonData._PrevTaxonomyVersion = GetPlaceholderValue.GetTaxonomyVersion();
                            objScopingQuestion.LoadData();
                        }
                        else
                        {
                            objScopingQuestion.LoadData();
                        }
                        objScopingQuestion.ShowDialog();
                        break;

                    #endregion 

                    #region "Right Click_Popup"
                    case "RightClick_Popup":
                        //show the actions pane
                        braroMex.braroMexCore.UI.UserControls.RightClickPopup.DeleteFromActionPane();
                        // Removes the right-click control and adds it back, then turns on the Task
                        // Pane command bar, the workbook's actions pane and the document action
                        // task pane display.
                        braroMex.braroMexCore.UI.UserControls.RightClickPopup.AddToActionPane();
                        CommandBar myCBS = (CommonData._WORKBOOK.Application.CommandBars["Task Pane"]);
                        myCBS.Visible = true;
                        CommonData._WORKBOOK.ActionsPane.Visible = true;
                        CommonData._WORKBOOK.Application.DisplayDocumentActionTaskPane = true;
                        break;

                    #endregion

                    #region"Sheet Selector"
                    case "SheetSelector":
                        Startup objstartup = new Startup();
                        objstartup.DoPackageStartup();
                        break;

                    #endregion

                    #region "Taxonomy Viewer"
                    case "TaxonmyViewer":
                           TaxonomyHelper objTaxonomyViewer = new TaxonomyHelper();
                           objTaxonomyViewer.LoadTaxonomyViewer();
                           break;

                    #endregion

                    #region "Advanced Taxonomy Viewer"
                    case "AdvanceTaxonomyViewer":
                        // Does nothing when no taxonomy is loaded. Otherwise it passes two quoted
                        // arguments, the entry path and "1", for example "C:\t\entry.xsd" "1".
                        if (TaxonomyManaging._DTS != null)
                        {
                            string Comandstring = "\"" + TaxonomyManaging._DTS.EntryPath + "\" ";
                            Comandstring += "\"" + "1" + "\"";
                            Process.Start(Path.Combine(CommonData.FolderSettingsPath, "AdvancedTaxonomyEditor", "Taxonomy Editor.exe"), Comandstring);
                        }
                        break;

                    #endregion

                    #region "Taxonomy Prefix"
                    case "TaxonomyPrefix":
                        braroMexCore.UI.Forms.TaxPrfNs objTaxPrfNs = new braroMexCore.UI.Forms.TaxPrfNs();
                        objTaxPrfNs.ShowDialog();
                        break;

                    #endregion

                    #region"Generate Document"
                    case "GenerateDocument":
                        // Choosing Cancel leaves before any work is done or any selection is
                        // recorded.
                        if (MessageBox.Show(LngLbl.Get("Do you want to generate instance document?"), LngLbl.Get("Confirm Generate Instance"),
                    MessageBoxButtons.OKCancel, MessageBoxIcon.Exclamation) == DialogResult.Cancel)
                        {
                            return;
                        }

                        // The sheet name, column and row are captured before generation so the
                        // same cell can be selected again afterwards. The Chr result is joined to
                        // the row to form an A1-style address, so column C and row 12 give "C12".
                        string currSheetNm = (CommonData._WORKBOOK.ActiveSheet as Worksheet).Name;
                        string currColNm = braroMex.braroMexCore.Classes.ExtensionMethods.Chr(CommonData._WORKBOOK.Application.ActiveCell.Column);
                        int currRowNm = CommonData._WORKBOOK.Application.ActiveCell.Row;

                        //generate instance in background and block the UI
                        GenerateInstance instToGenerate = new GenerateInstance(true);
                        // CreateInstance is passed as the work to run, and the text is the message
                        // shown while it runs. The reselection below happens only after
                        // RunBackgroundForm returns.
                        braroMexCore.UI.Forms.BackgroundForm objBg = new braroMexCore.UI.Forms.BackgroundForm(instToGenerate.CreateInstance, LngLbl.Get("Generating instance data"));
                        objBg.RunBackgroundForm();

                        (CommonData._WORKBOOK.Sheets[currSheetNm] as Worksheet).Select();
                        (CommonData._WORKBOOK.Sheets[currSheetNm] as Worksheet).get_Range(currColNm + currRowNm).Select();

                        ActionAutoTag objAutoTag = new ActionAutoTag();

                        // Company labels are saved under the registration number only after
                        // generation and reselection have finished.
                        objAutoTag.SaveCompanyLabels(DataStructure.CompanyRegistrationNo);
                        break;


                    #endregion

                    #region "Prior Year Data"
                    case "PriorYearData":
                        // Importing happens only when the user confirms a file with OK; the filter
                        // offers only .zip files.
                        OpenFileDialog priorYearZip = new OpenFileDialog { Title = LngLbl.Get("Select the prior year's instance zip"), Filter = "Instance zip (*.zip)|*.zip" };
                        if (priorYearZip.ShowDialog() == DialogResult.OK)
                            new PriorYearData().ImportDataFromZip(PriorYearData._NewSheets, priorYearZip.FileName, true, false, null, null, false);
                        break;

                    #endregion

                    #region "About"
                    case "About_braroMex":
                        braroMexCore.UI.Forms.AboutiFile abtFile = new braroMexCore.UI.Forms.AboutiFile();
                        abtFile.ShowDialog();
                        break;

                    #endregion

                    #region "Report"
                    case "ViewReport":
                        ReportGenerator wbRp = new ReportGenerator();
                        // The number passed selects the report kind: 1 for ViewReport, 2 for
                        // ViewNotes and 3 for ViewAGM.
                        wbRp.GetWorkBook(CommonData._WORKBOOK, 1);
                        break;

                    case "ViewNotes":
                        ReportGenerator wbRp1 = new ReportGenerator();
                        wbRp1.GetWorkBook(CommonData._WORKBOOK, 2);
                        break;

                    case "ViewAGM":
                        ReportGenerator wbRp2 = new ReportGenerator();
                        wbRp2.GetWorkBook(CommonData._WORKBOOK, 3);
                        break;

                    #endregion

                    #region "Source Document"

                    case "SourceDocument":
                        ActionAutoTag aatSouceDocument = new ActionAutoTag();
                        aatSouceDocument.LaunchImportSourceDcument();
                        break;

                    #endregion

                }
            }
            catch (Exception ex)
            {
                // Any failure in a handler shows only the stack trace, not the exception message.
                MessageBox.Show(ex.StackTrace);
            }
        }
    }
}
