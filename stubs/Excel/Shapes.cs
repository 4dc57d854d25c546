// Stand-in for Excel's drawing and link objects (Microsoft.Office.Interop.Excel): Shapes/Shape (pictures, rectangles
// and controls placed over the sheet, with TextFrame, Fill, Line and z-order) and Hyperlinks/Hyperlink (anchored
// to a cell, which they move with, or to a shape; following one inside the workbook selects its target).
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using Microsoft.Office.Core;

namespace Microsoft.Office.Interop.Excel
{
    public class Shapes : IEnumerable
    {
        private readonly Worksheet ws;
        internal Shapes(Worksheet ws) { this.ws = ws; }

        public int Count { get { return ws.shapes.Count; } }
        public object Parent { get { return ws; } }
        [System.Runtime.CompilerServices.IndexerName("_Default")]
        public Shape this[object Index] { get { return Item(Index); } }

        public Shape Item(object Index)
        {
            Shape s = Index is string ? ws.shapes.FirstOrDefault(x => string.Equals(x.Name, (string)Index, StringComparison.OrdinalIgnoreCase))
                : Convert.ToInt32(Index) >= 1 && Convert.ToInt32(Index) <= ws.shapes.Count ? ws.shapes[Convert.ToInt32(Index) - 1] : null;
            if (s == null) throw new ArgumentException("The item with the specified name wasn't found: " + Index);
            return s;
        }

        /// <summary>Places the picture file at Left/Top (points); Excel refuses a file it cannot find.</summary>
        public Shape AddPicture(string Filename, MsoTriState LinkToFile, MsoTriState SaveWithDocument, float Left, float Top, float Width, float Height)
        {
            // LinkToFile and SaveWithDocument are ignored, and a Width or Height of -1 is stored
            // as it stands, whereas Excel takes -1 to mean the picture's own size.
            string file = File.Exists(Filename) ? Filename : Filename.Replace('\\', Path.DirectorySeparatorChar);
            if (!File.Exists(file)) throw new COMException("Unable to get the Insert property of the Pictures class: " + Filename, unchecked((int)0x800A03EC));
            Shape s = Add("Picture", 13, Left, Top, Width, Height);
            s.props["Picture"] = Path.GetFullPath(file);
            return s;
        }

        public Shape AddShape(MsoAutoShapeType Type, float Left, float Top, float Width, float Height)
        {
            // Every auto shape other than a rectangle is named "AutoShape n" in this stub, while
            // Excel names a new shape after its kind, such as "Oval n".
            Shape s = Add(Type == MsoAutoShapeType.msoShapeRectangle ? "Rectangle" : "AutoShape", 1, Left, Top, Width, Height);
            s.props["AutoShapeType"] = (int)Type;
            return s;
        }

        /// <summary>A control placed at Left/Top (points), "Object n": here ClassType is the control object itself (as the VSTO
        /// stand-in places its Windows Forms controls), which OLEFormat.Object gives; a host draws it there. The object is not saved.</summary>
        public Shape AddOLEObject(object ClassType = null, object Filename = null, object Link = null, object DisplayAsIcon = null, object IconFileName = null,
            object IconIndex = null, object IconLabel = null, object Left = null, object Top = null, object Width = null, object Height = null)
        {
            Shape s = Add("Object", 12, Convert.ToSingle(Left), Convert.ToSingle(Top), Convert.ToSingle(Width), Convert.ToSingle(Height));
            s.oleObject = ClassType;
            return s;
        }

        private Shape Add(string kind, int type, float left, float top, float width, float height)
        {
            Shape s = new Shape(ws, null, null);
            s.props["Name"] = kind + " " + (++ws.shapeCounter);
            s.props["Type"] = type;
            s.Left = left; s.Top = top; s.Width = width; s.Height = height;
            ws.shapes.Add(s);
            return s;
        }

        public IEnumerator GetEnumerator() { return ws.shapes.ToArray().GetEnumerator(); }
    }

