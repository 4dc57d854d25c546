// Stand-in for TX Text Control's document filters (behind TextControl.Load/Save): a document as paragraphs (strings)
// and tables (cell texts by row), written to and read from HTML (<p>, <table><tr><td>, in TX's XHTML frame) and DOCX
// (WordprocessingML paragraphs and tables). RTF carries the table positions in an ignorable {\*\txtables} group;
// RTF of other programs gives its tables as rows (\trowd ... \cell ... \row).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Net;
using System.Text;
using System.Text.RegularExpressions;
using System.Xml.Linq;

namespace TXTextControl
{
    internal static class DocumentFormats
    {
        private static readonly XNamespace W = "http://schemas.openxmlformats.org/wordprocessingml/2006/main";

        #region HTML

        internal static string WriteHtml(List<object> blocks)
        {
            // Only the text of paragraphs and table cells is written, under one fixed body font;
            // TX Text Control's HTML filter also writes the document's character and paragraph
            // formatting.
            StringBuilder html = new StringBuilder("<?xml version=\"1.0\" ?>\r\n<html xmlns=\"http://www.w3.org/1999/xhtml\">\r\n<head>\r\n<title>\r\n</title>\r\n</head>\r\n");
            html.Append("<body style=\"font-family:'Arial';font-size:12pt;text-align:left;\">\r\n");
            foreach (object block in blocks)
            {
                List<string[]> rows = block as List<string[]>;
                if (rows == null)
                    html.Append("<p>").Append(Encode((string)block)).Append("</p>\r\n");
                else
                    html.Append("<table border=\"1\" cellspacing=\"0\" cellpadding=\"2\">\r\n")
                        .Append(string.Concat(rows.Select(r => "<tr>" + string.Concat(r.Select(c => "<td>" + Encode(c) + "</td>")) + "</tr>\r\n")))
                        .Append("</table>\r\n");
            }
            return html.Append("</body>\r\n</html>\r\n").ToString();
        }

        /// <summary>Escapes text; spaces that HTML would collapse and tabs are written as entities.</summary>
        private static string Encode(string text)
        {
            StringBuilder result = new StringBuilder();
            for (int i = 0; i < text.Length; i++)
            {
                bool keepSpace = text[i] == ' ' && (i == 0 || i == text.Length - 1 || text[i - 1] == ' ');
                result.Append(keepSpace ? "&nbsp;" : text[i] == '\t' ? "&#9;" : WebUtility.HtmlEncode(text[i].ToString()));
            }
            return result.ToString();
        }

