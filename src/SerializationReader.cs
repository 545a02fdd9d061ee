using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.IO;
using System.Reflection;
using System.Text;
using C1.C1PreviewClient;
using C1.C1PreviewClient.NativeSerialization;

/// <summary>
/// Reads what <see cref="BinarySerializer"/> writes: the primitives in the same binary form, the
/// object layouts (null flag; kind 1 native object, 2 handler, 3 converter text, or a value tag
/// 4-54), the numbered type names and the object ids.
/// </summary>
internal class SerializationReader : ObjectReaderContext, IDisposable
{
    private static readonly Dictionary<string, Type> typeCache = new Dictionary<string, Type>();
    private BinaryReader input;
    // Type names in the order they first appear; a type id n stands for the n-th name.
    private readonly List<string> typeNames = new List<string>();

    public SerializationReader(Stream stream)
    {
        input = new BinaryReader(stream, Encoding.Unicode, true);
    }

    /// <summary>
    /// Closes the reader and leaves the stream open.
    /// </summary>
    public void Dispose()
    {
        if (input != null)
        {
            input.Close();
            input = null;
        }
    }

    /// <summary>
    /// The type of the name (searched in the loaded and referenced assemblies), else expectedType.
    /// </summary>
    internal static Type ResolveType(string typeName, Type expectedType)
    {
        Type type = null;
        if (!string.IsNullOrEmpty(typeName))
        {
            lock (typeCache)
            {
                if (!typeCache.TryGetValue(typeName, out type))
                {
                    type = C1.Util.FindTypeByName.Find(typeName);
                    typeCache.Add(typeName, type);
                }
            }
        }
        if (type == null)
            type = expectedType;
        if (type == null)
            throw new InvalidDataException("Unknown type in the stream: " + typeName);
        return type;
    }

    public int ReadInt32() { return input.ReadInt32(); }
    public long ReadInt64() { return input.ReadInt64(); }
    public short ReadInt16() { return input.ReadInt16(); }
    public uint ReadUInt32() { return input.ReadUInt32(); }
    public ushort ReadUInt16() { return input.ReadUInt16(); }
    public ulong ReadUInt64() { return input.ReadUInt64(); }
    public byte ReadByte() { return input.ReadByte(); }
    public bool ReadBoolean() { return input.ReadBoolean(); }
    public double ReadDouble() { return input.ReadDouble(); }
    public float ReadSingle() { return input.ReadSingle(); }
    public decimal ReadDecimal() { return input.ReadDecimal(); }
    public char ReadChar() { return input.ReadChar(); }
    public long ReadEnum() { return input.ReadInt64(); }
    public int ReadCount() { return input.ReadInt32(); }
    public Color ReadColor() { return Color.FromArgb(input.ReadInt32()); }
    public DateTime ReadDateTime() { return new DateTime(input.ReadInt64()); }

    /// <summary>
    /// A null flag, then the string data.
    /// </summary>
    public string ReadString()
    {
        return input.ReadBoolean() ? null : ReadStringData();
    }

    // The byte count, then the UTF-16 characters.
    private string ReadStringData()
    {
        int byteCount = input.ReadInt32();
        return Encoding.Unicode.GetString(input.ReadBytes(byteCount));
    }

    // A type name as written by the writer's type table; every name read is numbered.
    private string ReadTypeNameData()
    {
        return Number(ReadStringData());
    }

    private string Number(string typeName)
    {
        if (typeName.Length > 0 && !typeNames.Contains(typeName))
            typeNames.Add(typeName);
        return typeName;
    }

    /// <summary>
    /// The type written by WriteObjectType: an id (high bit set), nothing (0), or a new name.
    /// </summary>
    private string ReadObjectTypeName()
    {
        int n = input.ReadInt32();
        if (n < 0)
            return typeNames[(n & int.MaxValue) - 1];
        return n == 0 ? null : Number(Encoding.Unicode.GetString(input.ReadBytes(n)));
    }

    public Type ReadTypeName()
    {
        string name = ReadTypeNameData();
        return name.Length == 0 ? null : ResolveType(name, null);
    }

    /// <summary>
    /// The type name (null when none was written) and the id written by WriteTypeInfo.
    /// </summary>
    public void ReadTypeInfo(out string typeName, out int id)
    {
        typeName = ReadObjectTypeName();
        id = input.ReadInt32();
    }

