// Stand-in for the print-preview engine C1.C1PreviewClient (outside code that cannot be had): tables.
using System.Collections.Generic;
using C1.C1PreviewClient.NativeSerialization;
using C1.C1PreviewClient.Util;

namespace C1.C1PreviewClient
{
    /// <summary>
    /// A table: columns, rows and cells, which grow as they are addressed. Rows flow over pages;
    /// row groups marked PageHeader/PageFooter repeat at the top/bottom of each page; a table wider
    /// than the page is shrunk to fit (bm) or, when it may split (bu), continued on horizontal
    /// pages.
    /// </summary>
    internal class RenderTable : RenderObject
    {
        private readonly Style cellStyle = new Style();
        private readonly TableColCollection cols;
        private readonly TableRowCollection rows;
        private readonly TableCellCollection cells;
        private readonly RowGroupCollection rowGroups;

        private RenderTable()
        {
            cellStyle.AmbientParent = cg;
            cols = new TableColCollection(this);
            rows = new TableRowCollection(this);
            cells = new TableCellCollection(this);
            rowGroups = new RowGroupCollection(this);
        }

        public RenderTable(C1PrintDocument document)
            : this()
        {
            cg.AmbientParent = document.Style;
        }

        /// <summary>
        /// The style every cell is based on.
        /// </summary>
        public Style CellStyle
        {
            get { return cellStyle; }
        }

        public StretchTableEnum StretchColumns { get; set; }

        /// <summary>
        /// True (the default): a table wider than the page is shrunk to the page width. False: it
        /// is split onto horizontal pages when bu allows it, else clipped.
        /// </summary>
        public bool bm { get; set; } = true;

        public TableColCollection Cols
        {
            get { return cols; }
        }

        public TableRowCollection Rows
        {
            get { return rows; }
        }

        public TableCellCollection Cells
        {
            get { return cells; }
        }

        public RowGroupCollection RowGroups
        {
            get { return rowGroups; }
        }

        public override void Serialize(SerializationWriter s)
        {
            base.Serialize(s);
            s.WriteInt32(20);
            s.WriteObject(cellStyle, false, true);
            s.WriteInt32(21);
            s.WriteEnum((long)StretchColumns);
            s.WriteInt32(22);
            s.WriteBoolean(bm);
            s.WriteInt32(23);
            s.WriteObject(cols, UntypedOwnedCollectionSerializer.Instance, false, true, true);
            s.WriteInt32(24);
            s.WriteObject(rows, UntypedOwnedCollectionSerializer.Instance, false, true, true);
            s.WriteInt32(25);
            s.WriteObject(new List<TableCell>(cells.All), UntypedItemListSerializer.Instance, false, true, true);
            s.WriteInt32(26);
            s.WriteObject(rowGroups, TypedOwnedCollectionSerializer.Instance, false, true, true);
        }

        public override void Deserialize(SerializationReader s, int field)
        {
            switch (field)
            {
                case 20: s.ReadObject(cellStyle, null, typeof(Style)); break;
                case 21: StretchColumns = (StretchTableEnum)s.ReadEnum(); break;
                case 22: bm = s.ReadBoolean(); break;
                case 23: s.ReadObject(cols, null, typeof(TableColCollection)); break;
                case 24: s.ReadObject(rows, null, typeof(TableRowCollection)); break;
                case 25:
                    foreach (TableCell cell in (List<TableCell>)s.ReadObject(null, null, typeof(List<TableCell>)))
                        cells.Attach(cell);
                    break;
                case 26: s.ReadObject(rowGroups, null, typeof(RowGroupCollection)); break;
                default: base.Deserialize(s, field); break;
            }
        }
    }

    /// <summary>
    /// A column or a row of a table: its size (a column's width, a row's height) and how it
    /// behaves at page breaks.
    /// </summary>
    internal abstract class TableVector : IC1NativeSerializable
    {
        protected Unit size;
        protected long behavior;

        public void Serialize(SerializationWriter s)
        {
            RenderObject.WriteUnit(s, 1, size);
            s.WriteInt32(2);
            s.WriteEnum(behavior);
        }

        public void Deserialize(SerializationReader s, int field)
        {
            if (field == 1)
                size = new Unit(s.ReadLength());
            else
                behavior = s.ReadEnum();
        }
    }

    internal class TableCol : TableVector
    {
        /// <summary>
        /// An absolute width, or a percentage of the table's own width; unset: an equal share of
        /// the width left (fixed-width table) or the content's width (auto-width table).
        /// </summary>
        public Unit Width
        {
            get { return size; }
            set { size = value; }
        }