        /// <summary>Reads paragraphs (p, br, div, headings, list items) and top-level tables (tr, td/th; a colspan adds
        /// empty cells, a nested table becomes text of its cell). Head, title, script and style are skipped.</summary>
        internal static List<object> ReadHtml(string html)
        {
            // Only text and table shapes are read, and markup for fonts, styles and images is
            // dropped, whereas TX Text Control imports such formatting from HTML.
            List<object> blocks = new List<object>();
            StringBuilder inline = new StringBuilder();
            StringBuilder cell = null;
            List<List<string>> rows = null;
            int depth = 0, span = 1;
            string skipUntil = null;
            Action<bool> flush = force =>
            {
                string text = Finish(inline);
                if (force || text.Length > 0)
                    blocks.Add(text);
                inline.Clear();
            };
            Action closeCell = () =>
            {
                if (cell == null)
                    return;
                if (rows.Count == 0)
                    rows.Add(new List<string>());
                rows[rows.Count - 1].Add(Finish(cell));
                rows[rows.Count - 1].AddRange(Enumerable.Repeat(string.Empty, span - 1));
                cell = null;
            };
            Action closeTable = () =>
            {
                closeCell();
                rows.RemoveAll(r => r.Count == 0);
                int columns = rows.Select(r => r.Count).DefaultIfEmpty(0).Max();
                if (columns > 0)
                    blocks.Add(rows.Select(r => r.Concat(Enumerable.Repeat(string.Empty, columns - r.Count)).ToArray()).ToList());
                depth = 0;
            };
            foreach (Match token in Regex.Matches(html ?? string.Empty, @"<!--.*?-->|<[^>]*>|[^<]+", RegexOptions.Singleline))
            {
                Match tag = Regex.Match(token.Value, @"^<\s*(/?)\s*([a-zA-Z][a-zA-Z0-9]*)");
                bool end = tag.Groups[1].Value.Length > 0;
                string name = tag.Groups[2].Value.ToLowerInvariant();
                if (skipUntil != null)
                    skipUntil = end && name == skipUntil ? null : skipUntil;
                else if (!tag.Success && !token.Value.StartsWith("<"))
                {
                    string text = WebUtility.HtmlDecode(Regex.Replace(token.Value, @"[ \t\r\n\f]+", " "));
                    (cell ?? (depth == 0 ? inline : new StringBuilder())).Append(text);
                }
                else if (!tag.Success)
                    continue;
                else if (!end && Regex.IsMatch(name, "^(head|title|script|style)$"))
                    skipUntil = token.Value.EndsWith("/>") ? null : name;
                else if (name == "table" && !end && depth++ == 0)
                {
                    flush(false);
                    rows = new List<List<string>>();
                }
                else if (name == "table" && end && depth == 1)
                    closeTable();
                else if (depth > 1 || (cell != null && name != "td" && name != "th" && name != "tr"))
                {
                    depth -= name == "table" && end ? 1 : 0;
                    cell?.Append(IsBreak(name) ? " " : string.Empty);
                }
                else if (depth == 1 && name == "tr")
                {
                    closeCell();
                    if (!end)
                        rows.Add(new List<string>());
                }
                else if (depth == 1 && (name == "td" || name == "th"))
                {
                    closeCell();
                    Match colspan = Regex.Match(token.Value, @"colspan\s*=\s*[""']?(\d+)", RegexOptions.IgnoreCase);
                    span = colspan.Success ? Math.Max(1, Math.Min(100, int.Parse(colspan.Groups[1].Value))) : 1;
                    cell = end ? null : new StringBuilder();
                }
                else if (depth == 0 && (name == "p" || name == "br"))
                    flush(end || name == "br");
                else if (depth == 0 && IsBreak(name))
                    flush(false);
            }
            if (depth > 0)
                closeTable();
            flush(false);
            return blocks;
        }

        private static bool IsBreak(string tag) =>
            Regex.IsMatch(tag, "^(p|br|div|h[1-6]|li|ul|ol|dl|dt|dd|blockquote|pre|hr|center|section|article|header|footer|address|td|th|tr|table)$");

        /// <summary>Trims the collapsed white space of a paragraph or cell; non-breaking spaces become spaces.</summary>
        private static string Finish(StringBuilder text) => text.ToString().Trim(' ').Replace('\u00A0', ' ');

        #endregion

        #region RTF table marks

        internal static string AddTableMarks(string rtf, List<Table> tables)
        {
            string marks = string.Join(";", tables.Select(t => string.Join(",", t.ID, t.Start, t.End, t.RowCount, t.ColumnCount)));
            int close = rtf.LastIndexOf('}');
            return marks.Length == 0 || close < 0 ? rtf : rtf.Substring(0, close) + @"{\*\txtables " + marks + "}" + rtf.Substring(close);
        }

        /// <summary>Takes the table marks out of an RTF text: id, start, end, rows and columns of each table.</summary>
        internal static string RemoveTableMarks(string rtf, out List<int[]> marks)
        {
            Match group = Regex.Match(rtf, @"\{\\\*\\txtables ([0-9,;]*)\}");
            marks = group.Groups[1].Value.Split(new[] { ';' }, StringSplitOptions.RemoveEmptyEntries)
                         .Select(m => m.Split(',').Select(int.Parse).ToArray()).Where(m => m.Length == 5).ToList();
            return group.Success ? rtf.Remove(group.Index, group.Length) : rtf;
        }

