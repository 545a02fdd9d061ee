using System.Drawing;
using System.Windows.Forms;

namespace C1.Win.List
{
	/// <summary>
	/// A picture in a topmost window of its own that does not take activation, shown while a
	/// column is dragged. It is placed so that its hot spot lies on the screen point given.
	/// </summary>
	internal class DragImage : PopupStyleControl
	{
		private Image _image;
		private Point _hotSpot;

		internal DragImage(Bitmap image, Point screenLocation, Point hotSpot)
		{
			_image = image;
			_hotSpot = hotSpot;
			SetStyle(ControlStyles.UserPaint | ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer, true);
			// A control without a parent gets its window only when asked for it (Mono), and is
			// shown only when it turns from hidden to visible.
			Visible = false;
			CreateHandle();
			ClientSize = image.Size;
			PlaceAt(screenLocation);
			Visible = true;
		}

		protected void PlaceAt(Point screenPoint)
		{
			Location = new Point(screenPoint.X - _hotSpot.X, screenPoint.Y - _hotSpot.Y);
		}

		protected override void OnPaint(PaintEventArgs e)
		{
			e.Graphics.DrawImage(_image, ClientRectangle);
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && _image != null)
			{
				_image.Dispose();
				_image = null;
			}
			base.Dispose(disposing);
		}
	}

	/// <summary>
	/// The header of the dragged column, centred on the mouse.
	/// </summary>
	internal class MoveImage : DragImage
	{
		internal MoveImage(Bitmap image, Point screenLocation)
			: base(image, screenLocation, new Point(image.Width / 2, image.Height / 2))
		{
		}

		/// <summary>
		/// Follows the mouse to <paramref name="screenPoint"/>.
		/// </summary>
		internal new void Move(Point screenPoint)
		{
			PlaceAt(screenPoint);
		}

		/// <summary>
		/// Ends the drag at <paramref name="screenPoint"/>: the picture goes away for good.
		/// </summary>
		internal void ClearAndDestroy(Point screenPoint)
		{
			Dispose();
		}

	}

	/// <summary>
	/// The arrow that marks where the dragged column will be dropped; its tip is at the point it
	/// is shown at.
	/// </summary>
	internal class InsertionMarker : DragImage
	{
		internal InsertionMarker(Bitmap image, Point location)
			: base(image, location, new Point(image.Width / 2, 0))
		{
		}

		/// <summary>
		/// Shows the marker at <paramref name="location"/> (screen coordinates).
		/// </summary>
		internal void Show(Point location)
		{
			PlaceAt(location);
			Show();
		}

		/// <summary>
		/// Removes the marker for good.
		/// </summary>
		internal void Close()
		{
			Dispose();
		}

	}
}
