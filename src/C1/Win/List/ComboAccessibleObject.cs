using System.Windows.Forms;

namespace C1.Win.List
{
	/// <summary>
	/// Presents a <see cref="C1Combo"/> to accessibility clients as a combo box: its value is the
	/// editor text, and its default action opens or closes the list.
	/// </summary>
	internal class ComboAccessibleObject : Control.ControlAccessibleObject
	{
		private readonly C1Combo combo;

		/// <summary>
		/// Initializes a new instance of the <see cref="ComboAccessibleObject"/> class.
		/// </summary>
		/// <param name="owner">The combo.</param>
		public ComboAccessibleObject(C1Combo owner) : base(owner)
		{
			combo = owner;
		}

		/// <summary>
		/// Gets the role: a combo box.
		/// </summary>
		public override AccessibleRole Role
		{
			get { return AccessibleRole.ComboBox; }
		}

		/// <summary>
		/// Gets or sets the text of the combo.
		/// </summary>
		public override string Value
		{
			get { return combo.Text; }
			set { combo.Text = value; }
		}

		/// <summary>
		/// Gets the default action: "Close" while the list is open, "Open" otherwise.
		/// </summary>
		public override string DefaultAction
		{
			get { return combo.DroppedDown ? "Close" : "Open"; }
		}

		/// <summary>
		/// Opens the list, or closes it if it is open.
		/// </summary>
		public override void DoDefaultAction()
		{
			combo.DroppedDown = !combo.DroppedDown;
		}
	}
}
