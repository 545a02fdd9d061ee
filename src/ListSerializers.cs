using System;
using System.Collections;
using System.Collections.Generic;
using C1.C1PreviewClient;
using C1.C1PreviewClient.NativeSerialization;
using C1.C1PreviewClient.Util;

/// <summary>
/// Serializes a collection which implements <see cref="IList">IList</see> interface,
/// and have public ctor with no parameters, and supports adding of the new items.
/// </summary>
internal class ListSerializer : ValueSerializer
{
  /// <summary>
  /// Base instance; derived serializers change the three flags below and hide this field with their
  /// own instance.
  /// </summary>
  public static readonly ListSerializer Instance = new ListSerializer();

  /// <summary>
  /// When false, item type names are left out of the stream, so the reader must be able to infer
  /// each item's type.
  /// </summary>
  protected virtual bool WriteItemTypes
  {
    get { return true; }
  }

  /// <summary>
  /// When true, each item is written with the plain WriteObject overload and read back directly
  /// into the list.
  /// </summary>
  protected virtual bool UntypedItems
  {
    get { return false;}
  }

  protected virtual bool WriteItemFlags
  {
    get { return true; }
  }

  /// <summary>
  /// Layout: type info, item count, then each item in index order.
  /// </summary>
  public override void WriteValue( SerializationWriter s, object obj, bool serializeType )
  {
    IList list = (IList)obj;

    s.WriteTypeInfo( obj, serializeType );
    s.WriteCount( list.Count );
    if ( UntypedItems )
    {
      for ( int i = 0; i < list.Count; i++ )
        s.WriteObject( list[i] );
    }
    else
    {
      for ( int i = 0; i < list.Count; i++ )
        s.WriteObject( list[i], WriteItemTypes, WriteItemFlags );
    }

  }

  /// <summary>
  /// Mirrors WriteValue. Type info is read first so the existing or new target object can be
  /// resolved.
  /// </summary>
  public override void ReadValue( SerializationReader s, Type expectedType, int id, ref object obj )
  {
    string typeName;
    int objId;
    s.ReadTypeInfo( out typeName, out objId );

    bool noAdd;
    ((ObjectReaderContext)s).Objects.CreateObject( typeName, objId, expectedType, ref obj, out noAdd );
    if (!noAdd)
      ((ObjectReaderContext)s).Objects.RegisterObject(obj);

    // The target is cleared first, so the loaded items replace any content and are not appended to
    // it.
    IList list = (IList)obj;
    list.Clear();

    ((ObjectReaderContext)s).Objects.Add( id, obj );

    // The object is registered under id before its items are read, so items that refer back to the
    // list resolve to it.
    int count = s.ReadCount();
    if ( UntypedItems )
    {
      for ( int i = 0; i < count; i++ )
        s.ReadObject( list );
    }
    else
    {
      for ( int i = 0; i < count; i++ )
        list.Add( s.ReadObject( null, null, null ) );
    }

    // Unregistration happens only when registration was done, keeping the register and unregister
    // calls paired.
    if (!noAdd)
      ((ObjectReaderContext)s).Objects.UnregisterObject();
  }
}

/// <summary>
/// Serializes a collection which implements <see cref="IList">IList</see> interface,
/// and have public ctor with no parameters, and supports adding of the new items.
/// Each item must implement <see cref="IC1NativeSerializable">IC1NativeSerializable</see> interface.
/// </summary>
internal class UntypedItemListSerializer : ListSerializer
{
  /// <summary>
  /// Items are written without type names and read straight into the list.
  /// </summary>
  public new static readonly UntypedItemListSerializer Instance = new UntypedItemListSerializer();

  protected override bool WriteItemTypes
  {
    get { return false; }
  }

  protected override bool UntypedItems
  {
    get { return true; }
  }
}

/// <summary>
/// Serializes a <see cref="FastList">FastList</see>.
/// </summary>
internal class FastListSerializer : ListSerializer
{
  public new static readonly FastListSerializer Instance = new FastListSerializer();

  /// <summary>
  /// Same steps as the base reader, but items are appended without sorting, so the stream must
  /// already hold them in sorted order.
  /// </summary>
  public override void ReadValue( SerializationReader s, Type expectedType, int id, ref object obj )
  {
    string typeName;
    int objId;
    s.ReadTypeInfo( out typeName, out objId );

    bool noAdd;
    ((ObjectReaderContext)s).Objects.CreateObject( typeName, objId, expectedType, ref obj, out noAdd );
    if ( !noAdd )
      ((ObjectReaderContext)s).Objects.RegisterObject(obj);

    FastList list = (FastList)obj;
    list.Clear();

    ((ObjectReaderContext)s).Objects.Add( id, obj );

    int count = s.ReadCount();
    if ( UntypedItems )
    {
      for ( int i = 0; i < count; i++ )
        s.ReadObject( (IList)list );
    }
    else
    {
      // AppendItem skips the sort and duplicate check that IList.Add performs.
      for ( int i = 0; i < count; i++ )
        list.AppendItem( s.ReadObject( null, null, null ) );
    }

    if (!noAdd)
      ((ObjectReaderContext)s).Objects.UnregisterObject();
  }
}

/// <summary>
/// Serializes a collection which is inherited from the <see cref="OwnedCollectionBase">OwnedCollectionBase</see> class,
/// and have public ctor with no parameters, and supports adding of the new items.
/// </summary>
internal class OwnedCollectionSerializer : ListSerializer
{
  public new static readonly OwnedCollectionSerializer Instance = new OwnedCollectionSerializer();

  /// <summary>
  /// Same steps as the base reader, with the collection's owner assigned before any items are
  /// added.
  /// </summary>
  public override void ReadValue( SerializationReader s, Type expectedType, int id, ref object obj )
  {
    string typeName;
    int objId;
    s.ReadTypeInfo( out typeName, out objId );

    bool noAdd;
    ((ObjectReaderContext)s).Objects.CreateObject( typeName, objId, expectedType, ref obj, out noAdd );
    if ( !noAdd )
      ((ObjectReaderContext)s).Objects.RegisterObject(obj);

    OwnedCollectionBase list = (OwnedCollectionBase)obj;
    // The owner is set before Clear and Add, so items added below see the correct owner.
    list.Owner = ((ObjectReaderContext)s).Objects.Owner;
    list.Clear();

    ((ObjectReaderContext)s).Objects.Add( id, obj );

    int count = s.ReadCount();
    if ( UntypedItems )
    {
      for ( int i = 0; i < count; i++ )
        s.ReadObject( (IList)list );
    }
    else
    {
      for ( int i = 0; i < count; i++ )
        list.Add( s.ReadObject( null, null, null ) );
    }

    if (!noAdd)
      ((ObjectReaderContext)s).Objects.UnregisterObject();
  }
}

/// <summary>
/// Serializes a collection which is inherited from the <see cref="OwnedCollectionBase">OwnedCollectionBase</see> class,
/// and have public ctor with no parameters, and supports adding of the new items.
/// Each item must implement <see cref="IC1NativeSerializable">IC1NativeSerializable</see> interface.
/// </summary>
internal class UntypedOwnedCollectionSerializer : OwnedCollectionSerializer
{
  /// <summary>
  /// Owned collection whose items are written without type names and read straight into the
  /// collection.
  /// </summary>
  public new static readonly UntypedOwnedCollectionSerializer Instance = new UntypedOwnedCollectionSerializer();

  protected override bool WriteItemTypes
  {
    get { return false; }
  }

  protected override bool UntypedItems
  {
    get { return true; }
  }
}