    /// <summary>
    /// An object written before and referred to by its id (WriteTaggedObject).
    /// </summary>
    public object ReadTaggedObject()
    {
        return Objects.Get(input.ReadInt32());
    }

    /// <summary>
    /// The contents of a stream (null when it was empty or null).
    /// </summary>
    public MemoryStream ReadStream()
    {
        int length = input.ReadInt32();
        if (length == 0)
            return null;
        return new MemoryStream(input.ReadBytes(length));
    }

    public Image ReadImage()
    {
        MemoryStream stream = ReadStream();
        // The image keeps reading from its stream, so the stream stays open with it.
        return stream == null ? null : Image.FromStream(stream);
    }

    public Icon ReadIcon()
    {
        MemoryStream stream = ReadStream();
        return stream == null ? null : new Icon(stream);
    }

    public Color[] ReadColorArray()
    {
        return ReadArray(ReadColor);
    }

    public float[] ReadFloatArray()
    {
        return ReadArray(ReadSingle);
    }

    public float[] ReadMatrixElements()
    {
        return ReadFloatArray();
    }

    public Matrix ReadMatrix()
    {
        float[] e = ReadMatrixElements();
        return new Matrix(e[0], e[1], e[2], e[3], e[4], e[5]);
    }

    public RectangleF ReadRectangleF()
    {
        return new RectangleF(input.ReadSingle(), input.ReadSingle(), input.ReadSingle(), input.ReadSingle());
    }

    public PointF ReadPoint()
    {
        return new PointF(input.ReadSingle(), input.ReadSingle());
    }

    private Rectangle ReadRectangle()
    {
        return new Rectangle(input.ReadInt32(), input.ReadInt32(), input.ReadInt32(), input.ReadInt32());
    }

    // Reads an array written as its length (-1 for null) and the items.
    private T[] ReadArray<T>(Func<T> readItem)
    {
        int n = ReadCount();
        if (n < 0)
            return null;
        T[] a = new T[n];
        for (int i = 0; i < n; i++)
            a[i] = readItem();
        return a;
    }

    /// <summary>
    /// A length written by WriteLength: 1 null, 2 auto, 3 absolute, 4 reference, 5 expression.
    /// </summary>
    public LengthBase ReadLength()
    {
        switch (input.ReadInt32())
        {
            case 1:
                return null;
            case 2:
                return new LengthAuto();
            case 3:
                return new LengthAbs(input.ReadDouble(), (UnitTypeEnum)ReadEnum());
            case 4:
                return new LengthRef((DimensionEnum)ReadEnum(), ReadArray(() => ReadObject(null, null, null)));
            case 5:
                object[] elements = new object[input.ReadInt32()];
                for (int i = 0; i < elements.Length; i++)
                    elements[i] = ReadExpressionElement();
                return new LengthExp(elements);
            default:
                throw new InvalidDataException("Bad length in the stream.");
        }
    }

    private object ReadExpressionElement()
    {
        int code = input.ReadInt32();
        switch (code)
        {
            case 1: return LengthExp.Bracket;
            case 2: return LengthExp.EmptyArg;
            case 3: return new Unit(ReadLength());
            case 4: return ReadLength();
            case 5: return ReadObject(null, null, null);
            case 6: return LengthExp.Add;
            case 7: return LengthExp.Sub;
            case 8: return LengthExp.Mul;
            case 9: return LengthExp.Div;
            case 10: return LengthExp.Percent;
            case 11: return LengthExp.UnMinus;
            case 12: return LengthExp.UnPlus;
            case 13: return new LengthExp.OpFunction(LengthExp.Max, input.ReadInt32());
            case 14: return new LengthExp.OpFunction(LengthExp.Min, input.ReadInt32());
            default: throw new InvalidDataException("Bad expression element in the stream.");
        }
    }

    /// <summary>
    /// Reads the fields of a native-serializable object (each a nonzero tag and its value) up to
    /// the terminating 0. While they are read, the object is the owner of what is read for it.
    /// </summary>
    public void ReadCustom(IC1NativeSerializable value)
    {
        Objects.RegisterObject(value);
        for (int field = input.ReadInt32(); field != 0; field = input.ReadInt32())
            value.Deserialize(this, field);
        Objects.UnregisterObject();
    }

