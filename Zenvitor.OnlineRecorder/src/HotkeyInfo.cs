namespace Zenvitor.OnlineRecorder
{
    /// <summary>
    /// One hotkey: its name, a description, the key text ("Ctrl+Alt+R"; empty means none) and
    /// what it does.
    /// </summary>
    public class HotkeyInfo
    {
        public string Name { get; private set; }

        public string Description { get; private set; }

        public string KeyText { get; private set; }

        public HotKeyHandler Handler { get; private set; }

        public HotkeyInfo(string name, string description, string keyText, HotKeyHandler handler)
        {
            this.Name = name;
            this.Description = description;
            this.KeyText = keyText ?? "";
            this.Handler = handler;
        }
    }
}
