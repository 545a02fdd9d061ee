#region Base
using System;
using System.ComponentModel;
using System.Drawing;
using System.IO;
#endregion

#region Inner Classes
    #region Splits

/// <summary>
/// Represents a split whose client rectangle and columns are serialized at design time.
/// </summary>
internal class ListViewBase : C1.Win.List.Split
{
    #region Constructors

    #region Public Constructors

    /// <summary>
    /// Initializes a new instance of the ListViewBase class.
    /// </summary>
    internal ListViewBase()
    {
    }

    /// <summary>
    /// Initializes a new instance of the ListViewBase class.
    /// </summary>
    internal ListViewBase(C1.Win.List.ListBase.Frame frame)
        : base(frame)
    {
        this.grid = frame;
        // The frame must be a list base, because otherwise the as cast yields null and reading
        // SelectionMode throws. Record selectors start visible only in CheckBox selection mode.
        bool checkBox = ((this.grid as C1.Win.List.ListBase.C1ListBase).SelectionMode == C1.Win.List.SelectionModeEnum.CheckBox);
        this.showRecordSelectors = checkBox;
    }

    /// <summary>
    /// Initializes a new instance of the ListViewBase class from the specified view.
    /// </summary>
    internal ListViewBase(C1.Win.List.ListBase.View view)
        : base(view)
    {
    }

    #endregion

    #endregion
    /// <summary>
    /// Indicates the client rect of the Split.
    /// </summary>
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
    override internal Rectangle ClientRect
    {
        // Overridden only to attach the Visible serialization attribute. Get and set pass straight
        // through to the base.
        get
        {
            return base.ClientRect;
        }
        set
        {
            base.ClientRect = value;
        }
    }

    /// <summary>
    /// Indicates the columns of the Split.
    /// </summary>
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
    [C1.Win.List.Util.Xml.Serialization.CollectionElementType(typeof(C1.Win.List.C1DisplayColumn))]
    override internal C1.Win.List.C1DisplayColumnCollection internalCols
    {
        // Content visibility makes the designer write out the columns inside the collection. The
        // setter swaps the whole collection reference.
        get
        {
            return this.displayColumns;
        }
        set
        {
            this.displayColumns = value;
        }
    }
}
 
    #endregion
    #region Stream Handler

/// <summary>
/// Helper class for stream work.
/// </summary>
internal class DataFile
{
    #region Private fields

    /// <summary>
    /// FileStream field.
    /// </summary>
    private FileStream m_fileStream;

    /// <summary>
    /// StreamReader field.
    /// </summary>
    private StreamReader m_streamReader;

    /// <summary>
    /// BinnaryReader field.
    /// </summary>
    private BinaryReader m_binReader;

    /// <summary>
    /// BinaryWriter field.
    /// </summary>
    private BinaryWriter m_binWriter;

    /// <summary>
    /// StreamWriter field.
    /// </summary>
    private StreamWriter m_streamWriter;

    /// <summary>
    /// The full file's path.
    /// </summary>
    private string m_filePath;

    /// <summary>
    /// The flag defining whether readers and writers are created when the stream is opened.
    /// </summary>
    private bool m_readWrite;
    #endregion

    #region Constructor

    /// <summary>
    /// Default constructor.
    /// </summary>
    internal DataFile()
    {
        this.Initialize();
    }

    /// <summary>
    /// Constructor with the file's full path specified.
    /// </summary>
    /// <param name="path"></param>
    internal DataFile(string path)
    {
        // Initialize resets the path to empty, so the path must be assigned after it.
        this.Initialize();
        this.m_filePath = path;
    }

    /// <summary>
    /// Initializes the fields.
    /// </summary>
    private void Initialize()
    {
        // All handles start null, and most read and write methods throw until Open or a Create
        // method has set the handle they need.
        this.m_fileStream = null;
        this.m_streamReader = null;
        this.m_binReader = null;
        this.m_binWriter = null;
        this.m_streamWriter = null;
        this.m_filePath = "";
    }

    #endregion

    #region Internal Methods

    #region Open and Close methods

    /// <summary>
    /// Opens the stream.
    /// </summary>
    /// <param name="fileMode">The specified file open mode.</param>
    /// <param name="fileAccess">The specified file access mode.</param>
    /// <param name="fileShare">The specified file share mode.</param>
    /// <returns>OpenResult value</returns>
    internal OpenResult Open(FileMode fileMode, FileAccess fileAccess, FileShare fileShare)
    {
        // An empty path throws instead of returning an OpenResult, so callers see failure both as
        // this exception and as NotFound or Error below.
        if (this.m_filePath == "") throw new Exception(C1.Win.List.Localization.Strings.FilePathNotInitialized);
        bool createNew = false;
        // These four modes may create the file, so a missing file counts as NotFound only for Open
        // and Truncate.
        if ((fileMode == FileMode.Create || fileMode == FileMode.CreateNew || fileMode == FileMode.Append || fileMode == FileMode.OpenOrCreate))
        {
            createNew = true;
        }
        if ((!File.Exists(this.m_filePath)) && !createNew)
        {
            return OpenResult.NotFound;
        }
        try
        {
            // Any failure to construct the stream, such as a bad path, denied access or a sharing
            // conflict, is reported as Error and the exception itself is dropped.
            this.m_fileStream = new FileStream(this.m_filePath, fileMode, fileAccess, fileShare);
        }
        catch
        {
            if (this.m_fileStream != null)
                this.m_fileStream.Close();
            return OpenResult.Error;
        }

        // With CreateStreams off only the FileStream exists, and the read and write methods throw
        // until the caller adds readers or writers through the Create methods.
        if (!this.m_readWrite)
        {
            return OpenResult.Ok;
        }
        // All readers and writers wrap the same FileStream and share its position, which is why
        // each read and write method seeks before it acts. The text reader and writer use UTF-8 by
        // default.
        switch (fileAccess)
        {
            case FileAccess.Read:
                {
                    this.m_streamReader = new StreamReader(this.m_fileStream);
                    this.m_binReader = new BinaryReader(this.m_fileStream);
                    break;
                }
            case FileAccess.ReadWrite:
                {
                    this.m_streamReader = new StreamReader(this.m_fileStream);
                    this.m_binReader = new BinaryReader(this.m_fileStream);
                    this.m_streamWriter = new StreamWriter(this.m_fileStream);
                    this.m_binWriter = new BinaryWriter(this.m_fileStream);
                    break;
                }
            case FileAccess.Write:
                {
                    this.m_streamWriter = new StreamWriter(this.m_fileStream);
                    this.m_binWriter = new BinaryWriter(this.m_fileStream);
                    break;
                }
        }

        return OpenResult.Ok;
    }

