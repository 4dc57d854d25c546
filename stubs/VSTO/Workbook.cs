// Stand-in for VSTO's workbook host item (Microsoft.Office.Tools.XL.Workbook), the base of the generated
// ThisWorkbook, and its document actions pane (Microsoft.Office.Tools.ActionsPane): the host item wraps the
// Excel workbook, passes on its members and events, and owns the pane a host docks beside the sheets.
using System;
using System.Windows.Forms;
using XL = Microsoft.Office.Interop.Excel;

namespace Microsoft.Office.Tools
{
    /// <summary>The document actions pane: a container of Windows Forms controls; a host docks it and follows Visible.
    /// As VSTO's default stack order (FromTop), it stacks its controls from the top in the order they are added, each at
    /// its own height (their Dock is not kept), and scrolls when they pass its height.</summary>
    public class ActionsPane : UserControl
    {
        public ActionsPane()
        {
            Visible = false;
            Width = 250;
            Dock = DockStyle.Fill;
            AutoScroll = true;
        }

        /// <summary>Docked to the top and brought to the front, a control added docks after (below) those there.</summary>
        protected override void OnControlAdded(ControlEventArgs e)
        {
            // This stub always stacks from the top and has no StackOrder property, unlike VSTO's
            // ActionsPane, whose StackOrder can change the direction its controls stack in.
            e.Control.Dock = DockStyle.Top;
            e.Control.BringToFront();
            base.OnControlAdded(e);
        }
    }
}

namespace Microsoft.Office.Tools.Excel
{
    public class Workbook : HostItem
    {
        private XL.Workbook inner;
        private ActionsPane actionsPane;

        public Workbook(string primaryCookie, string identifier) : base(primaryCookie, identifier) { }

        protected override Type PrimaryType { get { return typeof(XL.Workbook); } }

        protected override void Bind(object primaryObject)
        {
            inner = (XL.Workbook)primaryObject;
            Func<bool> pass = () => !IsInitializing;
            ((XL.WorkbookEvents_Event)inner).Activate += () => { if (pass() && ActivateEvent != null) ActivateEvent(); };
            inner.Open += () => { if (pass() && Open != null) Open(); };
            inner.BeforeClose += (ref bool c) => { if (pass() && BeforeClose != null) BeforeClose(ref c); };
            inner.BeforeSave += (bool ui, ref bool c) => { if (pass() && BeforeSave != null) BeforeSave(ui, ref c); };
            inner.NewSheet += s => { if (pass() && NewSheet != null) NewSheet(s); };
            inner.SheetActivate += s => { if (pass() && SheetActivate != null) SheetActivate(s); };
            inner.SheetDeactivate += s => { if (pass() && SheetDeactivate != null) SheetDeactivate(s); };
            inner.SheetChange += (s, t) => { if (pass() && SheetChange != null) SheetChange(s, t); };
            inner.SheetSelectionChange += (s, t) => { if (pass() && SheetSelectionChange != null) SheetSelectionChange(s, t); };
            inner.SheetBeforeDoubleClick += (object s, XL.Range t, ref bool c) => { if (pass() && SheetBeforeDoubleClick != null) SheetBeforeDoubleClick(s, t, ref c); };
            inner.SheetBeforeRightClick += (object s, XL.Range t, ref bool c) => { if (pass() && SheetBeforeRightClick != null) SheetBeforeRightClick(s, t, ref c); };
            inner.SheetFollowHyperlink += (s, h) => { if (pass() && SheetFollowHyperlink != null) SheetFollowHyperlink(s, h); };
        }

        /// <summary>The Excel workbook this host item wraps.</summary>
        public XL.Workbook InnerObject
        {
            get
            {
                if (inner == null) throw new InvalidOperationException(Identifier + " is not initialized: the host has not run Initialize.");
                return inner;
            }
        }

        /// <summary>The document actions pane (created on first use).</summary>
        public ActionsPane ActionsPane { get { return actionsPane ?? (actionsPane = new ActionsPane()); } }