        public PageBreakBehaviorEnum PageBreakBehavior
        {
            get { return (PageBreakBehaviorEnum)behavior; }
            set { behavior = (long)value; }
        }
    }

    internal class TableRow : TableVector
    {
        /// <summary>
        /// An absolute height; unset or auto: the height of the highest cell.
        /// </summary>
        public Unit Height
        {
            get { return size; }
            set { size = value; }
        }

        /// <summary>
        /// Whether the row may be split between pages.
        /// </summary>
        public SplitBehaviorEnum SplitBehavior
        {
            get { return (SplitBehaviorEnum)behavior; }
            set { behavior = (long)value; }
        }
    }

    /// <summary>
    /// The columns or rows of a table; addressing a vector past the end adds vectors up to it.
    /// </summary>
    internal abstract class TableVectorCollection<T> : OwnedCollectionBase where T : TableVector, new()
    {
        public T this[int index]
        {
            get
            {
                EnsureCount(index + 1);
                return (T)GetItem(index);
            }
        }

        public new int Count
        {
            get { return base.Count; }
            set
            {
                if (value < base.Count)
                    Delete(value, base.Count - value);
                else
                    EnsureCount(value);
            }
        }

        internal void EnsureCount(int count)
        {
            while (base.Count < count)
                Add(new T());
        }

        /// <summary>
        /// Removes count vectors from start on.
        /// </summary>
        public void Delete(int start, int count)
        {
            List<object> kept = new List<object>();
            for (int i = 0; i < base.Count; i++)
            {
                if (i < start || i >= start + count)
                    kept.Add(GetItem(i));
            }
            Clear();
            foreach (object v in kept)
                Add(v);
            OnDelete(start, count);
        }

        /// <summary>
        /// Called after vectors are deleted, to drop the cells in them.
        /// </summary>
        protected abstract void OnDelete(int start, int count);
    }

    internal class TableColCollection : TableVectorCollection<TableCol>
    {
        private TableColCollection()
        {
        }

        internal TableColCollection(RenderTable table)
        {
            Owner = table;
        }

        protected override void OnDelete(int start, int count)
        {
            ((RenderTable)Owner).Cells.Delete(start, count, false);
        }
    }

    internal class TableRowCollection : TableVectorCollection<TableRow>
    {
        private TableRowCollection()
        {
        }

        internal TableRowCollection(RenderTable table)
        {
            Owner = table;
        }

        protected override void OnDelete(int start, int count)
        {
            ((RenderTable)Owner).Cells.Delete(start, count, true);
        }
    }

    /// <summary>
    /// The cells of a table by row and column. Addressing a cell creates it, and the rows and
    /// columns up to it.
    /// </summary>
    internal class TableCellCollection
    {
        private readonly RenderTable table;
        private readonly Dictionary<long, TableCell> cells = new Dictionary<long, TableCell>();

        internal TableCellCollection(RenderTable table)
        {
            this.table = table;
        }

        public TableCell this[int row, int col]
        {
            get
            {
                TableCell cell;
                if (!cells.TryGetValue(Key(row, col), out cell))
                {
                    cell = new TableCell(row, col);
                    Attach(cell);
                }
                return cell;
            }
        }

        private static long Key(int row, int col)
        {
            return ((long)row << 32) | (uint)col;
        }

        internal IEnumerable<TableCell> All
        {
            get { return cells.Values; }
        }

        /// <summary>
        /// The cell at the position, or null when none was created.
        /// </summary>
        internal TableCell Find(int row, int col)
        {
            TableCell cell;
            return cells.TryGetValue(Key(row, col), out cell) ? cell : null;
        }

        internal void Attach(TableCell cell)
        {
            cell.Style.Parent = table.CellStyle;
            cells[Key(cell.Row, cell.Col)] = cell;
            table.Rows.EnsureCount(cell.Row + 1);
            table.Cols.EnsureCount(cell.Col + 1);
        }

        /// <summary>
        /// Drops the cells of the deleted rows (or columns) and moves the ones after them up (left).
        /// </summary>
        internal void Delete(int start, int count, bool rows)
        {
            List<TableCell> all = new List<TableCell>(cells.Values);
            cells.Clear();
            foreach (TableCell cell in all)
            {
                int index = rows ? cell.Row : cell.Col;
                if (index >= start && index < start + count)
                    continue;
                if (index >= start + count)
                {
                    if (rows)
                        cell.Row -= count;
                    else
                        cell.Col -= count;
                }
                cells[Key(cell.Row, cell.Col)] = cell;
            }
        }
    }

