/*
 * Checks that values, brushes and lists written by BinarySerializer are read back by
 * SerializationReader with the same content. RoundTrip writes every value into one stream, rewinds
 * it and reads the values back in the same order with no expected type. As a result, each value
 * must carry its own type in the stream, and each read must use up exactly what the matching write
 * produced, or every later value is misread.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.IO;
using C1.C1PreviewClient;
using C1.C1PreviewClient.Util;
using C1.Win.Util;
using Xunit;

namespace C1.Win.List.Tests
{
	public class SerializerTests
	{
		/// <summary>
		/// Every read passes null for the expected type and serializer, so the type written with
		/// each value chooses how it is read back.
		/// </summary>
		static object[] RoundTrip(params object[] values)
		{
			var stream = new MemoryStream();
			using (var writer = new BinarySerializer(stream))
				foreach (var v in values)
					writer.WriteObject(v, true, true);
			// The writer is disposed before the rewind, so that everything written is in the
			// stream when reading starts.
			stream.Position = 0;
			using (var reader = new SerializationReader(stream))
				return Array.ConvertAll(values, v => reader.ReadObject(null, null, null));
		}

		[Fact]
		public void BrushesBlendsAndValuesReadBackAsWritten()
		{
			var blend = new Blend(3) { Factors = new[] { 0f, .5f, 1f }, Positions = new[] { 0f, .3f, 1f } };
			var linear = new LinearGradientBrush(new RectangleF(0, 0, 100, 50), Color.Red, Color.Blue, 30f, false) { WrapMode = WrapMode.TileFlipX, Blend = blend };
			var texture = new TextureBrush(new Bitmap(4, 3)) { WrapMode = WrapMode.TileFlipY };
			var colors = new ColorBlend(2) { Colors = new[] { Color.Red, Color.Lime }, Positions = new[] { 0f, 1f } };
			var path = new PathGradientBrush(new[] { new PointF(0, 0), new PointF(80, 0), new PointF(80, 40), new PointF(0, 40) })
				{ CenterColor = Color.Red, SurroundColors = new[] { Color.Blue }, WrapMode = WrapMode.TileFlipY };
			// Brushes, plain values, an enum, DBNull and null share one stream, so a write and its
			// read that disagree in length would shift every value after them.
			var read = RoundTrip(linear, texture, blend, colors, new CodeRange(65, 90), "text", 2.5, Color.Green, new[] { 1, 2 },
				ReferenceEnum.Parent, DBNull.Value, null, path);

			var l = (LinearGradientBrush)read[0];
			// Colours are compared by ToArgb, because Color equality also compares names and
			// known-colour state, which need not survive the round trip.
			Assert.Equal(new[] { Color.Red.ToArgb(), Color.Blue.ToArgb() }, Array.ConvertAll(l.LinearColors, c => c.ToArgb()));
			Assert.Equal(linear.Rectangle, l.Rectangle);
			Assert.Equal(WrapMode.TileFlipX, l.WrapMode);
			Assert.Equal(blend.Positions, l.Blend.Positions);
			var t = (TextureBrush)read[1];
			Assert.Equal(new Size(4, 3), t.Image.Size);
			Assert.Equal(WrapMode.TileFlipY, t.WrapMode);
			Assert.Equal(blend.Positions, ((Blend)read[2]).Positions);
			Assert.Equal(blend.Factors, ((Blend)read[2]).Factors);
			Assert.Equal(Color.Lime.ToArgb(), ((ColorBlend)read[3]).Colors[1].ToArgb());
			Assert.Equal(new[] { 65, 90 }, new[] { ((CodeRange)read[4]).First, ((CodeRange)read[4]).Last });
			Assert.Equal(new object[] { "text", 2.5, Color.Green.ToArgb(), new[] { 1, 2 }, ReferenceEnum.Parent, DBNull.Value, null },
				new[] { read[5], read[6], ((Color)read[7]).ToArgb(), read[8], read[9], read[10], read[11] });
			var p = (PathGradientBrush)read[12];
			// The path is not stored, so the brush is rebuilt on the corners of its rectangle,
			// which gives back (0, 0, 80, 40).
			Assert.Equal(new RectangleF(0, 0, 80, 40), p.Rectangle);
			Assert.Equal(Color.Blue.ToArgb(), p.SurroundColors[0].ToArgb());
			Assert.Equal(WrapMode.TileFlipY, p.WrapMode);
		}

		[Fact]
		public void ListsKeepTheirItemsOrderAndSharedInstances()
		{
			var inner = new List<string> { "a", "b" };
			var sorted = new FastList();
			((IList)sorted).Add(3);
			((IList)sorted).Add(1);
			var read = RoundTrip(new ArrayList { inner, 7, inner }, sorted);
			var outer = (ArrayList)read[0];
			Assert.Equal(new[] { "a", "b" }, (List<string>)outer[0]);
			Assert.Equal(7, outer[1]);
			// Both references to inner come back as one instance, not as two copies.
			Assert.Same(outer[0], outer[2]);
			var list = (IList)read[1];
			// Items added as 3 then 1 come back as 1, 3, and IndexOf finds 3 at position 1.
			Assert.Equal(new object[] { 1, 3 }, new[] { list[0], list[1] });
			Assert.Equal(1, list.IndexOf(3));
		}
	}
}
