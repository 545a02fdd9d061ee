using System;
using System.Windows.Forms;
using C1.Framework.Localization;
using System.Drawing.Design;

namespace C1.Win.List
{
	/// <summary>
	/// Event data for not in list event reported by input controls.
	/// </summary>
	public class NotInListEventArgs :  EventArgs
	{
		/// <summary>
		/// The same backing field pair is kept whatever the event is named; setters let handlers
		/// rewrite the entry before the caller reads it back.
		/// </summary>
		private string _newEntry;
		private bool _removeItem;

		internal NotInListEventArgs(string newEntry, bool removeItem)
		{
			_newEntry = newEntry;
			_removeItem = removeItem;
		}
	
		/// <summary>
		/// The new entry that was not in the list.
		/// </summary>
		public string NewEntry
		{
			get{return _newEntry;}
			set{_newEntry = value;}
		}
		/// <summary>
		/// Depending on <see cref="C1Combo.NotInList">NotInList</see> property, and based on the value of <see cref="C1Local.MessageBoxNotInList">MessageBoxNotInList</see>,
		/// a message box may be displayed to notify the user that the entered text is not in the list.
		/// </summary>
		public bool Retry
		{
			// Backed by the field passed as removeItem, so the constructor's second argument is
			// what Retry first reports.
			get{return _removeItem;}
			set{_removeItem = value;}
		}
	}
	/// <summary>
	/// Event data for <see cref="Input.ComboBase.OnMismatch"/> event.
	/// </summary>
	public class MismatchEventArgs :  EventArgs
	{
		private string _newEntry;
		private bool _reposition;

		/// <summary>
		/// Created only inside this assembly; handlers receive the instance and may change both
		/// values.
		/// </summary>
		internal MismatchEventArgs(string newEntry, bool reposition)
		{
			_newEntry = newEntry;
			_reposition = reposition;
		}
	
		/// <summary>
		/// The new entry that caused the mismatch.
		/// </summary>
		public string NewEntry
		{
			get{return _newEntry;}
			set{_newEntry = value;}
		}
		/// <summary>
		/// Occurs after the Mismatch event if <see cref="ComboBoxBase.AutoDropDown"/> or
		/// <see cref="ComboBoxBase.AutoCompletion"/> are set to <b>false</b>. Automatically executes a search
		/// based on the current text to reposition the list index accordingly.
		/// </summary>
		public bool Reposition
		{
			// Starts as the value given by the raiser; the raiser reads it back after handlers
			// run.
			get{return _reposition;}
			set{_reposition = value;}
		}
	}

}
