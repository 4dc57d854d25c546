// Stand-in for VSTO's worksheet host item (Microsoft.Office.Tools.XL.Worksheet), the base of the generated
// SheetN classes: it wraps the Excel worksheet with the same code name, passes on its members and events, and
// holds the Windows Forms controls placed over the sheet (Controls.AddPictureBox), each on a control shape of the
// sheet named as the control. GetVstoObject gives a sheet added at run time its host item, as VSTO 3.0 SP1 does.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Windows.Forms;
using XL = Microsoft.Office.Interop.Excel;

namespace Microsoft.Office.Tools.Excel
{
    public class Worksheet : HostItem
    {
        private static readonly ConditionalWeakTable<XL.Worksheet, Worksheet> hostItems = new ConditionalWeakTable<XL.Worksheet, Worksheet>();
        private XL.Worksheet inner;
        private ControlCollection controls;

        public Worksheet(string primaryCookie, string identifier) : base(primaryCookie, identifier) { }

        /// <summary>The worksheet's host item: the customization's own (SheetN) if it has one, else one made for it on the first call.</summary>
        public static Worksheet GetVstoObject(XL._Worksheet worksheet)
        {
            XL.Worksheet sheet = (XL.Worksheet)worksheet;
            Worksheet item;
            if (hostItems.TryGetValue(sheet, out item)) return item;
            item = new Worksheet(sheet.CodeName, sheet.CodeName);
            item.Bind(sheet);
            return item;
        }

        protected override Type PrimaryType { get { return typeof(XL.Worksheet); } }

        protected override void Bind(object primaryObject)
        {
            inner = (XL.Worksheet)primaryObject;
            hostItems.Remove(inner);
            hostItems.Add(inner, this);
            inner.Change += t => { if (!IsInitializing && Change != null) Change(t); };
            inner.SelectionChange += t => { if (!IsInitializing && SelectionChange != null) SelectionChange(t); };
            inner.BeforeDoubleClick += (XL.Range t, ref bool c) => { if (!IsInitializing && BeforeDoubleClick != null) BeforeDoubleClick(t, ref c); };
            inner.BeforeRightClick += (XL.Range t, ref bool c) => { if (!IsInitializing && BeforeRightClick != null) BeforeRightClick(t, ref c); };
            inner.Deactivate += () => { if (!IsInitializing && Deactivate != null) Deactivate(); };
            inner.FollowHyperlink += h => { if (!IsInitializing && FollowHyperlink != null) FollowHyperlink(h); };
            ((XL.DocEvents_Event)inner).Activate += () => { if (!IsInitializing && ActivateEvent != null) ActivateEvent(); };
        }

        /// <summary>The Excel worksheet this host item wraps.</summary>
        public XL.Worksheet InnerObject
        {
            get
            {
                if (inner == null) throw new InvalidOperationException(Identifier + " is not initialized: the host has not run Initialize.");
                return inner;
            }
        }

        public override void BeginInit()
        {
            base.BeginInit();
            foreach (ISupportInitialize c in Controls.OfType<ISupportInitialize>()) c.BeginInit();
        }

        public override void EndInit()
        {
            foreach (ISupportInitialize c in Controls.OfType<ISupportInitialize>()) c.EndInit();
            base.EndInit();
        }

        public ControlCollection Controls { get { return controls ?? (controls = new ControlCollection(this)); } }

        #region Excel worksheet members

        /// <summary>
        /// The stub passes on only these worksheet members, while VSTO's Worksheet host item
        /// exposes all the members of the Excel worksheet it wraps.
        /// </summary>
        public XL.Application Application { get { return InnerObject.Application; } }
        public object Parent { get { return InnerObject.Parent; } }
        public string Name { get { return InnerObject.Name; } set { InnerObject.Name = value; } }
        public string CodeName { get { return InnerObject.CodeName; } }
        public int Index { get { return InnerObject.Index; } }
        public XL.XlSheetVisibility Visible { get { return InnerObject.Visible; } set { InnerObject.Visible = value; } }
        public XL.Range Cells { get { return InnerObject.Cells; } }
        public XL.Range Rows { get { return InnerObject.Rows; } }
        public XL.Range Columns { get { return InnerObject.Columns; } }
        public XL.RangeIndexer Range { get { return InnerObject.Range; } }
        public XL.Range get_Range(object Cell1, object Cell2 = null) { return InnerObject.get_Range(Cell1, Cell2); }
        public XL.Range UsedRange { get { return InnerObject.UsedRange; } }
        public XL.Names Names { get { return InnerObject.Names; } }
        public XL.Shapes Shapes { get { return InnerObject.Shapes; } }
        public XL.Hyperlinks Hyperlinks { get { return InnerObject.Hyperlinks; } }
        public XL.XlEnableSelection EnableSelection { get { return InnerObject.EnableSelection; } set { InnerObject.EnableSelection = value; } }
        public bool ProtectContents { get { return InnerObject.ProtectContents; } }