    /// <summary>
    /// Opens the stream for the reading operations.
    /// </summary>
    /// <param name="readWrite">The flag defining whether readers and writers should be created.</param>
    /// <returns>The OpenResult enum value.</returns>
    internal OpenResult OpenRead(bool readWrite)
    {
        this.m_readWrite = readWrite;
        // A missing file returns NotFound. Other processes may read the file meanwhile but not
        // write it.
        return this.Open(FileMode.Open, FileAccess.Read, FileShare.Read);
    }

    /// <summary>
    /// Opens the stream for the writing operations.
    /// </summary>
    /// <param name="readWrite">The flag defining whether readers and writers should be created.</param>
    /// <returns>The OpenResult enum value.</returns>
    internal OpenResult OpenWrite(bool readWrite)
    {
        this.m_readWrite = readWrite;
        // FileMode.Open never creates the file, so a missing file returns NotFound. Existing
        // content is kept and changes only where written.
        return this.Open(FileMode.Open, FileAccess.Write, FileShare.Write);
    }

    /// <summary>
    /// Opens the stream for the nondestructive saving operations.
    /// </summary>
    /// <param name="readWrite">The flag defining whether readers and writers should be created.</param>
    /// <returns>The OpenResult enum value.</returns>
    internal OpenResult OpenReadWrite(bool readWrite)
    {
        this.m_readWrite = readWrite;
        // OpenOrCreate neither truncates nor fails on a missing file, which is what keeps this
        // nondestructive.
        return this.Open(FileMode.OpenOrCreate, FileAccess.ReadWrite, FileShare.ReadWrite);
    }

    /// <summary>
    /// Opens the stream for the nondestructive updating operations.
    /// </summary>
    /// <param name="readWrite">The flag defining whether readers and writers should be created.</param>
    /// <returns>The OpenResult enum value.</returns>
    internal OpenResult OpenOrCreateWrite(bool readWrite)
    {
        this.m_readWrite = readWrite;
        // Same modes as OpenReadWrite but write-only, so no reader exists afterwards even when
        // readWrite is set.
        return this.Open(FileMode.OpenOrCreate, FileAccess.Write, FileShare.Write);
    }

    /// <summary>
    /// Opens the stream for the destructive saving operations.
    /// </summary>
    /// <param name="readWrite">The flag defining whether readers and writers should be created.</param>
    /// <returns>The OpenResult enum value.</returns>
    internal OpenResult CreateWrite(bool readWrite)
    {

        this.m_readWrite = readWrite;
        // FileMode.Create truncates an existing file to zero length.
        return this.Open(FileMode.Create, FileAccess.Write, FileShare.Write);
    }
    #endregion

    #region Read functions

    #region Object read methods

    #region Readers

    /// <summary>
    /// Reads certain amount of bytes.
    /// </summary>
    /// <param name="startPosition">
    /// The start position.
    /// </param>
    /// <param name="length">
    /// The amount of bytes to read.
    /// </param>
    /// <param name="actualLength">
    /// The actual amount of bytes read.
    /// </param>
    /// <returns>
    /// The bytes read.
    /// </returns>
    internal byte[] ReadBytesAt(long startPosition, long length, out long actualLength)
    {
        if (startPosition < 0 || length < 0)
        {
            throw new ArgumentOutOfRangeException();
        }
        // Reads through the text reader's BaseStream, so the StreamReader must exist even though
        // raw bytes are returned.
        if (this.m_streamReader == null) throw new Exception(C1.Win.List.Localization.Strings.StreamReaderNotInitialized);
        byte[] bytes = new byte[length];
        this.m_streamReader.BaseStream.Seek(startPosition, SeekOrigin.Begin);
        // The array keeps its requested size and only the first actualLength entries hold data.
        // With length 10 and 4 bytes left, a 10-byte array comes back, actualLength is 4 and the
        // last 6 bytes are zero.
        actualLength = this.m_streamReader.BaseStream.Read(bytes, 0, (int)length);
        // Zero bytes read means end of stream, and null is returned rather than an empty array.
        if (actualLength <= 0) return null;
        return bytes;
    }

