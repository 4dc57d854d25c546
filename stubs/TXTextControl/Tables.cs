// Stand-in for TX Text Control's tables (TXTextControl.TableCollection, Table, TableRowCollection,
// TableColumnCollection, TableCellCollection, TableRow, TableColumn, TableCell, TableCellFormat). A table is a run of
// lines in the TextControl's text, one line a row, cells separated by tabs; it keeps its start and end as the text
// around it is edited and is dropped when an edit breaks its lines. Merged cells keep their (empty) slots.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;

namespace TXTextControl
{
    /// <summary>The tables of a TextControl; the operations without an id work on the table at the input position.</summary>
    public class TableCollection
    {
        private readonly TextControl m_owner;
        internal readonly List<Table> List = new List<Table>();

        internal TableCollection(TextControl owner) => m_owner = owner;

        /// <summary>The table being rewritten by one of its own operations: edits inside it don't check it.</summary>
        internal Table Rewriting { get; set; }

        public bool Add(int rows, int columns) => Add(rows, columns, 0);

        /// <summary>Inserts an empty table at the input position, on lines of its own, with the caret in its first cell.</summary>
        public bool Add(int rows, int columns, int id)
        {
            int pos = m_owner.Box.SelectionStart;
            string text = m_owner.CurrentText;
            if (rows < 1 || columns < 1 || TableAt(pos) != null || List.Any(t => t.ID == id && id != 0))
                return false;
            string before = pos > 0 && text[pos - 1] != '\n' ? "\n" : string.Empty;
            string body = Table.Serialize(Enumerable.Range(0, rows).Select(r => new string[columns]).ToList());
            m_owner.ReplaceText(pos, 0, before + body + (pos < text.Length && text[pos] == '\n' ? string.Empty : "\n"));
            Restore(id, pos + before.Length, pos + before.Length + body.Length, rows, columns);
            m_owner.Box.Select(pos + before.Length, 0);
            return true;
        }

        public Table GetItem() => TableAt(m_owner.Box.SelectionStart);

        public bool Remove() => Remove(GetItem());

        public bool Remove(int id) => Remove(List.Find(t => t.ID == id));

        /// <summary>Removes a table with its text and one of the line ends around it.</summary>
        internal bool Remove(Table table)
        {
            if (table == null)
                return false;
            List.Remove(table);
            int start = table.Start, end = table.End;
            if (end < m_owner.CurrentText.Length)
                end++;
            else if (start > 0)
                start--;
            m_owner.ReplaceText(start, end - start, string.Empty);
            return true;
        }

        internal Table TableAt(int pos) => List.Find(t => t.Start <= pos && pos <= t.End);

        /// <summary>True for a cell border or row end of a table, or a line end next to one.</summary>
        internal bool IsStructure(int pos)
        {
            char c = m_owner.CurrentText[pos];
            return (c == '\t' || c == '\n') && List.Any(t => t.Start - 1 <= pos && pos <= t.End);
        }

        /// <summary>Adds a table whose lines are at start..end (id 0: a new id) if the text has its shape.</summary>
        internal void Restore(int id, int start, int end, int rows, int columns)
        {
            Table table = new Table(m_owner, id != 0 ? id : List.Select(t => t.ID).DefaultIfEmpty(0).Max() + 1, start, end, rows, columns);
            if (table.IsValid() && !List.Any(t => t.ID == table.ID))
                List.Add(table);
        }

        /// <summary>Moves the tables after an edit that removed `removed` characters at pos and inserted `inserted`.</summary>
        internal void TextEdited(int pos, int removed, string inserted)
        {
            int delta = inserted.Length - removed, editEnd = pos + removed;
            foreach (Table table in List.ToList())
            {
                bool before = editEnd < table.Start || (editEnd == table.Start && (removed > 0 || inserted.EndsWith("\n")));
                bool after = pos > table.End || (pos == table.End && (removed > 0 || inserted.StartsWith("\n")));
                if (table == Rewriting || (!before && !after && pos >= table.Start && editEnd <= table.End))
                    table.End += delta;
                else if (before)
                {
                    table.Start += delta;
                    table.End += delta;
                }
                else if (!after)
                    List.Remove(table);
                if (table != Rewriting && editEnd + delta >= table.Start - 1 && pos <= table.End + 1 && !table.IsValid())
                    List.Remove(table);
            }
        }
    }

