// Stand-in for the namespace Zenvitor.Net.Http of the maker's libraries (not available).
// VideoUploadingForm.cs names it in a using directive but call nothing from it; this empty internal
// class only makes the namespace exist so that the using directive compiles.
namespace Zenvitor.Net.Http
{
    internal static class NamespaceAnchor
    {
    }
}