        public override void BeginInit()
        {
            base.BeginInit();
            if (actionsPane != null) actionsPane.SuspendLayout();
        }

        public override void EndInit()
        {
            if (actionsPane != null) actionsPane.ResumeLayout();
            base.EndInit();
        }

        #region Excel workbook members

        /// <summary>
        /// The stub passes on only these workbook members, while VSTO's Workbook host item exposes
        /// all the members of the Excel workbook it wraps.
        /// </summary>
        public XL.Application Application { get { return InnerObject.Application; } }
        public object Parent { get { return InnerObject.Parent; } }
        public string Name { get { return InnerObject.Name; } }
        public string FullName { get { return InnerObject.FullName; } }
        public string Path { get { return InnerObject.Path; } }
        public string CodeName { get { return InnerObject.CodeName; } }
        public XL.Sheets Sheets { get { return InnerObject.Sheets; } }
        public XL.Sheets Worksheets { get { return InnerObject.Worksheets; } }
        public object ActiveSheet { get { return InnerObject.ActiveSheet; } }
        public XL.Names Names { get { return InnerObject.Names; } }
        public XL.Windows Windows { get { return InnerObject.Windows; } }
        public bool Saved { get { return InnerObject.Saved; } set { InnerObject.Saved = value; } }
        public bool ReadOnly { get { return InnerObject.ReadOnly; } }
        public bool ProtectStructure { get { return InnerObject.ProtectStructure; } }

        public void Protect(object Password = null, object Structure = null, object Windows = null) { InnerObject.Protect(Password, Structure, Windows); }
        public void Unprotect(object Password = null) { InnerObject.Unprotect(Password); }
        public void Activate() { InnerObject.Activate(); }
        public void Save() { InnerObject.Save(); }
        public void SaveCopyAs(object Filename) { InnerObject.SaveCopyAs(Filename); }
        public void Close(object SaveChanges = null, object Filename = null, object RouteWorkbook = null) { InnerObject.Close(SaveChanges, Filename, RouteWorkbook); }

        public void SaveAs(object Filename = null, object FileFormat = null, object Password = null, object WriteResPassword = null,
            object ReadOnlyRecommended = null, object CreateBackup = null, XL.XlSaveAsAccessMode AccessMode = XL.XlSaveAsAccessMode.xlNoChange,
            object ConflictResolution = null, object AddToMru = null, object TextCodepage = null, object TextVisualLayout = null, object Local = null)
        {
            InnerObject.SaveAs(Filename, FileFormat, Password, WriteResPassword, ReadOnlyRecommended, CreateBackup, AccessMode,
                ConflictResolution, AddToMru, TextCodepage, TextVisualLayout, Local);
        }

        #endregion

        #region Events passed on from the workbook

        public event XL.WorkbookEvents_ActivateEventHandler ActivateEvent;
        public event XL.WorkbookEvents_OpenEventHandler Open;
        public event XL.WorkbookEvents_BeforeCloseEventHandler BeforeClose;
        public event XL.WorkbookEvents_BeforeSaveEventHandler BeforeSave;
        public event XL.WorkbookEvents_NewSheetEventHandler NewSheet;
        public event XL.WorkbookEvents_SheetActivateEventHandler SheetActivate;
        public event XL.WorkbookEvents_SheetDeactivateEventHandler SheetDeactivate;
        public event XL.WorkbookEvents_SheetChangeEventHandler SheetChange;
        public event XL.WorkbookEvents_SheetSelectionChangeEventHandler SheetSelectionChange;
        public event XL.WorkbookEvents_SheetBeforeDoubleClickEventHandler SheetBeforeDoubleClick;
        public event XL.WorkbookEvents_SheetBeforeRightClickEventHandler SheetBeforeRightClick;
        public event XL.WorkbookEvents_SheetFollowHyperlinkEventHandler SheetFollowHyperlink;

        #endregion
    }
}
