using System;
using System.Drawing;

namespace C1.Win.List
{
	/// <summary>
	/// The underline drawn along the bottom of the combo in each state; themes set it.
	/// </summary>
	internal class ColorSchemes
	{
		/// <summary>Default state.</summary>
		internal readonly StateColor Default = new StateColor();
		/// <summary>Mouse over the control.</summary>
		internal readonly StateColor Hot = new StateColor();
		/// <summary>Focused.</summary>
		internal readonly StateColor Focused = new StateColor();
		/// <summary>Read-only.</summary>
		internal readonly StateColor ReadOnly = new StateColor();
		/// <summary>Disabled.</summary>
		internal readonly StateColor Disabled = new StateColor();

		/// <summary>
		/// Height in pixels of the bottom line, which the widest underline takes over; it is at
		/// least the one pixel of a border line.
		/// </summary>
		internal int GetBottomLineHeight()
		{
			return Math.Max(1, Math.Max(Default.Width, Math.Max(Hot.Width, Math.Max(Focused.Width, Math.Max(ReadOnly.Width, Disabled.Width)))));
		}
	}

	/// <summary>
	/// Width and colour of the underline in one state; a zero width or an empty or transparent
	/// colour draws none.
	/// </summary>
	internal class StateColor
	{
		internal int Width;
		internal Color Color;
	}

	/// <summary>
	/// Colours of a drop-down button.
	/// </summary>
	internal class ColorScheme
	{
		internal readonly Color ForeColor;
		internal readonly Color BackColor;
		internal readonly Color BorderColor;

		/// <summary>
		/// The system colours of a button.
		/// </summary>
		internal ColorScheme() : this(SystemColors.ControlText, SystemColors.Control, SystemColors.ControlDark)
		{
		}

		internal ColorScheme(Color fore, Color back, Color border)
		{
			ForeColor = fore;
			BackColor = back;
			BorderColor = border;
		}
	}
}
