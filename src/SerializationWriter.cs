using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.IO;
using C1.C1PreviewClient;
using C1.C1PreviewClient.NativeSerialization;

/// <summary>
/// Base of the native serialization writers. A concrete writer (BinarySerializer) defines how the
/// primitives and objects are put into the stream; the composite values here (arrays, matrices,
/// rectangles, points, counts) are written through those primitives, and
/// <see cref="SerializationReader"/> reads them back in the same order.
/// </summary>
internal abstract class SerializationWriter : ObjectReaderContext, IDisposable
{
    protected SerializationWriter(Stream stream)
    {
        if (stream == null)
            throw new ArgumentNullException("stream");
    }

    public abstract void Dispose();
    public abstract void WriteObjectType(object value, bool writeType);
    public abstract void WriteInt32(int value);
    public abstract void WriteInt64(long value);
    public abstract void WriteInt16(short value);
    public abstract void WriteUInt32(uint value);
    public abstract void WriteUInt16(ushort value);
    public abstract void WriteUInt64(ulong value);
    public abstract void WriteByte(byte value);
    public abstract void WriteBoolean(bool value);
    public abstract void WriteDouble(double value);
    public abstract void WriteSingle(float value);
    public abstract void WriteDecimal(decimal value);
    public abstract void WriteChar(char value);
    public abstract void WriteString(string value);
    public abstract void WriteColor(Color value);
    public abstract void WriteDateTime(DateTime value);
    public abstract void WriteTypeName(Type value);
    public abstract void WriteEnum(long value);
    public abstract void WriteStream(Stream value);
    public abstract void WriteCustom<T>(T value) where T : IC1NativeSerializable;
    public abstract void WriteNativeSerializable(IC1NativeSerializable value, bool writeId, bool writeType);
    public abstract void WriteObjectWithHandler(object value, ValueSerializer serializer, bool writeId, bool throwOnFailure, bool writeType);
    public abstract void WriteObject(object value, bool writeId, bool throwOnFailure);
    public abstract void WriteTaggedObject(object value);
    public abstract void WriteImage(Image image);
    public abstract void WriteIcon(Icon icon);
    public abstract void WriteLength(LengthBase length);

    /// <summary>
    /// Writes an item of an untyped list: a native-serializable object with neither type nor id,
    /// which the reader creates from the list's item type.
    /// </summary>
    public void WriteObject(object value)
    {
        WriteNativeSerializable((IC1NativeSerializable)value, false, false);
    }

    public void WriteObject(IC1NativeSerializable value, bool writeId, bool writeType)
    {
        WriteNativeSerializable(value, writeId, writeType);
    }

    public void WriteObject(object value, ValueSerializer serializer, bool writeId, bool throwOnFailure, bool writeType)
    {
        WriteObjectWithHandler(value, serializer, writeId, throwOnFailure, writeType);
    }

    /// <summary>
    /// The type of a value written by a handler (or nothing when writeType is false), then the
    /// value's id, so the reader can create the object or find the one read before.
    /// </summary>
    public void WriteTypeInfo(object value, bool writeType)
    {
        WriteObjectType(value, writeType);
        WriteTaggedObject(value);
    }

    public void WriteCount(int count)
    {
        WriteInt32(count);
    }

    public void WriteColorArray(Color[] value)
    {
        WriteArray(value, WriteColor);
    }

    public void WriteFloatArray(float[] value)
    {
        WriteArray(value, WriteSingle);
    }

    /// <summary>
    /// Arrays are written as their length (-1 for null) followed by the items.
    /// </summary>
    private void WriteArray<T>(T[] value, Action<T> writeItem)
    {
        WriteCount(value == null ? -1 : value.Length);
        if (value != null)
        {
            foreach (T item in value)
                writeItem(item);
        }
    }

    /// <summary>
    /// The six elements of the matrix.
    /// </summary>
    public void WriteMatrix(Matrix value)
    {
        WriteFloatArray(value.Elements);
    }

    public void WriteRectangleF(RectangleF value)
    {
        WriteSingle(value.X);
        WriteSingle(value.Y);
        WriteSingle(value.Width);
        WriteSingle(value.Height);
    }

    public void WritePoint(PointF value)
    {
        WriteSingle(value.X);
        WriteSingle(value.Y);
    }

    internal void WriteRectangle(Rectangle value)
    {
        WriteInt32(value.X);
        WriteInt32(value.Y);
        WriteInt32(value.Width);
        WriteInt32(value.Height);
    }

    internal void WriteCharArray(char[] value)
    {
        WriteArray(value, WriteChar);
    }

    internal void WriteInt32Array(int[] value)
    {
        WriteArray(value, WriteInt32);
    }

    internal void WriteStringArray(string[] value)
    {
        WriteArray(value, WriteString);
    }

    internal void WriteDoubleArray(double[] value)
    {
        WriteArray(value, WriteDouble);
    }

    internal void WriteByteArray(byte[] value)
    {
        WriteArray(value, WriteByte);
    }

    internal void WriteUnitArray(Unit[] value)
    {
        WriteArray(value, u => WriteLength(u.AsUnit));
    }

    internal void WriteUnitPointArray(UnitPoint[] value)
    {
        WriteArray(value, p =>
        {
            WriteLength(p.X.AsUnit);
            WriteLength(p.Y.AsUnit);
        });
    }

    internal void WriteObjectArray(object[] value)
    {
        WriteArray(value, o => WriteObject(o, false, true));
    }
}

/// <summary>
/// Writes and reads the values of one kind of object for which the object itself has no native
/// serialization (brushes, blends, lists...). <see cref="TypeHelper.GetSerializer"/> finds the handler of a
/// value.
/// </summary>
internal abstract class ValueSerializer
{
    public abstract void WriteValue(SerializationWriter s, object obj, bool serializeType);

    public abstract void ReadValue(SerializationReader s, Type expectedType, int id, ref object obj);
}

/// <summary>
/// Serializes Blend.
/// </summary>
internal class BlendSerializer : ValueSerializer
{
    public static readonly BlendSerializer Instance = new BlendSerializer();

    /// <summary>
    /// Factors, then positions.
    /// </summary>
    public override void WriteValue(SerializationWriter s, object obj, bool serializeType)
    {
        Blend b = (Blend)obj;
        s.WriteFloatArray(b.Factors);
        s.WriteFloatArray(b.Positions);
    }

    public override void ReadValue(SerializationReader s, Type expectedType, int id, ref object obj)
    {
        float[] factors = s.ReadFloatArray();
        float[] positions = s.ReadFloatArray();
        Blend b = new Blend(factors.Length);
        b.Factors = factors;
        b.Positions = positions;
        obj = b;
        ((ObjectReaderContext)s).Objects.Add(id, obj);
    }
}
