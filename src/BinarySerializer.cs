/// <summary>
/// Writes values and object graphs to a stream in a tagged binary layout, sending all bytes through
/// one shared BinaryStreamWriter. WriteObject is the general entry point: it writes a null flag,
/// then tries each path in a fixed order. The order is native serializable (kind 1), a registered
/// handler (kind 2), length, image, icon, the exact-type table built by the static constructor, and
/// last a string round trip through a TypeConverter (kind 3). Type names and object ids come from
/// the Written registry on the context, so a type seen earlier can be written as an id instead of a
/// name. Nested parts such as length expressions recurse back into WriteLength and WriteObject.
/// </summary>
internal class BinarySerializer : SerializationWriter
{
    /// <summary>
    /// Lookup keyed on the exact runtime type, so a subclass or an unlisted enum never matches and
    /// falls through to the converter path in WriteObject. Each entry writes an int32 tag, then the
    /// payload.
    /// </summary>
    private static System.Collections.Generic.Dictionary<System.Type, WriteAction> valueWriters;

    /// <summary>
    /// Shared writer over the constructor's stream; set to null by Dispose.
    /// </summary>
    private BinaryStreamWriter output;

    /// <summary>
    /// Writes 0 when no id is wanted or the value is null, otherwise the id the Written registry
    /// assigns to this object.
    /// </summary>
    private void WriteObjectId(object value, bool writeId)
    {
        if (writeId && value != null)
        {
            output.Write(((ObjectReaderContext)(object)this).Written.GetObjectId(value));
        }
        else
        {
            output.Write(0);
        }
    }

