using System;
using System.Globalization;
using System.Threading;
using Excel = Microsoft.Office.Interop.Excel;
using Microsoft.VisualStudio.Tools.Applications.Runtime;
using braroMex.braroMexCore.Classes;
using braroMex.braroMexCore.UI.UserControls;
using braroMex.IXVIVEL.Utility;

namespace braroMex
{
    [Microsoft.VisualStudio.Tools.Applications.Runtime.StartupObjectAttribute(0)]
    [global::System.Security.Permissions.PermissionSetAttribute(global::System.Security.Permissions.SecurityAction.Demand, Name = "FullTrust")]
    public sealed partial class ThisWorkbook : Microsoft.Office.Tools.Excel.Workbook
    {
        /// <summary>
        /// The add-in's menu on the Worksheet Menu Bar, made at start-up and removed at shutdown
        /// </summary>
        private ActionCreateMenu braroMexMenu;

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Never)]
        public ThisWorkbook() :
                base("ThisWorkbook", "ThisWorkbook")
        {
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Never)]
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.VisualStudio.Tools.Office.ProgrammingModel.dll", "9.0.0.0")]
        protected override void Initialize()
        {
            base.Initialize();
            Globals.ThisWorkbook = this;
            global::System.Windows.Forms.Application.EnableVisualStyles();
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Never)]
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.VisualStudio.Tools.Office.ProgrammingModel.dll", "9.0.0.0")]
        protected override void FinishInitialization()
        {
            // InternalStartup must run before OnStartup, or ThisWorkbook_Startup would not be
            // attached when Startup is raised.
            this.InternalStartup();
            this.OnStartup();
        }

        private void ThisWorkbook_Startup(object sender, System.EventArgs e)
        {
            // Settings: the add-in's folder holds FolderSettings.xml; the project settings are kept in the MainSheet
            CommonData._WORKBOOK = this;
            // Ends with a separator so file names such as FolderSettings.xml can be appended
            // directly.
            CommonData.FolderSettingsPath = CommonUtil.GetApplicationStartupPath() + System.IO.Path.DirectorySeparatorChar;
            CommonData._PROJECTCONFIG = new ProjectConfig();
            // The culture comes from ProjectConfig, so ProjectConfig must be built first; an
            // unknown culture name throws here.
            Thread.CurrentThread.CurrentCulture = new CultureInfo(CommonData._PROJECTCONFIG.Culture);
            Thread.CurrentThread.CurrentUICulture = new CultureInfo(CommonData._PROJECTCONFIG.Culture);
            // Made after the cultures are set, so it and the labels below are read under the
            // project's culture.
            CommonData._APPCONFIG = new ApplicationConfig();
            CommonData.GetLockSheetNames();
            LngLbl.ReadLabels();

            // The scoping answers kept in the workbook select the taxonomy; a new workbook asks for them first
            ActionApplicationLoad.InitialApplicationLoad(this);
            ActionApplicationLoad.LoadScopingQuestionsOnStartup(true);
            ActionLoadTaxonomy.LoadTaxonomyAndTableXMLObject();

            braroMexMenu = new ActionCreateMenu();
            braroMexMenu.CreateCustomMenuBraroMex(this);

            // Events are attached last, so right clicks during loading do not reach the handler.
            new Startup().ActionAfterStartup();
            this.LoadEvents();
        }

        private void ThisWorkbook_Shutdown(object sender, System.EventArgs e)
        {
            // Detached before the menu goes, the reverse order of start-up.
            this.UnloadEvents();
            // Null when start-up stopped before the menu was made.
            if (braroMexMenu != null)
                braroMexMenu.DeleteCustomMenuBraroMex(this);
            braroMexMenu = null;
        }

        #region Events

        /// <summary>
        /// Attaches the add-in's handlers of the sheets' events
        /// </summary>
        public void LoadEvents()
        {
            // Removing first keeps the handler attached once however often LoadEvents is called;
            // removing an absent handler does nothing.
            this.SheetBeforeRightClick -= new Excel.WorkbookEvents_SheetBeforeRightClickEventHandler(ThisWorkbook_SheetBeforeRightClick);
            this.SheetBeforeRightClick += new Excel.WorkbookEvents_SheetBeforeRightClickEventHandler(ThisWorkbook_SheetBeforeRightClick);
        }

        /// <summary>
        /// Detaches the add-in's handlers of the sheets' events, so that bulk work on the sheets runs without them
        /// </summary>
        public void UnloadEvents()
        {
            this.SheetBeforeRightClick -= new Excel.WorkbookEvents_SheetBeforeRightClickEventHandler(ThisWorkbook_SheetBeforeRightClick);
        }

        /// <summary>
        /// A right click on a cell shows the cell's commands (RightClickPopup) in the actions pane
        /// </summary>
        private void ThisWorkbook_SheetBeforeRightClick(object Sh, Excel.Range Target, ref bool Cancel)
        {
            // Delete before add, so the pane holds one copy of the popup. Cancel stays false, so
            // Excel's own menu still shows.
            RightClickPopup.DeleteFromActionPane();
            RightClickPopup.AddToActionPane();
        }

        #endregion

        #region VSTO Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InternalStartup()
        {
            this.Startup += new System.EventHandler(ThisWorkbook_Startup);
            this.Shutdown += new System.EventHandler(ThisWorkbook_Shutdown);
        }

        #endregion
    }
}