    /// <summary>
    /// Reads certain amount of bytes.
    /// </summary>
    /// <param name="length">
    /// The amount of bytes to read.
    /// </param>
    /// <param name="actualLength">
    /// The actual amount of bytes read.
    /// </param>
    /// <returns>
    /// The bytes read.
    /// </returns>
    internal byte[] ReadBytes(long length, out long actualLength)
    {
        if (length < 0)
        {
            throw new ArgumentOutOfRangeException();
        }
        if (this.m_streamReader == null) throw new Exception(C1.Win.List.Localization.Strings.StreamReaderNotInitialized);
        byte[] bytes = new byte[length];
        actualLength = this.m_streamReader.BaseStream.Read(bytes, 0, (int)length);
        if (actualLength <= 0) return null;
        return bytes;
    }

    /// <summary>
    /// Reads the given amount of bytes starting from certain position.
    /// </summary>
    /// <param name="position">
    /// The position to read from or -1 if no specific position is specified.
    /// </param>
    /// <param name="amount">
    /// The amount of bytes to read.
    /// </param>
    /// <returns>
    /// The bytes read.
    /// </returns>
    internal byte[] ReadByteArrayAt(long position, int amount)
    {
        return (byte[])this.ReadTypedValue(position, amount, BinaryValueKind.bytearr_t);
    }

    /// <summary>
    /// Reads the given amount of bytes from current position.
    /// </summary>
    /// <param name="amount">
    /// The amount of bytes to read.
    /// </param>
    /// <returns>
    /// The bytes read.
    /// </returns>
    internal byte[] ReadByteArray(int amount)
    {
        // Passing -1 tells ReadTypedValue not to seek, so the read continues from wherever the
        // shared stream currently stands.
        return this.ReadByteArrayAt(-1, amount);
    }

    /// <summary>
    /// Reads the given amount of characters starting from certain position.
    /// </summary>
    /// <param name="position">
    /// The position to read from or -1 if no specific position is specified.
    /// </param>
    /// <param name="amount">
    /// The amount of characters to read.
    /// </param>
    /// <returns>
    /// The characters read.
    /// </returns>
    internal char[] ReadCharArrayAt(long position, int amount)
    {
        return (char[])this.ReadTypedValue(position, amount, BinaryValueKind.chararr_t);
    }

    /// <summary>
    /// Reads the given amount of characters from current position.
    /// </summary>
    /// <param name="amount">
    /// The amount of characters to read.
    /// </param>
    /// <returns>
    /// The characters read.
    /// </returns>
    internal char[] ReadCharArray(int amount)
    {
        return this.ReadCharArrayAt(-1, amount);
    }

    /// <summary>
    /// Reads 16-bit integer from certain position.
    /// </summary>
    /// <param name="position">
    /// The position to read from.
    /// </param>
    /// <returns>
    /// 16-bit integer read.
    /// </returns>
    internal Int16 ReadInt16At(long position)
    {
        // The length argument matters only for array kinds and is ignored here.
        return (Int16)this.ReadTypedValue(position, 0, BinaryValueKind.Int16_t);
    }

    /// <summary>
    /// Reads 16-bit integer from current position.
    /// </summary>
    /// <returns>
    /// 16-bit integer read.
    /// </returns>
    internal Int16 ReadInt16()
    {
        return this.ReadInt16At(-1);
    }

    /// <summary>
    /// Reads integer from certain position.
    /// </summary>
    /// <param name="position">
    /// The position to read from.
    /// </param>
    /// <returns>
    /// Integer read.
    /// </returns>
    internal int ReadInt32At(long position)
    {
        return (int)this.ReadTypedValue(position, 0, BinaryValueKind.int_t);
    }

    /// <summary>
    /// Reads integer from current position.
    /// </summary>
    /// <returns>
    /// Integer read.
    /// </returns>
    internal int ReadInt32()
    {
        return this.ReadInt32At(-1);
    }

    /// <summary>
    /// Reads long from certain position.
    /// </summary>
    /// <param name="position">
    /// The position to read from.
    /// </param>
    /// <returns>
    /// Long int read.
    /// </returns>
    internal long ReadInt64At(long position)
    {
        return (long)this.ReadTypedValue(position, 0, BinaryValueKind.long_t);
    }

    /// <summary>
    /// Reads long from current position.
    /// </summary>
    /// <returns>
    /// Long int read.
    /// </returns>
    internal long ReadInt64()
    {
        return this.ReadInt64At(-1);
    }

    /// <summary>
    /// Reads boolean from certain position.
    /// </summary>
    /// <param name="position">
    /// The position to read from.
    /// </param>
    /// <returns>
    /// Boolean read.
    /// </returns>
    internal bool ReadBoolAt(long position)
    {
        return (bool)this.ReadTypedValue(position, 0, BinaryValueKind.bool_t);
    }

    /// <summary>
    /// Reads boolean from current position.
    /// </summary>
    /// <returns>
    /// Boolean read.
    /// </returns>
    internal bool ReadBool()
    {
        return this.ReadBoolAt(-1);
    }

    /// <summary>
    /// Reads single precision float from certain position.
    /// </summary>
    /// <param name="position">
    /// The position to read from.
    /// </param>
    /// <returns>
    /// Single precision float read.
    /// </returns>
    internal float ReadSingleAt(long position)
    {
        return (float)this.ReadTypedValue(position, 0, BinaryValueKind.float_t);
    }

    /// <summary>
    /// Reads single precision float from current position.
    /// </summary>
    /// <returns>
    /// Single precision float read.
    /// </returns>
    internal float ReadSingle()
    {
        return this.ReadSingleAt(-1);
    }

