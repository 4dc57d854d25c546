// Stand-in for the filing portal: the review copy it serves for a clean upload, a plain one-page PDF (A4, Helvetica)
// holding the given lines as text; lines past the page are counted on its last line, long lines are cut.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;

namespace Portal
{
    internal static class ReviewCopy
    {
        private const int LinesPerPage = 68, CharsPerLine = 110;

        public static byte[] Pdf(List<string> lines)
        {
            if (lines.Count > LinesPerPage)
                lines = lines.Take(LinesPerPage - 1).Concat(new[] { "... and " + (lines.Count - LinesPerPage + 1) + " more lines" }).ToList();
            StringBuilder content = new StringBuilder("BT /F1 9 Tf 11 TL 40 800 Td\n");
            foreach (string line in lines)
                content.Append('(').Append(Escape(line.Length > CharsPerLine ? line.Substring(0, CharsPerLine - 3) + "..." : line)).Append(") Tj T*\n");
            content.Append("ET\n");

            Encoding latin1 = Encoding.GetEncoding(28591);
            string[] objects =
            {
                "<< /Type /Catalog /Pages 2 0 R >>",
                "<< /Type /Pages /Kids [3 0 R] /Count 1 >>",
                "<< /Type /Page /Parent 2 0 R /MediaBox [0 0 595 842] /Resources << /Font << /F1 4 0 R >> >> /Contents 5 0 R >>",
                "<< /Type /Font /Subtype /Type1 /BaseFont /Helvetica /Encoding /WinAnsiEncoding >>",
                "<< /Length " + latin1.GetByteCount(content.ToString()) + " >>\nstream\n" + content + "endstream"
            };
            using (MemoryStream pdf = new MemoryStream())
            {
                List<long> offsets = new List<long>();
                Action<string> write = s => { byte[] b = latin1.GetBytes(s); pdf.Write(b, 0, b.Length); };
                write("%PDF-1.4\n");
                for (int i = 0; i < objects.Length; i++)
                {
                    offsets.Add(pdf.Position);
                    write((i + 1) + " 0 obj\n" + objects[i] + "\nendobj\n");
                }
                long xref = pdf.Position;
                write("xref\n0 " + (objects.Length + 1) + "\n0000000000 65535 f \n");
                foreach (long offset in offsets)
                    write(offset.ToString("D10") + " 00000 n \n");
                write("trailer\n<< /Size " + (objects.Length + 1) + " /Root 1 0 R >>\nstartxref\n" + xref + "\n%%EOF\n");
                return pdf.ToArray();
            }
        }

        /// <summary>
        /// A PDF string's text: backslashes and parentheses escaped, characters outside Latin-1 as '?'
        /// </summary>
        private static string Escape(string text)
        {
            StringBuilder escaped = new StringBuilder();
            foreach (char c in text)
            {
                if (c == '\\' || c == '(' || c == ')')
                    escaped.Append('\\');
                escaped.Append(c < ' ' || c > '\u00ff' ? '?' : c);
            }
            return escaped.ToString();
        }
    }
}