    /// <summary>
    /// A cell: its content (RenderObject), its spans, and two styles: Style (colours, font, lines;
    /// based on the table's CellStyle) and CellStyle (padding; based on Style). The content takes
    /// its ambient style from CellStyle.
    /// </summary>
    internal class TableCell : IStyleOwner, IC1NativeSerializable
    {
        private readonly Style style = new Style();
        private readonly Style cellStyle = new Style();
        private RenderObject content;

        private TableCell()
        {
            cellStyle.Parent = style;
        }

        internal TableCell(int row, int col)
            : this()
        {
            Row = row;
            Col = col;
        }

        internal int Row { get; set; }

        internal int Col { get; set; }

        public RenderObject RenderObject
        {
            get { return content; }
            set
            {
                content = value;
                if (value != null)
                    value.cg.AmbientParent = cellStyle;
            }
        }

        public int SpanCols { get; set; } = 1;

        public int SpanRows { get; set; } = 1;

        public CellSplitBehaviorEnum HorzSplitBehavior { get; set; }

        public CellSplitBehaviorEnum VertSplitBehavior { get; set; }

        public Style Style
        {
            get { return style; }
        }

        public Style CellStyle
        {
            get { return cellStyle; }
        }

        public void Serialize(SerializationWriter s)
        {
            s.WriteInt32(1);
            s.WriteInt32(Row);
            s.WriteInt32(2);
            s.WriteInt32(Col);
            s.WriteInt32(3);
            s.WriteInt32(SpanRows);
            s.WriteInt32(4);
            s.WriteInt32(SpanCols);
            s.WriteInt32(5);
            s.WriteEnum((long)HorzSplitBehavior);
            s.WriteInt32(6);
            s.WriteEnum((long)VertSplitBehavior);
            s.WriteInt32(7);
            s.WriteObject(style, false, true);
            s.WriteInt32(8);
            s.WriteObject(cellStyle, false, true);
            s.WriteInt32(9);
            s.WriteObject(content, true, true);
        }

        public void Deserialize(SerializationReader s, int field)
        {
            switch (field)
            {
                case 1: Row = s.ReadInt32(); break;
                case 2: Col = s.ReadInt32(); break;
                case 3: SpanRows = s.ReadInt32(); break;
                case 4: SpanCols = s.ReadInt32(); break;
                case 5: HorzSplitBehavior = (CellSplitBehaviorEnum)s.ReadEnum(); break;
                case 6: VertSplitBehavior = (CellSplitBehaviorEnum)s.ReadEnum(); break;
                case 7: s.ReadObject(style, null, typeof(Style)); break;
                case 8: s.ReadObject(cellStyle, null, typeof(Style)); break;
                case 9: RenderObject = (RenderObject)s.ReadObject(null, null, null); break;
                default: throw new System.IO.InvalidDataException("Unknown field " + field + " of a table cell");
            }
        }
    }

    /// <summary>
    /// A run of rows: PageHeader rows repeat at the top of each page, PageFooter rows at the
    /// bottom.
    /// </summary>
    internal class RowGroup : IC1NativeSerializable
    {
        private RowGroup()
        {
        }

        internal RowGroup(int start, int count)
        {
            Start = start;
            Count = count;
        }

        internal int Start { get; private set; }

        internal int Count { get; private set; }

        public bool PageHeader { get; set; }

        public bool PageFooter { get; set; }

        public void Serialize(SerializationWriter s)
        {
            s.WriteInt32(1);
            s.WriteInt32(Start);
            s.WriteInt32(2);
            s.WriteInt32(Count);
            s.WriteInt32(3);
            s.WriteBoolean(PageHeader);
            s.WriteInt32(4);
            s.WriteBoolean(PageFooter);
        }

        public void Deserialize(SerializationReader s, int field)
        {
            switch (field)
            {
                case 1: Start = s.ReadInt32(); break;
                case 2: Count = s.ReadInt32(); break;
                case 3: PageHeader = s.ReadBoolean(); break;
                case 4: PageFooter = s.ReadBoolean(); break;
                default: throw new System.IO.InvalidDataException("Unknown field " + field + " of a row group");
            }
        }
    }

    /// <summary>
    /// The row groups of a table; [start, count] gives the group of those rows, made on first use.
    /// </summary>
    internal class RowGroupCollection : OwnedCollectionBase
    {
        private RowGroupCollection()
        {
        }

        internal RowGroupCollection(RenderTable table)
        {
            Owner = table;
        }

        public RowGroup this[int start, int count]
        {
            get
            {
                foreach (RowGroup g in this)
                {
                    if (g.Start == start && g.Count == count)
                        return g;
                }
                RowGroup group = new RowGroup(start, count);
                Add(group);
                return group;
            }
        }
    }
}