    /// <summary>
    /// Reads an object in any of the layouts. existing is filled instead of a new object where the
    /// layout allows it; serializer is the handler to use when the stream names none; expectedType
    /// is created when the stream has no type name.
    /// </summary>
    public object ReadObject(object existing, ValueSerializer serializer, Type expectedType)
    {
        if (input.ReadBoolean())
            return null;
        int kind = input.ReadInt32();
        object obj = existing;
        switch (kind)
        {
            case 1:
            {
                string typeName = ReadObjectTypeName();
                int id = input.ReadInt32();
                bool noAdd;
                Objects.CreateObject(typeName, id, expectedType, ref obj, out noAdd);
                ReadCustom((IC1NativeSerializable)obj);
                return obj;
            }
            case 2:
            {
                string typeName = ReadObjectTypeName();
                int id = input.ReadInt32();
                if (typeName != null)
                    serializer = GetSerializer(typeName);
                serializer.ReadValue(this, expectedType, id, ref obj);
                return obj;
            }
            case 3:
            {
                Type type = ResolveType(ReadTypeNameData(), expectedType);
                string text = ReadStringData();
                obj = TypeHelper.GetConverter(type).ConvertFrom(text);
                Objects.Add(input.ReadInt32(), obj);
                return obj;
            }
            default:
                return ReadTaggedValue(kind);
        }
    }

    /// <summary>
    /// Reads an item written by WriteObject(object) into the list: the item has no type in the
    /// stream and is created as the type of the list's indexer.
    /// </summary>
    public void ReadObject(IList target)
    {
        target.Add(ReadObject(null, null, ItemType(target.GetType())));
    }

    private static Type ItemType(Type listType)
    {
        for (Type t = listType; t != null; t = t.BaseType)
        {
            PropertyInfo indexer = t.GetProperty("Item", BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly);
            if (indexer != null)
                return indexer.PropertyType;
        }
        return null;
    }

    // A handler named in the stream: its static Instance, or a new one.
    private static ValueSerializer GetSerializer(string typeName)
    {
        Type type = ResolveType(typeName, null);
        FieldInfo instance = type.GetField("Instance", BindingFlags.Public | BindingFlags.Static | BindingFlags.DeclaredOnly);
        return (ValueSerializer)(instance != null ? instance.GetValue(null) : Activator.CreateInstance(type, true));
    }

    // The value after one of BinarySerializer's value tags.
    private object ReadTaggedValue(int tag)
    {
        switch (tag)
        {
            case 4: return ReadByte();
            case 5: return ReadInt32();
            case 6: return ReadInt16();
            case 7: return ReadInt64();
            case 8: return ReadUInt32();
            case 9: return ReadUInt16();
            case 10: return ReadUInt64();
            case 11: return ReadDecimal();
            case 12: return ReadSingle();
            case 13: return ReadDouble();
            case 14: return ReadString();
            case 15: return ReadBoolean();
            case 16: return ReadColor();
            case 18: return (ImageAlignHorzEnum)ReadEnum();
            case 19: return (ImageAlignVertEnum)ReadEnum();
            case 20: return (AlignHorzEnum)ReadEnum();
            case 21: return (AlignVertEnum)ReadEnum();
            case 22: return (TextPositionEnum)ReadEnum();
            case 23: return (FlowAlignEnum)ReadEnum();
            case 24: return (WordWrapMode)ReadEnum();
            case 25: return ReadDateTime();
            case 26: return ReadTypeName();
            case 27: return ReadRectangle();
            case 28: return ReadChar();
            case 29: return ReadArray(ReadChar);
            case 32: return ReadArray(ReadInt32);
            case 33: return ReadArray(ReadString);
            case 34: return ReadFloatArray();
            case 35: return ReadArray(ReadDouble);
            case 36: return ReadColorArray();
            case 38: return ReadRectangleF();
            case 39: return ReadPoint();
            case 40: return ReadArray(ReadByte);
            case 42: return ReadArray(() => new Unit(ReadLength()));
            case 44: return ReadArray(() => new UnitPoint(new Unit(ReadLength()), new Unit(ReadLength())));
            case 47: return ReadImage();
            case 48: return ReadIcon();
            case 49: return ReadLength();
            case 53: return (System.Drawing.Printing.PaperKind)ReadEnum();
            case 54: return DBNull.Value;
            default: throw new InvalidDataException("Bad value tag in the stream: " + tag);
        }
    }
}
