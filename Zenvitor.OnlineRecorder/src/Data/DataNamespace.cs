// OptionsForm.cs and PopupFrameForm.cs name the namespace Zenvitor.OnlineRecorder.Data only in a
// using directive and read nothing from it. This empty type only makes the namespace exist so that
// the using directives compile.
namespace Zenvitor.OnlineRecorder.Data
{
    static class DataNamespace
    {
    }
}
