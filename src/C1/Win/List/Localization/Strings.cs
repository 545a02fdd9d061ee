/*
 * Holds the fixed English messages the library shows in its forms and throws in its exceptions,
 * each a read-only property that returns a literal, some with string.Format placeholders.
 */
namespace C1.Win.List.Localization
{
	/// <summary>The messages the library shows or throws.</summary>
	internal static class Strings
	{
		internal static string DuplicateNameDetected => "A style with this name already exists.";
		internal static string FilePathNotInitialized => "The file path is not set.";
		internal static string FilePathCanNotBeFound => "The file path can not be found.";
		internal static string StreamReaderNotInitialized => "The stream reader is not open.";
		internal static string StreamWriterNotInitialized => "The stream writer is not open.";
		internal static string BinaryReaderNotInitialized => "The binary reader is not open.";
		internal static string BinaryWriterNotInitialized => "The binary writer is not open.";
		/// <summary>
		/// Allows -1 as well, unlike ValueGreaterZeroIsValid, whose lowest allowed value is zero.
		/// </summary>
		internal static string ValueShouldBeGreater => "The value must be -1 or greater.";
		internal static string ValueGreaterZeroIsValid => "The value must be zero or greater.";
		internal static string CantRemoveLastVerticalSplit => "The last vertical split can not be removed.";
		internal static string CantRemoveLastHorizontalSplit => "The last horizontal split can not be removed.";
		internal static string ExportToEtc => "Export to";
		internal static string CouldNotCreateExportProvider => "The export provider could not be created.";
		/// <summary>
		/// Takes two format arguments: the current pass and the number of passes.
		/// </summary>
		internal static string Pass => "(pass {0} of {1})";
		/// <summary>
		/// {0} is the row being processed and {1} the total row count.
		/// </summary>
		internal static string ProcessingRow => "Processing row {0} of {1}";
		/// <summary>
		/// PrintEngine.Preview fills {0} with the preview form class name it could not resolve.
		/// </summary>
		internal static string CouldNotFindType => "Could not find the type {0}.";
		/// <summary>
		/// {0} takes the type the options form has to derive from.
		/// </summary>
		internal static string PrintOptionsFormType => "The print options form must derive from {0}.";
		internal static string CouldNotCreatePrintOptionsForm => "Could not create the print options form {0}.";
	}
}