    /// <summary>
    /// Reads double precision float from certain position.
    /// </summary>
    /// <param name="position">
    /// The position to read from.
    /// </param>
    /// <returns>
    /// Double precision float read.
    /// </returns>
    internal double ReadDoubleAt(long position)
    {
        return (double)this.ReadTypedValue(position, 0, BinaryValueKind.double_t);
    }

    /// <summary>
    /// Reads double precision float from current position.
    /// </summary>
    /// <returns>
    /// Double precision float read.
    /// </returns>
    internal double ReadDouble()
    {
        return this.ReadDoubleAt(-1);
    }

    /// <summary>
    /// Reads byte from certain position.
    /// </summary>
    /// <param name="position">
    /// The position to read from.
    /// </param>
    /// <returns>
    /// Byte read.
    /// </returns>
    internal byte ReadByteAt(long position)
    {
        return (byte)this.ReadTypedValue(position, 0, BinaryValueKind.byte_t);
    }

    /// <summary>
    /// Reads byte from current position.
    /// </summary>
    /// <returns>
    /// Byte read.
    /// </returns>
    internal byte ReadByte()
    {
        return this.ReadByteAt(-1);
    }

    /// <summary>
    /// Reads character from certain position.
    /// </summary>
    /// <param name="position">
    /// The position to read from.
    /// </param>
    /// <returns>
    /// Character read.
    /// </returns>
    internal char ReadCharAt(long position)
    {
        return (char)this.ReadTypedValue(position, 0, BinaryValueKind.char_t);
    }

    /// <summary>
    /// Reads character from current position.
    /// </summary>
    /// <returns>
    /// Character read.
    /// </returns>
    internal char ReadChar()
    {
        return this.ReadCharAt(-1);
    }

    #endregion

    /// <summary>
    /// Reads typed value from certain offset.
    /// </summary>
    /// <param name="offset">
    /// The offset to read from or -1 if no specific offset is specified.
    /// </param>
    /// <param name="length">
    /// The length to read.
    /// </param>
    /// <param name="type">
    /// The BinaryValueKind value specifying the type of object to read.
    /// </param>
    /// <returns>
    /// Object read.
    /// </returns>
    private object ReadTypedValue(long offset, int length, BinaryValueKind type)
    {
        if (this.m_binReader == null) throw new Exception(C1.Win.List.Localization.Strings.BinaryReaderNotInitialized);
        // Any negative offset, not only -1, skips the seek.
        if (offset >= 0)
        {
            this.m_binReader.BaseStream.Seek(offset, SeekOrigin.Begin);
        }
        object value = new object();
        switch (type)
        {
            case BinaryValueKind.bool_t:
                {
                    value = this.m_binReader.ReadBoolean();
                    break;
                }
            case BinaryValueKind.int_t:
                {
                    // Scalar reads throw EndOfStreamException when fewer bytes remain than the
                    // type needs, and values are read little-endian as BinaryReader defines.
                    value = this.m_binReader.ReadInt32();
                    break;
                }
            case BinaryValueKind.long_t:
                {
                    value = this.m_binReader.ReadInt64();
                    break;
                }
            case BinaryValueKind.Int16_t:
                {
                    value = this.m_binReader.ReadInt16();
                    break;
                }
            case BinaryValueKind.float_t:
                {
                    value = this.m_binReader.ReadSingle();
                    break;
                }
            case BinaryValueKind.double_t:
                {
                    value = this.m_binReader.ReadDouble();
                    break;
                }
            case BinaryValueKind.byte_t:
                {
                    value = this.m_binReader.ReadByte();
                    break;
                }
            case BinaryValueKind.char_t:
                {
                    value = this.m_binReader.ReadChar();
                    break;
                }
            case BinaryValueKind.bytearr_t:
                {
                    // At end of stream ReadBytes returns a shorter array instead of throwing, so
                    // callers must check its Length.
                    value = this.m_binReader.ReadBytes(length);
                    break;
                }
            case BinaryValueKind.chararr_t:
                {
                    // length counts characters, not bytes, and the bytes consumed depend on the
                    // reader's encoding.
                    value = this.m_binReader.ReadChars(length);
                    break;
                }
        }
        return value;
    }
    #endregion

    #region Text read methods

    #region Peek methods

    /// <summary>
    /// Checks whether the stream's pointer rerached the end of the stream.
    /// </summary>
    /// <returns>
    /// Boolean indicating the position of pointer. True - the end of the stream.
    /// </returns>
    internal bool IsBinaryEnd()
    {
        // PeekChar returns -1 at end of stream and restores the position after decoding a
        // character. There is no null check here, so the binary reader must already exist.
        return this.m_binReader.PeekChar() == -1;
    }

    /// <summary>
    /// Returns the stream's pointer position.
    /// </summary>
    /// <returns>
    /// Pointer position.
    /// </returns>
    internal long GetBinaryPosition()
    {
        // This is the FileStream position, shared with every reader and writer on it.
        return m_binReader.BaseStream.Position;
    }
    #endregion

    #region Binary write methods

    /// <summary>
    /// Writes 16-bit integer to certain position.
    /// </summary>
    /// <param name="position">
    /// The position to write at.
    /// </param>
    /// <param name="anUint16">
    /// The integer to write.
    /// </param>
    internal void WriteInt16At(long position, Int16 anUint16)
    {
        this.WriteTypedValue(position, anUint16, BinaryValueKind.Int16_t);
    }

    /// <summary>
    /// Writes integer to certain position.
    /// </summary>
    /// <param name="position">
    /// The position to write at.
    /// </param>
    /// <param name="anInt">
    /// The integer to write.
    /// </param>
    internal void WriteInt32At(long position, int anInt)
    {
        this.WriteTypedValue(position, anInt, BinaryValueKind.int_t);
    }

