using System;
using System.Collections.Generic;
using System.Reflection;
using System.Text;
using System.Windows.Forms;
using System.Drawing.Printing;
using C1.C1PreviewClient;
using C1.Win.List.Localization;

namespace C1.Win.List
{
    /// <summary>
    /// Previews, prints and exports the documents PrintInfo builds. Export goes through export
    /// providers: descriptors with FormatName, DefaultExtension and NewExporter(), whose exporters
    /// have a Document property and an Export(fileName) method. No export provider is installed
    /// with this library, so the list of providers is empty and an export finds none.
    /// </summary>
    internal class PrintEngine
    {
        private static List<object> exporters;
        private readonly PrintInfo printInfo;

        /// <summary>
        /// True once <see cref="Load"/> has run.
        /// </summary>
        internal static bool ExpHasBeenChecked;

        internal PrintEngine(PrintInfo printInfo)
        {
            this.printInfo = printInfo;
        }

        /// <summary>
        /// Makes the engine ready: sets up the list of export providers.
        /// </summary>
        internal static void Load()
        {
            exporters = new List<object>();
            ExpHasBeenChecked = true;
        }

        /// <summary>
        /// The export providers.
        /// </summary>
        internal static List<object> GetExportersInfo()
        {
            return new List<object>(exporters);
        }

        /// <summary>
        /// The export providers of the file extension (without the dot).
        /// </summary>
        internal static List<object> GetExportersInfo(string extension)
        {
            return exporters.FindAll(exporter => string.Equals((string)Property(exporter, "DefaultExtension"), extension, StringComparison.OrdinalIgnoreCase));
        }

        private static object Property(object o, string name)
        {
            return o.GetType().GetProperty(name).GetValue(o, null);
        }

        /// <summary>
        /// The SaveFileDialog filter of the providers, one entry each, in their order.
        /// </summary>
        internal static string GetFileTypesFilter(List<object> providers)
        {
            StringBuilder filter = new StringBuilder();
            foreach (object provider in providers)
            {
                string extension = (string)Property(provider, "DefaultExtension");
                if (filter.Length > 0)
                    filter.Append('|');
                filter.AppendFormat("{0} (*.{1})|*.{1}", Property(provider, "FormatName"), extension);
            }
            return filter.ToString();
        }

        /// <summary>
        /// Gives the exporter the document to export (null takes it away).
        /// </summary>
        internal void SetC1PrintDocument(object exporter, C1PrintDocument document)
        {
            exporter.GetType().GetProperty("Document").SetValue(exporter, document, null);
        }

        internal void Export(object exporter, string fileName)
        {
            exporter.GetType().GetMethod("Export", new[] { typeof(string) }).Invoke(exporter, new object[] { fileName });
        }

        /// <summary>
        /// Shows the document in a modal preview form of the type PreviewFormClassName names.
        /// </summary>
        internal void Preview(C1PrintDocument document)
        {
            Type type = C1.Util.FindTypeByName.Find(printInfo.PreviewFormClassName);
            if (type == null)
                throw new ArgumentException(string.Format(Strings.CouldNotFindType, printInfo.PreviewFormClassName));
            using (PrintForm form = (PrintForm)Activator.CreateInstance(type))
            {
                form.PrinterSettings = printInfo.PageSettings == null ? null : printInfo.PageSettings.PrinterSettings;
                form.Document = document;
                form.ShowDialog(printInfo.Owner.FindForm());
            }
        }

        /// <summary>
        /// Prints the document with the given printer settings, or where they are null on the
        /// printer of the page settings (the default printer unless another was chosen).
        /// </summary>
        internal void Print(C1PrintDocument document, PrinterSettings printerSettings)
        {
            if (printerSettings == null && printInfo.PageSettings != null)
                printerSettings = printInfo.PageSettings.PrinterSettings;
            document.Print(printerSettings);
        }
    }
}
