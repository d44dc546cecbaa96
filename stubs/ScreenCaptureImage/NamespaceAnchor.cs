// Stand-in for the namespace ScreenCaptureImage of the maker's libraries (not available).
// GifPublisher.cs names it in a using directive but call nothing from it; this empty internal class
// only makes the namespace exist so that the using directive compiles.
namespace ScreenCaptureImage
{
    internal static class NamespaceAnchor
    {
    }
}
