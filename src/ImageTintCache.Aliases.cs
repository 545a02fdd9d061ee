/// <summary>
/// The names under which the combo's theming reaches the button appearances and the glyph.
/// </summary>
internal partial class ImageTintCache
{
    /// <summary>Default state: <see cref="DefaultAppearance"/>.</summary>
    internal AppearanceSet by_ { get { return DefaultAppearance; } }

    /// <summary>Hot state: <see cref="FirstAppearance"/>.</summary>
    internal AppearanceSet bz_ { get { return FirstAppearance; } }

    /// <summary>Pressed state: <see cref="ThirdAppearance"/>.</summary>
    internal AppearanceSet ca_ { get { return ThirdAppearance; } }

    /// <summary>Disabled state: <see cref="SecondAppearance"/>.</summary>
    internal AppearanceSet cb_ { get { return SecondAppearance; } }

    /// <summary>The glyph: <see cref="SourceImage"/>.</summary>
    internal System.Drawing.Image i
    {
        get { return SourceImage; }
        set { SourceImage = value; }
    }
}
