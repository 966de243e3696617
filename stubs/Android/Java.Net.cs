// Stand-in for Mono.Android's Java.Net: the indoor-location library names this namespace (Locator.cs) but calls nothing in it.
namespace Java.Net
{
    /// <summary>
    /// Exists only in the stub; Mono.Android's Java.Net has no such type.
    /// </summary>
    internal static class NamespaceAnchor
    {
    }
}