    static BinarySerializer()
    {
        // Dictionary.Add throws on a duplicate key, so each type can appear only once here. For
        // example a boxed (short)7 is written as tag 6 (int32), then 2 bytes of payload.
        valueWriters = new System.Collections.Generic.Dictionary<System.Type, WriteAction>();
        valueWriters.Add(typeof(System.DBNull), delegate(BinarySerializer writer, object v)
        {
            // DBNull carries no data, so only its tag is written.
            writer.WriteInt32(54);
        });
        valueWriters.Add(typeof(byte), delegate(BinarySerializer writer, object v)
        {
            writer.WriteInt32(4);
            writer.WriteByte((byte)v);
        });
        valueWriters.Add(typeof(int), delegate(BinarySerializer writer, object v)
        {
            writer.WriteInt32(5);
            writer.WriteInt32((int)v);
        });
        valueWriters.Add(typeof(short), delegate(BinarySerializer writer, object v)
        {
            writer.WriteInt32(6);
            writer.WriteInt16((short)v);
        });
        valueWriters.Add(typeof(long), delegate(BinarySerializer writer, object v)
        {
            writer.WriteInt32(7);
            writer.WriteInt64((long)v);
        });
        valueWriters.Add(typeof(uint), delegate(BinarySerializer writer, object v)
        {
            writer.WriteInt32(8);
            writer.WriteUInt32((uint)v);
        });
        valueWriters.Add(typeof(ushort), delegate(BinarySerializer writer, object v)
        {
            writer.WriteInt32(9);
            writer.WriteUInt16((ushort)v);
        });
        valueWriters.Add(typeof(ulong), delegate(BinarySerializer writer, object v)
        {
            writer.WriteInt32(10);
            writer.WriteUInt64((ulong)v);
        });
        valueWriters.Add(typeof(decimal), delegate(BinarySerializer writer, object v)
        {
            writer.WriteInt32(11);
            writer.WriteDecimal((decimal)v);
        });
        valueWriters.Add(typeof(float), delegate(BinarySerializer writer, object v)
        {
            writer.WriteInt32(12);
            writer.WriteSingle((float)v);
        });
        valueWriters.Add(typeof(double), delegate(BinarySerializer writer, object v)
        {
            writer.WriteInt32(13);
            writer.WriteDouble((double)v);
        });
        valueWriters.Add(typeof(string), delegate(BinarySerializer writer, object v)
        {
            writer.WriteInt32(14);
            writer.WriteString((string)v);
        });
        valueWriters.Add(typeof(bool), delegate(BinarySerializer writer, object v)
        {
            writer.WriteInt32(15);
            writer.WriteBoolean((bool)v);
        });
        valueWriters.Add(typeof(System.Drawing.Color), delegate(BinarySerializer writer, object v)
        {
            writer.WriteInt32(16);
            writer.WriteColor((System.Drawing.Color)v);
        });
        valueWriters.Add(typeof(C1.C1PreviewClient.ImageAlignHorzEnum), delegate(BinarySerializer writer, object v)
        {
            writer.WriteInt32(18);
            // Enum values are widened to long by WriteEnum, so each takes 8 bytes after its tag.
            writer.WriteEnum((int)(C1.C1PreviewClient.ImageAlignHorzEnum)v);
        });
        valueWriters.Add(typeof(C1.C1PreviewClient.ImageAlignVertEnum), delegate(BinarySerializer writer, object v)
        {
            writer.WriteInt32(19);
            writer.WriteEnum((int)(C1.C1PreviewClient.ImageAlignVertEnum)v);
        });
        valueWriters.Add(typeof(C1.C1PreviewClient.AlignHorzEnum), delegate(BinarySerializer writer, object v)
        {
            writer.WriteInt32(20);
            writer.WriteEnum((int)(C1.C1PreviewClient.AlignHorzEnum)v);
        });
        valueWriters.Add(typeof(C1.C1PreviewClient.AlignVertEnum), delegate(BinarySerializer writer, object v)
        {
            writer.WriteInt32(21);
            writer.WriteEnum((int)(C1.C1PreviewClient.AlignVertEnum)v);
        });
        valueWriters.Add(typeof(C1.C1PreviewClient.TextPositionEnum), delegate(BinarySerializer writer, object v)
        {
            writer.WriteInt32(22);
            writer.WriteEnum((int)(C1.C1PreviewClient.TextPositionEnum)v);
        });
        valueWriters.Add(typeof(C1.C1PreviewClient.FlowAlignEnum), delegate(BinarySerializer writer, object v)
        {
            writer.WriteInt32(23);
            writer.WriteEnum((int)(C1.C1PreviewClient.FlowAlignEnum)v);
        });
        valueWriters.Add(typeof(C1.C1PreviewClient.WordWrapMode), delegate(BinarySerializer writer, object v)
        {
            writer.WriteInt32(24);
            writer.WriteEnum((int)(C1.C1PreviewClient.WordWrapMode)v);
        });
        valueWriters.Add(typeof(System.DateTime), delegate(BinarySerializer writer, object v)
        {
            writer.WriteInt32(25);
            writer.WriteDateTime((System.DateTime)v);
        });
        valueWriters.Add(typeof(System.Type), delegate(BinarySerializer writer, object v)
        {
            writer.WriteInt32(26);
            writer.WriteTypeName((System.Type)v);
        });
        valueWriters.Add(typeof(System.Drawing.Rectangle), delegate(BinarySerializer writer, object v)
        {
            writer.WriteInt32(27);
            writer.WriteRectangle((System.Drawing.Rectangle)v);
        });
        valueWriters.Add(typeof(char), delegate(BinarySerializer writer, object v)
        {
            writer.WriteInt32(28);
            writer.WriteChar((char)v);
        });
        valueWriters.Add(typeof(char[]), delegate(BinarySerializer writer, object v)
        {
            writer.WriteInt32(29);
            writer.WriteCharArray((char[])v);
        });
        valueWriters.Add(typeof(int[]), delegate(BinarySerializer writer, object v)
        {
            writer.WriteInt32(32);
            writer.WriteInt32Array((int[])v);
        });
        valueWriters.Add(typeof(string[]), delegate(BinarySerializer writer, object v)
        {
            writer.WriteInt32(33);
            writer.WriteStringArray((string[])v);
        });
        valueWriters.Add(typeof(float[]), delegate(BinarySerializer writer, object v)
        {
            writer.WriteInt32(34);
            writer.WriteFloatArray((float[])v);
        });
        valueWriters.Add(typeof(double[]), delegate(BinarySerializer writer, object v)
        {
            writer.WriteInt32(35);
            writer.WriteDoubleArray((double[])v);
        });
        valueWriters.Add(typeof(System.Drawing.Color[]), delegate(BinarySerializer writer, object v)
        {
            writer.WriteInt32(36);
            writer.WriteColorArray((System.Drawing.Color[])v);
        });
        valueWriters.Add(typeof(System.Drawing.RectangleF), delegate(BinarySerializer writer, object v)
        {
            writer.WriteInt32(38);
            writer.WriteRectangleF((System.Drawing.RectangleF)v);
        });
        valueWriters.Add(typeof(System.Drawing.PointF), delegate(BinarySerializer writer, object v)
        {
            writer.WriteInt32(39);
            writer.WritePoint((System.Drawing.PointF)v);
        });
        valueWriters.Add(typeof(byte[]), delegate(BinarySerializer writer, object v)
        {
            writer.WriteInt32(40);
            writer.WriteByteArray((byte[])v);
        });
        valueWriters.Add(typeof(C1.C1PreviewClient.Unit[]), delegate(BinarySerializer writer, object v)
        {
            writer.WriteInt32(42);
            writer.WriteUnitArray((C1.C1PreviewClient.Unit[])v);
        });
        valueWriters.Add(typeof(C1.C1PreviewClient.UnitPoint[]), delegate(BinarySerializer writer, object v)
        {
            writer.WriteInt32(44);
            writer.WriteUnitPointArray((C1.C1PreviewClient.UnitPoint[])v);
        });
        valueWriters.Add(typeof(System.Drawing.Printing.PaperKind), delegate(BinarySerializer writer, object v)
        {
            writer.WriteInt32(53);
            writer.WriteEnum((int)(System.Drawing.Printing.PaperKind)v);
        });
    }

