// Stand-in for Excel's workbook file formats (part of Microsoft.Office.Interop.Excel): the stand-in keeps a workbook
// in a plain XML file of its own, read by Workbooks.Open and written by Workbook.Save/SaveAs/SaveCopyAs:
//   <workbook codeName activeSheet protectStructure protectWindows password freeze splitRow splitColumn gridlines>
//     <sheet name codeName visible protect password enableSelection activeCell selection>
//       <col i width hidden/> <row i height hidden/> <merge ref/>
//       <validation id type alertStyle operator formula1 formula2 ignoreBlank inCellDropdown showError showInput
//                   errorTitle errorMessage inputTitle inputMessage/>
//       <c r="A1" v="s:text|n:1.5|b:True|e:-2146826273" f="=formula" comment="..." validation="id">
//         <fmt k="Interior.ColorIndex" v="i:37"/> <link address subAddress screenTip text/> </c>
//       <shape> <p k v/>... <link .../> </shape>
//     </sheet>
//     <name name scope sheet ref formula visible/>
//   </workbook>
// As in Excel, protection "for the user interface only" is not kept in the file.
// Typed values are "s:" text, "n:" number, "b:" bool, "i:" int, "f:" float, "e:" Excel error, "B:" base64 text
// (text with characters XML cannot hold).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using System.Xml;
using System.Xml.Linq;

namespace Microsoft.Office.Interop.Excel
{
    internal static class WorkbookFile
    {
        private static readonly CultureInfo Inv = CultureInfo.InvariantCulture;

        private static string Enc(object v)
        {
            if (v is string)
            {
                string s = (string)v;
                return s.Any(ch => ch < 0x20 && ch != '\t' && ch != '\n' && ch != '\r' || char.IsSurrogate(ch))
                    ? "B:" + Convert.ToBase64String(Encoding.UTF8.GetBytes(s)) : "s:" + s;
            }
            if (v is double) return "n:" + ((double)v).ToString("R", Inv);
            if (v is bool) return "b:" + v;
            if (v is float) return "f:" + ((float)v).ToString("R", Inv);
            if (v is int) return (A1.IsErrorCode((int)v) ? "e:" : "i:") + ((int)v).ToString(Inv);
            return "s:" + Convert.ToString(v, Inv);
        }

        private static object Dec(string t)
        {
            if (t == null) return null;
            string body = t.Length > 2 ? t.Substring(2) : "";
            switch (t.Substring(0, Math.Min(2, t.Length)))
            {
                case "n:": return double.Parse(body, Inv);
                case "b:": return bool.Parse(body);
                case "f:": return float.Parse(body, Inv);
                case "i:":
                case "e:": return int.Parse(body, Inv);
                case "B:": return Encoding.UTF8.GetString(Convert.FromBase64String(body));
                default: return body;
            }
        }

        private static string Attr(XElement e, string name, string dflt = null) { XAttribute a = e.Attribute(name); return a == null ? dflt : a.Value; }
        private static XElement Link(Hyperlink h)
        {
            return new XElement("link", new XAttribute("address", h.Address), new XAttribute("subAddress", h.SubAddress),
                new XAttribute("screenTip", h.ScreenTip), new XAttribute("text", h.TextToDisplay));
        }

        private static Hyperlink ReadLink(Worksheet ws, XElement e)
        {
            return e == null ? null : new Hyperlink(ws) { Address = Attr(e, "address", ""), SubAddress = Attr(e, "subAddress", ""), ScreenTip = Attr(e, "screenTip", ""), TextToDisplay = Attr(e, "text", "") };
        }

