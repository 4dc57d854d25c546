/*
 * Sets up another worksheet host item of the workbook. The runtime constructs it, then Initialize
 * runs the base set-up and publishes the instance as Globals.Sheet3, and FinishInitialization
 * raises its Startup event.
 */
using System;
using Excel = Microsoft.Office.Interop.Excel;
using Microsoft.VisualStudio.Tools.Applications.Runtime;

namespace braroMex
{
    /// <summary>
    /// Start-up index 2 orders this sheet after ThisWorkbook (0) and Sheet2 (1).
    /// </summary>
    [Microsoft.VisualStudio.Tools.Applications.Runtime.StartupObjectAttribute(2)]
    [global::System.Security.Permissions.PermissionSetAttribute(global::System.Security.Permissions.SecurityAction.Demand, Name = "FullTrust")]
    public sealed class Sheet3 : Microsoft.Office.Tools.Excel.Worksheet
    {
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Never)]
        public Sheet3() :
                base("Sheet3", "Sheet3")
        {
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Never)]
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.VisualStudio.Tools.Office.ProgrammingModel.dll", "9.0.0.0")]
        protected override void Initialize()
        {
            base.Initialize();
            // Set only once base.Initialize has returned, so code reading Globals.Sheet3 sees an
            // initialized object. A throw in the base leaves the global unset.
            Globals.Sheet3 = this;
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Never)]
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.VisualStudio.Tools.Office.ProgrammingModel.dll", "9.0.0.0")]
        protected override void FinishInitialization()
        {
            // No InternalStartup precedes this, so Startup fires with no handler attached by this
            // class.
            this.OnStartup();
        }
    }
}
