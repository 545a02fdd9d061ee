using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using C1.C1PreviewClient.Util;

/// <summary>
/// Type services of the native serialization: the converter of a type and the handler
/// (<see cref="ValueSerializer"/>) that writes and reads values of a type.
/// </summary>
internal static class TypeHelper
{
    // Handlers by type; a value's type and then its base types are looked up.
    private static readonly Dictionary<Type, ValueSerializer> handlers = new Dictionary<Type, ValueSerializer>
    {
        { typeof(Blend), BlendSerializer.Instance },
        { typeof(ColorBlend), ColorBlendSerializer.Instance },
        { typeof(LinearGradientBrush), LinearGradientBrushSerializer.Instance },
        { typeof(PathGradientBrush), PathGradientBrushSerializer.Instance },
        { typeof(TextureBrush), TextureBrushSerializer.Instance },
        { typeof(C1.Win.Util.CodeRange), CodeRangeSerializer.Instance },
        { typeof(FastList), FastListSerializer.Instance },
        { typeof(OwnedCollectionBase), OwnedCollectionSerializer.Instance },
    };

    /// <summary>
    /// Returns the handler for the value, or null. Lists other than arrays that can be created
    /// with a parameterless constructor are handled by <see cref="ListSerializer"/>.
    /// </summary>
    public static ValueSerializer GetSerializer(object value)
    {
        Type type = value.GetType();
        for (Type t = type; t != null; t = t.BaseType)
        {
            ValueSerializer handler;
            if (handlers.TryGetValue(t, out handler))
                return handler;
        }
        if (value is IList && !type.IsArray && type.GetConstructor(Type.EmptyTypes) != null)
            return ListSerializer.Instance;
        return null;
    }

    public static TypeConverter GetConverter(Type type)
    {
        return TypeDescriptor.GetConverter(type);
    }
}
