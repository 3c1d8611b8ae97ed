/*
 * Reads named values from a fixed key. It looks in the current user's hive first, then in the
 * 64-bit view of the local machine hive, and otherwise returns the caller's default. The integer
 * getters unbox the result, so a stored value must be a DWORD. Logger reads its level through here
 * when its static field initializes.
 */
namespace Solnodex.Components
{
    internal class Registry
    {
        private const string regString = @"Software\Busylight";


        private enum RegWow64Options
        {
            None = 0,
            KEY_WOW64_64KEY = 0x0100,
            KEY_WOW64_32KEY = 0x0200
        }

        /// <summary>
        /// Picks the hive by the parent key's name, treating any name other than the local machine
        /// root as current user. Picks the view from the options, so a caller can read past WOW64
        /// redirection.
        /// </summary>
        private static Microsoft.Win32.RegistryKey _openSubKey(Microsoft.Win32.RegistryKey parentKey, string subKeyName, 
            bool writable, RegWow64Options options)
        {
            Microsoft.Win32.RegistryHive hive = Microsoft.Win32.RegistryHive.CurrentUser;
            Microsoft.Win32.RegistryView view;

            if(parentKey.Name == "HKEY_LOCAL_MACHINE")
            {
                hive = Microsoft.Win32.RegistryHive.LocalMachine;
            }
            else if(parentKey.Name == "HKEY_CURRENT_USER")
            {
                hive = Microsoft.Win32.RegistryHive.CurrentUser;
            }

            view = Microsoft.Win32.RegistryView.Registry64;

            switch(options)
            {
                case RegWow64Options.KEY_WOW64_32KEY:
                    view = Microsoft.Win32.RegistryView.Registry32;
                    break;
                case RegWow64Options.KEY_WOW64_64KEY:
                    view = Microsoft.Win32.RegistryView.Registry64;
                    break;
                case RegWow64Options.None:
                    view = Microsoft.Win32.RegistryView.Default;
                    break;
            }

            using (var val = Microsoft.Win32.RegistryKey.OpenBaseKey(hive, view))
            {
                return val.OpenSubKey(subKeyName, writable);
            }
        }

        private static object GetValue(string name, object defaultvalue)
        {
            object val = null;
            // The user key is created if absent, so it is normally non-null; the machine key is
            // opened read-only and is null when missing.
            using (Microsoft.Win32.RegistryKey hkcuKey = Microsoft.Win32.Registry.CurrentUser.CreateSubKey(regString))
            using (Microsoft.Win32.RegistryKey hklmKey = _openSubKey(Microsoft.Win32.Registry.LocalMachine, regString, false, RegWow64Options.KEY_WOW64_64KEY))
            {
                if (hkcuKey != null)
                {
                    val = hkcuKey.GetValue(name);
                }

                // A user value wins; the machine value is read only when the user has none.
                if (val == null)
                {
                    if (hklmKey != null)
                    {
                        val = hklmKey.GetValue(name);
                    }
                }
            }

            if (val == null)
            {
                val = defaultvalue;
            }

            return val;
        }

        /// <summary>
        /// A missing value reads as 0, which for the log level turns logging off.
        /// </summary>
        internal static int GetDwordValue(string name)
        {
            return (int)(GetValue(name, 0));
        }

        internal static int GetDwordValue(string name, int defaultValue)
        {
            return (int)(GetValue(name, defaultValue));
        }
    }
}
