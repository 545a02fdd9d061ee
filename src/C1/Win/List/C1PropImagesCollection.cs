using System.Collections.ObjectModel;
using System.Drawing;

namespace C1.Win.List
{
	/// <summary>
	/// The images of a list, which its styles refer to by index.
	/// </summary>
	public class C1PropImagesCollection : Collection<Image>
	{
	}
}