    /// <summary>A shape; its settings live in a property bag (its own, or the cell's for a comment box).</summary>
    public class Shape
    {
        private readonly Worksheet ws;
        internal readonly Dictionary<string, object> props = new Dictionary<string, object>();
        private readonly Func<string, object, object> get;
        private readonly Action<string, object> set;
        internal Hyperlink link;
        internal object oleObject;

        internal Shape(Worksheet ws, Func<string, object, object> get, Action<string, object> set)
        {
            this.ws = ws;
            this.get = get ?? ((k, d) => props.ContainsKey(k) ? props[k] : d);
            this.set = set ?? ((k, v) => props[k] = v);
        }

        public object Parent { get { return ws; } }
        public string Name { get { return (string)get("Name", ""); } set { set("Name", value); } }
        public int Type { get { return (int)get("Type", 1); } }
        public float Left { get { return Convert.ToSingle(get("Left", 0f)); } set { set("Left", value); } }
        public float Top { get { return Convert.ToSingle(get("Top", 0f)); } set { set("Top", value); } }
        public float Width { get { return Convert.ToSingle(get("Width", 96f)); } set { set("Width", value); } }
        public float Height { get { return Convert.ToSingle(get("Height", 55f)); } set { set("Height", value); } }
        public object Placement { get { return get("Placement", (int)XlPlacement.xlMoveAndSize); } set { set("Placement", Convert.ToInt32(value)); } }
        public MsoTriState Visible { get { return (MsoTriState)(int)get("Visible", (int)MsoTriState.msoTrue); } set { set("Visible", (int)value); } }
        public int ZOrderPosition { get { return ws.shapes.IndexOf(this) + 1; } }
        public TextFrame TextFrame { get { return new TextFrame(this); } }
        public FillFormat Fill { get { return new FillFormat(this, "Fill."); } }
        public LineFormat Line { get { return new LineFormat(this); } }
        /// <summary>
        /// A shape without a link gives null in this stub; Excel raises an error when this is read
        /// on such a shape.
        /// </summary>
        public Hyperlink Hyperlink { get { return link; } }
        /// <summary>
        /// Every shape gives an OLEFormat here, with a null Object unless AddOLEObject set one;
        /// Excel raises an error for a shape that is not an OLE object.
        /// </summary>
        public OLEFormat OLEFormat { get { return new OLEFormat(oleObject); } }

        internal object Prop(string key, object dflt) { return get(key, dflt); }
        internal void SetProp(string key, object value) { set(key, value); }

        /// <summary>The cell under the shape's top-left corner.</summary>
        public Range TopLeftCell
        {
            get
            {
                int r = 1, c = 1;
                while (r < A1.MaxRows && Convert.ToDouble(new Range(ws, r + 1, 1, r + 1, 1).Top) <= Top) r++;
                while (c < A1.MaxCols && Convert.ToDouble(new Range(ws, 1, c + 1, 1, c + 1).Left) <= Left) c++;
                return new Range(ws, r, c, r, c);
            }
        }

        public void ZOrder(MsoZOrderCmd ZOrderCmd)
        {
            int i = ws.shapes.IndexOf(this);
            if (i < 0) return;
            ws.shapes.RemoveAt(i);
            int to = ZOrderCmd == MsoZOrderCmd.msoSendToBack || ZOrderCmd == MsoZOrderCmd.msoSendBehindText ? 0
                : ZOrderCmd == MsoZOrderCmd.msoSendBackward ? Math.Max(0, i - 1)
                : ZOrderCmd == MsoZOrderCmd.msoBringForward ? Math.Min(ws.shapes.Count, i + 1) : ws.shapes.Count;
            ws.shapes.Insert(to, this);
        }

        /// <summary>
        /// Only activates the sheet and ignores Replace; Excel also selects the shape itself.
        /// </summary>
        public void Select(object Replace = null) { ws.Activate(); }
        public void Delete() { ws.shapes.Remove(this); }
    }

    public class TextFrame
    {
        private readonly Shape shape;
        internal TextFrame(Shape shape) { this.shape = shape; }

