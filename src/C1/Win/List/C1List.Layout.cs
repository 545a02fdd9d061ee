namespace C1.Win.List
{
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.IO;
    using System.Reflection;
    using System.Text;
    using System.Xml;
    using C1.Win.List.Design;
    using C1.Win.List.ListBase;
    using C1.Win.List.Localization;
    using C1.Win.List.Util.Xml.Serialization;

    public partial class C1List
    {
        private const string LayoutRoot = "C1ListLayout";

        /// <summary>
        /// Set by a combo while its designer reads <see cref="PropBag"/>: from then on the string
        /// leaves out the values that equal their defaults.
        /// </summary>
        internal bool _omitDefaultsInPropBag;

        #region Public members

        /// <summary>
        /// Gets or sets the whole layout (the list's layout properties, its styles, columns and
        /// splits, and its print settings) as one XML string.
        /// </summary>
        [Browsable(false)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        [PropBag]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        public string PropBag
        {
            get
            {
                StringBuilder text = new StringBuilder();
                XmlWriterSettings settings = new XmlWriterSettings();
                settings.OmitXmlDeclaration = true;
                using (XmlWriter writer = XmlWriter.Create(text, settings))
                    WriteLayout(!_omitDefaultsInPropBag).Save(writer);
                return text.ToString();
            }
            set
            {
                if (string.IsNullOrEmpty(value))
                    return;
                XmlDocument doc = new XmlDocument();
                doc.LoadXml(value);
                ReadLayout(doc);
            }
        }

        /// <summary>
        /// Saves the layout to a stream, leaving out the values that equal their defaults.
        /// </summary>
        /// <param name="stream">The stream to write to; it is left open.</param>
        [C1Description("C1List.SaveLayout", "Saves the list's layout to the given stream.")]
        public void SaveLayout(Stream stream)
        {
            SaveLayout(stream, false);
        }

        /// <summary>
        /// Saves the layout to a file.
        /// </summary>
        /// <param name="filename">The file to write.</param>
        /// <param name="defaultValues">Whether values equal to their defaults are written too.</param>
        [C1Description("C1List.SaveLayout2", "Saves the list's layout to the given file.")]
        public void SaveLayout(string filename, bool defaultValues)
        {
            using (FileStream stream = new FileStream(filename, FileMode.Create, FileAccess.Write))
                SaveLayout(stream, defaultValues);
        }

        /// <summary>
        /// Saves the layout to a stream.
        /// </summary>
        /// <param name="stream">The stream to write to; it is left open.</param>
        /// <param name="defaultValues">Whether values equal to their defaults are written too.</param>
        [C1Description("C1List.SaveLayout", "Saves the list's layout to the given stream.")]
        public void SaveLayout(Stream stream, bool defaultValues)
        {
            XmlWriterSettings settings = new XmlWriterSettings();
            settings.Indent = true;
            settings.CloseOutput = false;
            using (XmlWriter writer = XmlWriter.Create(stream, settings))
                WriteLayout(defaultValues).Save(writer);
        }

        /// <summary>
        /// Loads a layout saved by <see cref="SaveLayout(string, bool)"/> and raises
        /// <see cref="C1ListBase.LayoutReady"/>.
        /// </summary>
        /// <param name="filename">The file to read.</param>
        [C1Description("C1List.LoadLayout", "Loads a saved layout from the given file.")]
        public void LoadLayout(string filename)
        {
            using (FileStream stream = new FileStream(filename, FileMode.Open, FileAccess.Read))
                LoadLayout(stream);
        }

        /// <summary>
        /// Loads a layout saved by <see cref="SaveLayout(Stream, bool)"/> and raises
        /// <see cref="C1ListBase.LayoutReady"/>. A stream that is not well-formed XML throws
        /// <see cref="XmlException"/>, and so does XML that is not a list layout; the list is
        /// left as it was then.
        /// </summary>
        /// <param name="stream">The stream to read from.</param>
        [C1Description("C1List.LoadLayout2", "Loads a saved layout from the given stream.")]
        public void LoadLayout(Stream stream)
        {
            XmlDocument doc = new XmlDocument();
            doc.Load(stream);
            ReadLayout(doc);
        }

        #endregion

        #region Writing

        private XmlDocument WriteLayout(bool defaultValues)
        {
            XmlDocument doc = new XmlDocument();
            XmlElement root = doc.CreateElement(LayoutRoot);
            doc.AppendChild(root);
            // written first, so that the styles its first use creates are in the style set below
            XmlElement printInfo = LayoutSerializer.WriteValue(doc, "PrintInfo", PrintInfo, typeof(PrintInfo), typeof(object), false, defaultValues);

            XmlElement properties = doc.CreateElement("Properties");
            LayoutSerializer.Write(properties, this, defaultValues, IsLayoutProperty);
            root.AppendChild(properties);

            root.AppendChild(LayoutSerializer.WriteStyles(doc, _styleSet));
            root.AppendChild(LayoutSerializer.WriteValue(doc, "Columns", columns, columns.GetType(), typeof(C1DataColumn), false, defaultValues));

            XmlElement splits = doc.CreateElement("Splits");
            splits.SetAttribute("rows", _splits.Rows.ToString(System.Globalization.CultureInfo.InvariantCulture));
            splits.SetAttribute("columns", _splits.Columns.ToString(System.Globalization.CultureInfo.InvariantCulture));
            foreach (View view in _splits)
                splits.AppendChild(LayoutSerializer.WriteValue(doc, LayoutSerializer.ItemElement, view, typeof(View), typeof(object), true, defaultValues));
            root.AppendChild(splits);

            root.AppendChild(printInfo);
            return doc;
        }

        private static bool IsLayoutProperty(PropertyInfo pi)
        {
            return Attribute.IsDefined(pi, typeof(LayoutAttribute), true);
        }

        /// <summary>
        /// The members of a loaded view that attaching it to the list needs: its styles (by name)
        /// and its display columns (by data column index).
        /// </summary>
        private static bool IsAttachMember(PropertyInfo pi)
        {
            return typeof(Style).IsAssignableFrom(pi.PropertyType) || typeof(IList).IsAssignableFrom(pi.PropertyType);
        }

        #endregion

        #region Reading

        /// <summary>
        /// Applies a layout: the layout properties, then the style set, the data columns (filled
        /// in place, or added when the list has fewer), the splits (new views that replace the old
        /// ones) and the print settings; then raises LayoutReady.
        /// </summary>
        private void ReadLayout(XmlDocument doc)
        {
            // The layout is read first into a new list, laid out only once this list is done,
            // so that a bad value fails, with its own exception, before this list changes.
            using (C1List trial = new C1List())
            {
                trial.SuspendLayout();
                trial.ApplyLayout(doc);
            }
            ApplyLayout(doc);
        }

        private void ApplyLayout(XmlDocument doc)
        {
            XmlElement root = doc.DocumentElement;
            XmlElement splitsElement = root["Splits"];
            if (root.Name != LayoutRoot || splitsElement == null || root["Styles"] == null)
                throw new XmlException("The XML is not a layout of a list.");

            // The views are made first, so that a layout naming an unknown type or an impossible
            // arrangement fails before the list changes.
            int rows = int.Parse(splitsElement.GetAttribute("rows"), System.Globalization.CultureInfo.InvariantCulture);
            int cols = int.Parse(splitsElement.GetAttribute("columns"), System.Globalization.CultureInfo.InvariantCulture);
            List<XmlElement> items = new List<XmlElement>();
            List<View> views = new List<View>();
            foreach (XmlNode node in splitsElement.ChildNodes)
            {
                XmlElement item = node as XmlElement;
                if (item == null)
                    continue;
                items.Add(item);
                views.Add((View)Activator.CreateInstance(LayoutSerializer.FindType(item.GetAttribute(LayoutSerializer.TypeAttribute)), true));
            }
            if (rows < 1 || cols < 1 || rows * cols != views.Count)
                throw new XmlException("The layout's splits do not fill its rows and columns of splits.");

            SuspendLayout();
            try
            {
                if (root["Properties"] != null)
                    LayoutSerializer.Read(root["Properties"], this, IsLayoutProperty);

                // Disposing the old views gives back their style names.
                foreach (View view in _splits)
                    view.Dispose();
                while (_splits.Count > 0)
                    _splits.RemoveAt(0);

                LayoutSerializer.ReadStyles(root["Styles"], _styleSet);
                if (root["Columns"] != null)
                    ReadColumns(root["Columns"]);

                _splits.Rows = rows;
                _splits.Columns = cols;
                for (int i = 0; i < views.Count; i++)
                {
                    LayoutSerializer.Read(items[i], views[i], IsAttachMember);
                    _splits.Add(views[i]);
                    views[i].ChangeFrame(this);
                }
                _splitter.SetActiveView(views[0]);
                _splitter.UpdateBorders();
                _splitter.UpdateSplitNames();
                for (int i = 0; i < views.Count; i++)
                    LayoutSerializer.Read(items[i], views[i], pi => !IsAttachMember(pi));

                if (root["PrintInfo"] != null)
                {
                    LayoutSerializer.Read(root["PrintInfo"], PrintInfo, null);
                    PrintInfo.ApplyStyles(this);
                }
                ResizeSplit(true);
                _splitter.RefreshLayouts();
            }
            finally
            {
                ResumeLayout();
            }
            Invalidate();
            OnLayoutReady(EventArgs.Empty);
        }

        /// <summary>
        /// The list's columns take the saved values by position; saved columns beyond the list's
        /// are added as new (unbound) columns.
        /// </summary>
        private void ReadColumns(XmlElement el)
        {
            int index = 0;
            foreach (XmlNode node in el.ChildNodes)
            {
                XmlElement item = node as XmlElement;
                if (item == null)
                    continue;
                if (index < columns.Count)
                {
                    LayoutSerializer.Read(item, columns[index], null);
                }
                else
                {
                    C1DataColumn column = new C1DataColumn();
                    LayoutSerializer.Read(item, column, null);
                    columns.Add(column);
                }
                index++;
            }
        }

        #endregion
    }
}
