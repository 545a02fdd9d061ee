/*
 * Writes a CodeRange as its first and last values, each cast to a 16-bit unsigned integer, and
 * reads the two back in the same order to build a new range.
 */
using System;
using C1.C1PreviewClient.NativeSerialization;
using C1.C1PreviewClient.Util;


/// <summary>
/// Serializes <see cref="C1.Win.Util.CodeRange">CodeRange</see>.
/// </summary>
internal class CodeRangeSerializer : ValueSerializer
{
  public static readonly CodeRangeSerializer Instance = new CodeRangeSerializer();

  public override void WriteValue(SerializationWriter s, object obj, bool serializeType)
  {
    C1.Win.Util.CodeRange r = (C1.Win.Util.CodeRange)obj;
    // Values must lie in 0 to 65535 to read back unchanged.
    s.WriteUInt16((ushort)r.First);
    s.WriteUInt16((ushort)r.Last);
  }

  public override void ReadValue(SerializationReader s, Type expectedType, int id, ref object obj)
  {
    obj = new C1.Win.Util.CodeRange(s.ReadUInt16(), s.ReadUInt16());
  }
}
