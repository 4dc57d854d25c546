// Stand-in for TX Text Control's built-in dialog boxes and print preview (TextControl.Find, Replace, FontDialog,
// ParagraphFormatDialog, ListFormatDialog, TableFormatDialog, PrintPreview), made of plain WinForms dialogs.
using System;
using System.Drawing;
using System.Drawing.Printing;
using System.Linq;
using System.Windows.Forms;

namespace TXTextControl
{
    internal static class EditorDialogs
    {
        /// <summary>Shows labelled fields with OK and Cancel; `apply` runs on OK while the fields still exist.</summary>
        private static DialogResult Ask(TextControl owner, string title, Action apply, params object[] labelsAndFields)
        {
            using (Form form = new Form { Text = title, FormBorderStyle = FormBorderStyle.FixedDialog, MinimizeBox = false, MaximizeBox = false, ShowInTaskbar = false,
                                          StartPosition = FormStartPosition.CenterParent, AutoSize = true, AutoSizeMode = AutoSizeMode.GrowAndShrink })
            {
                TableLayoutPanel grid = new TableLayoutPanel { ColumnCount = 2, AutoSize = true, Padding = new Padding(8) };
                for (int i = 0; i < labelsAndFields.Length; i += 2)
                {
                    grid.Controls.Add(new Label { Text = (string)labelsAndFields[i], AutoSize = true, Anchor = AnchorStyles.Left });
                    grid.Controls.Add((Control)labelsAndFields[i + 1]);
                }
                FlowLayoutPanel buttons = new FlowLayoutPanel { AutoSize = true, Anchor = AnchorStyles.Right };
                Button ok = new Button { Text = "OK", DialogResult = DialogResult.OK }, cancel = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel };
                buttons.Controls.AddRange(new Control[] { ok, cancel });
                form.AcceptButton = ok;
                form.CancelButton = cancel;
                grid.Controls.Add(buttons);
                grid.SetColumnSpan(buttons, 2);
                form.Controls.Add(grid);
                DialogResult result = form.ShowDialog(owner.FindForm());
                if (result == DialogResult.OK)
                    apply();
                owner.RefreshBars();
                return result;
            }
        }

        /// <summary>A number field in PageUnit for a distance in pixels, and its converter back to pixels.</summary>
        private static NumericUpDown Distance(TextControl owner, int pixels, bool negative, out Func<int> toPixels)
        {
            float perInch = new[] { 1440f, 1f, 2.54f, 25.4f, 72f }[(int)owner.PageUnit], pixelsPerUnit = owner.DpiX / perInch;
            NumericUpDown field = new NumericUpDown { DecimalPlaces = 2, Minimum = negative ? -10000 : 0, Maximum = 10000, Value = (decimal)Math.Round(pixels / pixelsPerUnit, 2) };
            toPixels = () => (int)Math.Round((float)field.Value * pixelsPerUnit);
            return field;
        }

        internal static DialogResult Font(TextControl owner)
        {
            using (FontDialog dialog = new FontDialog { ShowColor = true, Font = owner.Box.SelectionFont ?? owner.Box.Font, Color = owner.Box.SelectionColor })
            {
                DialogResult result = dialog.ShowDialog(owner.FindForm());
                if (result == DialogResult.OK)
                {
                    owner.Box.SelectionFont = dialog.Font;
                    owner.Box.SelectionColor = dialog.Color;
                    owner.RefreshBars();
                }
                return result;
            }
        }

        internal static DialogResult Paragraph(TextControl owner)
        {
            RichTextBox box = owner.Box;
            // Only alignment and the three indents are offered, with no justified choice. TX Text
            // Control's paragraph dialog also sets line spacing and the spacing before and after a
            // paragraph.
            ComboBox alignment = new ComboBox { DropDownStyle = ComboBoxStyle.DropDownList };
            alignment.Items.AddRange(new object[] { HorizontalAlignment.Left, HorizontalAlignment.Right, HorizontalAlignment.Center });
            alignment.SelectedItem = box.SelectionAlignment;
            Func<int> left, right, hanging;
            NumericUpDown leftField = Distance(owner, box.SelectionIndent, false, out left), rightField = Distance(owner, box.SelectionRightIndent, false, out right);
            NumericUpDown hangingField = Distance(owner, box.SelectionHangingIndent, true, out hanging);
            string unit = " (" + owner.PageUnit + ")";
            return Ask(owner, "Paragraph", () =>
            {
                box.SelectionAlignment = (HorizontalAlignment)alignment.SelectedItem;
                box.SelectionIndent = left();
                box.SelectionRightIndent = right();
                box.SelectionHangingIndent = hanging();
            }, "Alignment", alignment, "Left indent" + unit, leftField, "Right indent" + unit, rightField, "Hanging indent" + unit, hangingField);
        }

        internal static DialogResult List(TextControl owner)
        {
            CheckBox bullets = new CheckBox { Text = "Bulleted list", Checked = owner.Box.SelectionBullet, AutoSize = true };
            Func<int> indent;
            NumericUpDown indentField = Distance(owner, owner.Box.BulletIndent, false, out indent);
            return Ask(owner, "Bullets", () =>
            {
                owner.Box.SelectionBullet = bullets.Checked;
                owner.Box.BulletIndent = indent();
            }, "List", bullets, "Text distance (" + owner.PageUnit + ")", indentField);
        }

