// Stand-in for the AltBeacon Android library under its other binding name (Org.Altbeacon.Beacon): Locator.cs names this namespace but calls nothing in it.
namespace Org.Altbeacon.Beacon
{
    internal static class NamespaceAnchor
    {
    }
}
