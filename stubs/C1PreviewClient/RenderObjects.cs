// Stand-in for the print-preview engine C1.C1PreviewClient (outside code that cannot be had): the objects a document is made of.
using System.Drawing;
using System.IO;
using C1.C1PreviewClient.NativeSerialization;
using C1.C1PreviewClient.Util;

namespace C1.C1PreviewClient
{
    /// <summary>
    /// An object of a document: a box with a position (by, bz), a size (ca, cb), a style (cg) and
    /// children (br). Unset positions follow the stacking of the parent (bs); an unset width is the
    /// parent's width and an unset height is the content's height.
    /// </summary>
    internal abstract class RenderObject : IStyleOwner, IC1NativeSerializable
    {
        private readonly Style style = new Style();
        private readonly RenderObjectCollection children;

        protected RenderObject()
        {
            children = new RenderObjectCollection(this);
        }

        /// <summary>
        /// A new object takes the ambient style of the document until it is put into a container.
        /// </summary>
        protected RenderObject(C1PrintDocument document)
            : this()
        {
            style.AmbientParent = document.Style;
        }

        public string Name { get; set; }

        /// <summary>X: the left edge in the parent's content box.</summary>
        public Unit by { get; set; }

        /// <summary>Y: the top edge in the parent's content box.</summary>
        public Unit bz { get; set; }

        /// <summary>The width.</summary>
        public Unit ca { get; set; }

        /// <summary>The height.</summary>
        public Unit cb { get; set; }

        /// <summary>The object's own style.</summary>
        public Style cg
        {
            get { return style; }
        }

        Style IStyleOwner.Style
        {
            get { return style; }
        }

        /// <summary>Visibility.</summary>
        public VisibilityEnum cp { get; set; }

        /// <summary>Whether the object may be split between pages (tables: horizontally).</summary>
        public SplitBehaviorEnum bu { get; set; }

        /// <summary>How children without a position of their own are stacked.</summary>
        public StackingRulesEnum bs { get; set; }

        /// <summary>The children.</summary>
        public RenderObjectCollection br
        {
            get { return children; }
        }

        public virtual void Serialize(SerializationWriter s)
        {
            if (Name != null)
            {
                s.WriteInt32(1);
                s.WriteString(Name);
            }
            WriteUnit(s, 2, by);
            WriteUnit(s, 3, bz);
            WriteUnit(s, 4, ca);
            WriteUnit(s, 5, cb);
            s.WriteInt32(6);
            s.WriteObject(style, false, true);
            s.WriteInt32(7);
            s.WriteEnum((long)cp);
            s.WriteInt32(8);
            s.WriteEnum((long)bu);
            s.WriteInt32(9);
            s.WriteEnum((long)bs);
            if (children.Count > 0)
            {
                s.WriteInt32(10);
                s.WriteObject(children, false, true);
            }
        }

        internal static void WriteUnit(SerializationWriter s, int field, Unit unit)
        {
            if (!unit.IsEmpty)
            {
                s.WriteInt32(field);
                s.WriteLength(unit.AsUnit);
            }
        }

        public virtual void Deserialize(SerializationReader s, int field)
        {
            switch (field)
            {
                case 1: Name = s.ReadString(); break;
                case 2: by = new Unit(s.ReadLength()); break;
                case 3: bz = new Unit(s.ReadLength()); break;
                case 4: ca = new Unit(s.ReadLength()); break;
                case 5: cb = new Unit(s.ReadLength()); break;
                case 6: s.ReadObject(style, null, typeof(Style)); break;
                case 7: cp = (VisibilityEnum)s.ReadEnum(); break;
                case 8: bu = (SplitBehaviorEnum)s.ReadEnum(); break;
                case 9: bs = (StackingRulesEnum)s.ReadEnum(); break;
                case 10: s.ReadObject(children, null, typeof(RenderObjectCollection)); break;
                default: throw new InvalidDataException("Unknown field " + field + " of " + GetType().Name);
            }
        }
    }

    /// <summary>
    /// The children of an object (or of the document body). Each child takes its ambient style
    /// from the owner's style.
    /// </summary>
    internal class RenderObjectCollection : OwnedCollectionBase
    {
        internal RenderObjectCollection(IStyleOwner owner)
        {
            Owner = owner;
        }

        public RenderObject this[int index]
        {
            get { return (RenderObject)GetItem(index); }
        }

        /// <summary>Adds a child.</summary>
        public void c(RenderObject child)
        {
            Add(child);
        }

        protected override void OnInsert(object value)
        {
            ((RenderObject)value).cg.AmbientParent = ((IStyleOwner)Owner).Style;
        }
    }

    /// <summary>
    /// A container of other objects.
    /// </summary>
    internal class RenderArea : RenderObject
    {
        public RenderArea()
        {
        }

        public RenderArea(C1PrintDocument document)
            : base(document)
        {
        }
    }

    /// <summary>
    /// A text. Tags (such as [PageNo] between the document's tag delimiters) are replaced on each
    /// page.
    /// </summary>
    internal class RenderText : RenderObject
    {
        private RenderText()
        {
        }

        public RenderText(C1PrintDocument document)
            : base(document)
        {
        }

        public string Text { get; set; } = "";

        public override void Serialize(SerializationWriter s)
        {
            base.Serialize(s);
            s.WriteInt32(20);
            s.WriteString(Text);
        }

        public override void Deserialize(SerializationReader s, int field)
        {
            if (field == 20)
                Text = s.ReadString();
            else
                base.Deserialize(s, field);
        }
    }

    /// <summary>
    /// An image: its own (c) or one of the document's dictionary (d, the name).
    /// </summary>
    internal class RenderImage : RenderObject
    {
        private RenderImage()
        {
        }

        public RenderImage(C1PrintDocument document)
            : base(document)
        {
        }

        /// <summary>The image.</summary>
        public Image c { get; set; }

        /// <summary>The name of a dictionary image.</summary>
        public string d { get; set; }

        /// <summary>
        /// An image already in the stream is written as a reference to it, so an image shared by
        /// many objects is stored once.
        /// </summary>
        public override void Serialize(SerializationWriter s)
        {
            base.Serialize(s);
            if (c != null)
            {
                bool written = s.Written.IsWritten(c);
                s.WriteInt32(written ? 21 : 20);
                s.WriteTaggedObject(c);
                if (!written)
                {
                    s.WriteObject(c, false, true);
                    s.Written.MarkWritten(c);
                }
            }
            if (d != null)
            {
                s.WriteInt32(22);
                s.WriteString(d);
            }
        }

        public override void Deserialize(SerializationReader s, int field)
        {
            switch (field)
            {
                case 20:
                    int id = s.ReadInt32();
                    c = (Image)s.ReadObject(null, null, typeof(Image));
                    s.Objects.Add(id, c);
                    break;
                case 21:
                    c = (Image)s.ReadTaggedObject();
                    break;
                case 22:
                    d = s.ReadString();
                    break;
                default:
                    base.Deserialize(s, field);
                    break;
            }
        }
    }
}
