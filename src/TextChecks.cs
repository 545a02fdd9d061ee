using System.Globalization;

/// <summary>
/// Checks on cell text.
/// </summary>
internal static class TextChecks
{
    /// <summary>
    /// True when the text is a number in the current culture (such text aligns right under
    /// General alignment).
    /// </summary>
    public static bool IsNumber(string text)
    {
        double value;
        return double.TryParse(text, NumberStyles.Any, CultureInfo.CurrentCulture, out value);
    }
}
