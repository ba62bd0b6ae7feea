using System;
using System.Runtime.InteropServices;

namespace ShortcutMaker
{
    /// <summary>
    /// The foreground window and synthesized key presses.
    /// </summary>
    public class IOHooking
    {
        #region API Define
        [DllImport("user32")]
        public static extern IntPtr GetForegroundWindow();

        [DllImport("user32")]
        static extern void keybd_event(byte bVk, byte bScan, uint dwFlags, UIntPtr dwExtraInfo);

        const uint KEYEVENTF_KEYUP = 0x0002;
        #endregion

        public static void PressKeyDown(byte key)
        {
            keybd_event(key, 0, 0, UIntPtr.Zero);
        }

        public static void PressKeyUp(byte key)
        {
            keybd_event(key, 0, KEYEVENTF_KEYUP, UIntPtr.Zero);
        }
    }
}
