using System;
using System.Runtime.InteropServices;

namespace Busylight.WMCOPYDATAClient
{
    /// <summary>
    /// The Win32 structure that WM_COPYDATA carries.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    struct COPYDATASTRUCT
    {
        public IntPtr dwData;
        public int cbData;
        public IntPtr lpData;
    }
}
