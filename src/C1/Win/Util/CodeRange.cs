namespace C1.Win.Util
{
    /// <summary>
    /// A range of character codes, from First to Last inclusive.
    /// </summary>
    internal class CodeRange
    {
        public CodeRange(int first, int last)
        {
            First = first;
            Last = last;
        }

        public int First { get; }

        public int Last { get; }
    }
}
