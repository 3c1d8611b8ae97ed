using Microsoft.Win32;
using System;

namespace Zentadex.Components
{
    /// <summary>
    /// Reads SDK settings, letting per-user values override machine-wide ones.
    /// </summary>
    internal class Registry
    {

        private enum RegWow64Options : int
        {
            /// <summary>
            /// None
            /// </summary>
            None = 0,

            /// <summary>
            /// KEY_WOW64_64KEY - Indicates that an application on 64-bit Windows should operate on the 64-bit registry view.
            /// </summary>
            KEY_WOW64_64KEY = 0x0100,

            /// <summary>
            /// KEY_WOW64_32KEY - Indicates that an application on 64-bit Windows should operate on the 32-bit registry view.
            /// This flag is ignored by 32-bit Windows.
            /// </summary>
            KEY_WOW64_32KEY = 0x0200,

        }

        private const string regString = @"Software\Busylight";
        
        /// <summary>
        /// Looks in the current user key first, then in the 64-bit view of the local machine key,
        /// then falls back to the default. CreateSubKey creates the user key if it does not exist,
        /// so reading has the side effect of writing. Both keys are disposed after the read.
        /// </summary>
        private static Object GetValue(string name, object defaultvalue)
        {
            Object o = null;

            using (RegistryKey usrkey = Microsoft.Win32.Registry.CurrentUser.CreateSubKey(regString))
            using (RegistryKey mchkey = _openSubKey(Microsoft.Win32.Registry.LocalMachine, regString, false, RegWow64Options.KEY_WOW64_64KEY))
            {
                if (usrkey != null)
                {
                    o = usrkey.GetValue(name);
                }

                if (o == null)
                {
                    if (mchkey != null)
                    {
                        o = mchkey.GetValue(name);
                    }
                }
            }

            if (o == null)
            {
                o = defaultvalue;
            }
            return o;
        }
        internal static int GetDwordValue(string name)
        {
            // The cast throws if the value is stored as anything other than a DWORD, for example a
            // string.
            return (int)GetValue(name, 0);
        }
        internal static int GetDwordValue(string name, int defaultValue)
        {
            return (int)GetValue(name, defaultValue);
        }


        /// <summary>
        /// Open a subkey for our base key.  We need to use the OpenBaseKey() API
        /// to select the registry view.
        /// </summary>
        private static RegistryKey _openSubKey(RegistryKey parentKey, string subKeyName, bool writable, RegWow64Options options)
        {
            // Any parent key other than the two known hives is treated as the current user.
            RegistryHive hive = RegistryHive.CurrentUser;

            if (parentKey.Name == "HKEY_LOCAL_MACHINE") hive = RegistryHive.LocalMachine;
            else if (parentKey.Name == "HKEY_CURRENT_USER") hive = RegistryHive.CurrentUser;
            else {
                // Unknown registry hive
            }

            RegistryView view = RegistryView.Registry64;

            switch (options)
            {
                case RegWow64Options.KEY_WOW64_32KEY:
                    view = RegistryView.Registry32;
                    break;
                case RegWow64Options.KEY_WOW64_64KEY:
                    view = RegistryView.Registry64;
                    break;
                case RegWow64Options.None:
                    view = RegistryView.Default;
                    break;
            }

            // Opening a base key with an explicit view is what selects the 32-bit or 64-bit
            // registry. Returns null if the subkey is missing.
            using (RegistryKey regKey = RegistryKey.OpenBaseKey(hive, view))
            {
                return regKey.OpenSubKey(subKeyName, writable);
            }
        }

    }
}
