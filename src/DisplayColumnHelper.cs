#region Using

using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using C1.Win.List;
using C1.Win.List.Util;
using C1.Win.List.Localization;
using System.Windows.Forms;

#endregion

#region CellStyleRule classes

/// <summary>
/// Basic storage class to assist implementing cell style interactions.
/// </summary>
internal class CellStyleRule
{
    #region Fields

    internal C1.Win.List.CellStyleFlag Condition;
    internal C1.Win.List.Style Appearance;
    #endregion

    #region Constructor

    internal CellStyleRule(C1.Win.List.CellStyleFlag range, C1.Win.List.Style style)
    {
        this.Appearance = style;
        this.Condition = range;
    }

    internal CellStyleRule(CellStyleRule source)
    {
        this.Condition = source.Condition;
        this.Appearance = source.Appearance;
    }

    #endregion

    #region Methods
    /// <summary>
    /// Returns the kind of the rule (simple range or
    /// regular expression).
    /// </summary>
    internal virtual CellStyleKind GetKind()
    {
        return CellStyleKind.Simple;
    }

    /// <summary>
    /// Determines if a rule should be applied upon comparison
    /// of value.
    /// </summary>
    internal virtual bool TryGetStyle(out C1.Win.List.Style style, C1.Win.List.CellStyleFlag range, string value)
    {
        style = null;
        // Matches on equal flags, any shared flag bit, or a rule set for AllCells. The value is
        // ignored for simple rules.
        if (Condition == range || (Condition & range) != 0 || C1.Win.List.CellStyleFlag.AllCells == Condition)
        {
            style = Appearance;
            return true;
        }

        return false;
    }

    /// <summary>
    /// Determines whether the given rule is the same as this one.
    /// </summary>
    internal virtual bool IsSameRule(CellStyleRule obj)
    {
        // Same only when the conditions are equal and both rules are Simple; a Regex rule never
        // equals anything through this base test.
        if ((Condition != obj.Condition) || (CellStyleKind.Simple != GetKind()) || (GetKind() != obj.GetKind()))
            return false;

        return true;
    }
    #endregion
}

/// <summary>
/// Rule for regular expression based cell style settings.
/// </summary>
internal class RegexCellStyleRule : CellStyleRule
{
    #region Fields
    private Regex regex;
    internal string Pattern;
    #endregion

    #region Constructor

    internal RegexCellStyleRule(C1.Win.List.CellStyleFlag range, C1.Win.List.Style style, string regex)
        : base(range, style)
    {
        InitRegex(regex);
    }

    #endregion

    #region Methods
    /// <summary>
    /// Returns the kind of the rule (simple range or
    /// regular expression).
    /// </summary>
    internal override CellStyleKind GetKind()
    {
        return CellStyleKind.Regex;
    }

    /// <summary>
    /// Builds the regular expression. An empty pattern means no restriction,
    /// since a Regex cannot be built from it.
    /// </summary>
    private void InitRegex(string pattern)
    {
        if (pattern != null)
        {
            // Trim's result is discarded, so a pattern made only of spaces still has nonzero
            // length and is compiled as written.
            pattern.Trim();
            if (pattern.Length > 0)
            {
                regex = new Regex(pattern, RegexOptions.Compiled);
                Pattern = (string)pattern.Clone();
                return;
            }
        }

        // With no usable pattern, regex stays null and TryGetStyle never matches.
        Pattern = string.Empty;
    }

    /// <summary>
    /// Determines if a rule should be applied upon comparison
    /// of value.
    /// </summary>
    /// <param name="style">The style used when true is returned.</param>
    /// <param name="range">The range to compare to value.</param>
    /// <param name="value">The value used for comparison.</param>
    /// <returns>True if the rule applies.</returns>
    internal override bool TryGetStyle(out C1.Win.List.Style style, C1.Win.List.CellStyleFlag range, string value)
    {
        style = null;

        // Empty text never matches, even with a pattern that accepts empty input. value must not
        // be null.
        if (value.Length == 0)
            return false;

        if (regex == null)
            return false;

        if ((Condition != range) && ((Condition & range) == 0) && (C1.Win.List.CellStyleFlag.AllCells != Condition))
            return false;

        if (!regex.Match(value).Success)
            return false;

        style = Appearance;
        return true;
    }

