/*
 * An empty marker type whose only effect is to make the Collections namespace exist.
 */
namespace Weldebex.App.CartoonPhysics.Collections
{
    internal static class NamespaceMarker { }
}
