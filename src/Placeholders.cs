// Namespaces that files import but from which they use no type; each needs one type to exist.
namespace C1.Win.Localization
{
	internal static class NamespaceAnchor { }
}

namespace C1.Util.Internal
{
	internal static class NamespaceAnchor { }
}

namespace C1.Framework.Localization
{
	internal static class NamespaceAnchor { }
}
