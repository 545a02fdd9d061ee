/*
 * Writes GDI+ brushes and colour blends field by field through the native serialization writer,
 * and rebuilds them on reading. Each ReadValue reads values back in exactly the order its
 * WriteValue wrote them. Each class exposes one shared Instance, and the gradient brush
 * serializers write their Blend and ColorBlend through the BlendSerializer and
 * ColorBlendSerializer instances as nested objects. Every ReadValue registers the rebuilt object
 * under the given id in the reader's object table.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using C1.C1PreviewClient.NativeSerialization;

/// <summary>
/// Serializes ColorBlend.
/// </summary>
internal class ColorBlendSerializer : ValueSerializer
{
  public static readonly ColorBlendSerializer Instance = new ColorBlendSerializer();

  public override void WriteValue(SerializationWriter s, object obj, bool serializeType)
  {
    ColorBlend cb = (ColorBlend)obj;
    s.WriteColorArray(cb.Colors);
    s.WriteFloatArray(cb.Positions);
  }

  public override void ReadValue(SerializationReader s, Type expectedType, int id, ref object obj)
  {
    Color[] colors = s.ReadColorArray();
    float[] positions = s.ReadFloatArray();
    // The blend is sized from the colour count, and the loop reads positions by the same index, so
    // the stored position array needs at least as many entries as there are colours.
    ColorBlend cb = new ColorBlend(colors.Length);
    for (int i = 0; i < colors.Length; i++)
    {
      cb.Colors[i] = colors[i];
      cb.Positions[i] = positions[i];
    }
    obj = cb;
    ((ObjectReaderContext)s).Objects.Add(id, obj);
  }
}

/// <summary>
/// Serializes LinearGradientBrush.
/// </summary>
internal class LinearGradientBrushSerializer : ValueSerializer
{
  public static readonly LinearGradientBrushSerializer Instance = new LinearGradientBrushSerializer();

  public override void WriteValue(SerializationWriter s, object obj, bool serializeType)
  {
    LinearGradientBrush b = (LinearGradientBrush)obj;
    s.WriteMatrix(b.Transform);
    s.WriteColorArray(b.LinearColors);
    s.WriteRectangleF(b.Rectangle);
    s.WriteObject(b.Blend, BlendSerializer.Instance, false, false, false);
    s.WriteBoolean(b.GammaCorrection);
    // Interpolation colours are written only when the helper reports the brush has them; otherwise
    // a null object fills their slot, so the reader's ReadObject for that field still lines up.
    if (ImageHelper.HasInterpolationColors(b) && b.InterpolationColors != null)
      s.WriteObject(b.InterpolationColors, ColorBlendSerializer.Instance, false, false, false);
    else
      s.WriteObject((IC1NativeSerializable)null, false, false);
    s.WriteInt32((int)b.WrapMode);
  }

  public override void ReadValue(SerializationReader s, Type expectedType, int id, ref object obj)
  {
    // transform:
    float[] rect = s.ReadMatrixElements();
    // The angle for the new brush is worked out from the stored transform elements and converted
    // from radians to degrees; for example, pi/2 from the helper becomes 90.
    double angle = ImageHelper.GetRotationAngle(rect[1], rect[2], rect[3], rect[4], rect[5]) * 180 / Math.PI;
    Color[] lc = s.ReadColorArray();
    // The brush is built from the first two linear colours, the rectangle read next and that
    // angle, with isAngleScaleable false.
    LinearGradientBrush b = new LinearGradientBrush(s.ReadRectangleF(), lc[0], lc[1], (float)angle, false);
    Blend blend = (Blend)s.ReadObject(null, BlendSerializer.Instance, null);
    if (blend != null) b.Blend = blend;
    b.GammaCorrection = s.ReadBoolean();
    ColorBlend cb = (ColorBlend)s.ReadObject(null, ColorBlendSerializer.Instance, null);
    if (cb != null)
      b.InterpolationColors = cb;
    b.WrapMode = (WrapMode)s.ReadInt32();
    obj = b;
    ((ObjectReaderContext)s).Objects.Add(id, obj);
  }

}

/// <summary>
/// Serializes PathGradientBrush.
/// </summary>
internal class PathGradientBrushSerializer : ValueSerializer
{
  public static readonly PathGradientBrushSerializer Instance = new PathGradientBrushSerializer();

  public override void WriteValue(SerializationWriter s, object obj, bool serializeType)
  {
    PathGradientBrush b = (PathGradientBrush)obj;

    s.WriteObject(b.Blend, BlendSerializer.Instance, false, false, false);
    s.WriteColor(b.CenterColor);
    s.WritePoint(b.CenterPoint);
    s.WritePoint(b.FocusScales);
    // If reading InterpolationColors throws, a null object is written instead, so the field is
    // present in the stream either way.
    try
    {
      s.WriteObject(b.InterpolationColors, ColorBlendSerializer.Instance, false, false, false);
    }
    catch
    {
      s.WriteObject((IC1NativeSerializable)null, false, false);
    }
    s.WriteRectangleF(b.Rectangle);
    s.WriteColorArray(b.SurroundColors);
    s.WriteMatrix(b.Transform);
    s.WriteInt32((int)b.WrapMode);
  }

  public override void ReadValue(SerializationReader s, Type expectedType, int id, ref object obj)
  {
    // The path itself is not stored, so the brush is built on the corners of the stored rectangle;
    // the values written before the rectangle are held until then.
    Blend blend = (Blend)s.ReadObject(null, BlendSerializer.Instance, typeof(Blend));
    Color centerColor = s.ReadColor();
    PointF centerPoint = s.ReadPoint();
    PointF focusScales = s.ReadPoint();
    ColorBlend cb = (ColorBlend)s.ReadObject(null, ColorBlendSerializer.Instance, typeof(ColorBlend));
    RectangleF r = s.ReadRectangleF();
    PathGradientBrush b = new PathGradientBrush(new PointF[] { r.Location, new PointF(r.Right, r.Top), new PointF(r.Right, r.Bottom), new PointF(r.Left, r.Bottom) });
    // A brush's default blend and interpolation colours have one entry, which can't be set back.
    if (blend.Factors.Length > 1)
      b.Blend = blend;
    b.CenterColor = centerColor;
    b.CenterPoint = centerPoint;
    b.FocusScales = focusScales;
    if (cb != null && cb.Colors.Length > 1)
      b.InterpolationColors = cb;
    // Surround colours are read straight after the rectangle.
    b.SurroundColors = s.ReadColorArray();
    b.Transform = s.ReadMatrix();
    b.WrapMode = (WrapMode)s.ReadInt32();
    obj = b;
    ((ObjectReaderContext)s).Objects.Add(id, obj);
  }
}

/// <summary>
/// Serializes TextureBrush.
/// </summary>
internal class TextureBrushSerializer : ValueSerializer
{
  public static readonly TextureBrushSerializer Instance = new TextureBrushSerializer();

  public override void WriteValue(SerializationWriter s, object obj, bool serializeType)
  {
    TextureBrush b = (TextureBrush)obj;
    s.WriteImage(b.Image);
    s.WriteMatrix(b.Transform);
    s.WriteInt32((int)b.WrapMode);
  }

  public override void ReadValue(SerializationReader s, Type expectedType, int id, ref object obj)
  {
    // The brush is created from the stored image first, and its transform and wrap mode are then
    // set in the order they were written.
    TextureBrush b = new TextureBrush(s.ReadImage());
    b.Transform = s.ReadMatrix();
    b.WrapMode = (WrapMode)s.ReadInt32();
    obj = b;
    ((ObjectReaderContext)s).Objects.Add(id, obj);
  }
}
