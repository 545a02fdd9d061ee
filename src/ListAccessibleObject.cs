/*
 * Serves as the accessibility root for a C1List, with one child per split view. Each request for a
 * child, the focus or a hit test wraps the view in a new ViewAccessibleObject, so callers get
 * fresh objects rather than cached ones.
 */
using System.Drawing;
using System.Windows.Forms;
using C1.Win.List;

internal class ListAccessibleObject : Control.ControlAccessibleObject
{
	public ListAccessibleObject(C1.Win.List.C1List owner) : base(owner)
	{
	}

	internal C1.Win.List.C1List List
	{
		get { return this.Owner as C1.Win.List.C1List; }
	}

	public override int GetChildCount()
	{
		return List.splits.Count;
	}
	
	public override AccessibleObject GetChild(int i)
	{
		// Only negative indexes are screened here; any other index goes straight to the splits
		// indexer.
		if(i < 0)
			return null;
		C1.Win.List.ListBase.View view = List.splits[i];
		return new ViewAccessibleObject(this, view);
	}
	public override AccessibleObject HitTest(int X, int Y)
	{
		Point pt = new Point(X, Y);
		pt = List.PointToClient(pt);
		
		C1.Win.List.ListBase.View view = List._splitter.GetViewAt(pt);

		if (view != null)
		{			
			// The client point is used only to find the split; the original screen point is passed
			// on because the view object converts it again in its own HitTest.
			return new ViewAccessibleObject(this, view).HitTest(X, Y);
		}
		return base.HitTest(X, Y);
	}
	public override AccessibleObject GetFocused()
	{
		if(List.Focused)
		{
			C1.Win.List.ListBase.View view = List._splitter.ActiveView;
			if(view != null)
				return new ViewAccessibleObject(this, view);
		}
		return null;
	}
	public override AccessibleObject GetSelected()
	{
		// Selection is reported as the focused split view.
		return GetFocused();
	}

	public override AccessibleObject Navigate(AccessibleNavigation dir)
	{
		if (List.splits.Count > 0) 
		{
			switch (dir)
			{
				case AccessibleNavigation.FirstChild :	
					return new ViewAccessibleObject(this, List.splits[0]);

				case AccessibleNavigation.LastChild :
					return new ViewAccessibleObject(this, List.splits[List.splits.Count - 1]);
			}
		}
		return null;
	}
}
