/*
 * Keeps four AppearanceSet objects, one per group of AppearanceState values, and answers state
 * lookups for colors, padding and a recolored copy of SourceImage. To recolor, the source pixels
 * are read once into an int array whose top byte becomes the output alpha. Each requested
 * ForeColor is then written into the low 24 bits and copied into a new 32bpp bitmap. Tinted
 * bitmaps are cached per Color and owned by this object: replacing SourceImage or calling Dispose
 * disposes them.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.Runtime.InteropServices;
using System.Collections.Generic;
using C1.Framework;

internal class ImageTintCache : IDisposable
{
    /// <summary>
    /// Tinted images keyed by the requested Color; entries are created by
    /// _GetImageWithBackgroundColor and disposed by _Cleanup.
    /// </summary>
    private readonly Dictionary<Color, Image> _imageMap = new Dictionary<Color, Image>();

    private Image _baseImage;
    /// <summary>
    /// Prepared pixel array of SourceImage, built on first tint and reused for every later color;
    /// reset to null when SourceImage changes.
    /// </summary>
    private int[] _baseImgData;
    private Size _baseImgSize;

    private readonly AppearanceSet _standardTextInfo = new AppearanceSet();
    private readonly AppearanceSet _highlightInfo = new AppearanceSet();
    private readonly AppearanceSet _inactiveInfo = new AppearanceSet();
    private readonly AppearanceSet _selectedInfo = new AppearanceSet();


    /// <summary>
    /// DefaultAppearance serves every state other than Highlight (FirstAppearance), Inactive
    /// (SecondAppearance) and Selected (ThirdAppearance).
    /// </summary>
    public AppearanceSet DefaultAppearance
    {
        get { return _standardTextInfo; }
    }

    public AppearanceSet FirstAppearance
    {
        get { return _highlightInfo; }
    }

    public AppearanceSet SecondAppearance
    {
        get { return _inactiveInfo; }
    }

    public AppearanceSet ThirdAppearance
    {
        get { return _selectedInfo; }
    }

    public Image SourceImage
    {
        get { return _baseImage; }

        set
        {
            // Assigning the same image keeps all caches; a different one drops the pixel array and
            // disposes the tinted images, but the previous source image itself is not disposed
            // here.
            if (_baseImage != value)
            {
                _baseImage = value;
                _baseImgData = null;
                _Cleanup();
            }
        }
    }

    /// <summary>
    /// The image is tinted with the state's ForeColor, not its BackColor.
    /// </summary>
    internal Image GetStateImage(AppearanceState ct)
    {
        switch (ct)
        {
            case AppearanceState.Highlight:
                return _GetImageWithBackgroundColor(_highlightInfo.ForeColor);
            case AppearanceState.Inactive:
                return _GetImageWithBackgroundColor(_inactiveInfo.ForeColor);
            case AppearanceState.Selected:
                return _GetImageWithBackgroundColor(_selectedInfo.ForeColor);
            default:
                return _GetImageWithBackgroundColor(_standardTextInfo.ForeColor);
        }
    }

    internal Color GetStateBackColor(AppearanceState ct)
    {
        switch (ct)
        {
            case AppearanceState.Highlight:
                return _highlightInfo.BackColor;
            case AppearanceState.Inactive:
                return _inactiveInfo.BackColor;
            case AppearanceState.Selected:
                return _selectedInfo.BackColor;
            default:
                return _standardTextInfo.BackColor;
        }
    }

    internal Color GetStateBorderColor(AppearanceState ct)
    {
        switch (ct)
        {
            case AppearanceState.Highlight:
                return _highlightInfo.BorderColor;
            case AppearanceState.Inactive:
                return _inactiveInfo.BorderColor;
            case AppearanceState.Selected:
                return _selectedInfo.BorderColor;
            default:
                return _standardTextInfo.BorderColor;
        }
    }

    internal Thickness GetStatePadding(AppearanceState ct)
    {
        switch (ct)
        {
            case AppearanceState.Highlight:
                return _highlightInfo.Padding;
            case AppearanceState.Inactive:
                return _inactiveInfo.Padding;
            case AppearanceState.Selected:
                return _selectedInfo.Padding;
            default:
                return _standardTextInfo.Padding;
        }
    }

    private Image _GetImageWithBackgroundColor(Color color)
    {
        // The color's alpha is masked off so only RGB reaches the pixels, while the cache key is
        // the full Color, so colors differing only in alpha get separate but identical images.
        int argb = color.ToArgb() & 0xffffff;
        Image im;

        if (!_imageMap.TryGetValue(color, out im))
        {
            im = _baseImage;

            // Without a SourceImage, null is returned and nothing is cached, so a later call tries
            // again.
            if (im != null)
            {
                if (_baseImgData == null)
                {
                    int width = im.Width;
                    int height = im.Height;

                    _baseImgSize = new Size(width, height);
                    _baseImgData = GetImageData(im, width, height);
                }

                im = GetImageWithNewBackgroundColor(_baseImgData, argb, _baseImgSize);
                _imageMap.Add(color, im);
            }
        }

        return im;
    }

    /// <summary>
    /// Draws the source into a temporary 32bpp ARGB bitmap of the same size so any pixel format
    /// reads as ARGB ints, then copies those ints out and disposes the temporary bitmap.
    /// </summary>
    private static int[] GetImageData(Image imSrc, int width, int height)
    {
        int numpix = width * height;
        int[] bits = new int[numpix];

        Bitmap im = new Bitmap(width, height, PixelFormat.Format32bppArgb);
        using (Graphics g = Graphics.FromImage(im))
        {
            g.DrawImage(imSrc, 0, 0, width, height);
        }
        BitmapData imageData = im.LockBits(new Rectangle(0, 0, width, height),
            ImageLockMode.ReadOnly,
            PixelFormat.Format32bppArgb);

        // A 32bpp row is exactly width*4 bytes, so numpix ints cover the locked area with no row
        // padding.
        Marshal.Copy(imageData.Scan0, bits, 0, numpix);
        im.UnlockBits(imageData);
        im.Dispose();

        for (int i = 0; i < numpix; ++i)
        {
            // Inverting then shifting left by 8 moves the inverted R, G and B into the top three
            // bytes and drops the source alpha; only the top byte survives later, so output alpha
            // is 255 minus the source red. Example: 0xFF204060 becomes 0x00DFBF9F, then
            // 0xDFBF9F00, giving alpha 0xDF (223).
            bits[i] = ~bits[i] << 8;
        }

        return bits;
    }

    private static Image GetImageWithNewBackgroundColor(int[] bits, int bgcol, Size sz)
    {
        int numpix = sz.Width*sz.Height;

        // keep the alpha channel, replace the color
        for (int i = 0; i < numpix; i++)
        {
            // Only the low 24 bits are replaced, so the shared array keeps its alpha byte and can
            // be reused for the next color; with color 0x123456 the pixel above becomes
            // 0xDF123456.
            bits[i] &= ~(int) 0xffffff;

            bits[i] |= bgcol;
        }

        Bitmap im = new Bitmap(sz.Width, sz.Height, PixelFormat.Format32bppArgb);

        BitmapData imageData = im.LockBits(new Rectangle(0, 0, sz.Width, sz.Height),
            ImageLockMode.WriteOnly,
            PixelFormat.Format32bppArgb);
        Marshal.Copy(bits, 0, imageData.Scan0, numpix);
        im.UnlockBits(imageData);

        return im;
    }

    private void _Cleanup()
    {
        foreach (Image im in _imageMap.Values)
        {
            im?.Dispose();
        }

        _imageMap.Clear();
    }
    
    /// <summary>
    /// Disposes only the generated tinted images; SourceImage stays with whoever assigned it.
    /// </summary>
    public void Dispose()
    {
        _Cleanup();
    }
}
