namespace C1.Win.List
{
    using System;
    using System.ComponentModel;
    using System.Globalization;
    using System.Windows.Forms;
    using C1.Win.List.Localization;

    public partial class C1List
    {
        private MatchColEnum _matchCol = MatchColEnum.DisplayMember;
        private MatchCompareEnum _matchCompare = MatchCompareEnum.PartiallyEqual;
        private MatchEntryEnum _matchEntry = MatchEntryEnum.None;
        private long _matchEntryTimeout = 2000;
        private string _typedText = string.Empty;
        private DateTime _lastTypedKey;

        #region Search settings

        /// <summary>
        /// Gets or sets the column searched while the user types.
        /// </summary>
        [DefaultValue(MatchColEnum.DisplayMember)]
        [C1Category("Behavior")]
        [C1Description("C1List.MatchCol", "Specifies the column where the incremental search is performed on.")]
        public MatchColEnum MatchCol
        {
            get { return _matchCol; }
            set { _matchCol = value; }
        }

        /// <summary>
        /// Gets or sets whether a search wants cells equal to the search text or starting with it.
        /// </summary>
        [DefaultValue(MatchCompareEnum.PartiallyEqual)]
        [C1Category("Behavior")]
        [C1Description("C1List.MatchCompare", "Returns or sets the comparing mode for a search.")]
        public MatchCompareEnum MatchCompare
        {
            get { return _matchCompare; }
            set { _matchCompare = value; }
        }

        /// <summary>
        /// Gets or sets how the keys typed into the list search its rows.
        /// </summary>
        [DefaultValue(MatchEntryEnum.None)]
        [C1Category("Behavior")]
        [C1Description("C1List.MatchEntry", "Returns or sets a value indicating how the control performs searches based on user's input.")]
        public MatchEntryEnum MatchEntry
        {
            get { return _matchEntry; }
            set
            {
                _matchEntry = value;
                _typedText = string.Empty;
            }
        }

        /// <summary>
        /// Gets or sets the time, in milliseconds, after which an Extended search starts a new
        /// search text.
        /// </summary>
        [DefaultValue(2000L)]
        [C1Category("Behavior")]
        [C1Description("C1List.MatchEntryTimeout", "Returns or sets a value indicating the timeout, in milliseconds, for incremental searching.")]
        public long MatchEntryTimeout
        {
            get { return _matchEntryTimeout; }
            set { _matchEntryTimeout = value; }
        }

        #endregion

        #region FindString

        /// <summary>
        /// Finds the first row whose text in the DisplayMember column starts with <paramref name="s"/>,
        /// ignoring case.
        /// </summary>
        /// <returns>The row index, or -1 when no row matches or <paramref name="s"/> is empty.</returns>
        [C1Description("C1List.FindString", "Finds the first row index such that the cell text starts with string s in the column specified by the DisplayMember property.")]
        public int FindString(string s)
        {
            return FindString(s, -1);
        }

        /// <summary>
        /// Finds the first row after <paramref name="startIndex"/> (going on from the top after
        /// the last row) whose text in the DisplayMember column starts with <paramref name="s"/>.
        /// </summary>
        [C1Description("C1List.FindString2", "Finds the first row index after startIndex such that the cell text starts with string s in the column specified by the DisplayMember property.")]
        public int FindString(string s, int startIndex)
        {
            return FindRow(s, startIndex, MatchColumn(), false, true);
        }

        /// <summary>
        /// Finds the first row after <paramref name="startIndex"/> whose text in column
        /// <paramref name="col"/> starts with <paramref name="s"/>.
        /// </summary>
        [C1Description("C1List.FindString3", "Finds the first row index after startIndex such that the cell text starts with string s in the given column.")]
        public int FindString(string s, int startIndex, int col)
        {
            return FindRow(s, startIndex, ColumnIndex(col), false, true);
        }

        /// <summary>
        /// Finds the first row after <paramref name="startIndex"/> whose text in the column of
        /// <paramref name="field"/> starts with <paramref name="s"/>.
        /// </summary>
        [C1Description("C1List.FindString3", "Finds the first row index after startIndex such that the cell text starts with string s in the given column.")]
        public int FindString(string s, int startIndex, string field)
        {
            return FindRow(s, startIndex, ColumnIndex(field), false, true);
        }

        /// <summary>
        /// Finds the first row whose text in the DisplayMember column equals <paramref name="s"/>,
        /// ignoring case.
        /// </summary>
        [C1Description("C1List.FindStringExact", "Finds the first row index such that the cell text is exactly same with string s in the column specified by the DisplayMember property.")]
        public int FindStringExact(string s)
        {
            return FindStringExact(s, -1);
        }

        /// <summary>
        /// Finds the first row after <paramref name="startIndex"/> whose text in the DisplayMember
        /// column equals <paramref name="s"/>.
        /// </summary>
        [C1Description("C1List.FindStringExact3", "Finds the first row index after startIndex such that the cell text is exactly same with string s in the column specified by the DisplayMember property.")]
        public int FindStringExact(string s, int startIndex)
        {
            return FindRow(s, startIndex, MatchColumn(), true, true);
        }