    /// <summary>A table; rows and columns are numbered from 1.</summary>
    public class Table
    {
        internal Table(TextControl owner, int id, int start, int end, int rows, int columns)
        {
            Owner = owner;
            ID = id;
            Start = start;
            End = end;
            RowCount = rows;
            ColumnCount = columns;
        }

        public int ID { get; private set; }

        public TableRowCollection Rows => new TableRowCollection(this);

        public TableColumnCollection Columns => new TableColumnCollection(this);

        public TableCellCollection Cells => new TableCellCollection(this);

        internal TextControl Owner { get; private set; }

        /// <summary>First and end (exclusive) text position of the table's lines.</summary>
        internal int Start { get; set; }

        internal int End { get; set; }

        internal int RowCount { get; private set; }

        internal int ColumnCount { get; private set; }

        /// <summary>Merged cells: (column, row) of the first cell to the number of columns it spans.</summary>
        internal Dictionary<Point, int> Spans { get; } = new Dictionary<Point, int>();

        /// <summary>Cell background colours by (column, row).</summary>
        internal Dictionary<Point, Color> Colors { get; } = new Dictionary<Point, Color>();

        /// <summary>Merges the selected cells of each row into the first one, their texts joined by a space.</summary>
        public bool MergeCells()
        {
            List<string[]> grid = Grid();
            Point first = Point.Empty;
            foreach (IGrouping<int, CellSlot> row in SelectedSlots().GroupBy(s => s.Row).Where(g => g.Count() > 1))
            {
                first = new Point(row.Min(s => s.Column), row.Key);
                int last = row.Max(s => s.Column + Span(s.Row, s.Column) - 1);
                grid[row.Key - 1][first.X - 1] = string.Join(" ", row.OrderBy(s => s.Column).Select(s => grid[s.Row - 1][s.Column - 1]).Where(t => t.Length > 0));
                for (int c = first.X + 1; c <= last; c++)
                {
                    grid[row.Key - 1][c - 1] = string.Empty;
                    Spans.Remove(new Point(c, row.Key));
                }
                Spans[first] = last - first.X + 1;
            }
            if (!first.IsEmpty)
                Rewrite(grid, first);
            return !first.IsEmpty;
        }

        /// <summary>Splits the selected merged cells into their columns; the text stays in the first.</summary>
        public bool SplitCells()
        {
            List<Point> merged = SelectedSlots().Select(s => new Point(s.Column, s.Row)).Where(Spans.ContainsKey).ToList();
            merged.ForEach(p => Spans.Remove(p));
            return merged.Count > 0;
        }

        #region Text layout

        internal static string Serialize(List<string[]> rows) => string.Join("\n", rows.Select(r => string.Join("\t", r.Select(CleanCellText))));

        internal static string CleanCellText(string text) => TextControl.Normalize(text).Replace('\n', ' ').Replace('\t', ' ');

        /// <summary>True while the text at Start..End has the table's rows and columns, on lines of its own.</summary>
        internal bool IsValid()
        {
            string text = Owner.CurrentText;
            if (Start < 0 || End > text.Length || Start > End || (Start > 0 && text[Start - 1] != '\n') || (End < text.Length && text[End] != '\n'))
                return false;
            string[] lines = text.Substring(Start, End - Start).Split('\n');
            return lines.Length == RowCount && lines.All(l => l.Count(c => c == '\t') == ColumnCount - 1);
        }

