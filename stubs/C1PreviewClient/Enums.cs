// Stand-in for the print-preview engine C1.C1PreviewClient (outside code that cannot be had): its enumerations.
namespace C1.C1PreviewClient
{
    /// <summary>
    /// Units of a length. Default stands for the document's DefaultUnit.
    /// </summary>
    internal enum UnitTypeEnum
    {
        Default,
        /// <summary>1/300 inch.</summary>
        Document,
        /// <summary>1/100 inch.</summary>
        InHs,
        Pixel,
        /// <summary>1/72 inch.</summary>
        Point
    }

    /// <summary>
    /// The object a length refers to.
    /// </summary>
    internal enum ReferenceEnum
    {
        Self,
        Parent,
        Prev,
        Next
    }

    /// <summary>
    /// The dimension of the referred object; Default is the dimension being computed (width for
    /// horizontal lengths, height for vertical ones).
    /// </summary>
    internal enum DimensionEnum
    {
        Default,
        Width,
        Height,
        Left,
        Top,
        Right,
        Bottom
    }

    /// <summary>
    /// Whether an object (a table: horizontally; a table row: vertically) may be split between pages.
    /// </summary>
    internal enum SplitBehaviorEnum
    {
        Never,
        SplitIfNeeded
    }

    /// <summary>
    /// How a table fills the page width left free on a horizontal page.
    /// </summary>
    internal enum StretchTableEnum
    {
        None,
        AllVectors,
        LastVectorOnPage
    }

    internal enum AlignHorzEnum
    {
        Left,
        Center,
        Right
    }

    internal enum AlignVertEnum
    {
        Top,
        Center,
        Bottom
    }

    internal enum ImageAlignHorzEnum
    {
        Left,
        Center,
        Right
    }

    internal enum ImageAlignVertEnum
    {
        Top,
        Center,
        Bottom
    }

    /// <summary>
    /// A collapsed object is neither drawn nor takes any space.
    /// </summary>
    internal enum VisibilityEnum
    {
        Visible,
        Collapse
    }

    /// <summary>
    /// What a spanned table cell shows on each page it is split onto: the continuation of its
    /// content (Split), or the whole content again (Copy).
    /// </summary>
    internal enum CellSplitBehaviorEnum
    {
        Split,
        Copy
    }

    /// <summary>
    /// How the children of an object that have no position of their own are placed.
    /// </summary>
    internal enum StackingRulesEnum
    {
        BlockTopToBottom,
        BlockLeftToRight
    }

    /// <summary>
    /// PreferredBreak: a horizontal page break is preferred before this column.
    /// </summary>
    internal enum PageBreakBehaviorEnum
    {
        Auto,
        PreferredBreak
    }

    internal enum C1DocumentFormatEnum
    {
        C1d
    }

    /// <summary>
    /// Text position, flow alignment and word wrap kinds that the document format can store.
    /// </summary>
    internal enum TextPositionEnum
    {
        Normal,
        Superscript,
        Subscript
    }

    internal enum FlowAlignEnum
    {
        Default,
        Near,
        Center,
        Far
    }

    internal enum WordWrapMode
    {
        Normal,
        BreakWord
    }
}