        public static void Save(Workbook wb, string file)
        {
            Window w = wb.Window;
            XElement root = new XElement("workbook", new XAttribute("codeName", wb.CodeName),
                new XAttribute("activeSheet", wb.active == null ? 1 : wb.sheets.IndexOf(wb.active) + 1),
                new XAttribute("protectStructure", wb.protectStructure), new XAttribute("protectWindows", wb.protectWindows), new XAttribute("password", wb.password),
                new XAttribute("freeze", w.FreezePanes), new XAttribute("splitRow", w.SplitRow), new XAttribute("splitColumn", w.SplitColumn),
                new XAttribute("gridlines", w.DisplayGridlines));
            foreach (Worksheet ws in wb.sheets)
            {
                XElement se = new XElement("sheet", new XAttribute("name", ws.name), new XAttribute("codeName", ws.CodeName),
                    new XAttribute("visible", (int)ws.visible), new XAttribute("protect", ws.protectContents), new XAttribute("password", ws.password), new XAttribute("enableSelection", (int)ws.EnableSelection),
                    new XAttribute("activeCell", A1.Address(ws.activeRow, ws.activeCol, ws.activeRow, ws.activeCol, false, false)),
                    new XAttribute("selection", A1.Address(ws.selection[0], ws.selection[1], ws.selection[2], ws.selection[3], false, false)));
                foreach (int c in ws.colWidths.Keys.Union(ws.hiddenCols).OrderBy(i => i))
                    se.Add(new XElement("col", new XAttribute("i", c), ws.colWidths.ContainsKey(c) ? new XAttribute("width", ws.colWidths[c].ToString("R", Inv)) : null,
                        ws.hiddenCols.Contains(c) ? new XAttribute("hidden", true) : null));
                foreach (int r in ws.rowHeights.Keys.Union(ws.hiddenRows).OrderBy(i => i))
                    se.Add(new XElement("row", new XAttribute("i", r), ws.rowHeights.ContainsKey(r) ? new XAttribute("height", ws.rowHeights[r].ToString("R", Inv)) : null,
                        ws.hiddenRows.Contains(r) ? new XAttribute("hidden", true) : null));
                foreach (int[] m in ws.merges) se.Add(new XElement("merge", new XAttribute("ref", A1.Address(m[0], m[1], m[2], m[3], false, false))));
                Dictionary<ValidationRule, int> rules = new Dictionary<ValidationRule, int>();
                foreach (ValidationRule v in ws.cells.Values.Select(c => c.Validation).Where(v => v != null).Distinct())
                {
                    rules[v] = rules.Count + 1;
                    se.Add(new XElement("validation", new XAttribute("id", rules[v]), new XAttribute("type", v.Type), new XAttribute("alertStyle", v.AlertStyle),
                        new XAttribute("operator", v.Operator), new XAttribute("formula1", Enc(v.Formula1)), new XAttribute("formula2", Enc(v.Formula2)),
                        new XAttribute("ignoreBlank", v.IgnoreBlank), new XAttribute("inCellDropdown", v.InCellDropdown), new XAttribute("showError", v.ShowError),
                        new XAttribute("showInput", v.ShowInput), new XAttribute("errorTitle", Enc(v.ErrorTitle)), new XAttribute("errorMessage", Enc(v.ErrorMessage)),
                        new XAttribute("inputTitle", Enc(v.InputTitle)), new XAttribute("inputMessage", Enc(v.InputMessage))));
                }
                foreach (KeyValuePair<long, Cell> kv in ws.cells.OrderBy(k => k.Key))
                {
                    Cell c = kv.Value;
                    int r = Worksheet.RowOf(kv.Key), col = Worksheet.ColOf(kv.Key);
                    se.Add(new XElement("c", new XAttribute("r", A1.ColName(col) + r),
                        c.Value != null ? new XAttribute("v", Enc(c.Value)) : null,
                        c.Formula != null ? new XAttribute("f", Enc(c.Formula)) : null,
                        c.Comment != null ? new XAttribute("comment", Enc(c.Comment)) : null,
                        c.Validation != null ? new XAttribute("validation", rules[c.Validation]) : null,
                        c.Fmt == null ? null : c.Fmt.Select(f => new XElement("fmt", new XAttribute("k", f.Key), new XAttribute("v", Enc(f.Value)))),
                        c.Link != null ? Link(c.Link) : null));
                }
                foreach (Shape s in ws.shapes)
                    se.Add(new XElement("shape", s.props.Select(p => new XElement("p", new XAttribute("k", p.Key), new XAttribute("v", Enc(p.Value)))),
                        s.link != null ? Link(s.link) : null));
                root.Add(se);
            }
            foreach (NameDef n in wb.names)
                root.Add(new XElement("name", new XAttribute("name", n.Name), n.Scope != null ? new XAttribute("scope", n.Scope.name) : null,
                    n.Sheet != null && n.Area != null ? new XAttribute("sheet", n.Sheet.name) : null,
                    n.Sheet != null && n.Area != null ? new XAttribute("ref", A1.Address(n.Area[0], n.Area[1], n.Area[2], n.Area[3], false, false)) : null,
                    n.Formula != null ? new XAttribute("formula", Enc(n.Formula)) : null, new XAttribute("visible", n.Visible)));
            // A missing folder is created here before the file is written, unlike Excel, whose
            // SaveAs fails when the target folder does not exist.
            string dir = Path.GetDirectoryName(file);
            if (!string.IsNullOrEmpty(dir)) Directory.CreateDirectory(dir);
            new XDocument(root).Save(file);
        }

