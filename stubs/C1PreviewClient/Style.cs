// Stand-in for the print-preview engine C1.C1PreviewClient (outside code that cannot be had): styles, lines and image alignment.
using System.Collections.Generic;
using System.Drawing;
using C1.C1PreviewClient.NativeSerialization;

namespace C1.C1PreviewClient
{
    /// <summary>
    /// An object that has a style.
    /// </summary>
    internal interface IStyleOwner
    {
        Style Style { get; }
    }

    /// <summary>
    /// A set of display properties. A property that is not set here comes from the Parent style;
    /// the ambient ones (font, text colour, alignment, word wrap, image alignment, grid lines) then
    /// come from the AmbientParent, the style of the container the object is in; others (back
    /// colour, borders, padding, background image) take their defaults.
    /// </summary>
    internal class Style : IC1NativeSerializable
    {
        internal enum Key
        {
            Font = 1, TextColor, BackColor, WordWrap, TextAlignHorz, TextAlignVert, ImageAlign,
            BackgroundImage, BackgroundImageAlign,
            GridLeft, GridTop, GridRight, GridBottom,
            BorderLeft, BorderTop, BorderRight, BorderBottom,
            PaddingLeft, PaddingTop, PaddingRight, PaddingBottom
        }

        private static readonly Dictionary<Key, object> defaults = new Dictionary<Key, object>
        {
            { Key.Font, SystemFonts.DefaultFont },
            { Key.TextColor, Color.Black },
            { Key.BackColor, Color.Transparent },
            { Key.WordWrap, true },
            { Key.TextAlignHorz, AlignHorzEnum.Left },
            { Key.TextAlignVert, AlignVertEnum.Top },
            { Key.ImageAlign, new ImageAlign() },
            { Key.BackgroundImage, null },
            { Key.BackgroundImageAlign, new ImageAlign() },
            { Key.GridLeft, LineDef.Empty }, { Key.GridTop, LineDef.Empty }, { Key.GridRight, LineDef.Empty }, { Key.GridBottom, LineDef.Empty },
            { Key.BorderLeft, LineDef.Empty }, { Key.BorderTop, LineDef.Empty }, { Key.BorderRight, LineDef.Empty }, { Key.BorderBottom, LineDef.Empty },
            { Key.PaddingLeft, new Unit(0, UnitTypeEnum.Document) }, { Key.PaddingTop, new Unit(0, UnitTypeEnum.Document) },
            { Key.PaddingRight, new Unit(0, UnitTypeEnum.Document) }, { Key.PaddingBottom, new Unit(0, UnitTypeEnum.Document) },
        };

        private readonly Dictionary<Key, object> values = new Dictionary<Key, object>();

        /// <summary>
        /// The style this one is based on: every property not set here comes from it.
        /// </summary>
        internal Style Parent;

        /// <summary>
        /// The style of the container: ambient properties not set here or in Parent come from it.
        /// </summary>
        internal Style AmbientParent;

        private static bool IsAmbient(Key key)
        {
            return (key <= Key.ImageAlign && key != Key.BackColor) || (key >= Key.GridLeft && key <= Key.GridBottom);
        }

        private bool TryGet(Key key, out object value)
        {
            if (values.TryGetValue(key, out value))
                return true;
            if (Parent != null && Parent.TryGet(key, out value))
                return true;
            return IsAmbient(key) && AmbientParent != null && AmbientParent.TryGet(key, out value);
        }

        internal object Get(Key key)
        {
            object value;
            return TryGet(key, out value) ? value : defaults[key];
        }

        /// <summary>
        /// True when the property is set in this style or a style it is based on.
        /// </summary>
        internal bool IsSet(Key key)
        {
            object value;
            return values.ContainsKey(key) || (Parent != null && Parent.TryGet(key, out value));
        }

        internal void Set(Key key, object value)
        {
            values[key] = value;
        }

        public Font Font
        {
            get { return (Font)Get(Key.Font); }
            set { Set(Key.Font, value); }
        }

        public Color TextColor
        {
            get { return (Color)Get(Key.TextColor); }
            set { Set(Key.TextColor, value); }
        }

        public Color BackColor
        {
            get { return (Color)Get(Key.BackColor); }
            set { Set(Key.BackColor, value); }
        }

        public bool WordWrap
        {
            get { return (bool)Get(Key.WordWrap); }
            set { Set(Key.WordWrap, value); }
        }

        public AlignHorzEnum TextAlignHorz
        {
            get { return (AlignHorzEnum)Get(Key.TextAlignHorz); }
            set { Set(Key.TextAlignHorz, value); }
        }

        public AlignVertEnum TextAlignVert
        {
            get { return (AlignVertEnum)Get(Key.TextAlignVert); }
            set { Set(Key.TextAlignVert, value); }
        }

        public ImageAlign ImageAlign
        {
            get { return (ImageAlign)Get(Key.ImageAlign); }
            set { Set(Key.ImageAlign, value); }
        }

        public Image BackgroundImage
        {
            get { return (Image)Get(Key.BackgroundImage); }
            set { Set(Key.BackgroundImage, value); }
        }

        /// <summary>
        /// This style's own background image alignment, created when first asked for.
        /// </summary>
        public ImageAlign BackgroundImageAlign
        {
            get
            {
                object value;
                if (!values.TryGetValue(Key.BackgroundImageAlign, out value))
                    Set(Key.BackgroundImageAlign, value = new ImageAlign());
                return (ImageAlign)value;
            }
        }

        /// <summary>
        /// The lines between table cells.
        /// </summary>
        public StyleSides<LineDef> GridLines
        {
            get { return new StyleSides<LineDef>(this, Key.GridLeft); }
        }

