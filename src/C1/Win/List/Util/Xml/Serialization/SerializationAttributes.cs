using System;

namespace C1.Win.List.Util.Xml.Serialization
{
	/// <summary>How the type of a serialized object is written.</summary>
	internal enum TypeSerialization
	{
		/// <summary>The type's full name is written.</summary>
		FullName
	}

	/// <summary>Names the type of the elements of a serialized collection.</summary>
	[AttributeUsage(AttributeTargets.Property | AttributeTargets.Field)]
	internal sealed class CollectionElementTypeAttribute : Attribute
	{
		/// <summary>Creates the attribute for the element type.</summary>
		public CollectionElementTypeAttribute(Type type)
		{
			Type = type;
		}

		/// <summary>The element type.</summary>
		public Type Type { get; }
	}

	/// <summary>Says how the type of a serialized property's value is written.</summary>
	[AttributeUsage(AttributeTargets.Property | AttributeTargets.Field)]
	internal sealed class TypeSerializationAttribute : Attribute
	{
		/// <summary>Creates the attribute.</summary>
		public TypeSerializationAttribute(TypeSerialization serialization)
		{
			Serialization = serialization;
		}

		/// <summary>How the type is written.</summary>
		public TypeSerialization Serialization { get; }
	}
}