        public static Workbook Load(ApplicationClass app, string file)
        {
            XElement root;
            try { root = XDocument.Load(file).Root; }
            catch (XmlException ex) { throw new System.Runtime.InteropServices.COMException("'" + file + "' is not a workbook file of this Excel stand-in: " + ex.Message, unchecked((int)0x800A03EC)); }
            if (root == null || root.Name != "workbook") throw new System.Runtime.InteropServices.COMException("'" + file + "' is not a workbook file of this Excel stand-in.", unchecked((int)0x800A03EC));
            Workbook wb = new Workbook(app, Path.GetFileName(file)) { path = file };
            wb.CodeName = Attr(root, "codeName", "ThisWorkbook");
            int r1, c1, r2, c2;
            foreach (XElement se in root.Elements("sheet"))
            {
                Worksheet ws = new Worksheet(wb, Attr(se, "name"));
                ws.CodeName = Attr(se, "codeName", ws.name);
                ws.visible = (XlSheetVisibility)int.Parse(Attr(se, "visible", "-1"), Inv);
                ws.protectContents = bool.Parse(Attr(se, "protect", "false"));
                ws.password = Attr(se, "password", "");
                ws.EnableSelection = (XlEnableSelection)int.Parse(Attr(se, "enableSelection", "0"), Inv);
                if (A1.TryParseArea(Attr(se, "activeCell", "A1"), out r1, out c1, out r2, out c2)) { ws.activeRow = r1; ws.activeCol = c1; }
                if (A1.TryParseArea(Attr(se, "selection", "A1"), out r1, out c1, out r2, out c2)) ws.selection = new[] { r1, c1, r2, c2 };
                foreach (XElement e in se.Elements("col"))
                {
                    int i = int.Parse(Attr(e, "i"), Inv);
                    if (Attr(e, "width") != null) ws.colWidths[i] = double.Parse(Attr(e, "width"), Inv);
                    if (Attr(e, "hidden") == "true") ws.hiddenCols.Add(i);
                }
                foreach (XElement e in se.Elements("row"))
                {
                    int i = int.Parse(Attr(e, "i"), Inv);
                    if (Attr(e, "height") != null) ws.rowHeights[i] = double.Parse(Attr(e, "height"), Inv);
                    if (Attr(e, "hidden") == "true") ws.hiddenRows.Add(i);
                }
                foreach (XElement e in se.Elements("merge"))
                    if (A1.TryParseArea(Attr(e, "ref"), out r1, out c1, out r2, out c2)) ws.merges.Add(new[] { r1, c1, r2, c2 });
                Dictionary<string, ValidationRule> rules = se.Elements("validation").ToDictionary(e => Attr(e, "id"), e => new ValidationRule
                {
                    Type = int.Parse(Attr(e, "type"), Inv), AlertStyle = int.Parse(Attr(e, "alertStyle", "1"), Inv), Operator = int.Parse(Attr(e, "operator", "1"), Inv),
                    Formula1 = (string)Dec(Attr(e, "formula1", "s:")), Formula2 = (string)Dec(Attr(e, "formula2", "s:")),
                    IgnoreBlank = bool.Parse(Attr(e, "ignoreBlank", "true")), InCellDropdown = bool.Parse(Attr(e, "inCellDropdown", "true")),
                    ShowError = bool.Parse(Attr(e, "showError", "true")), ShowInput = bool.Parse(Attr(e, "showInput", "true")),
                    ErrorTitle = (string)Dec(Attr(e, "errorTitle", "s:")), ErrorMessage = (string)Dec(Attr(e, "errorMessage", "s:")),
                    InputTitle = (string)Dec(Attr(e, "inputTitle", "s:")), InputMessage = (string)Dec(Attr(e, "inputMessage", "s:"))
                });
                foreach (XElement e in se.Elements("c"))
                {
                    if (!A1.TryParseArea(Attr(e, "r"), out r1, out c1, out r2, out c2)) continue;
                    Cell cell = ws.GetOrAdd(r1, c1);
                    cell.Value = Dec(Attr(e, "v"));
                    cell.Formula = (string)Dec(Attr(e, "f"));
                    cell.Comment = (string)Dec(Attr(e, "comment"));
                    cell.Validation = Attr(e, "validation") == null ? null : rules[Attr(e, "validation")];
                    foreach (XElement f in e.Elements("fmt")) cell.SetFmt(Attr(f, "k"), Dec(Attr(f, "v")));
                    cell.Link = ReadLink(ws, e.Element("link"));
                }
                foreach (XElement e in se.Elements("shape"))
                {
                    Shape s = new Shape(ws, null, null);
                    foreach (XElement p in e.Elements("p")) s.props[Attr(p, "k")] = Dec(Attr(p, "v"));
                    s.link = ReadLink(ws, e.Element("link"));
                    if (s.link != null) s.link.shape = s;
                    ws.shapes.Add(s);
                    ws.shapeCounter++;
                }
                wb.sheets.Add(ws);
            }
            foreach (XElement e in root.Elements("name"))
            {
                NameDef n = new NameDef { Name = Attr(e, "name"), Formula = (string)Dec(Attr(e, "formula")), Visible = bool.Parse(Attr(e, "visible", "true")) };
                n.Scope = Attr(e, "scope") == null ? null : wb.FindSheet(Attr(e, "scope"));
                n.Sheet = Attr(e, "sheet") == null ? null : wb.FindSheet(Attr(e, "sheet"));
                if (n.Sheet != null && A1.TryParseArea(Attr(e, "ref"), out r1, out c1, out r2, out c2)) n.Area = new[] { r1, c1, r2, c2 };
                wb.names.Add(n);
            }
            if (wb.sheets.Count == 0) throw new System.Runtime.InteropServices.COMException("'" + file + "' holds no sheet.", unchecked((int)0x800A03EC));
            wb.sheetCounter = wb.sheets.Count;
            int active = int.Parse(Attr(root, "activeSheet", "1"), Inv);
            wb.active = wb.sheets[Math.Max(0, Math.Min(wb.sheets.Count, active) - 1)];
            wb.protectStructure = bool.Parse(Attr(root, "protectStructure", "false"));
            wb.protectWindows = bool.Parse(Attr(root, "protectWindows", "false"));
            wb.password = Attr(root, "password", "");
            wb.Window.SplitRow = int.Parse(Attr(root, "splitRow", "0"), Inv);
            wb.Window.SplitColumn = int.Parse(Attr(root, "splitColumn", "0"), Inv);
            wb.Window.DisplayGridlines = bool.Parse(Attr(root, "gridlines", "true"));
            wb.Window.RestoreFreeze(bool.Parse(Attr(root, "freeze", "false")));
            return wb;
        }
    }
}