        public Characters Characters(object Start = null, object Length = null)
        {
            // Font settings are kept under a key built from Start and Length, so each exact span
            // has its own: Bold set through Characters(1, 5) reads back as unset through
            // Characters(2, 2), unlike Excel, where formatting belongs to the characters
            // themselves.
            string p = "Chars" + (A1.IsMissing(Start) ? 1 : Convert.ToInt32(Start)) + "," + (A1.IsMissing(Length) ? -1 : Convert.ToInt32(Length)) + ".";
            return new Characters(() => (string)shape.Prop("Text", ""), t => shape.SetProp("Text", t), Start, Length,
                new Font((k, d) => shape.Prop(p + k, d), (k, v) => shape.SetProp(p + k, v)));
        }

        public MsoTextOrientation Orientation { get { return (MsoTextOrientation)(int)shape.Prop("TextOrientation", 1); } set { shape.SetProp("TextOrientation", (int)value); } }
        public XlHAlign HorizontalAlignment { get { return (XlHAlign)(int)shape.Prop("TextHAlign", (int)XlHAlign.xlHAlignLeft); } set { shape.SetProp("TextHAlign", (int)value); } }
        public XlVAlign VerticalAlignment { get { return (XlVAlign)(int)shape.Prop("TextVAlign", (int)XlVAlign.xlVAlignTop); } set { shape.SetProp("TextVAlign", (int)value); } }
        public bool AutoSize { get { return (bool)shape.Prop("TextAutoSize", false); } set { shape.SetProp("TextAutoSize", value); } }
    }

    /// <summary>The object of a control shape (Shapes.AddOLEObject).</summary>
    public class OLEFormat
    {
        internal OLEFormat(object obj) { Object = obj; }
        public object Object { get; private set; }
    }

    public class FillFormat
    {
        private readonly Shape shape;
        private readonly string prefix;
        internal FillFormat(Shape shape, string prefix) { this.shape = shape; this.prefix = prefix; }
        public ColorFormat ForeColor { get { return new ColorFormat(shape, prefix + "ForeColor"); } }
        public MsoTriState Visible { get { return (MsoTriState)(int)shape.Prop(prefix + "Visible", (int)MsoTriState.msoTrue); } set { shape.SetProp(prefix + "Visible", (int)value); } }
    }

    public class LineFormat
    {
        private readonly Shape shape;
        internal LineFormat(Shape shape) { this.shape = shape; }
        public ColorFormat ForeColor { get { return new ColorFormat(shape, "Line.ForeColor"); } }
        public MsoTriState Visible { get { return (MsoTriState)(int)shape.Prop("Line.Visible", (int)MsoTriState.msoTrue); } set { shape.SetProp("Line.Visible", (int)value); } }
        public float Weight { get { return Convert.ToSingle(shape.Prop("Line.Weight", 0.75f)); } set { shape.SetProp("Line.Weight", value); } }
    }

    /// <summary>A colour as an OLE RGB number (red + green*256 + blue*65536).</summary>
    public class ColorFormat
    {
        private readonly Shape shape;
        private readonly string key;
        internal ColorFormat(Shape shape, string key) { this.shape = shape; this.key = key; }
        public int RGB { get { return (int)shape.Prop(key, 16777215); } set { shape.SetProp(key, value); } }
    }

    /// <summary>The hyperlinks of a sheet or of a range's cells.</summary>
    public class Hyperlinks : IEnumerable
    {
        private readonly Worksheet ws;
        private readonly int r1, c1, r2, c2;
        internal Hyperlinks(Worksheet ws, int r1, int c1, int r2, int c2) { this.ws = ws; this.r1 = r1; this.c1 = c1; this.r2 = r2; this.c2 = c2; }

        private List<Hyperlink> Items
        {
            get
            {
                List<Hyperlink> list = ws.KeysIn(r1, c1, r2, c2).OrderBy(k => k).Select(k => ws.cells[k].Link).Where(l => l != null).ToList();
                if (r1 == 1 && c1 == 1 && r2 == A1.MaxRows && c2 == A1.MaxCols) list.AddRange(ws.shapes.Select(s => s.link).Where(l => l != null));
                return list;
            }
        }

