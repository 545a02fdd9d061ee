/*
 * SplitState holds one split's saved values: a tag object, visibility, a fixed flag, size,
 * location, position and level. The copy constructor copies only the tag, visibility, fixed flag
 * and size, so Clone returns location (0,0), Position -1 and Level 0. SplitStateCollection is a
 * typed list over the entries; its copy constructor clones each entry, so the two lists hold
 * separate SplitState objects that share the same Tag references.
 */
using System.Collections;
using System.Drawing;

internal class SplitState
{
	private object m_view;

	private bool m_visible		= true;

	private bool m_scrollable	= false;
	/// <summary>
	/// Width and Height of -1 are the defaults for a fresh entry.
	/// </summary>
	private Size m_size			= new Size(-1, -1);
	private Point m_location	= new Point(0, 0);
	/// <summary>
	/// Position defaults to -1 and is not carried over by Clone.
	/// </summary>
	private int m_rows			= -1;
	private int m_utt = 0;

	internal SplitState()
	{
	}

	/// <summary>
	/// Location, Position and Level are not copied and keep their field initialisers.
	/// </summary>
	internal SplitState(SplitState se)
	{
		m_view		= se.m_view;
		m_visible	= se.m_visible;
		m_scrollable= se.m_scrollable;
		m_size		= se.m_size;
	}

	internal virtual SplitState Clone()
	{
		return new SplitState(this);
	}

	internal object Tag
	{
		get {return this.m_view;}
		set {this.m_view = value;}
	}

	internal bool Visible
	{
		get {return this.m_visible;}
		set {this.m_visible = value;}
	}

	internal bool Fixed
	{
		get {return this.m_scrollable;}
		set {this.m_scrollable = value;}
	}

	internal int Height
	{
		get {return this.m_size.Height;}
		set {this.m_size.Height = value;}
	}

	internal int Width
	{
		get {return this.m_size.Width;}
		set {this.m_size.Width = value;}
	}

	internal int X
	{
		get {return this.m_location.X;}
		set {this.m_location.X = value;}
	}

	internal int Y
	{
		get {return this.m_location.Y;}
		set {this.m_location.Y = value;}
	}

	internal int Position
	{
		get {return this.m_rows;}
		set {this.m_rows = value;}
	}

	internal int Level
	{
		get {return this.m_utt;}
		set {this.m_utt = value;}
	}
} // class SplitState


internal class SplitStateCollection : CollectionBase
{
	internal SplitStateCollection()
	{
	}

	/// <summary>
	/// Each entry is cloned in order, so indices match the source collection.
	/// </summary>
	internal SplitStateCollection(SplitStateCollection splits)
	{
		for (int i=0; i < splits.Count; i++)
			this.Add(splits[i].Clone());
	}

	internal SplitState this[int index]
	{
		get {return (SplitState)this.InnerList[index];}
		set {this.InnerList[index] = value;}
	}

	internal int Add(SplitState splitEntry)
	{
		return this.InnerList.Add(splitEntry);
	}

	internal void Insert(int index, SplitState splitEntry)
	{
		this.InnerList.Insert(index, splitEntry);
	}

	internal int IndexOf(SplitState splitEntry)
	{
		return this.InnerList.IndexOf(splitEntry);
	}
}
