using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.IO;

/// <summary>
/// Image services: saving an image into a stream, reading the state of gradient brushes, and the
/// shared Graphics on which print documents measure their text.
/// </summary>
internal static class ImageHelper
{
    private static Graphics measureGraphics;

    /// <summary>
    /// A Graphics on a small bitmap, for measuring text where no window or printer is at hand.
    /// </summary>
    public static Graphics MeasureGraphics
    {
        get
        {
            if (measureGraphics == null)
            {
                measureGraphics = Graphics.FromImage(new Bitmap(1, 1));
                measureGraphics.PageUnit = GraphicsUnit.Pixel;
            }
            return measureGraphics;
        }
    }

    /// <summary>
    /// The image saved in the format, positioned at 0; null when there is no encoder for the
    /// format or the image cannot be saved in it.
    /// </summary>
    public static MemoryStream SaveToStream(Image image, ImageFormat format)
    {
        if (Array.Find(ImageCodecInfo.GetImageEncoders(), codec => codec.FormatID == format.Guid) == null)
            return null;
        MemoryStream stream = new MemoryStream();
        try
        {
            image.Save(stream, format);
        }
        catch (Exception)
        {
            return null;
        }
        stream.Position = 0;
        return stream;
    }

    /// <summary>
    /// True when the brush has interpolation colours set; reading them throws when it has none.
    /// </summary>
    public static bool HasInterpolationColors(LinearGradientBrush brush)
    {
        try
        {
            ColorBlend blend = brush.InterpolationColors;
            return blend != null && blend.Colors.Length > 1;
        }
        catch (ArgumentException)
        {
            return false;
        }
    }

    /// <summary>
    /// The rotation, in radians, of a transform given by its elements m12, m21, m22, dx and dy.
    /// </summary>
    public static double GetRotationAngle(float m12, float m21, float m22, float dx, float dy)
    {
        return Math.Atan2(-m21, m22);
    }
}
