using System;

namespace C1.Win.List
{
    /// <summary>
    /// Thrown out of the building of a print document when the user cancels it in the progress
    /// form.
    /// </summary>
    internal class PrintCancelException : Exception
    {
    }
}
