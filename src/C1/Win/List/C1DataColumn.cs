using System;
using System.ComponentModel;
using System.Drawing;

using C1.Win.List.Localization;

namespace C1.Win.List
{
	/// <summary>
	/// Represents a column of data: the bound field, its caption, format, sort state and value
	/// translation. Each split shows it through a <see cref="C1DisplayColumn"/>.
	/// </summary>
	[TypeConverter(typeof(ExpandableObjectConverter))]
	public class C1DataColumn
	{
		// the frame whose columns hold this column (null while it is in no list)
		internal ListBase.Frame owner;
		private string caption;
		private string dataField = string.Empty;
		private string numberFormat = string.Empty;
		private string footerText = string.Empty;
		private string filterText = string.Empty;
		private ValueItems valueItems;

		/// <summary>
		/// Type of the bound field (<see cref="DataType"/>).
		/// </summary>
		internal Type dataType = typeof(string);

		/// <summary>
		/// Property that sorts the list by this column (<see cref="SortField"/>).
		/// </summary>
		internal PropertyDescriptor sortField;

		/// <summary>
		/// Current sort direction (<see cref="Sortdir"/>).
		/// </summary>
		internal SortDirEnum sortDir = SortDirEnum.None;

		/// <summary>
		/// The column is in the selected columns.
		/// </summary>
		internal bool mb_Selected;

		/// <summary>
		/// Pictures of the cell button and of the filter-bar button (null: the standard ones).
		/// </summary>
		internal Image buttonPicture, filterButtonPicture;

		/// <summary>
		/// Ordinal that names a column without caption and field ("Column 0").
		/// </summary>
		internal int _colNum;

		/// <summary>
		/// Creates a new unbound column.
		/// </summary>
		public C1DataColumn()
		{
			valueItems = new ValueItems(this);
		}

		/// <summary>
		/// Gets or sets the text of the column header (the field name when not set).
		/// </summary>
		[C1Description("C1DataColumn.Caption", "The text of the column header.")]
		public string Caption
		{
			get
			{
				if (caption != null)
					return caption;
				if (dataField.Length > 0)
					return dataField;
				return "Column " + _colNum.ToString(System.Globalization.CultureInfo.InvariantCulture);
			}
			set
			{
				caption = value;
				Changed();
			}
		}

		/// <summary>
		/// Gets or sets the name of the bound field; an empty string means unbound.
		/// </summary>
		[DefaultValue("")]
		[C1Description("C1DataColumn.DataField", "The name of the bound field.")]
		public string DataField
		{
			get { return dataField; }
			set
			{
				dataField = value == null ? string.Empty : value;
				Changed();
			}
		}

		/// <summary>
		/// Gets the type of the bound field.
		/// </summary>
		[Browsable(false)]
		public Type DataType
		{
			get { return dataType; }
		}

		/// <summary>
		/// Gets or sets the format of the cell text: a name of the standard formats ("Currency",
		/// "Short Date"...), a .NET format string, or "FormatText Event" to raise FormatText.
		/// </summary>
		[DefaultValue("")]
		[C1Description("C1DataColumn.NumberFormat", "The format of the cell text.")]
		public string NumberFormat
		{
			get { return numberFormat; }
			set
			{
				numberFormat = value == null ? string.Empty : value;
				Changed();
			}
		}

		/// <summary>
		/// Gets or sets the text of the column footer.
		/// </summary>
		[DefaultValue("")]
		[C1Description("C1DataColumn.FooterText", "The text of the column footer.")]
		public string FooterText
		{
			get { return footerText; }
			set
			{
				footerText = value == null ? string.Empty : value;
				Changed();
			}
		}

		/// <summary>
		/// Gets or sets the text of the column in the filter bar.
		/// </summary>
		[DefaultValue("")]
		[C1Description("C1DataColumn.FilterText", "The text of the column in the filter bar.")]
		public string FilterText
		{
			get { return filterText; }
			set
			{
				filterText = value == null ? string.Empty : value;
				Changed();
			}
		}

		/// <summary>
		/// Gets or sets the level of the column; only level 0 gets display columns and sorts.
		/// </summary>
		[DefaultValue(0)]
		public int Level { get; set; }

		/// <summary>
		/// Gets or sets the property that sorts the list by this column (null: not sortable).
		/// </summary>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public PropertyDescriptor SortField
		{
			get { return sortField; }
			set { sortField = value; }
		}

		/// <summary>
		/// Gets or sets the sort direction shown in the column header.
		/// </summary>
		[DefaultValue(SortDirEnum.None)]
		public SortDirEnum Sortdir
		{
			get { return sortDir; }
			set
			{
				sortDir = value;
				Changed();
			}
		}

		/// <summary>
		/// Gets the value translation and presentation of the column.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public ValueItems ValueItems
		{
			get { return valueItems; }
		}

		/// <summary>
		/// Gets the text of the column in the given row.
		/// </summary>
		public string CellText(int row)
		{
			return owner.GetCellText(row, this);
		}

		/// <summary>
		/// Gets the value of the column in the given row: the field's value, or the text of an
		/// unbound column.
		/// </summary>
		public object CellValue(int row)
		{
			return owner.GetCellValue(row, this);
		}

		/// <summary>
		/// Returns the caption of the column.
		/// </summary>
		public override string ToString()
		{
			return Caption;
		}

		// the column is looked up by its field name or its caption, in any case
		internal bool IsNamed(string name)
		{
			return string.Compare(dataField, name, true, System.Globalization.CultureInfo.InvariantCulture) == 0
				|| string.Compare(Caption, name, true, System.Globalization.CultureInfo.InvariantCulture) == 0;
		}

		// repaints the list that shows the column
		internal void Changed()
		{
			if (owner != null)
				owner.Invalidate();
		}
	}
}
