/*
 * Wraps one CurrencyManager and passes each edit, list, position and event call straight to it, so
 * callers work through the adapter rather than the manager. IsWrapping compares by reference, so a
 * caller can check whether a given manager is the one already held before wrapping it again.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;

/// <summary>
/// A small class which wraps a <see cref="CurrencyManager"/> and forwards calls to it.
/// </summary>
internal class BindingManagerAdapter
{
  CurrencyManager _cm;

  internal BindingManagerAdapter(CurrencyManager cm)
  {
    _cm = cm;
  }

  internal bool IsWrapping(CurrencyManager cm)
  {
    return _cm == cm;
  }

  internal void AddNewItem()
  {
    _cm.AddNew();
  }


  internal void CancelEdit()
  {
    _cm.CancelCurrentEdit();
  }

  internal void EndEdit()
  {
    _cm.EndCurrentEdit();
  }

  internal System.ComponentModel.PropertyDescriptorCollection GetItemDescriptors()
  {
    return _cm.GetItemProperties();
  }

  internal void Refresh()
  {
    _cm.Refresh();
  }

  internal void RemoveItemAt(int index)
  {
    _cm.RemoveAt(index);
  }

  internal void ResumeBinding2()
  {
    _cm.ResumeBinding();
  }

  internal void SuspendBinding2()
  {
    _cm.SuspendBinding();
  }

  internal BindingsCollection Bindings
  {
    get { return _cm.Bindings; }
  }

  internal int Count
  {
    get { return _cm.Count; }
  }

  internal object Current
  {
    get { return _cm.Current; }
  }

  internal System.Collections.IList ItemList
  {
    get { return _cm.List; }
  }

  internal int PositionIndex
  {
    get { return _cm.Position; }
    set
    {
      // Assigning Position only when the value differs means setting the current index again never
      // reaches the manager's position setter.
      if (_cm.Position != value)
        _cm.Position = value;
    }
  }

  internal void AddPositionChangedHandler(EventHandler val)
  {
    _cm.PositionChanged += val;
  }

  internal void RemovePositionChangedHandler(EventHandler val)
  {
    _cm.PositionChanged -= val;
  }

  internal void AddItemChangedHandler(ItemChangedEventHandler val)
  {
    _cm.ItemChanged += val;
  }

  internal void RemoveItemChangedHandler(ItemChangedEventHandler val)
  {
    _cm.ItemChanged -= val;
  }
}