    /// <summary>
    /// Writes long integer to certain position.
    /// </summary>
    /// <param name="position">
    /// The position to write at.
    /// </param>
    /// <param name="aLong">
    /// The long integer to write.
    /// </param>
    internal void WriteInt64At(long position, long aLong)
    {
        this.WriteTypedValue(position, aLong, BinaryValueKind.long_t);
    }

    /// <summary>
    /// Writes boolean to certain position.
    /// </summary>
    /// <param name="position">
    /// The position to write at.
    /// </param>
    /// <param name="boolean">
    /// The boolean to write.
    /// </param>
    internal void WriteBoolAt(long position, bool boolean)
    {
        this.WriteTypedValue(position, boolean, BinaryValueKind.bool_t);
    }

    /// <summary>
    /// Writes byte  to certain position.
    /// </summary>
    /// <param name="position">
    /// The position to write at.
    /// </param>
    /// <param name="aByte">
    /// The byte to write.
    /// </param>
    internal void WriteByteAt(long position, byte aByte)
    {
        this.WriteTypedValue(position, aByte, BinaryValueKind.byte_t);
    }

    /// <summary>
    /// Writes byte array to certain position.
    /// </summary>
    /// <param name="position">
    /// The position to write at.
    /// </param>
    /// <param name="aByte">
    /// The byte array to write.
    /// </param>
    internal void WriteByteArrayAt(long position, byte[] aByte)
    {
        this.WriteTypedValue(position, aByte, BinaryValueKind.bytearr_t);
    }

    /// <summary>
    /// Writes char to certain position.
    /// </summary>
    /// <param name="position">
    /// The position to write at.
    /// </param>
    /// <param name="aChar">
    /// The char to write.
    /// </param>
    internal void WriteCharAt(long position, char aChar)
    {
        this.WriteTypedValue(position, aChar, BinaryValueKind.char_t);
    }

    /// <summary>
    /// Writes char array to certain position.
    /// </summary>
    /// <param name="position">
    /// The position to write at.
    /// </param>
    /// <param name="chArr">
    /// The char array to write.
    /// </param>
    internal void WriteCharArrayAt(long position, char[] chArr)
    {
        this.WriteTypedValue(position, chArr, BinaryValueKind.chararr_t);
    }

    /// <summary>
    /// Writes double to certain position.
    /// </summary>
    /// <param name="position">
    /// The position to write at.
    /// </param>
    /// <param name="aDouble">
    /// The double to write.
    /// </param>
    internal void WriteDoubleAt(long position, double aDouble)
    {
        this.WriteTypedValue(position, aDouble, BinaryValueKind.double_t);
    }

    /// <summary>
    /// Writes float to certain position.
    /// </summary>
    /// <param name="position">
    /// The position to write at.
    /// </param>
    /// <param name="aFloat">
    /// The float to write.
    /// </param>
    internal void WriteSingleAt(long position, float aFloat)
    {
        this.WriteTypedValue(position, aFloat, BinaryValueKind.float_t);
    }

    /// <summary>
    /// Writes typed value to certain position.
    /// </summary>
    /// <param name="position">
    /// The position to write at.
    /// </param>
    /// <param name="aValue">
    /// The value to write.
    /// </param>
    /// <param name="type">
    /// The BinaryValueKind type of the object to write.
    /// </param>
    private void WriteTypedValue(long position, object aValue, BinaryValueKind type)
    {
        // Writes always seek to an absolute position. Unlike reads there is no current-position
        // form, so a negative position throws.
        if (position < 0) throw new ArgumentOutOfRangeException();
        if (this.m_binWriter == null) throw new Exception(C1.Win.List.Localization.Strings.BinaryWriterNotInitialized);
        this.m_binWriter.BaseStream.Seek(position, SeekOrigin.Begin);

        switch (type)
        {
            case BinaryValueKind.Int16_t:
                {
                    this.m_binWriter.Write((Int16)aValue);
                    break;
                }
            case BinaryValueKind.int_t:
                {
                    this.m_binWriter.Write((int)aValue);
                    break;
                }
            case BinaryValueKind.long_t:
                {
                    this.m_binWriter.Write((long)aValue);
                    break;
                }
            case BinaryValueKind.bool_t:
                {
                    this.m_binWriter.Write((bool)aValue);
                    break;
                }
            case BinaryValueKind.byte_t:
                {
                    this.m_binWriter.Write((byte)aValue);
                    break;
                }
            case BinaryValueKind.bytearr_t:
                {
                    // Only the raw bytes are written, with no length prefix, so whoever reads them
                    // back must already know the count.
                    this.m_binWriter.Write((byte[])aValue);
                    break;
                }
            case BinaryValueKind.char_t:
                {
                    this.m_binWriter.Write((char)aValue);
                    break;
                }
            case BinaryValueKind.chararr_t:
                {
                    // Characters pass through the writer's encoding, so non-ASCII text takes more
                    // bytes than it has characters.
                    this.m_binWriter.Write((char[])aValue);
                    break;
                }
            case BinaryValueKind.double_t:
                {
                    this.m_binWriter.Write((double)aValue);
                    break;
                }
            case BinaryValueKind.float_t:
                {
                    this.m_binWriter.Write((float)aValue);
                    break;
                }
        }
        // Flushing after each value puts its bytes into the FileStream before any other reader or
        // writer on the same stream seeks or reads.
        this.m_binWriter.Flush();
    }
    #endregion