        /// <summary>Writes the rows of an RTF table (\trowd ... \cell ... \row, as other programs save tables) as lines of
        /// tab-separated cells; gives each row's line number (paragraphs before it) and number of cells.</summary>
        internal static string TableRowsToLines(string rtf, out List<int[]> rows)
        {
            rows = new List<int[]>();
            StringBuilder result = new StringBuilder();
            List<Match> cells = new List<Match>();
            int line = 0, copied = 0;
            foreach (Match word in Regex.Matches(rtf, @"\\(cell|row|par)(?![a-z])(?:-?\d+)? ?"))
            {
                if (word.Groups[1].Value == "cell")
                {
                    cells.Add(word);
                    continue;
                }
                if (word.Groups[1].Value == "row")
                {
                    // cells are separated by tabs; the last one ends with the row
                    for (int i = 0; i < cells.Count; i++)
                    {
                        result.Append(rtf, copied, cells[i].Index - copied).Append(i < cells.Count - 1 ? @"\tab " : string.Empty);
                        copied = cells[i].Index + cells[i].Length;
                    }
                    if (cells.Count > 0)
                        rows.Add(new[] { line, cells.Count });
                    result.Append(rtf, copied, word.Index - copied).Append(@"\par ");
                    copied = word.Index + word.Length;
                }
                cells.Clear();
                line++;
            }
            return result.Append(rtf, copied, rtf.Length - copied).ToString();
        }

        #endregion

        #region DOCX

        /// <summary>Reads the paragraphs and tables of the main document's body (content controls opened).</summary>
        internal static List<object> ReadDocx(string path)
        {
            using (ZipArchive zip = new ZipArchive(File.OpenRead(path), ZipArchiveMode.Read))
            {
                string main = "word/document.xml";
                ZipArchiveEntry relations = zip.GetEntry("_rels/.rels");
                if (relations != null)
                    using (Stream stream = relations.Open())
                        main = XDocument.Load(stream).Root.Elements().Where(r => ((string)r.Attribute("Type") ?? string.Empty).EndsWith("/officeDocument"))
                                        .Select(r => ((string)r.Attribute("Target")).TrimStart('/')).FirstOrDefault() ?? main;
                // Only paragraph and table text is taken from the package, and run formatting,
                // images, headers and footers are ignored, whereas TX Text Control's DOCX filter
                // loads them.
                List<object> blocks = new List<object>();
                using (Stream stream = zip.GetEntry(main).Open())
                    ReadBody(XDocument.Load(stream).Root.Element(W + "body"), blocks);
                return blocks;
            }
        }

        private static void ReadBody(XElement container, List<object> blocks)
        {
            foreach (XElement element in container.Elements())
            {
                if (element.Name == W + "p")
                    blocks.Add(ParagraphText(element));
                else if (element.Name == W + "sdt" && element.Element(W + "sdtContent") != null)
                    ReadBody(element.Element(W + "sdtContent"), blocks);
                else if (element.Name == W + "tbl" && element.Elements(W + "tr").Elements(W + "tc").Any())
                {
                    // A cell's paragraphs are joined by spaces; a cell spanning columns (gridSpan) adds empty cells.
                    List<List<string>> rows = element.Elements(W + "tr").Select(tr => tr.Elements(W + "tc").SelectMany(tc =>
                        new[] { string.Join(" ", tc.Descendants(W + "p").Select(ParagraphText).Where(t => t.Length > 0)) }.Concat(Enumerable.Repeat(string.Empty,
                            ((int?)tc.Elements(W + "tcPr").Elements(W + "gridSpan").Attributes(W + "val").FirstOrDefault() ?? 1) - 1))).ToList()).ToList();
                    int columns = rows.Max(r => r.Count);
                    blocks.Add(rows.Where(r => r.Count > 0).Select(r => r.Concat(Enumerable.Repeat(string.Empty, columns - r.Count)).ToArray()).ToList());
                }
            }
        }

        /// <summary>A paragraph's text: text runs, tabs, and line breaks as paragraph ends.</summary>
        private static string ParagraphText(XElement paragraph) =>
            string.Concat(paragraph.Descendants().Where(e => e.Parent.Name == W + "r").Select(e =>
                e.Name == W + "t" ? e.Value : e.Name == W + "tab" ? "\t" : e.Name == W + "br" || e.Name == W + "cr" ? "\n" : e.Name == W + "noBreakHyphen" ? "-" : string.Empty));

