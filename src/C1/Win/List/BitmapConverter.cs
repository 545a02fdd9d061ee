using System;
using System.Drawing.Design;
using System.ComponentModel;
using System.Globalization;

using C1.Win.List.Localization;

namespace C1.Win.List
{
	/// <summary>
	/// BaseTypeConverter provides string/other conversion capability
	/// for some of our Property classes.
	/// </summary>
	public abstract class BaseTypeConverter : TypeConverter
	{
        /// <summary>
        /// Converts a string to an object.
        /// </summary>
        protected abstract object ObjFromString(string str);
        /// <summary>
        /// Converts an object to a string.
        /// </summary>
        protected abstract string StringFromObj(object o);

		/// <summary>
		/// Returns whether the converter can convert from the given type.
		/// </summary>
		public override bool CanConvertFrom(System.ComponentModel.ITypeDescriptorContext context, Type sourceType)
		{
			return sourceType == typeof(string) || base.CanConvertFrom(context, sourceType);
		}

		/// <summary>
		/// Returns whether the converter can convert to the given type.
		/// </summary>
		public override bool CanConvertTo(System.ComponentModel.ITypeDescriptorContext context, Type type)
		{
			return type == typeof(string) || base.CanConvertTo(context, type);
		}

		/// <summary>
		/// Converts the given value to the type of this converter.
		/// </summary>
		public override object ConvertFrom(System.ComponentModel.ITypeDescriptorContext context, CultureInfo culture, object value)
		{
			if (value is string)
				return ObjFromString((string)value);

			return base.ConvertFrom(context, culture, value);
		}

		/// <summary>
		/// Converts the given value to the given type.
		/// </summary>
		public override object ConvertTo(System.ComponentModel.ITypeDescriptorContext context, CultureInfo culture, object value, System.Type type)
		{
			if (type == typeof(string))
				return StringFromObj(value);

			return base.ConvertTo(context, culture, value, type);
		}
	}

    /// <summary>
    /// Provides conversion for some of our Property classes to/from a string.
    /// </summary>
    public class BitmapTypeConverter : BaseTypeConverter
    {
        #region Type conversion methods

        protected override object ObjFromString(string str)
        {
            // An empty string converts to null, and null converts back to an empty string, so both
            // represent "no value".
            if (str.Length < 1)
                return null;
            return str;
        }

        protected override string StringFromObj(object o)
        {
            if (o != null)
                return o.ToString();
            return "";
        }

        #endregion
    }

    /// <summary>
    /// Provides conversion for some of our Property classes to/from a string.
    /// </summary>
    public class GenericTypeConverter : ExpandableObjectConverter
    {
        #region Type conversion methods

        public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType)
        {
            // The opposite of BaseTypeConverter: string conversion is refused in both directions,
            // so the designer shows the value only as an expandable object and not as editable
            // text.
            return (sourceType != typeof(string)) && base.CanConvertFrom(context, sourceType);
        }

        public override bool CanConvertTo(ITypeDescriptorContext context, Type type)
        {
            return (type != typeof(string)) && base.CanConvertTo(context, type);
        }

        #endregion
    }
}
