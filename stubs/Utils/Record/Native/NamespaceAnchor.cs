// Stand-in for the namespace Zenvitor.Utils.Record.Native of the maker's libraries (not available).
// VideoToFileForm.cs names it in a using directive but call nothing from it; this empty internal
// class only makes the namespace exist so that the using directive compiles.
namespace Zenvitor.Utils.Record.Native
{
    internal static class NamespaceAnchor
    {
    }
}
