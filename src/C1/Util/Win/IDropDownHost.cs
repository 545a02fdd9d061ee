using System.Windows.Forms;

namespace C1.Util.Win
{
	/// <summary>
	/// Receives the messages of a window hooked by a <see cref="NativeHook"/>.
	/// </summary>
	internal interface IDropDownHost
	{
		/// <summary>
		/// Sees a message before the hooked window handles it; returning true swallows it.
		/// </summary>
		bool PrefilterMsg(ref Message m);

		/// <summary>
		/// Sees a message after the hooked window has handled it.
		/// </summary>
		void HandleMsg(ref Message m);
	}
}
