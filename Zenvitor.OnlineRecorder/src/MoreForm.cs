using System;
using Zenvitor.OnlineRecorder.Controls;

namespace Zenvitor.OnlineRecorder
{
    /// <summary>
    /// "More" popup of the older toolbar: settings and feedback. OnMoreItem tells which was
    /// picked; the popup then closes. EnableSettings greys the settings item out while the
    /// settings cannot be changed.
    /// </summary>
    public class MoreForm : PopupListForm
    {
        public enum MoreEventType
        {
            Settings,
            Feedback
        }

        private readonly ImageLabel itemSettings;

        public MoreForm()
        {
            Text = "MoreForm";
            itemSettings = AddItem(Lang.Get("ButtonSettings"), ResMgr.Table.MiSettingsNormal, ResMgr.Table.MiSettingsHover,
                (s, e) => Pick(MoreEventType.Settings));
            AddItem(Lang.Get("CommHelp"), ResMgr.Table.MiFeedbackNormal, ResMgr.Table.MiFeedbackHover,
                (s, e) => Pick(MoreEventType.Feedback));
        }

        public event Action<MoreEventType> OnMoreItem = delegate { };

        public void EnableSettings(bool enable)
        {
            itemSettings.Enabled = enable;
        }

        private void Pick(MoreEventType type)
        {
            Hide();
            OnMoreItem(type);
            DoClose();
        }
    }
}
