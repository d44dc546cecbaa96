// Stand-in for the namespace Zenvitor.Utils of the maker's libraries (not available).
// FreeRecorder.cs and Edit/EditMode.cs name it in a using directive but call nothing from it; this
// empty internal class only makes the namespace exist so that the using directive compiles.
namespace Zenvitor.Utils
{
    internal static class NamespaceAnchor
    {
    }
}
