using System;
using System.Collections.Generic;
using System.Drawing;
using System.Threading;
using System.Windows.Forms;
using Xunit;

// Mono's WinForms (XplatUIX11) crashes or hangs when tests on several threads drive X.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace C1.Win.List.Tests
{
	/// <summary>Shows controls on a form and collects the exceptions Mono swallows in its message loop.</summary>
	internal sealed class TestUi : IDisposable
	{
		public readonly Form Form = new Form { ClientSize = new Size(400, 300), StartPosition = FormStartPosition.Manual };
		public readonly List<Exception> Errors = new List<Exception>();

		public TestUi(params Control[] controls)
		{
			Application.ThreadException += OnThreadException;
			Form.Controls.AddRange(controls);
			Form.Show();
			Pump();
		}

		void OnThreadException(object sender, ThreadExceptionEventArgs e) => Errors.Add(e.Exception);

		/// <summary>Runs the message loop a little, so that layout, painting and timers happen.</summary>
		public void Pump(int milliseconds = 50)
		{
			var end = DateTime.Now.AddMilliseconds(milliseconds);
			do { Application.DoEvents(); Thread.Sleep(5); } while (DateTime.Now < end);
		}

		/// <summary>Draws a control into a bitmap.</summary>
		public static Bitmap Snapshot(Control c)
		{
			var bmp = new Bitmap(c.Width, c.Height);
			c.DrawToBitmap(bmp, new Rectangle(Point.Empty, c.Size));
			return bmp;
		}

		public void Dispose()
		{
			Application.ThreadException -= OnThreadException;
			Form.Close();
			Form.Dispose();
			Assert.Empty(Errors);
		}
	}
}
