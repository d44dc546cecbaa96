// FreeRecorder.cs names the namespace Zenvitor.OnlineRecorder.Render only in a using directive and
// reads nothing from it. This empty type only makes the namespace exist so that the using
// directive compiles.
namespace Zenvitor.OnlineRecorder.Render
{
    static class RenderNamespace
    {
    }
}
