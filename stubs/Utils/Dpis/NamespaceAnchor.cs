// Stand-in for the namespace Zenvitor.Utils.Dpis of the maker's libraries (not available).
// FreeRecorder.cs names it in a using directive but call nothing from it; this empty internal class
// only makes the namespace exist so that the using directive compiles.
namespace Zenvitor.Utils.Dpis
{
    internal static class NamespaceAnchor
    {
    }
}
