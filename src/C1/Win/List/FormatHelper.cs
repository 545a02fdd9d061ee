using System;
using System.Data;
using System.Globalization;

namespace C1.Win.List
{
	/// <summary>
	/// Formats cell text by a column's NumberFormat: one of the standard format names of
	/// <see cref="NumberFormats"/> or a .NET format string.
	/// </summary>
	internal static class FormatHelper
	{
		/// <summary>
		/// Records the number format of a column of the AddItem table.
		/// </summary>
		internal static void SetNumberFormat(DataColumn column, string numberFormat)
		{
			column.ExtendedProperties["NumberFormat"] = numberFormat;
		}

		/// <summary>
		/// Formats the text of a cell (invariant text, as the list reads it from the data) in the
		/// current culture. Text that the format cannot read as a number, a date or a truth value
		/// is returned unchanged.
		/// </summary>
		internal static string Format(object cellText, string format)
		{
			string text = Convert.ToString(cellText, CultureInfo.InvariantCulture);
			int named = Array.FindIndex(NumberFormats.FormatNames, n => string.Compare(n, format, true, CultureInfo.InvariantCulture) == 0);
			if (named < 0)
			{
				// a .NET format string, for a number or else for a date
				decimal number;
				DateTime date;
				if (decimal.TryParse(text, NumberStyles.Any, CultureInfo.InvariantCulture, out number))
					return number.ToString(format, CultureInfo.CurrentCulture);
				if (DateTime.TryParse(text, CultureInfo.InvariantCulture, DateTimeStyles.None, out date))
					return date.ToString(format, CultureInfo.CurrentCulture);
				return text;
			}

			NumberFormats.FormatStyle style = (NumberFormats.FormatStyle)named;
			switch (style)
			{
				case NumberFormats.FormatStyle.YesNo:
					return FormatTruth(text, "Yes", "No");
				case NumberFormats.FormatStyle.TrueFalse:
					return FormatTruth(text, "True", "False");
				case NumberFormats.FormatStyle.OnOff:
					return FormatTruth(text, "On", "Off");
				case NumberFormats.FormatStyle.GeneralDate:
				case NumberFormats.FormatStyle.LongDate:
				case NumberFormats.FormatStyle.MediumDate:
				case NumberFormats.FormatStyle.ShortDate:
				case NumberFormats.FormatStyle.LongTime:
				case NumberFormats.FormatStyle.MediumTime:
				case NumberFormats.FormatStyle.ShortTime:
					DateTime date;
					if (!DateTime.TryParse(text, CultureInfo.InvariantCulture, DateTimeStyles.None, out date))
						return text;
					return date.ToString(DateFormats[named - (int)NumberFormats.FormatStyle.GeneralDate], CultureInfo.CurrentCulture);
				case NumberFormats.FormatStyle.FormatTextEvent:
					return text;
			}

			decimal value;
			if (!decimal.TryParse(text, NumberStyles.Any, CultureInfo.InvariantCulture, out value))
				return text;
			switch (style)
			{
				case NumberFormats.FormatStyle.Standard:
					return value.ToString("N2", CultureInfo.CurrentCulture);
				case NumberFormats.FormatStyle.Currency:
					return value.ToString("C", CultureInfo.CurrentCulture);
				case NumberFormats.FormatStyle.Fixed:
					return value.ToString("F2", CultureInfo.CurrentCulture);
				case NumberFormats.FormatStyle.Percent:
				case NumberFormats.FormatStyle.PercentDecimal:
					return value.ToString("0.00%", CultureInfo.CurrentCulture);
				case NumberFormats.FormatStyle.PercentInteger:
					return value.ToString("0%", CultureInfo.CurrentCulture);
				case NumberFormats.FormatStyle.Scientific:
					return value.ToString("0.00E+00", CultureInfo.CurrentCulture);
			}
			// General Number
			return value.ToString("G29", CultureInfo.CurrentCulture);
		}

		// .NET patterns of General Date .. Short Time, in the order of FormatStyle
		private static readonly string[] DateFormats = { "G", "D", "dd-MMM-yy", "d", "T", "hh:mm tt", "HH:mm" };

		// a truth value is "true"/"false" or a number (0 is false)
		private static string FormatTruth(string text, string yes, string no)
		{
			bool truth;
			decimal number;
			if (bool.TryParse(text, out truth))
				return truth ? yes : no;
			if (decimal.TryParse(text, NumberStyles.Any, CultureInfo.InvariantCulture, out number))
				return number != 0 ? yes : no;
			return text;
		}
	}
}