        /// <summary>The cells in row order, merged-away ones too unless visibleOnly.</summary>
        internal List<CellSlot> Slots(bool visibleOnly)
        {
            string text = Owner.CurrentText;
            List<CellSlot> slots = new List<CellSlot>();
            int row = 1, column = 1, cellStart = Start;
            for (int i = Start; i <= End; i++)
            {
                if (i < End && text[i] != '\t' && text[i] != '\n')
                    continue;
                if (!visibleOnly || !Spans.Any(s => s.Key.Y == row && s.Key.X < column && column < s.Key.X + s.Value))
                    slots.Add(new CellSlot { Row = row, Column = column, Offset = cellStart, Length = i - cellStart });
                column = i < End && text[i] == '\n' ? 1 : column + 1;
                row += i < End && text[i] == '\n' ? 1 : 0;
                cellStart = i + 1;
            }
            return slots;
        }

        internal int Span(int row, int column) => Spans.TryGetValue(new Point(column, row), out int span) ? span : 1;

        internal CellSlot? Slot(int row, int column) => Slots(false).Where(s => s.Row == row && s.Column == column).Cast<CellSlot?>().FirstOrDefault();

        /// <summary>The visible cell holding the caret.</summary>
        internal CellSlot? CaretSlot()
        {
            int pos = Owner.Box.SelectionStart;
            return Slots(true).Where(s => s.Offset <= pos && pos <= s.Offset + s.Length).Cast<CellSlot?>().FirstOrDefault();
        }

        private IEnumerable<CellSlot> SelectedSlots()
        {
            int from = Owner.Box.SelectionStart, to = from + Owner.Box.SelectionLength;
            return Slots(true).Where(s => s.Offset <= to && s.Offset + s.Length >= from);
        }

        internal List<string[]> Grid() => Owner.CurrentText.Substring(Start, End - Start).Split('\n').Select(line => line.Split('\t')).ToList();

        /// <summary>Writes the table's text anew (its shape may change), shows the cell colours and puts the caret at the
        /// start of the cell (column, row) if one is given.</summary>
        internal void Rewrite(List<string[]> grid, Point caret = default(Point))
        {
            RowCount = grid.Count;
            ColumnCount = grid[0].Length;
            foreach (Point merged in Spans.Keys.ToList())
            {
                Spans[merged] = Math.Min(Spans[merged], ColumnCount + 1 - merged.X);
                if (Spans[merged] < 2)
                    Spans.Remove(merged);
            }
            Owner.Tables.Rewriting = this;
            try
            {
                Owner.ReplaceText(Start, End - Start, Serialize(grid));
            }
            finally
            {
                Owner.Tables.Rewriting = null;
            }
            ApplyColors();
            CellSlot? slot = caret.IsEmpty ? null : Slot(caret.Y, caret.X);
            if (slot != null)
                Owner.Box.Select(slot.Value.Offset, 0);
            Owner.RefreshBars();
        }

        /// <summary>Renumbers merged cells and colours (a point mapped to Point.Empty is dropped) for a new grid.</summary>
        internal void Remap(Func<Point, Point> map, List<string[]> grid, Point caret)
        {
            foreach (KeyValuePair<Point, int> span in Spans.ToList())
            {
                Spans.Remove(span.Key);
                if (!map(span.Key).IsEmpty)
                    Spans[map(span.Key)] = span.Value;
            }
            foreach (KeyValuePair<Point, Color> color in Colors.ToList())
            {
                Colors.Remove(color.Key);
                if (!map(color.Key).IsEmpty)
                    Colors[map(color.Key)] = color.Value;
            }
            Rewrite(grid, caret);
        }

        internal void ApplyColors()
        {
            int caret = Owner.Box.SelectionStart, length = Owner.Box.SelectionLength;
            foreach (KeyValuePair<Point, Color> color in Colors)
            {
                CellSlot? slot = Slot(color.Key.Y, color.Key.X);
                if (slot == null)
                    continue;
                Owner.Box.Select(slot.Value.Offset, slot.Value.Length);
                Owner.Box.SelectionBackColor = color.Value;
            }
            Owner.Box.Select(caret, length);
        }

