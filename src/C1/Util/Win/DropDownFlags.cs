using System;

namespace C1.Util.Win
{
	/// <summary>
	/// How a drop-down window is placed: as a popup of its own, or attached to its owner.
	/// </summary>
	[Flags]
	internal enum DropDownFlags
	{
		Standalone = 1,
		Attached = 2,
	}
}
