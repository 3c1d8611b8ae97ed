using System;
using System.Runtime.InteropServices;

namespace Busylight
{
    internal class UsbHandler
    {
        /// <summary>
        /// CreateWindowEx function from user32.dll on run-time.
        /// </summary>
        [DllImport("user32.dll", EntryPoint = "CreateWindowEx", CharSet = CharSet.Unicode)]
        private static extern IntPtr CreateWindowEx(int dwExStyle, string lpClassName, string lpWindowName, int dwStyle,
            int x, int y, int nWidth, int nHeight, IntPtr hWndParent, IntPtr hMenu, IntPtr hInstance, IntPtr lpParam);

        /// <summary>
        /// Parent of a message-only window.
        /// </summary>
        private static readonly IntPtr HWND_MESSAGE = (IntPtr)(-3);

        /// <summary>
        /// The message-only window of this process, whose handle is sent to the hub.
        /// </summary>
        internal IntPtr WindowHandle { get; private set; }

        internal UsbHandler()
        {
            WindowHandle = CreateWindowEx(0, "STATIC", null, 0, 0, 0, 0, 0, HWND_MESSAGE, IntPtr.Zero, IntPtr.Zero, IntPtr.Zero);
        }
    }
}