    #region Pointer Moving Methods

    /// <summary>
    /// Sets pointer to the beginning of the stream.
    /// </summary>
    /// <returns>The pointer's position.</returns>
    internal long SeekBinaryStart()
    {
        if (this.m_binReader == null)
            throw new Exception(C1.Win.List.Localization.Strings.BinaryReaderNotInitialized);
        return this.m_binReader.BaseStream.Seek(0, SeekOrigin.Begin);
    }

    /// <summary>
    /// Sets pointer to the end of the stream.
    /// </summary>
    /// <returns>The pointer's position.</returns>
    internal long SeekBinaryEnd()
    {
        if (this.m_binReader == null)
        {
            throw new Exception(C1.Win.List.Localization.Strings.BinaryReaderNotInitialized);
        }
        return this.m_binReader.BaseStream.Seek(0, SeekOrigin.End);
    }

    /// <summary>
    /// Moves the pointer to the specified position.
    /// </summary>
    /// <param name="theOffset">
    /// The position to move the pointer to.
    /// </param>
    /// <returns>
    /// The pointer's position.
    /// </returns>
    internal long SeekBinary(long theOffset)
    {
        if (theOffset < 0)
        {
            throw new ArgumentOutOfRangeException();
        }
        if (this.m_binReader == null) throw new Exception(C1.Win.List.Localization.Strings.BinaryReaderNotInitialized);
        return this.m_binReader.BaseStream.Seek(theOffset, SeekOrigin.Begin);
    }

    /// <summary>
    /// Sets the pointer to the beginning of the stream.
    /// </summary>
    /// <returns> The pointer's position.</returns>
    internal long SeekTextStart()
    {
        if (this.m_streamReader == null)
            throw new Exception(C1.Win.List.Localization.Strings.StreamReaderNotInitialized);
        return this.m_streamReader.BaseStream.Seek(0, SeekOrigin.Begin);
    }

    /// <summary>
    /// Sets the pointer to the end of the stream.
    /// </summary>
    /// <returns> The pointer's position. </returns>
    internal long SeekTextEnd()
    {
        if (this.m_streamReader == null)
        {
            throw new Exception(C1.Win.List.Localization.Strings.StreamReaderNotInitialized);
        }
        return this.m_streamReader.BaseStream.Seek(0, SeekOrigin.End);
    }

    /// <summary>
    /// Moves the pointer to the specified position.
    /// </summary>
    /// <param name="theOffset"> The position to move the pointer to.</param>
    /// <returns> The pointer's position. </returns>
    internal long SeekText(long theOffset)
    {
        if (theOffset < 0)
        {
            throw new ArgumentOutOfRangeException();
        }
        if (this.m_streamReader == null) throw new Exception(C1.Win.List.Localization.Strings.StreamReaderNotInitialized);
        return this.m_streamReader.BaseStream.Seek(theOffset, SeekOrigin.Begin);
    }

    /// <summary>
    /// Peeks the stream by one character and returns true if there is something in the stream.
    /// </summary>
    /// <returns>True if there is something in the stream, otherwise false.</returns>
    internal bool HasMoreText()
    {
        if (this.m_streamReader == null)
        {
            throw new Exception(C1.Win.List.Localization.Strings.StreamReaderNotInitialized);
        }
        // Peek returns -1 at end of stream.
        return this.m_streamReader.Peek() > -1;
    }

    /// <summary>
    /// Reads the first line of the stream.
    /// </summary>
    /// <returns> The first line of the stream as a string.</returns>
    internal string ReadFirstLine()
    {
        if (this.m_streamReader == null)
        {
            throw new Exception(C1.Win.List.Localization.Strings.StreamReaderNotInitialized);
        }
        this.m_streamReader.BaseStream.Seek(0, SeekOrigin.Begin);
        return this.m_streamReader.ReadLine();
    }

    /// <summary>
    /// Reads one line of the stream from the current position.
    /// </summary>
    /// <returns>
    /// The next line of the stream from current position.
    /// </returns>
    internal string ReadLine()
    {
        if (this.m_streamReader == null)
        {
            throw new Exception(C1.Win.List.Localization.Strings.StreamReaderNotInitialized);
        }
        // Returns null at end of stream. The line terminator is not included.
        return this.m_streamReader.ReadLine();
    }
    #endregion
    #endregion

    #endregion

    #region Write functions

    #region Write text functions
    /// <summary>
    /// Moves the pointer to the end of the text stream.
    /// </summary>
    /// <returns>
    /// The position of the end of the stream.
    /// </returns>
    internal long GetTextEndPosition()
    {
        if (this.m_streamReader == null)
        {
            throw new Exception(C1.Win.List.Localization.Strings.StreamReaderNotInitialized);
        }
        // The value returned equals the stream length in bytes.
        return this.m_streamReader.BaseStream.Seek(0, SeekOrigin.End);
    }

    /// <summary>
    /// Appends a line terminator at the end of the stream.
    /// </summary>
    internal void AppendNewLine()
    {
        if (this.m_streamWriter == null)
        {
            throw new Exception(C1.Win.List.Localization.Strings.StreamWriterNotInitialized);
        }
        // Seek to the end before every write so appended text never overwrites earlier content,
        // and flush afterwards so the writer's buffer is empty before the next seek.
        this.m_streamWriter.BaseStream.Seek(0, SeekOrigin.End);
        this.m_streamWriter.WriteLine();
        this.m_streamWriter.Flush();
    }