        /// <summary>Cell shading for the selected cells or the whole table at the input position.</summary>
        internal static DialogResult TableFormat(TextControl owner)
        {
            Table table = owner.Tables.GetItem();
            if (table == null)
                return DialogResult.Cancel;
            int from = owner.Selection.Start, to = from + owner.Selection.Length;
            TableCell[] selected = table.Cells.Where(c => c.Start - 1 <= to && c.Start - 1 + c.Length >= from).ToArray();
            // Only cell shading can be set here. TX Text Control's table format dialog also covers
            // cell borders and sizes.
            Button shading = new Button { Text = "Choose...", BackColor = selected.Length > 0 ? selected[0].CellFormat.BackColor : Color.White };
            shading.Click += (s, e) =>
            {
                using (ColorDialog colors = new ColorDialog { Color = shading.BackColor })
                    if (colors.ShowDialog() == DialogResult.OK)
                        shading.BackColor = colors.Color;
            };
            CheckBox whole = new CheckBox { Text = "Whole table", AutoSize = true };
            return Ask(owner, "Table Properties", () =>
            {
                foreach (TableCell cell in whole.Checked ? table.Cells.ToArray() : selected)
                    cell.CellFormat.BackColor = shading.BackColor;
            }, "Size", new Label { Text = table.Rows.Count + " rows, " + table.Columns.Count + " columns", AutoSize = true },
               "Cell shading", shading, "Apply to", whole);
        }

        /// <summary>Finds the next occurrence after the selection (wrapping round); Replace replaces the found text, or
        /// every occurrence.</summary>
        internal static void FindReplace(TextControl owner, bool replace)
        {
            RichTextBox box = owner.Box;
            TextBox what = new TextBox { Width = 220, Text = box.SelectedText.Contains("\n") ? string.Empty : box.SelectedText };
            TextBox with = new TextBox { Width = 220 };
            CheckBox matchCase = new CheckBox { AutoSize = true }, all = new CheckBox { AutoSize = true };
            Action apply = () =>
            {
                RichTextBoxFinds options = matchCase.Checked ? RichTextBoxFinds.MatchCase : RichTextBoxFinds.None;
                Func<int, int> find = start => what.Text.Length == 0 || start > box.TextLength ? -1 : box.Find(what.Text, start, options);
                int count = 0, from = Math.Min(box.SelectionStart + (replace ? 0 : box.SelectionLength), box.TextLength);
                do
                {
                    int at = find(from);
                    if (at < 0 && count == 0 && !all.Checked)
                        at = find(0);
                    if (at < 0)
                        break;
                    count++;
                    box.Select(at, what.Text.Length);
                    if (replace)
                        box.SelectedText = with.Text;
                    from = at + (replace ? with.Text : what.Text).Length;
                }
                while (all.Checked);
                if (count == 0 || all.Checked)
                    MessageBox.Show(owner.FindForm(), count == 0 ? "\"" + what.Text + "\" was not found." : count + " replacement(s) made.", replace ? "Replace" : "Find");
            };
            if (replace)
                Ask(owner, "Replace", apply, "Find what", what, "Replace with", with, "Match case", matchCase, "Replace all", all);
            else
                Ask(owner, "Find", apply, "Find what", what, "Match case", matchCase);
        }

        /// <summary>Previews the text on pages of the section's size and margins, tab-separated cells in columns.</summary>
        internal static void PrintPreview(TextControl owner, string documentName)
        {
            // Pages hold the plain text in the control's font, with no character or paragraph
            // formatting, broken wherever MeasureString runs out of room. TX Text Control's
            // PrintPreview shows the formatted document as it would print.
            SectionFormat section = owner.SectionFormat;
            string text = owner.CurrentText;
            int printed = 0;
            using (PrintDocument document = new PrintDocument { DocumentName = documentName })
            using (PrintPreviewDialog preview = new PrintPreviewDialog { Document = document, Width = 800, Height = 600 })
            {
                document.DefaultPageSettings.Landscape = section.Landscape;
                document.DefaultPageSettings.PaperSize = new PaperSize("Page", (int)Math.Min(section.PageSize.Width, section.PageSize.Height),
                                                                       (int)Math.Max(section.PageSize.Width, section.PageSize.Height));
                document.DefaultPageSettings.Margins = new Margins((int)section.PageMargins.Left, (int)section.PageMargins.Right,
                                                                   (int)section.PageMargins.Top, (int)section.PageMargins.Bottom);
                document.BeginPrint += (s, e) => printed = 0;
                document.PrintPage += (s, e) =>
                {
                    using (StringFormat format = new StringFormat())
                    {
                        format.SetTabStops(0, new[] { e.MarginBounds.Width / 6f });
                        string rest = text.Substring(printed);
                        e.Graphics.MeasureString(rest, owner.Font, e.MarginBounds.Size, format, out int characters, out int lines);
                        e.Graphics.DrawString(rest.Substring(0, characters), owner.Font, Brushes.Black, e.MarginBounds, format);
                        printed += characters;
                        e.HasMorePages = characters > 0 && printed < text.Length;
                    }
                };
                preview.ShowDialog(owner.FindForm());
            }
        }
    }
}