    public BinarySerializer(System.IO.Stream stream)
        : base(stream)
    {
        // The base and this writer wrap the same stream, so both write to one sequence of bytes.
        output = new BinaryStreamWriter(stream);
    }

    public override void Dispose()
    {
        if (output != null)
        {
            // BinaryStreamWriter overrides Dispose(bool) with an empty body, so Close leaves the
            // underlying stream open for its owner. Nulling the field makes a second Dispose a
            // no-op.
            output.Close();
            output = null;
        }
    }

    public override void WriteObjectType(object value, bool writeType)
    {
        if (writeType)
        {
            System.Type type = value.GetType();
            // A nonzero id means the type was registered earlier in this stream.
            int typeId = ((ObjectReaderContext)(object)this).Written.GetTypeId(type);
            if (typeId != 0)
            {
                // Sets the high bit to mark an id. For example id 3 is written as 0x80000003. A
                // name written through WriteStringData starts with a nonnegative byte count, so
                // its high bit is clear.
                WriteUInt32((uint)(typeId | int.MinValue));
            }
            else
            {
                output.WriteStringData(((ObjectReaderContext)(object)this).Written.RegisterType(type));
            }
        }
        else
        {
            // 0 in the type slot means no type was written.
            WriteUInt32(0u);
        }
    }

    public override void WriteInt32(int value)
    {
        output.Write(value);
    }

    public override void WriteInt64(long value)
    {
        output.Write(value);
    }

    /// <summary>
    /// Layout: bool null flag, then for non-null an int32 byte count and the UTF-16 code units. For
    /// example "ab" gives false, 4, then 4 bytes.
    /// </summary>
    public override void WriteString(string value)
    {
        if (value == null)
        {
            output.Write(true);
            return;
        }
        output.Write(false);
        output.WriteStringData(value);
    }

    public override void WriteBoolean(bool value)
    {
        output.Write(value);
    }

    /// <summary>
    /// Always 8 bytes, even though callers pass int values.
    /// </summary>
    public override void WriteEnum(long value)
    {
        output.Write(value);
    }

    public override void WriteDouble(double value)
    {
        output.Write(value);
    }

    public override void WriteByte(byte value)
    {
        output.Write(value);
    }

    public override void WriteInt16(short value)
    {
        output.Write(value);
    }

    public override void WriteUInt32(uint value)
    {
        output.Write(value);
    }

    public override void WriteUInt16(ushort value)
    {
        output.Write(value);
    }

    public override void WriteUInt64(ulong value)
    {
        output.Write(value);
    }

    public override void WriteSingle(float value)
    {
        output.Write(value);
    }

    public override void WriteDecimal(decimal value)
    {
        output.Write(value);
    }

    public override void WriteColor(System.Drawing.Color value)
    {
        // Written as a single int32 ARGB value.
        output.Write(value.ToArgb());
    }

