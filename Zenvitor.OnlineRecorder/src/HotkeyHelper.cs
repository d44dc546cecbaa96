using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
using System.Text;
using System.Windows.Forms;
using log4net;

namespace Zenvitor.OnlineRecorder
{
    /// <summary>
    /// Registers the program's hotkeys and runs their handlers. Key texts look like
    /// "Ctrl+Alt+R" (modifiers Ctrl, Alt, Shift, Win, then one key by its Keys name; digits may
    /// be written plainly). On Windows the keys are registered system-wide for a window, whose
    /// WndProc passes WM_HOTKEY messages to HandleMessages. Where the system offers no such
    /// registration (Mono on X11), the keys work while a window of the program has the focus: an
    /// application message filter watches the key presses.
    /// </summary>
    public static class HotkeyHelper
    {
        private const int WM_HOTKEY = 0x0312;
        private const int WM_KEYDOWN = 0x0100;
        private const int WM_SYSKEYDOWN = 0x0104;

        private const uint MOD_ALT = 0x1;
        private const uint MOD_CONTROL = 0x2;
        private const uint MOD_SHIFT = 0x4;
        private const uint MOD_WIN = 0x8;

        private static ILog log = LogManager.GetLogger(typeof(HotkeyHelper));

        private static readonly object sync = new object();
        // id -> registered hotkey; ids start at 1.
        private static readonly Dictionary<int, Registered> registered = new Dictionary<int, Registered>();
        private static readonly List<HotkeyInfo> failed = new List<HotkeyInfo>();
        private static KeyFilter keyFilter;
        private static int nextId = 1;

        [DllImport("user32.dll", SetLastError = true)]
        private static extern bool RegisterHotKey(IntPtr hWnd, int id, uint fsModifiers, uint vk);

        [DllImport("user32.dll", SetLastError = true)]
        private static extern bool UnregisterHotKey(IntPtr hWnd, int id);

        private static bool SystemHotkeys
        {
            get { return Environment.OSVersion.Platform == PlatformID.Win32NT; }
        }

        /// <summary>
        /// Registers the hotkeys that have a key text; returns false if any of them could not be
        /// registered (GetFailedKeyNames names them). Hotkeys without a key text are skipped.
        /// </summary>
        public static bool RegisterHotkeys(IntPtr hWnd, List<HotkeyInfo> hotkeys)
        {
            lock (sync)
            {
                failed.Clear();
                foreach (var hotkey in hotkeys)
                {
                    if (string.IsNullOrEmpty(hotkey.KeyText))
                    {
                        continue;
                    }

                    Keys keyData;
                    if (!TryParseKeyText(hotkey.KeyText, out keyData) || !Register(hWnd, hotkey, keyData))
                    {
                        log.WarnFormat("Hotkey {0} ({1}) could not be registered.", hotkey.Name, hotkey.KeyText);
                        failed.Add(hotkey);
                    }
                }

                if (!SystemHotkeys && registered.Count > 0 && keyFilter == null)
                {
                    keyFilter = new KeyFilter();
                    Application.AddMessageFilter(keyFilter);
                }

                return failed.Count == 0;
            }
        }

        /// <summary>
        /// Releases every registered hotkey.
        /// </summary>
        public static void UnRegisterHotkeys()
        {
            lock (sync)
            {
                if (SystemHotkeys)
                {
                    foreach (var pair in registered)
                    {
                        try
                        {
                            UnregisterHotKey(pair.Value.Window, pair.Key);
                        }
                        catch (Exception ex)
                        {
                            log.WarnFormat("Error in unregistering hotkey {0}: {1}.", pair.Value.Info.Name, ex.Message);
                        }
                    }
                }
                registered.Clear();

                if (keyFilter != null)
                {
                    Application.RemoveMessageFilter(keyFilter);
                    keyFilter = null;
                }
            }
        }

        /// <summary>
        /// Runs the handler of a WM_HOTKEY message of a registered hotkey; returns whether the
        /// message was one.
        /// </summary>
        public static bool HandleMessages(ref Message m)
        {
            if (m.Msg != WM_HOTKEY)
            {
                return false;
            }

            Registered hotkey;
            lock (sync)
            {
                if (!registered.TryGetValue(m.WParam.ToInt32(), out hotkey))
                {
                    return false;
                }
            }

            Run(hotkey.Info);
            return true;
        }

