using System;
using System.ComponentModel;

namespace C1.Util.Licensing
{
  /// <summary>
  /// The licence check of the licensed controls.
  /// </summary>
  internal static class ProviderInfo
  {
    /// <summary>
    /// Returns only when a licensed caller is on the call stack (<see cref="LicenseTokenAttribute.IsLicensedCaller"/>);
    /// otherwise throws a <see cref="LicenseException"/> for the type.
    /// </summary>
    /// <param name="type">The type being created.</param>
    /// <param name="instance">The instance being created.</param>
    internal static void b(Type type, object instance)
    {
      if (!LicenseTokenAttribute.IsLicensedCaller())
        throw new LicenseException(type, instance);
    }
  }
}