        internal void MoveToNextCell(int pos, bool back)
        {
            List<CellSlot> slots = Slots(true);
            int index = slots.FindIndex(s => s.Offset <= pos && pos <= s.Offset + s.Length) + (back ? -1 : 1);
            if (index >= 0 && index < slots.Count)
                Owner.Box.Select(slots[index].Offset, slots[index].Length);
        }

        /// <summary>Empties the cells that the range from..to touches.</summary>
        internal void ClearCells(int from, int to)
        {
            List<string[]> grid = Grid();
            foreach (CellSlot slot in Slots(true).Where(s => s.Offset <= to && s.Offset + s.Length >= from))
                grid[slot.Row - 1][slot.Column - 1] = string.Empty;
            Rewrite(grid);
            Owner.Box.Select(Math.Min(from, End), 0);
        }

        #endregion
    }

    /// <summary>Where a cell's text lies: row and column from 1, 0-based text offset and length.</summary>
    internal struct CellSlot
    {
        public int Row, Column, Offset, Length;
    }

    /// <summary>The rows of a table; the operations work on the row of the input position.</summary>
    public class TableRowCollection
    {
        private readonly Table m_table;

        internal TableRowCollection(Table table) => m_table = table;

        public int Count => m_table.RowCount;

        /// <summary>Inserts empty rows before or after the row of the input position.</summary>
        public bool Add(TableAddPosition position, int count)
        {
            CellSlot? caret = m_table.CaretSlot();
            if (caret == null || count < 1)
                return false;
            int at = caret.Value.Row - (position == TableAddPosition.Before ? 1 : 0);
            List<string[]> grid = m_table.Grid();
            grid.InsertRange(at, Enumerable.Range(0, count).Select(r => new string[m_table.ColumnCount]));
            m_table.Remap(p => p.Y > at ? new Point(p.X, p.Y + count) : p, grid, new Point(caret.Value.Column, caret.Value.Row + (position == TableAddPosition.Before ? count : 0)));
            return true;
        }

        /// <summary>Removes the row of the input position (the table, when it is the only row).</summary>
        public bool Remove()
        {
            CellSlot? caret = m_table.CaretSlot();
            if (caret == null || m_table.RowCount == 1)
                return caret != null && m_table.Owner.Tables.Remove(m_table);
            int row = caret.Value.Row;
            List<string[]> grid = m_table.Grid();
            grid.RemoveAt(row - 1);
            m_table.Remap(p => p.Y == row ? Point.Empty : p.Y > row ? new Point(p.X, p.Y - 1) : p, grid, new Point(caret.Value.Column, Math.Min(row, grid.Count)));
            return true;
        }

        public TableRow GetItem() => m_table.CaretSlot() is CellSlot caret ? new TableRow { Row = caret.Row } : null;
    }

    /// <summary>The columns of a table; the operations work on the column of the input position.</summary>
    public class TableColumnCollection
    {
        private readonly Table m_table;

        internal TableColumnCollection(Table table) => m_table = table;

        public int Count => m_table.ColumnCount;

        /// <summary>Inserts an empty column before or after the column of the input position.</summary>
        public bool Add(TableAddPosition position)
        {
            CellSlot? caret = m_table.CaretSlot();
            if (caret == null)
                return false;
            int column = caret.Value.Column;
            int at = column - 1 + (position == TableAddPosition.Before ? 0 : m_table.Span(caret.Value.Row, column));
            List<string[]> grid = m_table.Grid().Select(r => r.Take(at).Concat(new[] { string.Empty }).Concat(r.Skip(at)).ToArray()).ToList();
            m_table.Remap(p => p.X > at ? new Point(p.X + 1, p.Y) : p, grid, new Point(column + (at < column ? 1 : 0), caret.Value.Row));
            return true;
        }