        public int Count { get { return Items.Count; } }
        [System.Runtime.CompilerServices.IndexerName("_Default")]
        public Hyperlink this[object Index] { get { return Items[Convert.ToInt32(Index) - 1]; } }
        public Hyperlink Item(object Index) { return this[Index]; }

        /// <summary>Links Anchor (a Range: its top-left cell, which then shows TextToDisplay; or a Shape) to an address
        /// and/or a place in the workbook such as "'Sheet'!D2".</summary>
        public object Add(object Anchor, string Address, object SubAddress = null, object ScreenTip = null, object TextToDisplay = null)
        {
            Hyperlink h = new Hyperlink(ws)
            {
                Address = Address ?? "",
                SubAddress = A1.IsMissing(SubAddress) ? "" : Convert.ToString(SubAddress),
                ScreenTip = A1.IsMissing(ScreenTip) ? "" : Convert.ToString(ScreenTip),
                TextToDisplay = A1.IsMissing(TextToDisplay) ? "" : Convert.ToString(TextToDisplay)
            };
            Shape shape = Anchor as Shape;
            if (shape != null) { shape.link = h; h.shape = shape; return h; }
            Range rg = Anchor as Range;
            if (rg == null) throw new COMException("Hyperlinks.Add: the anchor must be a Range or a Shape.", unchecked((int)0x800A03EC));
            Range cell = new Range(rg.ws, rg.r1, rg.c1, rg.r1, rg.c1);
            string shown = h.TextToDisplay != "" ? h.TextToDisplay : cell.Value2 == null ? (h.Address != "" ? h.Address : h.SubAddress) : null;
            if (shown != null) cell.Value2 = shown;
            rg.ws.GetOrAdd(rg.r1, rg.c1).Link = h;
            h.sheet = rg.ws;
            return h;
        }

        public void Delete()
        {
            foreach (Hyperlink h in Items) h.Delete();
        }

        public IEnumerator GetEnumerator() { return Items.GetEnumerator(); }
    }

    public class Hyperlink
    {
        internal Worksheet sheet;
        internal Shape shape;
        internal Hyperlink(Worksheet ws) { sheet = ws; }

        public string Address { get; set; }
        public string SubAddress { get; set; }
        public string ScreenTip { get; set; }
        public string TextToDisplay { get; set; }
        public string Name { get { return TextToDisplay != "" ? TextToDisplay : Address != "" ? Address : SubAddress; } }
        public int Type { get { return shape != null ? 1 : 0; } }
        public Shape Shape { get { return shape; } }

        /// <summary>The cell that carries the link (it moves with inserts and deletes), or null for a shape's link.</summary>
        public Range Range
        {
            get
            {
                if (shape != null) return null;
                foreach (KeyValuePair<long, Cell> kv in sheet.cells)
                    if (kv.Value.Link == this) return new Range(sheet, Worksheet.RowOf(kv.Key), Worksheet.ColOf(kv.Key), Worksheet.RowOf(kv.Key), Worksheet.ColOf(kv.Key));
                return null;
            }
        }

        public void Delete()
        {
            if (shape != null) { shape.link = null; return; }
            Range at = Range;
            if (at != null) { sheet.Get(at.r1, at.c1).Link = null; sheet.Tidy(at.r1, at.c1); }
        }

        /// <summary>Raises FollowHyperlink; a SubAddress inside the workbook ("Sheet!A1") activates that sheet and selects the cell.
        /// An external Address is left to FollowHyperlink handlers (a host opens it).</summary>
        public void Follow(object NewWindow = null, object AddHistory = null, object ExtraInfo = null, object Method = null, object HeaderInfo = null)
        {
            sheet.RaiseFollowHyperlink(this);
            if (string.IsNullOrEmpty(SubAddress)) return;
            int bang = SubAddress.LastIndexOf('!');
            Worksheet target = bang > 0 ? sheet.wb.FindSheet(SubAddress.Substring(0, bang).Trim('\'')) : sheet;
            if (target == null) throw new COMException("Reference isn't valid: " + SubAddress, unchecked((int)0x800A03EC));
            target.get_Range(SubAddress.Substring(bang + 1)).Select();
        }
    }
}
