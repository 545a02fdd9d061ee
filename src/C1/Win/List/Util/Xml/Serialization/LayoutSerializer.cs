using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Reflection;
using System.Runtime.ExceptionServices;
using System.Xml;
using System.Xml.Serialization;
using C1.Win.List.Localization;
using C1.Win.List.Styles;

namespace C1.Win.List.Util.Xml.Serialization
{
	/// <summary>
	/// Writes the members of an object that the serialization marks select into an XML element,
	/// and reads them back into an object.
	/// </summary>
	/// <remarks>
	/// The members are the public read-write properties that are not hidden from serialization,
	/// the non-public ones marked Visible, Content or <see cref="XmlAttributeAttribute"/>, and the
	/// read-only ones marked Content. A member marked XmlAttribute is written as an XML attribute,
	/// any other as a child element of its name. Simple values (those a TypeConverter turns into an
	/// invariant string and back) are text; a collection holds one "Item" element per item; any
	/// other object holds its own members. An item, or a value of another type than its member,
	/// carries its type name in a "type" attribute. On reading, an object or collection the member
	/// already holds is filled in place.
	/// </remarks>
	internal static class LayoutSerializer
	{
		internal const string ItemElement = "Item";
		internal const string TypeAttribute = "type";

		/// <summary>
		/// The serialized members of a type, base members first; a member redeclared in a derived
		/// class is taken from there.
		/// </summary>
		private static List<PropertyInfo> GetMembers(Type type)
		{
			List<PropertyInfo> members = new List<PropertyInfo>();
			HashSet<string> names = new HashSet<string>();
			for (Type t = type; t != null && t.Assembly == typeof(LayoutSerializer).Assembly; t = t.BaseType)
			{
				List<PropertyInfo> declared = new List<PropertyInfo>();
				foreach (PropertyInfo pi in t.GetProperties(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (!names.Add(pi.Name) || pi.GetIndexParameters().Length > 0 || pi.GetGetMethod(true) == null)
						continue;
					DesignerSerializationVisibility visibility = Visibility(pi);
					if (visibility == DesignerSerializationVisibility.Hidden)
						continue;
					if (visibility != DesignerSerializationVisibility.Content && pi.GetSetMethod(true) == null)
						continue;
					declared.Add(pi);
				}
				members.InsertRange(0, declared);
			}
			return members;
		}

		private static DesignerSerializationVisibility Visibility(PropertyInfo pi)
		{
			DesignerSerializationVisibilityAttribute a = (DesignerSerializationVisibilityAttribute)Attribute.GetCustomAttribute(pi, typeof(DesignerSerializationVisibilityAttribute), true);
			if (a != null)
				return a.Visibility;
			return pi.GetGetMethod(true).IsPublic || IsAttribute(pi) ? DesignerSerializationVisibility.Visible : DesignerSerializationVisibility.Hidden;
		}

		private static bool IsAttribute(PropertyInfo pi)
		{
			return Attribute.IsDefined(pi, typeof(XmlAttributeAttribute), true);
		}

		/// <summary>
		/// The type of a collection's items: the one CollectionElementType names, else the item
		/// type of a generic list.
		/// </summary>
		private static Type ElementType(PropertyInfo pi)
		{
			CollectionElementTypeAttribute a = (CollectionElementTypeAttribute)Attribute.GetCustomAttribute(pi, typeof(CollectionElementTypeAttribute), true);
			if (a != null)
				return a.Type;
			Type t = pi.PropertyType;
			return t.IsGenericType && t.GetGenericArguments().Length == 1 ? t.GetGenericArguments()[0] : typeof(object);
		}

		private static bool WritesFullName(PropertyInfo pi)
		{
			TypeSerializationAttribute a = (TypeSerializationAttribute)Attribute.GetCustomAttribute(pi, typeof(TypeSerializationAttribute), true);
			return a != null && a.Serialization == TypeSerialization.FullName;
		}

		/// <summary>
		/// True for the types written as text.
		/// </summary>
		private static bool IsSimple(Type t)
		{
			if (t == typeof(string) || t.IsPrimitive || t.IsEnum)
				return true;
			if (typeof(Image).IsAssignableFrom(t) || typeof(IEnumerable).IsAssignableFrom(t))
				return false;
			TypeConverter c = TypeDescriptor.GetConverter(t);
			return c.CanConvertFrom(typeof(string)) && c.CanConvertTo(typeof(string));
		}

		private static string ToText(object value)
		{
			string s = value as string;
			return s != null ? s : TypeDescriptor.GetConverter(value.GetType()).ConvertToInvariantString(value);
		}

		private static object FromText(string text, Type type)
		{
			if (type == typeof(string))
				return text;
			return TypeDescriptor.GetConverter(type).ConvertFromInvariantString(text);
		}

		/// <summary>
		/// The type a layout names: a type of this library, or any type the runtime finds.
		/// </summary>
		internal static Type FindType(string name)
		{
			Type t = C1.Util.FindTypeByName.Find(name);
			if (t == null)
				throw new TypeLoadException(string.Format(Strings.CouldNotFindType, name));
			return t;
		}

		/// <summary>
		/// A member holds its default when its ShouldSerialize method says so, or when it equals
		/// its DefaultValue.
		/// </summary>
		private static bool IsDefault(PropertyInfo pi, object obj, object value)
		{
			MethodInfo should = obj.GetType().GetMethod("ShouldSerialize" + pi.Name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null);
			if (should != null && should.ReturnType == typeof(bool))
				return !(bool)should.Invoke(obj, null);
			DefaultValueAttribute dv = (DefaultValueAttribute)Attribute.GetCustomAttribute(pi, typeof(DefaultValueAttribute), true);
			return dv != null && Equals(dv.Value, value);
		}

		#region Writing

		/// <summary>
		/// Writes the members of <paramref name="obj"/> that <paramref name="include"/> accepts (all
		/// when null) into <paramref name="el"/>; members holding their default are left out unless
		/// <paramref name="defaultValues"/> is set.
		/// </summary>
		internal static void Write(XmlElement el, object obj, bool defaultValues, Predicate<PropertyInfo> include)
		{
			foreach (PropertyInfo pi in GetMembers(obj.GetType()))
			{
				if (include != null && !include(pi))
					continue;
				object value = pi.GetValue(obj, null);
				if (value == null || value is Image)
					continue;
				if (!defaultValues && IsDefault(pi, obj, value))
					continue;
				if (IsAttribute(pi) && IsSimple(value.GetType()))
					el.SetAttribute(pi.Name, ToText(value));
				else
					el.AppendChild(WriteValue(el.OwnerDocument, pi.Name, value, pi.PropertyType, ElementType(pi), WritesFullName(pi), defaultValues));
			}
		}

		/// <summary>
		/// Writes one value as an element named <paramref name="name"/>.
		/// </summary>
		internal static XmlElement WriteValue(XmlDocument doc, string name, object value, Type declaredType, Type elementType, bool fullName, bool defaultValues)
		{
			XmlElement el = doc.CreateElement(name);
			if (fullName || value.GetType() != declaredType)
				el.SetAttribute(TypeAttribute, value.GetType().FullName);
			if (IsSimple(value.GetType()))
			{
				el.InnerText = ToText(value);
			}
			else if (value is IList)
			{
				foreach (object item in (IList)value)
				{
					if (item != null && !(item is Image))
						el.AppendChild(WriteValue(doc, ItemElement, item, elementType, typeof(object), fullName, defaultValues));
				}
			}
			else
			{
				Write(el, value, defaultValues, null);
			}
			return el;
		}

		#endregion

		#region Reading

		/// <summary>
		/// Sets the members of <paramref name="obj"/> that <paramref name="include"/> accepts (all
		/// when null) from <paramref name="el"/>; members the element does not hold keep their
		/// value.
		/// </summary>
		internal static void Read(XmlElement el, object obj, Predicate<PropertyInfo> include)
		{
			foreach (PropertyInfo pi in GetMembers(obj.GetType()))
			{
				if (include != null && !include(pi))
					continue;
				if (IsAttribute(pi) && el.HasAttribute(pi.Name))
				{
					SetValue(pi, obj, FromText(el.GetAttribute(pi.Name), pi.PropertyType));
					continue;
				}
				XmlElement child = el[pi.Name];
				if (child == null)
					continue;
				object current = pi.GetValue(obj, null);
				object value = ReadValue(child, pi.PropertyType, current, ElementType(pi));
				if (value != current)
					SetValue(pi, obj, value);
			}
		}

		/// <summary>
		/// Reads one value; an object or collection of the right type in <paramref name="current"/>
		/// is filled and returned, else a new one is made.
		/// </summary>
		private static object ReadValue(XmlElement el, Type declaredType, object current, Type elementType)
		{
			Type type = el.HasAttribute(TypeAttribute) ? FindType(el.GetAttribute(TypeAttribute)) : declaredType;
			if (IsSimple(type))
				return FromText(el.InnerText, type);
			if (current == null || current.GetType() != type)
				current = Activator.CreateInstance(type, true);
			IList list = current as IList;
			if (list != null)
			{
				if (list.Count > 0)
					list.Clear();
				foreach (XmlNode node in el.ChildNodes)
				{
					XmlElement item = node as XmlElement;
					if (item != null)
						list.Add(ReadValue(item, elementType, null, typeof(object)));
				}
			}
			else
			{
				Read(el, current, null);
			}
			return current;
		}

		// a setter's own exception is passed on as it is, not wrapped by the reflection call
		private static void SetValue(PropertyInfo pi, object obj, object value)
		{
			try
			{
				pi.SetValue(obj, value, null);
			}
			catch (TargetInvocationException e)
			{
				ExceptionDispatchInfo.Capture(e.InnerException).Throw();
			}
		}

		#endregion

		#region Style sets

		/// <summary>
		/// Writes every named style of a style set with its parent's name and the attributes it
		/// sets itself. Images are left to the styles that name them by their image index.
		/// </summary>
		internal static XmlElement WriteStyles(XmlDocument doc, StyleContext context)
		{
			XmlElement styles = doc.CreateElement("Styles");
			foreach (Style2 style in context.GetStyles())
			{
				XmlElement el = doc.CreateElement("Style");
				el.SetAttribute("name", style.Name);
				if (style.GetParent() != null)
					el.SetAttribute("parent", style.GetParent().Name);
				foreach (DictionaryEntry entry in style.attributes)
				{
					AttributeFlags flag = (AttributeFlags)entry.Key;
					object value = entry.Value;
					if (value == null || (style.ActiveFlags & flag) == 0)
						continue;
					SolidBrush brush = value as SolidBrush;
					if (brush != null)
						el.SetAttribute(flag.ToString(), ToText(brush.Color));
					else if (IsSimple(value.GetType()))
						el.SetAttribute(flag.ToString(), ToText(value));
					else if (value is CellBorder)
						el.AppendChild(WriteBorder(doc, flag.ToString(), (CellBorder)value));
				}
				styles.AppendChild(el);
			}
			return styles;
		}

		/// <summary>
		/// Gives each style of <paramref name="el"/> its parent and exactly the attributes written
		/// for it, creating the styles the set does not have yet.
		/// </summary>
		internal static void ReadStyles(XmlElement el, StyleContext context)
		{
			foreach (XmlNode node in el.ChildNodes)
			{
				XmlElement s = node as XmlElement;
				if (s != null)
					context.GetOrCreateStyle(s.GetAttribute("name"));
			}
			foreach (XmlNode node in el.ChildNodes)
			{
				XmlElement s = node as XmlElement;
				if (s == null)
					continue;
				Style2 style = context.GetOrCreateStyle(s.GetAttribute("name"));
				string parent = s.GetAttribute("parent");
				style.SetParentInternal(parent.Length > 0 ? context.GetOrCreateStyle(parent) : null, false);
				style.ClearAttributes();
				foreach (AttributeFlags flag in Enum.GetValues(typeof(AttributeFlags)))
				{
					object def = context.BaseStyle.attributes[flag];
					if (def == null)
						continue;
					string name = flag.ToString();
					if (def is Brush && s.HasAttribute(name))
						style.SetAttribute(flag, new SolidBrush((Color)FromText(s.GetAttribute(name), typeof(Color))));
					else if (def is CellBorder && s[name] != null)
						style.SetAttribute(flag, ReadBorder(s[name]));
					else if (IsSimple(def.GetType()) && s.HasAttribute(name))
						style.SetAttribute(flag, FromText(s.GetAttribute(name), def.GetType()));
				}
			}
		}

		// a border is its type, its colour and the width of each side
		private static XmlElement WriteBorder(XmlDocument doc, string name, CellBorder border)
		{
			XmlElement el = doc.CreateElement(name);
			el.SetAttribute("Type", ToText(border.Type));
			el.SetAttribute("Color", ToText(border.Color));
			el.SetAttribute("Left", ToText(border.Left));
			el.SetAttribute("Top", ToText(border.Top));
			el.SetAttribute("Right", ToText(border.Right));
			el.SetAttribute("Bottom", ToText(border.Bottom));
			return el;
		}

		private static CellBorder ReadBorder(XmlElement el)
		{
			CellBorder border = new CellBorder();
			border.Type = (BorderTypeEnum)FromText(el.GetAttribute("Type"), typeof(BorderTypeEnum));
			border.Color = (Color)FromText(el.GetAttribute("Color"), typeof(Color));
			border.Left = (int)FromText(el.GetAttribute("Left"), typeof(int));
			border.Top = (int)FromText(el.GetAttribute("Top"), typeof(int));
			border.Right = (int)FromText(el.GetAttribute("Right"), typeof(int));
			border.Bottom = (int)FromText(el.GetAttribute("Bottom"), typeof(int));
			return border;
		}

		#endregion
	}
}
