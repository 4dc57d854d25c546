using System;
using Microsoft.Win32;

namespace CyreLix
{
    class RegistryHelper
    {
        public const string UNINSTALLKEYPATH = @"SOFTWARE\Microsoft\Windows\CurrentVersion\Uninstall";

        /// <summary>
        /// The machine's Add/Remove Programs key, opened writable (created if missing)
        /// </summary>
        public RegistryKey GetUninstallKey()
        {
            // CreateSubKey opens the key with write access and throws without rights to the
            // machine hive.
            return Registry.LocalMachine.CreateSubKey(UNINSTALLKEYPATH);
        }

        /// <summary>
        /// Whether the product with this MSI product code is registered, in the 64-bit or the 32-bit view
        /// </summary>
        public bool isProductIsInstalled(string msiGuid)
        {
            // Both views are opened explicitly, since a 32-bit process would otherwise see only
            // the redirected one.
            foreach (RegistryView view in new RegistryView[] { RegistryView.Registry64, RegistryView.Registry32 })
            {
                using (RegistryKey baseKey = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, view))
                using (RegistryKey productKey = baseKey.OpenSubKey(UNINSTALLKEYPATH + @"\" + msiGuid))
                {
                    if (productKey != null)
                    {
                        return true;
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Whether the machine key exists and has the value
        /// </summary>
        public bool isRegistryExist(string key, string value)
        {
            using (RegistryKey regKey = Registry.LocalMachine.OpenSubKey(key))
            {
                // Any value counts, including zero or an empty string; only a missing key or value
                // gives false.
                return regKey != null && regKey.GetValue(value) != null;
            }
        }
    }
}