        /// <summary>Writes a minimal WordprocessingML package: paragraphs, bordered tables and the page layout.</summary>
        internal static void WriteDocx(string path, List<object> blocks, SectionFormat section)
        {
            Func<float, string> twips = hundredths => ((int)Math.Round(hundredths * 14.4f)).ToString(CultureInfo.InvariantCulture);
            int textWidth = (int)Math.Round((section.PageSize.Width - section.PageMargins.Left - section.PageMargins.Right) * 14.4f);
            // Only text, plain bordered tables, page size and margins are written; TX Text
            // Control's DOCX filter also saves character and paragraph formatting.
            XElement body = new XElement(W + "body", blocks.Select(b => b is string ? ParagraphXml((string)b) : TableXml((List<string[]>)b, textWidth)));
            if (blocks.Count > 0 && !(blocks[blocks.Count - 1] is string))
                body.Add(ParagraphXml(string.Empty));
            body.Add(new XElement(W + "sectPr",
                new XElement(W + "pgSz", new XAttribute(W + "w", twips(section.PageSize.Width)), new XAttribute(W + "h", twips(section.PageSize.Height)),
                    section.Landscape ? new XAttribute(W + "orient", "landscape") : null),
                new XElement(W + "pgMar", new XAttribute(W + "top", twips(section.PageMargins.Top)), new XAttribute(W + "right", twips(section.PageMargins.Right)),
                    new XAttribute(W + "bottom", twips(section.PageMargins.Bottom)), new XAttribute(W + "left", twips(section.PageMargins.Left)))));
            XNamespace types = "http://schemas.openxmlformats.org/package/2006/content-types";
            XNamespace relations = "http://schemas.openxmlformats.org/package/2006/relationships";
            using (ZipArchive zip = new ZipArchive(File.Create(path), ZipArchiveMode.Create))
            {
                WriteEntry(zip, "[Content_Types].xml", new XElement(types + "Types",
                    new XElement(types + "Default", new XAttribute("Extension", "rels"), new XAttribute("ContentType", "application/vnd.openxmlformats-package.relationships+xml")),
                    new XElement(types + "Default", new XAttribute("Extension", "xml"), new XAttribute("ContentType", "application/xml")),
                    new XElement(types + "Override", new XAttribute("PartName", "/word/document.xml"),
                        new XAttribute("ContentType", "application/vnd.openxmlformats-officedocument.wordprocessingml.document.main+xml"))));
                WriteEntry(zip, "_rels/.rels", new XElement(relations + "Relationships",
                    new XElement(relations + "Relationship", new XAttribute("Id", "rId1"), new XAttribute("Target", "word/document.xml"),
                        new XAttribute("Type", "http://schemas.openxmlformats.org/officeDocument/2006/relationships/officeDocument"))));
                WriteEntry(zip, "word/document.xml", new XElement(W + "document", new XAttribute(XNamespace.Xmlns + "w", W), body));
            }
        }

        private static void WriteEntry(ZipArchive zip, string name, XElement root)
        {
            using (Stream stream = zip.CreateEntry(name).Open())
                new XDocument(new XDeclaration("1.0", "UTF-8", "yes"), root).Save(stream, SaveOptions.DisableFormatting);
        }

        /// <summary>A paragraph of one run; tabs become w:tab.</summary>
        private static XElement ParagraphXml(string text) =>
            new XElement(W + "p", text.Length == 0 ? null : new XElement(W + "r", text.Split('\t').SelectMany((part, i) => new[]
                { i > 0 ? new XElement(W + "tab") : null, part.Length > 0 ? new XElement(W + "t", new XAttribute(XNamespace.Xml + "space", "preserve"), part) : null })));

        private static XElement TableXml(List<string[]> rows, int textWidth)
        {
            int width = Math.Max(1, textWidth / rows[0].Length);
            return new XElement(W + "tbl",
                new XElement(W + "tblPr", new XElement(W + "tblW", new XAttribute(W + "w", "0"), new XAttribute(W + "type", "auto")),
                    new XElement(W + "tblBorders", new[] { "top", "left", "bottom", "right", "insideH", "insideV" }.Select(side =>
                        new XElement(W + side, new XAttribute(W + "val", "single"), new XAttribute(W + "sz", "4"), new XAttribute(W + "color", "000000"))))),
                new XElement(W + "tblGrid", rows[0].Select(c => new XElement(W + "gridCol", new XAttribute(W + "w", width)))),
                rows.Select(r => new XElement(W + "tr", r.Select(c => new XElement(W + "tc",
                    new XElement(W + "tcPr", new XElement(W + "tcW", new XAttribute(W + "w", width), new XAttribute(W + "type", "dxa"))), ParagraphXml(c))))));
        }

        #endregion
    }
}