    /// <summary>
    /// Appends a line of text at the end of the stream.
    /// </summary>
    /// <param name="aText">
    /// The text to write.
    /// </param>
    internal void AppendLine(string aText)
    {
        if (this.m_streamWriter == null)
        {
            throw new Exception(C1.Win.List.Localization.Strings.StreamWriterNotInitialized);
        }
        // Same order as AppendNewLine. A null aText writes only the line terminator.
        this.m_streamWriter.BaseStream.Seek(0, SeekOrigin.End);
        this.m_streamWriter.WriteLine(aText);
        this.m_streamWriter.Flush();
    }

    #endregion

    #region Filename set

    /// <summary>
    /// Gets or sets the file's full path and name.
    /// </summary>
    internal string FilePath
    {
        get
        {
            return this.m_filePath;
        }
        set
        {
            this.m_filePath = value;
        }
    }

    /// <summary>
    /// Gets or sets the flag defining whether readers and writers are created when the stream is opened.
    /// </summary>
    internal bool CreateStreams
    {
        get
        {
            return this.m_readWrite;
        }
        set
        {
            this.m_readWrite = value;
        }
    }
    #endregion

    #region Fixing stream handling poblems

    #region Assignment methods

    /// <summary>
    /// Reinitialize the StreamReader.
    /// </summary>
    internal void CreateStreamReader()
    {
        // Needs an opened FileStream. Any previous reader is replaced without being closed.
        this.m_streamReader = new StreamReader(this.m_fileStream);
    }

    /// <summary>
    /// Reinitialize the BinaryReader.
    /// </summary>
    internal void CreateBinaryReader()
    {
        this.m_binReader = new BinaryReader(this.m_fileStream);
    }

    /// <summary>
    /// Reinitialize the StreamWriter.
    /// </summary>
    internal void CreateStreamWriter()
    {
        this.m_streamWriter = new StreamWriter(this.m_fileStream);
    }

    /// <summary>
    /// Reinitialize the BinaryWriter.
    /// </summary>
    internal void CreateBinaryWriter()
    {
        this.m_binWriter = new BinaryWriter(this.m_fileStream);
    }
    #endregion

    #region Close Methods

    /// <summary>
    /// Close the StreamReader.
    /// </summary>
    internal void CloseStreamReader()
    {
        if (this.m_streamReader != null)
        {
            // Closing a StreamReader also closes the FileStream beneath it, which every other
            // reader and writer on this object shares.
            this.m_streamReader.Close();
            this.m_streamReader = null;
        }
    }

    /// <summary>
    /// Close the BinaryReader.
    /// </summary>
    internal void CloseBinaryReader()
    {
        if (this.m_binReader != null)
        {
            this.m_binReader.Close();
            this.m_binReader = null;
        }
    }


    /// <summary>
    /// Close the StreamWriter.
    /// </summary>
    internal void CloseStreamWriter()
    {
        if (this.m_streamWriter != null)
        {
            this.m_streamWriter.Close();
            this.m_streamWriter = null;
        }
    }

    /// <summary>
    /// Close the BinaryWriter.
    /// </summary>
    internal void CloseBinaryWriter()
    {
        if (this.m_binWriter != null)
        {
            this.m_binWriter.Close();
            this.m_binWriter = null;
        }
    }

    /// <summary>
    /// Close all: StreamReader, StreamWriter, BinaryReader, BinaryWriter.
    /// </summary>
    internal void CloseAll()
    {
        // Closing a reader or writer also closes the shared FileStream, so the writers go first:
        // a StreamWriter can't be closed once its stream is. The final FileStream close covers the
        // case where no reader or writer was created, and closing a FileStream twice has no effect.
        this.CloseStreamWriter();
        this.CloseBinaryWriter();
        this.CloseStreamReader();
        this.CloseBinaryReader();
        if (this.m_fileStream != null)
        {
            this.m_fileStream.Close();
            this.m_fileStream = null;
        }
    }
    #endregion
    #endregion
    #endregion
    #endregion
}
    #endregion
    #region ListExporter

/// <summary>
/// Provides a way for exporting the list's contents into a text file.
/// </summary>
internal class ListExporter : DataFile
{
    #region Public constructor

    /// <summary>
    /// Initializes a new instance of the ListExporter class.
    /// </summary>
    /// <param name="path">
    /// The file used for exporting.
    /// </param>
    internal ListExporter(string path)
        : base(path)
    {
    }

    #endregion

    #region Internal methods

    /// <summary>
    /// Opens the file for writing and creates the text writer.
    /// </summary>
    /// <returns>True if the file has been opened; otherwise false.</returns>
    internal bool TryOpenWriter()
    {
        // OpenOrCreate keeps an existing file, and AppendLine always seeks to the end first, so an
        // export adds its lines after whatever the file already holds.
        if (this.OpenOrCreateWrite(false) != OpenResult.Ok)
        {
            return false;
        }
        // Only the StreamWriter is created, since the export writes text and nothing else.
        this.CreateStreamWriter();
        return true;
    }