    public override void WriteDateTime(System.DateTime value)
    {
        // Written as its int64 tick count.
        output.Write(value.Ticks);
    }

    /// <summary>
    /// Null is written as an empty name, with a length prefix of 0.
    /// </summary>
    public override void WriteTypeName(System.Type value)
    {
        if (value == null)
        {
            output.WriteStringData(string.Empty);
            return;
        }
        output.WriteStringData(((ObjectReaderContext)(object)this).Written.RegisterType(value));
    }

    /// <summary>
    /// Uses the writer's UTF-16 encoding, so a char outside the surrogate range takes 2 bytes.
    /// </summary>
    public override void WriteChar(char value)
    {
        output.Write(value);
    }

    /// <summary>
    /// Layout: int32 length, then the raw bytes. A null stream writes length 0, the same as an
    /// empty stream.
    /// </summary>
    public override void WriteStream(System.IO.Stream value)
    {
        if (value == null)
        {
            WriteInt32(0);
            return;
        }
        WriteInt32((int)value.Length);
        // Rewinds first, so a stream that was just written to, such as the icon buffer in
        // WriteIcon, is still copied from its start. This requires a seekable stream.
        value.Seek(0L, System.IO.SeekOrigin.Begin);
        global::StreamHelper.CopyStream(value, output.BaseStream);
    }

    public override void WriteCustom<T>(T value)
    {
        // The value writes its own fields through this writer; the trailing 0 ends its field list.
        value.Serialize(this);
        WriteInt32(0);
    }

    /// <summary>
    /// Layout: null flag, kind 1, type, id, fields, terminating 0. The object is passed to Written.MarkWritten
    /// only after it is fully written.
    /// </summary>
    public override void WriteNativeSerializable(C1.C1PreviewClient.NativeSerialization.IC1NativeSerializable value, bool writeId, bool writeType)
    {
        // A null value writes only the true flag: no kind, type or id.
        if (value == null)
        {
            output.Write(true);
            return;
        }
        output.Write(false);
        output.Write(1);
        WriteObjectType(value, writeType);
        WriteObjectId(value, writeId);
        // Fields are written through this same writer, so nested objects recurse into WriteObject
        // and share the id registry.
        value.Serialize(this);
        WriteInt32(0);
        ((ObjectReaderContext)(object)this).Written.MarkWritten(value);
    }

    public override void WriteObjectWithHandler(object value, ValueSerializer serializer, bool writeId, bool throwOnFailure, bool writeType)
    {
        if (value == null)
        {
            output.Write(true);
            return;
        }
        output.Write(false);
        output.Write(2);
        // The type slot holds the handler's type, not the value's, and unlike kind 1 there is no
        // terminating 0.
        WriteObjectType(serializer, writeType);
        WriteObjectId(value, writeId);
        serializer.WriteValue(this, value, throwOnFailure);
        ((ObjectReaderContext)(object)this).Written.MarkWritten(value);
    }

