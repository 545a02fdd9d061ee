/*
 * Adapts arbitrary objects to the IC1DataSource, IC1ComplexBoundControl and IC1DataView
 * interfaces. It looks up methods by name and parameter types with reflection and invokes them on
 * the wrapped instance. The factory methods return null unless every needed method was found, so
 * an adapter they hand out never takes the null-check fallbacks inside its interface methods. The
 * data source and data view adapters wrap the object returned by the target's parameterless
 * GetDataSource or GetDataView method, while the complex bound control adapter wraps the given
 * object itself.
 */
#region LateBinding

#pragma warning disable 1591

using System;
using System.ComponentModel;
using System.Reflection;

namespace C1.Data
{
	[EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
	public class LateBindingIC1DataSource : IC1DataSource
	{
		private object _instance;
		private MethodInfo _miSetBoundControl;
		private MethodInfo _miGetVirtualSegmentSize;
		private MethodInfo _miSetVisibleRowCount;
    private MethodInfo _miBoundControlScrolled;
		/// <summary>
		/// Returns null when obj has no public parameterless GetDataSource, when that method
		/// returns null, or when the returned object lacks any of the four methods the adapter
		/// calls.
		/// </summary>
		public static LateBindingIC1DataSource GetDataSource(object obj)
		{
			MethodInfo miGetDataSource = obj.GetType().GetMethod("GetDataSource", System.Type.EmptyTypes);
			if (miGetDataSource == null) return null;
			object inst = miGetDataSource.Invoke(obj, null);
			if (inst == null) return null;
			LateBindingIC1DataSource lb = new LateBindingIC1DataSource(inst);
			
      if(lb._miBoundControlScrolled == null ||  lb._miGetVirtualSegmentSize == null || lb._miSetBoundControl == null || lb._miSetVisibleRowCount == null)
			  return null;

			return lb;
		}

		private LateBindingIC1DataSource(object instance)
		{
			_instance = instance;
			// SetBoundControl is looked up by name alone, so Type.GetMethod throws
			// AmbiguousMatchException if the type has more than one public method of that name.
			_miSetBoundControl = _instance.GetType().GetMethod("SetBoundControl");
			_miGetVirtualSegmentSize = _instance.GetType().GetMethod("GetVirtualSegmentSize", System.Type.EmptyTypes);
			_miSetVisibleRowCount = _instance.GetType().GetMethod("SetVisibleRowCount", new Type[] {typeof(int), typeof(string)});
      _miBoundControlScrolled = _instance.GetType().GetMethod("BoundControlScrolled", System.Type.EmptyTypes);
    }

		#region IC1DataSource Members

		void IC1DataSource.SetBoundControl(object control, string tabName)
		{
			if(_miSetBoundControl == null) return;
			object[] args = new object[2];
			args[0] = control;
			args[1] = tabName;
			// Exceptions thrown by the target method reach the caller wrapped in
			// TargetInvocationException.
			_miSetBoundControl.Invoke(_instance, args);
		}

		int IC1DataSource.GetVirtualSegmentSize()
		{
			if(_miGetVirtualSegmentSize == null) return 0;
			// The unboxing cast requires the target method to return exactly an int.
			return (int)_miGetVirtualSegmentSize.Invoke(_instance, null);
		}

		void IC1DataSource.SetVisibleRowCount(int count, string visibilityTag)
		{
			if(_miSetVisibleRowCount == null) return;
			object[] args = new object[2];
			args[0] = count;
			args[1] = visibilityTag;
			_miSetVisibleRowCount.Invoke(_instance, args);
		}

    void IC1DataSource.BoundControlScrolled()
	  {
      if (_miBoundControlScrolled == null)
        return;

      _miBoundControlScrolled.Invoke(_instance, null);
	  }

		#endregion

	}


	[EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
	public class LateBindingIC1ComplexBoundControl : IC1ComplexBoundControl
	{
		private object _instance;
		private MethodInfo _miGetFirstVisibleRow;
		private MethodInfo _miGetVisibleRowCount;
		private MethodInfo _miScrollToRow;


		/// <summary>
		/// Returns null if any of the three methods is missing; a null obj makes the constructor
		/// throw when it calls GetType.
		/// </summary>
		public static LateBindingIC1ComplexBoundControl NewLateBindingIC1ComplexBoundControl(object obj)
		{
			LateBindingIC1ComplexBoundControl lb = new LateBindingIC1ComplexBoundControl(obj);
			if(lb._miGetFirstVisibleRow == null || lb._miGetVisibleRowCount == null || lb._miScrollToRow == null)
				return null;
			return lb;
		}

		private LateBindingIC1ComplexBoundControl(object instance)
		{
			_instance = instance;
			_miGetFirstVisibleRow = _instance.GetType().GetMethod("GetFirstVisibleRow", System.Type.EmptyTypes);
			_miGetVisibleRowCount = _instance.GetType().GetMethod("GetVisibleRowCount", System.Type.EmptyTypes);
			_miScrollToRow = _instance.GetType().GetMethod("ScrollToRow", new Type[] {typeof(int), typeof(int)});

		}
		#region IC1ComplexBoundControl Members

		int IC1ComplexBoundControl.GetFirstVisibleRow()
		{
			// When a method is missing, these members fall back to -1 for the first visible row, 0
			// for the row count, and no scrolling.
			if(_miGetFirstVisibleRow == null) return -1;
			return (int)_miGetFirstVisibleRow.Invoke(_instance, null);
		}

		int IC1ComplexBoundControl.GetVisibleRowCount()
		{
			if(_miGetVisibleRowCount == null) return 0;
			return (int)_miGetVisibleRowCount.Invoke(_instance, null);
		}

		void IC1ComplexBoundControl.ScrollToRow(int row, int count)
		{
			if(_miScrollToRow == null) return;
			object[] args = new object[2];
			args[0] = row;
			args[1] = count;
			_miScrollToRow.Invoke(_instance, args);
		}

		#endregion
	}

  [EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
  public class LateBindingIC1DataView : IC1DataView
  {
    private object _instance;
    private MethodInfo _miSetRowFilter;
    private MethodInfo _miSetSort;
    private MethodInfo _miRefresh;
    /// <summary>
    /// Returns null when obj has no public parameterless GetDataView, when that method returns
    /// null, or when the view lacks SetRowFilter(string), SetSort(string) or a parameterless
    /// Refresh.
    /// </summary>
    public static LateBindingIC1DataView GetDataView(object obj)
    {
      MethodInfo miGetDataView = obj.GetType().GetMethod("GetDataView", System.Type.EmptyTypes);
      if (miGetDataView == null) return null;
      object inst = miGetDataView.Invoke(obj, null);
      if (inst == null) return null;
      LateBindingIC1DataView lb = new LateBindingIC1DataView(inst);

      if (lb._miSetRowFilter == null || lb._miSetSort == null || lb._miRefresh == null)
        return null;

      return lb;
    }

    private LateBindingIC1DataView(object instance)
    {
      _instance = instance;
      _miSetRowFilter = _instance.GetType().GetMethod("SetRowFilter", new Type[] { typeof(string) });
      _miSetSort = _instance.GetType().GetMethod("SetSort", new Type[] { typeof(string) });
      _miRefresh = _instance.GetType().GetMethod("Refresh", System.Type.EmptyTypes);
    }

    #region IC1DataView Members

    void IC1DataView.SetRowFilter(string filter)
    {
      if (_miSetRowFilter == null) return;
      object[] args = new object[1];
      args[0] = filter;
      _miSetRowFilter.Invoke(_instance, args);
    }
    void IC1DataView.SetSort(string order)
    {
      if (_miSetSort == null) return;
      object[] args = new object[1];
      args[0] = order;
      _miSetSort.Invoke(_instance, args);
    }

    void IC1DataView.Refresh()
    {
      if (_miRefresh == null) return;
      _miRefresh.Invoke(_instance, null);
    }


    #endregion
  }

}
#pragma warning restore 1591
#endregion LateBinding
