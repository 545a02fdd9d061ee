using System;
using System.ComponentModel;

namespace C1.Win.List.Localization
{
	/// <summary>The description of a class, property or event, shown by designers.</summary>
	[AttributeUsage(AttributeTargets.All)]
	internal sealed class C1DescriptionAttribute : DescriptionAttribute
	{
		/// <summary>Creates the attribute from a key and its text.</summary>
		public C1DescriptionAttribute(string key, string text) : base(text)
		{
		}
	}

	/// <summary>The category of a property or event, shown by designers.</summary>
	[AttributeUsage(AttributeTargets.All)]
	internal sealed class C1CategoryAttribute : CategoryAttribute
	{
		/// <summary>Creates the attribute for a category.</summary>
		public C1CategoryAttribute(string category) : base(category)
		{
		}
	}
}
