// Edit/EditMode.cs and FreeRecorder.cs name the namespace Zenvitor.OnlineRecorder.Properties.Labels
// only in a using directive and read nothing from it. This empty type only makes the namespace
// exist, and with it Zenvitor.OnlineRecorder.Properties, which other files name the same way, so
// that the using directives compile.
namespace Zenvitor.OnlineRecorder.Properties.Labels
{
    static class LabelsNamespace
    {
    }
}
