namespace SoftwareUpdateTool
{
    using System;
    using System.Windows.Forms;

    /// <summary>
    /// Keeps the keys that a TabControl uses to change pages (Ctrl+Tab, Ctrl+Shift+Tab,
    /// Ctrl+PageUp/PageDown, and the arrow keys while it has focus) from changing the wizards'
    /// hidden tab pages, which change only through Back and Next. The controls passed keep all
    /// their keys for editing.
    /// </summary>
    internal class HookKeyboard : IMessageFilter
    {
        private const int WM_KEYDOWN = 0x0100;
        private const int WM_SYSKEYDOWN = 0x0104;

        private static HookKeyboard hook;
        private readonly Control[] controls;

        private HookKeyboard(Control[] controls)
        {
            this.controls = controls;
        }

        public static void EnableHookKeysToChangeTabPages(Control[] controls)
        {
            DisableHookKeys();
            hook = new HookKeyboard(controls);
            Application.AddMessageFilter(hook);
        }

        public static void DisableHookKeys()
        {
            if (hook != null)
            {
                Application.RemoveMessageFilter(hook);
                hook = null;
            }
        }

        public bool PreFilterMessage(ref Message m)
        {
            if (m.Msg != WM_KEYDOWN && m.Msg != WM_SYSKEYDOWN)
            {
                return false;
            }
            Control target = Control.FromChildHandle(m.HWnd);
            if (target != null && Array.IndexOf(controls, target) >= 0)
            {
                return false;
            }
            Keys key = (Keys)(m.WParam.ToInt64() & (long)Keys.KeyCode);
            if ((Control.ModifierKeys & Keys.Control) != 0)
            {
                return key == Keys.Tab || key == Keys.PageUp || key == Keys.PageDown;
            }
            return target is TabControl && (key == Keys.Left || key == Keys.Right || key == Keys.Up || key == Keys.Down || key == Keys.Home || key == Keys.End);
        }
    }
}
