using System;
using System.Collections;
using System.Collections.Generic;

namespace C1.Win.List
{
	/// <summary>
	/// The named styles of a list. Their nodes live in the list's style set, where styles inherit
	/// from one another by name.
	/// </summary>
	public class GridStyleCollection : IEnumerable
	{
		private readonly ListBase.Frame owner;
		private readonly List<Style> styles = new List<Style>();

		internal GridStyleCollection(ListBase.Frame owner)
		{
			this.owner = owner;
		}

		/// <summary>
		/// Gets the style at the given position.
		/// </summary>
		public Style this[int index]
		{
			get { return styles[index]; }
		}

		/// <summary>
		/// Gets the style of the given name, or null.
		/// </summary>
		public Style this[string name]
		{
			get
			{
				foreach (Style s in styles)
				{
					if (s.Name == name)
						return s;
				}
				return null;
			}
		}

		/// <summary>
		/// Gets the number of styles.
		/// </summary>
		public int Count
		{
			get { return styles.Count; }
		}

		/// <summary>
		/// Adds a style. A style made elsewhere (with <c>new Style()</c>) moves into the list's
		/// style set, under a new name if its own is taken there.
		/// </summary>
		public int Add(Style style)
		{
			StyleContext set = owner._styleSet;
			if ((object)style.Node.Context != (object)set)
			{
				if (set.HasStyle(style.Node.Name))
					style.Node.name = set.GenerateStyleName();
				set.RegisterStyle(style.Node);
				style.OwnerFrame = owner;
			}
			styles.Add(style);
			return styles.Count - 1;
		}

		/// <summary>
		/// Removes the style of the given name from the collection and from the style set.
		/// </summary>
		internal void RemoveStyleFromNamedStylesProvider(string name)
		{
			styles.RemoveAll(s => s.Name == name);
			owner._styleSet.RemoveStyleByName(name);
		}

		/// <summary>
		/// Returns an enumerator over the styles.
		/// </summary>
		public IEnumerator GetEnumerator()
		{
			return styles.GetEnumerator();
		}
	}
}