        /// <summary>
        /// Finds the first row after <paramref name="startIndex"/> whose text in column
        /// <paramref name="col"/> equals <paramref name="s"/>.
        /// </summary>
        [C1Description("C1List.FindStringExact2", "Finds the first row index after startIndex such that the cell text is exactly same with string s in the given column.")]
        public int FindStringExact(string s, int startIndex, int col)
        {
            return FindRow(s, startIndex, ColumnIndex(col), true, true);
        }

        /// <summary>
        /// Finds the first row after <paramref name="startIndex"/> whose text in the column of
        /// <paramref name="field"/> equals <paramref name="s"/>.
        /// </summary>
        [C1Description("C1List.FindStringExact2", "Finds the first row index after startIndex such that the cell text is exactly same with string s in the given column.")]
        public int FindStringExact(string s, int startIndex, string field)
        {
            return FindRow(s, startIndex, ColumnIndex(field), true, true);
        }

        /// <summary>
        /// The search behind the combo's matching: <paramref name="afterSelected"/> starts after
        /// the selected row instead of at the top, <paramref name="ignoreCase"/> compares without
        /// case.
        /// </summary>
        internal int FindMatch(string text, MatchColEnum col, MatchCompareEnum compare, bool afterSelected, bool ignoreCase)
        {
            return FindRow(text, afterSelected ? SelectedIndex : -1, MatchColumn(), compare == MatchCompareEnum.Equal, ignoreCase);
        }

        /// <summary>
        /// Looks at the rows after <paramref name="startIndex"/> and then, from the top, at the
        /// rows up to it, and returns the first whose translated text in column
        /// <paramref name="col"/> equals (or starts with) <paramref name="text"/>.
        /// </summary>
        private int FindRow(string text, int startIndex, int col, bool exact, bool ignoreCase)
        {
            int count = ListCount;
            if (startIndex < -1 || startIndex >= Math.Max(count, 1))
                throw new ArgumentOutOfRangeException("startIndex");
            if (string.IsNullOrEmpty(text))
                return -1;
            for (int n = 1; n <= count; n++)
            {
                int row = (startIndex + n) % count;
                string cell = GetItemTextTranslated(row, col) ?? string.Empty;
                bool match = exact
                    ? string.Compare(cell, text, ignoreCase, CultureInfo.CurrentCulture) == 0
                    : cell.StartsWith(text, ignoreCase, CultureInfo.CurrentCulture);
                if (match)
                    return row;
            }
            return -1;
        }

        /// <summary>
        /// The column that MatchCol names (DisplayMember, its only value): DisplayMember's column,
        /// or the first one when DisplayMember is empty.
        /// </summary>
        private int MatchColumn()
        {
            if (DisplayMember.Length == 0)
                return 0;
            return ColumnIndex(DisplayMember);
        }

        private int ColumnIndex(int col)
        {
            if (col < 0 || col >= columns.Count)
                throw new ArgumentOutOfRangeException("col");
            return col;
        }

        private int ColumnIndex(string field)
        {
            C1DataColumn column = field == null ? null : columns[GetFieldName(field)];
            if (column == null)
                throw new ArgumentException("The list has no column '" + field + "'.", "field");
            return columns.IndexOf(column);
        }

        #endregion

        #region Incremental search

        /// <summary>
        /// With <see cref="MatchEntry"/> set, a typed character selects the next row whose text
        /// in the <see cref="MatchCol"/> column starts with it (Standard), or with all the
        /// characters typed within <see cref="MatchEntryTimeout"/> (Extended).
        /// </summary>
        protected override void OnKeyPress(KeyPressEventArgs e)
        {
            _selectingByMouse = false;
            _selectingByKey = true;
            try
            {
                base.OnKeyPress(e);
                if (e.Handled || _matchEntry == MatchEntryEnum.None || char.IsControl(e.KeyChar))
                    return;
                int row = FindTyped(e.KeyChar);
                if (row >= 0)
                {
                    SelectedIndex = row;
                    e.Handled = true;
                }
            }
            finally
            {
                _selectingByKey = false;
            }
        }

        /// <summary>
        /// A single character is looked for after the selected row, so typing it again walks
        /// through the rows starting with it; a longer Extended text keeps the selected row while
        /// that row still matches.
        /// </summary>
        private int FindTyped(char keyChar)
        {
            DateTime now = DateTime.Now;
            if (_matchEntry == MatchEntryEnum.Standard || (now - _lastTypedKey).TotalMilliseconds > _matchEntryTimeout)
                _typedText = string.Empty;
            _lastTypedKey = now;
            _typedText += keyChar;
            int start = _typedText.Length == 1 ? SelectedIndex : Math.Max(SelectedIndex - 1, -1);
            return FindRow(_typedText, start, MatchColumn(), _matchCompare == MatchCompareEnum.Equal, true);
        }

        #endregion
    }
}
