using System;

namespace C1.Win.List.Design
{
	/// <summary>Marks a property that a saved layout holds.</summary>
	[AttributeUsage(AttributeTargets.Property)]
	internal sealed class LayoutAttribute : Attribute
	{
	}

	/// <summary>Marks the property that holds the whole layout as a string.</summary>
	[AttributeUsage(AttributeTargets.Property)]
	internal sealed class PropBagAttribute : Attribute
	{
	}
}
