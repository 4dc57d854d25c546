/*
 * Sets up the last worksheet host item shown here. The runtime constructs it, then Initialize runs
 * the base set-up and records the instance as Globals.Sheet6, and FinishInitialization raises its
 * Startup event.
 */
using System;
using Excel = Microsoft.Office.Interop.Excel;
using Microsoft.VisualStudio.Tools.Applications.Runtime;

namespace braroMex
{
    /// <summary>
    /// Start-up index 5 is the highest shown here, placing this sheet after ThisWorkbook and the
    /// sheets indexed 1 to 4.
    /// </summary>
    [Microsoft.VisualStudio.Tools.Applications.Runtime.StartupObjectAttribute(5)]
    [global::System.Security.Permissions.PermissionSetAttribute(global::System.Security.Permissions.SecurityAction.Demand, Name = "FullTrust")]
    public sealed class Sheet6 : Microsoft.Office.Tools.Excel.Worksheet
    {
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Never)]
        public Sheet6() :
                base("Sheet6", "Sheet6")
        {
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Never)]
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.VisualStudio.Tools.Office.ProgrammingModel.dll", "9.0.0.0")]
        protected override void Initialize()
        {
            base.Initialize();
            // Runs only after base.Initialize returns, so Globals.Sheet6 points at a fully
            // initialized sheet. If the base throws, it is never assigned.
            Globals.Sheet6 = this;
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Never)]
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.VisualStudio.Tools.Office.ProgrammingModel.dll", "9.0.0.0")]
        protected override void FinishInitialization()
        {
            // No InternalStartup step precedes this call, so Startup fires without a handler
            // attached by this class.
            this.OnStartup();
        }
    }
}
