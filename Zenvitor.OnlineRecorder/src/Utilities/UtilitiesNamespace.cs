// VipReminderForm.cs and VipReminderForm.TextsAndLayout.cs name the namespace Zenvitor.OnlineRecorder.Utilities
// only in a using directive and read nothing from it. This empty type only makes the namespace
// exist so that the using directives compile.
namespace Zenvitor.OnlineRecorder.Utilities
{
    static class UtilitiesNamespace
    {
    }
}