        /// <summary>Removes the column of the input position (the table, when it is the only column).</summary>
        public bool Remove()
        {
            CellSlot? caret = m_table.CaretSlot();
            if (caret == null || m_table.ColumnCount == 1)
                return caret != null && m_table.Owner.Tables.Remove(m_table);
            int column = caret.Value.Column;
            foreach (Point merged in m_table.Spans.Keys.Where(p => p.X < column && column < p.X + m_table.Spans[p]).ToList())
                m_table.Spans[merged]--;
            List<string[]> grid = m_table.Grid().Select(r => r.Where((text, i) => i != column - 1).ToArray()).ToList();
            m_table.Remap(p => p.X == column ? Point.Empty : p.X > column ? new Point(p.X - 1, p.Y) : p, grid, new Point(Math.Min(column, grid[0].Length), caret.Value.Row));
            return true;
        }

        public TableColumn GetItem() => m_table.CaretSlot() is CellSlot caret ? new TableColumn { Column = caret.Column } : null;
    }

    /// <summary>The cells of a table in row order (a merged cell once).</summary>
    public class TableCellCollection : IEnumerable<TableCell>
    {
        private readonly Table m_table;

        internal TableCellCollection(Table table) => m_table = table;

        /// <summary>The cell at row and column (from 1), or null.</summary>
        public TableCell GetItem(int row, int column) =>
            m_table.Slots(true).Any(s => s.Row == row && s.Column == column) ? new TableCell(m_table, row, column) : null;

        public IEnumerator<TableCell> GetEnumerator() => m_table.Slots(true).Select(s => new TableCell(m_table, s.Row, s.Column)).GetEnumerator();

        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator() => GetEnumerator();
    }

    public class TableRow
    {
        internal TableRow()
        {
        }

        /// <summary>The row number, from 1.</summary>
        public int Row { get; internal set; }
    }

    public class TableColumn
    {
        internal TableColumn()
        {
        }

        /// <summary>The column number, from 1.</summary>
        public int Column { get; internal set; }
    }

    /// <summary>A cell; its text and place are read from the document each time.</summary>
    public class TableCell
    {
        private readonly Table m_table;

        internal TableCell(Table table, int row, int column)
        {
            m_table = table;
            Row = row;
            Column = column;
        }

        public int Row { get; private set; }

        public int Column { get; private set; }

        /// <summary>The text position (from 1) of the cell's first character.</summary>
        public int Start => Place.Offset + 1;

        public int Length => Place.Length;

        /// <summary>The cell's text; tabs and line ends given to it become spaces.</summary>
        public string Text
        {
            get { return m_table.Owner.CurrentText.Substring(Place.Offset, Place.Length); }
            set
            {
                List<string[]> grid = m_table.Grid();
                grid[Place.Row - 1][Column - 1] = value;
                m_table.Rewrite(grid);
            }
        }

        public TableCellFormat CellFormat => new TableCellFormat(m_table, new Point(Column, Row));

        private CellSlot Place
        {
            get
            {
                CellSlot? slot = m_table.Owner.Tables.List.Contains(m_table) ? m_table.Slot(Row, Column) : null;
                if (slot == null)
                    throw new InvalidOperationException("The table cell no longer exists.");
                return slot.Value;
            }
        }
    }

    /// <summary>A cell's format: its background colour (white unless set).</summary>
    public class TableCellFormat
    {
        private readonly Table m_table;
        private readonly Point m_cell;

        internal TableCellFormat(Table table, Point cell)
        {
            m_table = table;
            m_cell = cell;
        }

        public Color BackColor
        {
            get { return m_table.Colors.TryGetValue(m_cell, out Color color) ? color : Color.White; }
            set
            {
                m_table.Colors[m_cell] = value;
                m_table.ApplyColors();
            }
        }
    }
}