        /// <summary>
        /// The lines around the object.
        /// </summary>
        public StyleSides<LineDef> Borders
        {
            get { return new StyleSides<LineDef>(this, Key.BorderLeft); }
        }

        public StyleSides<Unit> Padding
        {
            get { return new StyleSides<Unit>(this, Key.PaddingLeft); }
        }

        /// <summary>
        /// Each property set in this style is a field whose tag is the property's key. A font is
        /// written as its family, size in points and style.
        /// </summary>
        public void Serialize(SerializationWriter s)
        {
            foreach (KeyValuePair<Key, object> pair in values)
            {
                s.WriteInt32((int)pair.Key);
                if (pair.Key == Key.Font)
                {
                    Font font = (Font)pair.Value;
                    s.WriteString(font.FontFamily.Name);
                    s.WriteSingle(font.SizeInPoints);
                    s.WriteInt32((int)font.Style);
                }
                else if (pair.Value is Unit)
                    s.WriteLength(((Unit)pair.Value).AsUnit);
                else
                    s.WriteObject(pair.Value, false, true);
            }
        }

        public void Deserialize(SerializationReader s, int field)
        {
            Key key = (Key)field;
            if (key == Key.Font)
                Set(key, new Font(s.ReadString(), s.ReadSingle(), (FontStyle)s.ReadInt32(), GraphicsUnit.Point));
            else if (key >= Key.PaddingLeft)
                Set(key, new Unit(s.ReadLength()));
            else
                Set(key, s.ReadObject(null, null, null));
        }
    }

    /// <summary>
    /// Four values of a style, one a side (left, top, right, bottom), set one by one or all at once.
    /// </summary>
    internal class StyleSides<T>
    {
        private readonly Style style;
        private readonly Style.Key left;

        internal StyleSides(Style style, Style.Key left)
        {
            this.style = style;
            this.left = left;
        }

        private void Set(int side, T value)
        {
            style.Set(left + side, value);
        }

        public T Left { get { return this[0]; } set { Set(0, value); } }
        public T Top { get { return this[1]; } set { Set(1, value); } }
        public T Right { get { return this[2]; } set { Set(2, value); } }
        public T Bottom { get { return this[3]; } set { Set(3, value); } }

        /// <summary>
        /// Sets all four values; reads the left one.
        /// </summary>
        public T All
        {
            get { return Left; }
            set
            {
                for (int side = 0; side < 4; side++)
                    Set(side, value);
            }
        }

        /// <summary>
        /// True when the value of the side (0 left, 1 top, 2 right, 3 bottom) is set in the style
        /// or a style it is based on.
        /// </summary>
        internal bool IsSet(int side)
        {
            return style.IsSet(left + side);
        }

        internal T this[int side]
        {
            get { return (T)style.Get(left + side); }
        }
    }

    /// <summary>
    /// A line: its width and colour. Empty draws nothing.
    /// </summary>
    internal class LineDef : IC1NativeSerializable
    {
        public static readonly LineDef Default = new LineDef(Unit.LineWidth, Color.Black);
        public static readonly LineDef Empty = new LineDef(new Unit(0, UnitTypeEnum.Document), Color.Transparent);

        private LineDef()
        {
        }

        public LineDef(string width, Color color)
            : this(new Unit(width), color)
        {
        }

        public LineDef(Unit width, Color color)
        {
            Width = width;
            Color = color;
        }

        public Unit Width { get; private set; }

        public Color Color { get; private set; }

        public void Serialize(SerializationWriter s)
        {
            s.WriteInt32(1);
            s.WriteLength(Width.AsUnit);
            s.WriteInt32(2);
            s.WriteColor(Color);
        }

        public void Deserialize(SerializationReader s, int field)
        {
            if (field == 1)
                Width = new Unit(s.ReadLength());
            else
                Color = s.ReadColor();
        }
    }

    /// <summary>
    /// How an image is placed in its box: aligned, stretched, scaled to fit, or tiled.
    /// </summary>
    internal class ImageAlign : IC1NativeSerializable
    {
        public ImageAlignHorzEnum AlignHorz { get; set; }
        public ImageAlignVertEnum AlignVert { get; set; }
        public bool BestFit { get; set; }
        public bool KeepAspectRatio { get; set; } = true;
        public bool StretchHorz { get; set; }
        public bool StretchVert { get; set; }
        public bool TileHorz { get; set; }
        public bool TileVert { get; set; }

        public void Serialize(SerializationWriter s)
        {
            s.WriteInt32(1);
            s.WriteInt32((int)AlignHorz);
            s.WriteInt32(2);
            s.WriteInt32((int)AlignVert);
            s.WriteInt32(3);
            s.WriteInt32((BestFit ? 1 : 0) | (KeepAspectRatio ? 2 : 0) | (StretchHorz ? 4 : 0) | (StretchVert ? 8 : 0) | (TileHorz ? 16 : 0) | (TileVert ? 32 : 0));
        }

        public void Deserialize(SerializationReader s, int field)
        {
            int value = s.ReadInt32();
            if (field == 1)
                AlignHorz = (ImageAlignHorzEnum)value;
            else if (field == 2)
                AlignVert = (ImageAlignVertEnum)value;
            else
            {
                BestFit = (value & 1) != 0;
                KeepAspectRatio = (value & 2) != 0;
                StretchHorz = (value & 4) != 0;
                StretchVert = (value & 8) != 0;
                TileHorz = (value & 16) != 0;
                TileVert = (value & 32) != 0;
            }
        }
    }
}