    /// <summary>
    /// Determines whether the given rule is the same as this one.
    /// </summary>
    internal override bool IsSameRule(CellStyleRule obj)
    {
        // base.IsSameRule returns true only for two Simple rules, so this just rejects that case
        // before the pattern test.
        if (base.IsSameRule(obj))
            return false;

        RegexCellStyleRule other = obj as RegexCellStyleRule;

        if (other == null)
            return false;

        // Patterns are compared ignoring case. Two empty patterns are never the same rule.
        if (other.Pattern.Length > 0
            && Pattern.Length > 0)
        {
            return 0 == String.Compare(other.Pattern
                    , Pattern
                    , true
                    , System.Globalization.CultureInfo.InvariantCulture);
        }

        return false;
    }

    #endregion
}

#endregion

/// <summary>
/// Tracks the columns selected by clicking.
/// </summary>
internal class ColumnSelector
{
    C1.Win.List.C1DataColumn p_BaseColumn = null;
    C1.Win.List.SelectedColumnCollection p_SelectedCol;
    C1.Win.List.ListBase.View p_OwnerView;

    internal ColumnSelector(C1.Win.List.ListBase.View owner, C1.Win.List.SelectedColumnCollection selectedCol)
    {
        p_OwnerView = owner;
        p_SelectedCol = selectedCol;
    }

    /// <summary>
    /// Selects a column using the flags taken from the current control state.
    /// </summary>
    internal void HandleClick(int col)
    {
        System.Windows.Forms.Keys modifiers = System.Windows.Forms.Control.ModifierKeys;

        // Shift is tested first, so Shift+Ctrl selects a range.
        bool Shift = ((int)(System.Windows.Forms.Keys.Shift & modifiers) == (int)System.Windows.Forms.Keys.Shift);
        bool Control = ((int)(System.Windows.Forms.Keys.Control & modifiers) == (int)System.Windows.Forms.Keys.Control);

        if (Shift)
            SelectRange(col);
        else if (Control)
        {
            // Ctrl adds a column that is not yet marked selected; clicking a selected column again
            // does not remove it.
            if (!p_OwnerView.displayColumns[col].dataColumn.mb_Selected)
                AddToSelection(col);
        }
        else
        {
            ClearSelection();
            AddToSelection(col);
        }

        C1.Win.List.ColEventArgs argsCol = new C1.Win.List.ColEventArgs(col);

        // Raised after every click, even when the selection did not change.
        p_OwnerView.grid.OnSelectedColsChanged(argsCol);
    }

    internal void SelectRange(int col)
    {
        // With no anchor yet, the clicked column becomes the anchor and the only selection, and it
        // is flagged and invalidated.
        if (p_BaseColumn == null)
        // If this is the first time column is selected.
        {
            C1.Win.List.C1DisplayColumn column = p_OwnerView.displayColumns[col];
            p_BaseColumn = column.dataColumn;
            column.dataColumn.mb_Selected = true;
            p_SelectedCol.Add(column.dataColumn);
            p_OwnerView.InvalidateColumn(col);
        }
        else
        {
            // If the anchor's data column is no longer displayed, the search falls back to index 0
            // and the range starts from the first column.
            int baseColIndex = 0;
            for (int i = 0; i < p_OwnerView.displayColumns.Count; i++)
            {
                if (p_BaseColumn == p_OwnerView.displayColumns[i].dataColumn)
                {
                    baseColIndex = i;
                    break;
                }
            }

            // The range replaces the whole selection. mb_Selected is not updated for these columns
            // and nothing is invalidated here.
            p_SelectedCol.Clear();

            int first = Math.Min(col, baseColIndex);
            int last = Math.Max(col, baseColIndex);
            for (int i = first; i <= last; i++)
                p_SelectedCol.Add(p_OwnerView.displayColumns[i].dataColumn);
        }
    }

    internal void AddToSelection(int col)
    {
        // Only the first column added to an empty selection becomes the anchor and the current
        // column; later Ctrl-clicks keep the anchor and skip duplicates.
        if (p_SelectedCol.Count > 0)
        {
            C1.Win.List.C1DisplayColumn column = p_OwnerView.displayColumns[col];
            if (p_SelectedCol.IndexOf(column.dataColumn) == -1)
                p_SelectedCol.Add(column.dataColumn);
        }
        else
        {
            C1.Win.List.C1DisplayColumn column = p_OwnerView.displayColumns[col];
            p_OwnerView.currentColumn = col;
            p_BaseColumn = column.dataColumn;
            p_SelectedCol.Add(column.dataColumn);
        }
    }

    internal void ClearSelection()
    {
        p_BaseColumn = null;
        p_SelectedCol.Clear();
    }
}
