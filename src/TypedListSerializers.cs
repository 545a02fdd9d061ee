using C1.C1PreviewClient.NativeSerialization;
using C1.C1PreviewClient.Util;


/// <summary>
/// Serializes collection as usual <see cref="ListSerializer"/>,
/// except the types of the items are not written.
/// </summary>
internal class TypedItemListSerializer : ListSerializer
{
  /// <summary>
  /// Items keep their own serialization but carry no type names, so every item must be of a type
  /// the reader can infer.
  /// </summary>
  public new static readonly TypedItemListSerializer Instance = new TypedItemListSerializer();

  protected override bool WriteItemTypes
  {
    get { return false; }
  }

  protected override bool UntypedItems
  {
    get { return false; }
  }
}

/// <summary>
/// Serializes custom collection as usual <see cref="OwnedCollectionSerializer">OwnedCollectionSerializer</see>,
/// except the types of the items are not written.
/// </summary>
internal class TypedOwnedCollectionSerializer : OwnedCollectionSerializer
{
  /// <summary>
  /// Owned collection variant that writes no item type names; items are still read through the
  /// normal typed path.
  /// </summary>
  public new static readonly TypedOwnedCollectionSerializer Instance = new TypedOwnedCollectionSerializer();

  protected override bool WriteItemTypes
  {
    get { return false; }
  }

  protected override bool UntypedItems
  {
    get { return false; }
  }

}
