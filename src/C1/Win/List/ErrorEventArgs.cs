using System;

namespace C1.Win.List
{
	/// <summary>
	/// Contains the arguments for the ListBaseException event.
	/// </summary>
	public class ErrorEventArgs : System.EventArgs
	{
		private System.Exception m_exception;
		private bool m_handled;
		// Default constructor
		internal ErrorEventArgs()
		{
			this.m_exception = null;
			this.m_handled = false;
		}

		/// <summary>
		/// The exception which caused the Event to be raised.
		/// </summary>
		[C1.Win.List.Localization.C1Description("ErrorEventArgs.Exception", "The exception which caused the Event to be raised.")]
		public System.Exception Exception
		{
			get{ return this.m_exception;}
		}
		/// <summary>
		/// True if the exception has been handled.
		/// </summary>
		[C1.Win.List.Localization.C1Description("ErrorEventArgs.Handled", "True if the exception has been handled.")]
		public bool Handled
		{
			get{ return this.m_handled;}
			set{ this.m_handled = value;}
		}
		// Use this constructor
		internal ErrorEventArgs(System.Exception exception)
		{
			this.m_exception = exception;
		}
	}
}