        /// <summary>
        /// The hotkeys the last registration failed on, one "key text" a line.
        /// </summary>
        public static string GetFailedKeyNames()
        {
            lock (sync)
            {
                var sb = new StringBuilder();
                foreach (var hotkey in failed)
                {
                    if (sb.Length > 0)
                    {
                        sb.Append("\n");
                    }
                    sb.Append(hotkey.KeyText);
                }
                return sb.ToString();
            }
        }

        private static bool Register(IntPtr hWnd, HotkeyInfo hotkey, Keys keyData)
        {
            int id = nextId++;
            if (SystemHotkeys)
            {
                uint mods = 0;
                if ((keyData & Keys.Control) != 0) mods |= MOD_CONTROL;
                if ((keyData & Keys.Alt) != 0) mods |= MOD_ALT;
                if ((keyData & Keys.Shift) != 0) mods |= MOD_SHIFT;
                if ((keyData & Keys.LWin) == Keys.LWin) mods |= MOD_WIN;
                try
                {
                    if (!RegisterHotKey(hWnd, id, mods, (uint)(keyData & Keys.KeyCode)))
                    {
                        return false;
                    }
                }
                catch (Exception ex)
                {
                    log.WarnFormat("RegisterHotKey not available: {0}.", ex.Message);
                    return false;
                }
            }
            else if (registered.Values.Any(r => r.KeyData == keyData))
            {
                // As RegisterHotKey does, a combination that is already taken is refused.
                return false;
            }

            registered[id] = new Registered { Window = hWnd, Info = hotkey, KeyData = keyData };
            return true;
        }

        /// <summary>
        /// Reads a key text into key and modifiers; the Win modifier is kept as Keys.LWin bits.
        /// </summary>
        private static bool TryParseKeyText(string keyText, out Keys keyData)
        {
            keyData = Keys.None;
            Keys key = Keys.None;
            foreach (string rawPart in keyText.Split('+'))
            {
                string part = rawPart.Trim();
                switch (part.ToLowerInvariant())
                {
                    case "ctrl":
                    case "control":
                        keyData |= Keys.Control;
                        continue;
                    case "alt":
                        keyData |= Keys.Alt;
                        continue;
                    case "shift":
                        keyData |= Keys.Shift;
                        continue;
                    case "win":
                        keyData |= Keys.LWin;
                        continue;
                }

                if (key != Keys.None || part.Length == 0)
                {
                    return false;
                }
                if (part.Length == 1 && char.IsDigit(part[0]))
                {
                    part = "D" + part;
                }
                if (!Enum.TryParse(part, true, out key) || key == Keys.None)
                {
                    return false;
                }
            }

            keyData |= key;
            return key != Keys.None;
        }

        private static void Run(HotkeyInfo hotkey)
        {
            try
            {
                hotkey.Handler?.Invoke();
            }
            catch (Exception ex)
            {
                log.ErrorFormat("Error in hotkey {0}: {1}.", hotkey.Name, ex.Message);
            }
        }

        private class Registered
        {
            public IntPtr Window;
            public HotkeyInfo Info;
            public Keys KeyData;
        }

        /// <summary>
        /// Watches the key presses in the program's windows for the registered keys.
        /// </summary>
        private class KeyFilter : IMessageFilter
        {
            public bool PreFilterMessage(ref Message m)
            {
                if (m.Msg != WM_KEYDOWN && m.Msg != WM_SYSKEYDOWN)
                {
                    return false;
                }

                Keys keyData = (Keys)(m.WParam.ToInt64() & (long)Keys.KeyCode) | Control.ModifierKeys;
                HotkeyInfo match = null;
                lock (sync)
                {
                    foreach (var hotkey in registered.Values)
                    {
                        if (hotkey.KeyData == keyData)
                        {
                            match = hotkey.Info;
                            break;
                        }
                    }
                }

                if (match == null)
                {
                    return false;
                }

                Run(match);
                return true;
            }
        }
    }
}