    /// <summary>
    /// After a false null flag, the next int32 selects how to read on. Values 1, 2 and 3 are the
    /// object kinds, and every other value is a tag from this method or the table. None of the
    /// table tags use 1, 2 or 3.
    /// </summary>
    public override void WriteObject(object value, bool writeId, bool throwOnFailure)
    {
        if (value == null)
        {
            WriteBoolean(true);
            return;
        }
        // Checked first, so a type that is both native serializable and handled by a serializer
        // takes the native path, always with its type written.
        C1.C1PreviewClient.NativeSerialization.IC1NativeSerializable serializable = value as C1.C1PreviewClient.NativeSerialization.IC1NativeSerializable;
        if (serializable != null)
        {
            WriteNativeSerializable(serializable, writeId, true);
            return;
        }
        ValueSerializer serializer = global::TypeHelper.GetSerializer(value);
        if (serializer != null)
        {
            WriteObjectWithHandler(value, serializer, writeId, true, true);
            return;
        }
        C1.C1PreviewClient.LengthBase length = value as C1.C1PreviewClient.LengthBase;
        if (length != null)
        {
            WriteBoolean(false);
            WriteInt32(49);
            WriteLength(length);
            return;
        }
        System.Drawing.Image image = value as System.Drawing.Image;
        if (image != null)
        {
            WriteBoolean(false);
            WriteInt32(47);
            WriteImage(image);
            return;
        }
        System.Drawing.Icon icon = value as System.Drawing.Icon;
        if (icon != null)
        {
            WriteBoolean(false);
            WriteInt32(48);
            WriteIcon(icon);
            return;
        }
        // Reached only when no earlier check matched, so a LengthBase, Image or Icon never reaches
        // the table.
        if (valueWriters.TryGetValue(value.GetType(), out var writeAction))
        {
            WriteBoolean(false);
            writeAction(this, value);
            return;
        }
        System.Type type = value.GetType();
        System.ComponentModel.TypeConverter converter = global::TypeHelper.GetConverter(type);
        // The converter must handle both directions, because a reader must rebuild the value from
        // the text.
        bool cannotConvert = converter == null || !converter.CanConvertFrom(typeof(string)) || !converter.CanConvertTo(typeof(string));
        string text = null;
        if (!cannotConvert)
        {
            try
            {
                text = (string)converter.ConvertTo(value, typeof(string));
            }
            catch
            {
                // A failing conversion is treated like having no converter, not passed on to the
                // caller.
                cannotConvert = true;
            }
        }
        if (cannotConvert)
        {
            if (throwOnFailure)
            {
                throw new System.Exception($"Cannot serialize object of type [{value.GetType().Name}].");
            }
            // Without throwOnFailure the value is written as null, so it reads back as null.
            output.Write(true);
            return;
        }
        // Kind 3 layout: type name (always written in full, never as an id), converted text, then
        // the id. Here the id comes after the payload, unlike kinds 1 and 2, and the object is not
        // passed to MarkWritten.
        output.Write(false);
        output.Write(3);
        output.WriteStringData(((ObjectReaderContext)(object)this).Written.RegisterType(type));
        output.WriteStringData(text);
        WriteObjectId(value, writeId);
    }

    public override void WriteTaggedObject(object value)
    {
        // Writes only the object id, with no null flag or kind.
        WriteObjectId(value, true);
    }

    public override void WriteImage(System.Drawing.Image image)
    {
        if (image == null)
        {
            WriteInt32(0);
            return;
        }
        // Tries the image's own format first. If the helper returns null, it retries as PNG. If
        // both return null, WriteStream writes length 0.
        System.IO.MemoryStream stream = global::ImageHelper.SaveToStream(image, image.RawFormat);
        if (stream == null)
        {
            stream = global::ImageHelper.SaveToStream(image, System.Drawing.Imaging.ImageFormat.Png);
        }
        WriteStream(stream);
    }

    public override void WriteIcon(System.Drawing.Icon icon)
    {
        if (icon == null)
        {
            WriteInt32(0);
            return;
        }
        using (System.IO.MemoryStream stream = new System.IO.MemoryStream())
        {
            // Save leaves the position at the end; WriteStream rewinds before copying.
            icon.Save(stream);
            WriteStream(stream);
        }
    }