        public void Protect(object Password = null, object DrawingObjects = null, object Contents = null, object Scenarios = null,
            object UserInterfaceOnly = null, object AllowFormattingCells = null, object AllowFormattingColumns = null,
            object AllowFormattingRows = null, object AllowInsertingColumns = null, object AllowInsertingRows = null,
            object AllowInsertingHyperlinks = null, object AllowDeletingColumns = null, object AllowDeletingRows = null,
            object AllowSorting = null, object AllowFiltering = null, object AllowUsingPivotTables = null)
        {
            InnerObject.Protect(Password, DrawingObjects, Contents, Scenarios, UserInterfaceOnly, AllowFormattingCells, AllowFormattingColumns,
                AllowFormattingRows, AllowInsertingColumns, AllowInsertingRows, AllowInsertingHyperlinks, AllowDeletingColumns, AllowDeletingRows,
                AllowSorting, AllowFiltering, AllowUsingPivotTables);
        }

        public void Unprotect(object Password = null) { InnerObject.Unprotect(Password); }
        public void Select(object Replace = null) { InnerObject.Select(Replace); }
        public void Activate() { InnerObject.Activate(); }
        public void Delete() { InnerObject.Delete(); }
        public void Paste(object Destination = null, object Link = null) { InnerObject.Paste(Destination, Link); }

        #endregion

        #region Events passed on from the worksheet

        public event XL.DocEvents_ActivateEventHandler ActivateEvent;
        public event XL.DocEvents_DeactivateEventHandler Deactivate;
        public event XL.DocEvents_ChangeEventHandler Change;
        public event XL.DocEvents_SelectionChangeEventHandler SelectionChange;
        public event XL.DocEvents_BeforeDoubleClickEventHandler BeforeDoubleClick;
        public event XL.DocEvents_BeforeRightClickEventHandler BeforeRightClick;
        public event XL.DocEvents_FollowHyperlinkEventHandler FollowHyperlink;

        #endregion
    }

    /// <summary>The Windows Forms controls placed over a worksheet; a host shows them at their Bounds.</summary>
    public class ControlCollection : IEnumerable<Control>
    {
        /// <summary>
        /// Only picture boxes can be added in this stub; VSTO's ControlCollection also has methods
        /// such as AddButton, AddNamedRange and AddListObject for other controls.
        /// </summary>
        private readonly List<Control> items = new List<Control>();
        internal ControlCollection(Worksheet owner) { Owner = owner; }

        public Worksheet Owner { get; private set; }
        public int Count { get { return items.Count; } }
        public Control this[int index] { get { return items[index]; } }
        public Control this[string name] { get { return items.FirstOrDefault(c => c.Name == name); } }
        public event ControlEventHandler ControlAdded;
        public event ControlEventHandler ControlRemoved;

        /// <summary>A picture box covering the range.</summary>
        public Controls.PictureBox AddPictureBox(XL.Range range, string name)
        {
            return AddPictureBox(Convert.ToDouble(range.Left), Convert.ToDouble(range.Top), Convert.ToDouble(range.Width), Convert.ToDouble(range.Height), name);
        }

        /// <summary>A picture box at a position and size given in points, as Excel measures the sheet, on a control shape of the sheet.</summary>
        public Controls.PictureBox AddPictureBox(double left, double top, double width, double height, string name)
        {
            if (this[name] != null) throw new ArgumentException("A control named " + name + " already exists on " + Owner.Identifier + ".");
            Controls.PictureBox box = new Controls.PictureBox(Owner) { Name = name };
            box.Shape = Owner.InnerObject.Shapes.AddOLEObject(box, Left: left, Top: top, Width: width, Height: height);
            box.Shape.Name = name;
            items.Add(box);
            if (ControlAdded != null) ControlAdded(this, new ControlEventArgs(box));
            return box;
        }

        public bool Contains(string name) { return this[name] != null; }

        public void Remove(string name) { Remove(this[name]); }

        public void Remove(object control)
        {
            Control c = control as Control;
            if (c == null || !items.Remove(c)) return;
            if (c is Controls.PictureBox) ((Controls.PictureBox)c).Shape.Delete();
            if (ControlRemoved != null) ControlRemoved(this, new ControlEventArgs(c));
            c.Dispose();
        }

        public IEnumerator<Control> GetEnumerator() { return items.ToList().GetEnumerator(); }
        IEnumerator IEnumerable.GetEnumerator() { return GetEnumerator(); }
    }
}

namespace Microsoft.Office.Tools.Excel.Controls
{
    /// <summary>A Windows Forms picture box hosted on a worksheet; its control shape places it on the sheet.</summary>
    public class PictureBox : System.Windows.Forms.PictureBox
    {
        internal PictureBox(Worksheet owner)
        {
            Owner = owner;
            SizeMode = PictureBoxSizeMode.StretchImage;
        }

        public Worksheet Owner { get; private set; }
        public Microsoft.Office.Interop.Excel.Shape Shape { get; internal set; }
    }
}
