// Stand-in for Android: the namespaces that MainActivity names and that hold nothing it uses.
namespace Android.Widget { internal static class NamespaceMarker { } }