    /// <summary>
    /// Writes the rows of the specified list to the file and closes it.
    /// </summary>
    /// <param name="grid">The list whose content should be exported.</param>
    /// <param name="selector">Indicates which rows to write.</param>
    /// <param name="delimiter">The text written after each cell.</param>
    /// <param name="prefix">The text written before each cell.</param>
    /// <param name="suffix">The text written after each cell value.</param>
    /// <param name="includeHeaders">Indicates whether the column captions are written first.</param>
    private void Export(C1.Win.List.ListBase.C1ListBase grid, C1.Win.List.RowSelectorEnum selector, string delimiter, string prefix, string suffix, bool includeHeaders)
    {
        int splitCount = grid.Splits.Count;
        grid.GetItemsCount();
        int firstRow, lastRow;
        // Captions come only from splits with a positive width that show column headers, and only
        // from visible columns within them.
        if (includeHeaders)
        {
            string headerLine = "";
            for (int s = 0; s < splitCount; s++)
            {
                if (grid.Splits[s].SplitWidth > 0 && grid.Splits[s].showColumnHeaders)
                {
                    int columnCount = grid.Splits[s].displayColumns.Count;
                    for (int c = 0; c < columnCount; c++)
                    {
                        if (grid.Splits[s].displayColumns[c].Visible)
                        {
                            string caption = grid.Splits[s].displayColumns[c].dataColumn.Caption;
                            // Every caption, the last one included, is followed by the delimiter.
                            // With prefix and suffix set to a double quote and a comma delimiter,
                            // captions A and B give "A","B", on one line.
                            headerLine = headerLine + prefix + caption + suffix + delimiter;
                        }
                    }
                }
            }
            // No line is written when no caption qualified, so the file does not start with a
            // blank line.
            if (headerLine != "")
            {
                this.AppendLine(headerLine);
            }
        }

        // Any other selector value leaves both at 0, which exports row 0 alone.
        firstRow = 0;
        lastRow = 0;
        switch (selector)
        {
            case C1.Win.List.RowSelectorEnum.AllRows:
                {
                    firstRow = 0;
                    // An empty list gives lastRow -1, so the loop writes nothing.
                    lastRow = grid.GetItemsCount() - 1;
                    break;
                }
            case C1.Win.List.RowSelectorEnum.SelectedRows:
                {
                    firstRow = 0;
                    // For selected rows the loop runs over positions in SelectedIndices, not over
                    // row numbers. With no selection lastRow is -1 and nothing is written.
                    if (grid.SelectedIndices.Count == 0)
                        lastRow = -1;
                    else
                        lastRow = grid.SelectedIndices.Count - 1;
                    break;
                }
            case C1.Win.List.RowSelectorEnum.CurrentRow:
                {
                    // A single row, with firstRow equal to lastRow.
                    firstRow = lastRow = grid.SelectedIndex;
                    break;
                }
        }

        // lastRow is inclusive.
        for (int i = firstRow; i < lastRow + 1; i++)
        {
            // A position in the selection maps to its row index. The other selectors use i as the
            // row index directly.
            int recordIndex = (selector == C1.Win.List.RowSelectorEnum.SelectedRows) ? grid.SelectedIndices[i] : i;
            string line = "";
            for (int s = 0; s < splitCount; s++)
            {
                // Rows take every split with a positive width whether its headers are shown or
                // not, so a split with hidden headers adds cells that have no caption in the
                // header line.
                if (grid.Splits[s].SplitWidth > 0)
                {
                    int columnCount = grid.Splits[s].displayColumns.Count;
                    for (int c = 0; c < columnCount; c++)
                    {
                        if (grid.Splits[s].displayColumns[c].Visible)
                        {
                            string text = grid.Splits[s].GetCellText(recordIndex, grid.Splits[s].displayColumns[c]);
                            line = line + prefix + text + suffix + delimiter;
                        }
                    }
                }
            }
            this.AppendLine(line);
        }
        // The file is closed after the last line, so a second export needs TryOpenWriter again
        // first.
        this.CloseAll();
    }

    /// <summary>
    /// Exports the rows separated by spaces.
    /// </summary>
    internal void ExportRows(C1.Win.List.ListBase.C1ListBase grid, C1.Win.List.RowSelectorEnum selector)
    {
        // The space follows every cell, so each line ends with a space.
        this.Export(grid, selector, " ", "", "", false);
    }

    /// <summary>
    /// Exports the rows separated by the specified delimiter.
    /// </summary>
    internal void ExportRowsSeparated(C1.Win.List.ListBase.C1ListBase grid, C1.Win.List.RowSelectorEnum selector, string delimiter)
    {
        this.Export(grid, selector, delimiter, "", "", false);
    }

    /// <summary>
    /// Exports the rows with the specified delimiter and cell prefix.
    /// </summary>
    internal void ExportRowsDelimited(C1.Win.List.ListBase.C1ListBase grid, C1.Win.List.RowSelectorEnum selector, string delimiter, string prefix)
    {
        this.Export(grid, selector, delimiter, prefix, "", false);
    }

    /// <summary>
    /// Exports the rows with the specified delimiter, cell prefix and cell suffix.
    /// </summary>
    internal void ExportRowsWrapped(C1.Win.List.ListBase.C1ListBase grid, C1.Win.List.RowSelectorEnum selector, string delimiter, string prefix, string suffix)
    {
        this.Export(grid, selector, delimiter, prefix, suffix, false);
    }

    /// <summary>
    /// Exports the rows with the specified delimiter, cell prefix, cell suffix and optional column captions.
    /// </summary>
    internal void ExportRowsWithHeader(C1.Win.List.ListBase.C1ListBase grid, C1.Win.List.RowSelectorEnum selector, string delimiter, string prefix, string suffix, bool includeHeaders)
    {
        this.Export(grid, selector, delimiter, prefix, suffix, includeHeaders);
    }
    #endregion
}
    #endregion
#endregion

namespace C1.Win.Themes
{
	internal class ControlThemeVersion
	{
		public static readonly string Min = "1.1.1 5.0.20141.30";
		public static readonly string Current = "1.1 5.0.20141.30";
	}
}
