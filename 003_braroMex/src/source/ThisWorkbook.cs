using System;
using Excel = Microsoft.Office.Interop.Excel;
using Microsoft.VisualStudio.Tools.Applications.Runtime;

namespace braroMex
{
    [Microsoft.VisualStudio.Tools.Applications.Runtime.StartupObjectAttribute(0)]
    [global::System.Security.Permissions.PermissionSetAttribute(global::System.Security.Permissions.SecurityAction.Demand, Name = "FullTrust")]
    public sealed partial class ThisWorkbook : Microsoft.Office.Tools.Excel.Workbook
    {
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
            this.OnStartup();
        }

        #region Events

        /// <summary>
        /// Lets Excel raise its events again (the sheet and workbook handlers run)
        /// </summary>
        public void LoadEvents()
        {
            this.Application.EnableEvents = true;
        }

        /// <summary>
        /// Stops Excel raising events, so that bulk work on the sheets runs without the handlers
        /// </summary>
        public void UnloadEvents()
        {
            this.Application.EnableEvents = false;
        }

        #endregion
    }
}