    /// <summary>
    /// Length tags are 1 null, 2 auto, 3 absolute, 4 reference and 5 expression. Element tags
    /// inside an expression use their own numbering.
    /// </summary>
    public override void WriteLength(C1.C1PreviewClient.LengthBase length)
    {
        if (length == null)
        {
            WriteInt32(1);
            return;
        }
        if (length is C1.C1PreviewClient.LengthAuto)
        {
            WriteInt32(2);
            return;
        }
        if (length is C1.C1PreviewClient.LengthAbs abs)
        {
            WriteInt32(3);
            // Absolute layout: double value, then units as an 8-byte enum.
            WriteDouble(abs.Value);
            WriteEnum((int)abs.Units);
            return;
        }
        if (length is C1.C1PreviewClient.LengthRef lengthRef)
        {
            WriteInt32(4);
            WriteEnum((int)lengthRef.Dimension);
            WriteObjectArray(lengthRef.Elements);
            return;
        }
        if (length is C1.C1PreviewClient.LengthExp expression)
        {
            WriteInt32(5);
            // The element count comes first, then one tag per element, with extra data only for
            // functions, units, nested lengths and other objects.
            WriteInt32(expression.Elements.Length);
            for (int i = 0; i < expression.Elements.Length; i++)
            {
                object element = expression.Elements[i];
                // Operators are matched by reference against the shared instances on LengthExp, so
                // an equal but separate object is not recognized as an operator.
                if (element == C1.C1PreviewClient.LengthExp.Add)
                {
                    WriteInt32(6);
                    continue;
                }
                if (element == C1.C1PreviewClient.LengthExp.Sub)
                {
                    WriteInt32(7);
                    continue;
                }
                if (element == C1.C1PreviewClient.LengthExp.Mul)
                {
                    WriteInt32(8);
                    continue;
                }
                if (element == C1.C1PreviewClient.LengthExp.Div)
                {
                    WriteInt32(9);
                    continue;
                }
                if (element == C1.C1PreviewClient.LengthExp.Percent)
                {
                    WriteInt32(10);
                    continue;
                }
                if (element == C1.C1PreviewClient.LengthExp.UnMinus)
                {
                    WriteInt32(11);
                    continue;
                }
                if (element == C1.C1PreviewClient.LengthExp.UnPlus)
                {
                    WriteInt32(12);
                    continue;
                }
                if (element == C1.C1PreviewClient.LengthExp.Bracket)
                {
                    WriteInt32(1);
                    continue;
                }
                if (element == C1.C1PreviewClient.LengthExp.EmptyArg)
                {
                    WriteInt32(2);
                    continue;
                }
                C1.C1PreviewClient.LengthExp.OpFunction function = expression.Elements[i] as C1.C1PreviewClient.LengthExp.OpFunction;
                if (function != null)
                {
                    // Min is tag 14 and Max is tag 13. Either is followed by the operand count,
                    // and any other function algorithm throws.
                    if (function.FunctionAlg == C1.C1PreviewClient.LengthExp.Min)
                    {
                        WriteInt32(14);
                    }
                    else
                    {
                        if (function.FunctionAlg != C1.C1PreviewClient.LengthExp.Max)
                        {
                            throw new System.Exception();
                        }
                        WriteInt32(13);
                    }
                    WriteInt32(function.OperandCount);
                    continue;
                }
                if (expression.Elements[i] is C1.C1PreviewClient.Unit)
                {
                    // A Unit element writes tag 3, then its length with its own length tag.
                    WriteInt32(3);
                    WriteLength(((C1.C1PreviewClient.Unit)expression.Elements[i]).AsUnit);
                    continue;
                }
                C1.C1PreviewClient.LengthBase nested = expression.Elements[i] as C1.C1PreviewClient.LengthBase;
                if (nested != null)
                {
                    // For example, elements [abs 2, Add, abs 1] are written as 5, 3, then 4, 3,
                    // 2.0, units, then 6, then 4, 3, 1.0, units.
                    WriteInt32(4);
                    WriteLength(nested);
                }
                else
                {
                    WriteInt32(5);
                    // Any other element goes through WriteObject without an id, and throws if it
                    // cannot be written.
                    WriteObject(expression.Elements[i], false, true);
                }
            }
        }
    }

    /// <summary>
    /// Uses UTF-16 encoding for chars and strings. Its empty Dispose(bool) keeps the base writer
    /// from closing or flushing the stream.
    /// </summary>
    private class BinaryStreamWriter : System.IO.BinaryWriter
    {
        /// <summary>
        /// Scratch buffer reused across strings; it grows only, and only when a string needs more
        /// room.
        /// </summary>
        private byte[] buffer;

        public BinaryStreamWriter(System.IO.Stream stream)
            : base(stream, System.Text.Encoding.Unicode)
        {
        }

        protected override void Dispose(bool disposing)
        {
        }

        public void WriteStringData(string value)
        {
            // Each char is copied as 2 raw bytes. The value must not be null, so callers check for
            // null first. An empty string writes a count of 0 and no bytes.
            int byteCount = value.Length * 2;
            if (buffer == null || buffer.Length < byteCount)
            {
                buffer = new byte[byteCount];
            }
            System.Buffer.BlockCopy(value.ToCharArray(), 0, buffer, 0, byteCount);
            Write(byteCount);
            Write(buffer, 0, byteCount);
        }
    }

    /// <summary>
    /// Signature of the table entries: the target writer and the boxed value.
    /// </summary>
    private delegate void WriteAction(BinarySerializer writer, object value);
}
