/*
 * Mutable bundle of one visual state's back, fore and border colors plus a Thickness, defaulting
 * to the system control colors and a Thickness cast from 1.
 */
using System.Drawing;
using System.Windows.Forms;
using C1.Framework;

internal class AppearanceSet
{
	public Color BackColor
	{
		get
		{
			return _bgColor;
		}

		set
		{
			_bgColor = value;
		}
	}

	public Color ForeColor
	{
		get
		{
			return _fgColor;
		}

		set
		{
			_fgColor = value;
		}
	}

	/// <summary>
	/// Padding reads and writes the _borderSize field.
	/// </summary>
	public Thickness Padding
	{
		get
		{
			return _borderSize;
		}

		set
		{
			_borderSize = value;
		}
	}

	public Color BorderColor
	{
		get
		{
			return _borderColor;
		}

		set
		{
			_borderColor = value;
		}
	}


	private Color _bgColor = SystemColors.Control;
	private Color _fgColor = SystemColors.ControlText;
	private Thickness _borderSize = (Thickness)1;
	private Color _borderColor = SystemColors.ControlText;
}
