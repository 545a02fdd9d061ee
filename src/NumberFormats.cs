/// <summary>
/// Pairs display names for number and date formats with a FormatStyle enum whose members follow the
/// same order, so the two line up by position, e.g. FormatStyle.Currency is 2 and FormatNames[2] is
/// "Currency".
/// </summary>
internal class NumberFormats
{
    public NumberFormats()
    {
    }

    internal static string[] FormatNames = new string[] { "Standard", "General Number", "Currency", "Fixed", "Percent", "Scientific", "Yes/No", "True/False", "On/Off", "General Date", "Long Date", "Medium Date", "Short Date", "Long Time", "Medium Time", "Short Time", "0%", "0.00%", "FormatText Event" };

    public enum FormatStyle
    {
        Standard,
        GeneralNumber,
        Currency,
        Fixed,
        Percent,
        Scientific,
        YesNo,
        TrueFalse,
        OnOff,
        GeneralDate,
        LongDate,
        MediumDate,
        ShortDate,
        LongTime,
        MediumTime,
        ShortTime,
        PercentInteger,
        PercentDecimal,
        FormatTextEvent
    }
}
