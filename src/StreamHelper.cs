using System;
using System.IO;
using C1.C1PreviewClient;

/// <summary>
/// Stream copying and the conversion of lengths between units.
/// </summary>
internal static class StreamHelper
{
    /// <summary>
    /// Converts a length between units; a DPI argument is used only when its unit is Pixel.
    /// </summary>
    public static double ConvertUnits(double value, UnitTypeEnum from, UnitTypeEnum to, double fromDpi, double toDpi)
    {
        return value / UnitsPerInch(from, fromDpi) * UnitsPerInch(to, toDpi);
    }

    private static double UnitsPerInch(UnitTypeEnum unit, double dpi)
    {
        switch (unit)
        {
            case UnitTypeEnum.Document:
                return 300;
            case UnitTypeEnum.InHs:
                return 100;
            case UnitTypeEnum.Point:
                return 72;
            case UnitTypeEnum.Pixel:
                return dpi;
            default:
                throw new ArgumentException("No fixed size for the unit " + unit);
        }
    }

    public static void CopyStream(Stream source, Stream target)
    {
        source.CopyTo(target);
    }
}
