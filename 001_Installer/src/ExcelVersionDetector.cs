/*
 * Reports whether Excel 2003, 2007 or 2010 is installed. It looks in HKLM for a non-empty Path
 * value under that Office version's Excel\InstallRoot key, checking the 64-bit registry view first
 * and then the 32-bit one.
 */
using System;
using Microsoft.Win32;

namespace CyreLix
{
    class ExcelVersionDetector
    {
        public bool isExcel2003Installed()
        {
            return isExcelInstalled("11.0");
        }

        public bool isExcel2007Installed()
        {
            return isExcelInstalled("12.0");
        }

        public bool isExcel2010Installed()
        {
            return isExcelInstalled("14.0");
        }

        /// <summary>
        /// Excel of this Office version is installed when its InstallRoot has a Path, in the 64-bit or the 32-bit view
        /// </summary>
        private bool isExcelInstalled(string officeVersion)
        {
            string sInstallRootKey = @"SOFTWARE\Microsoft\Office\" + officeVersion + @"\Excel\InstallRoot";
            // Both views are read because 32-bit and 64-bit Office register under different views
            // on 64-bit Windows; on 32-bit Windows the 64-bit request yields the 32-bit view, so
            // the same key is read twice.
            foreach (RegistryView view in new RegistryView[] { RegistryView.Registry64, RegistryView.Registry32 })
            {
                using (RegistryKey baseKey = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, view))
                using (RegistryKey installRoot = baseKey.OpenSubKey(sInstallRootKey))
                {
                    // A key with no Path, or an empty or non-string Path, does not count, and the
                    // loop moves on to the next view.
                    if (installRoot != null && !string.IsNullOrEmpty(installRoot.GetValue("Path") as string))
                    {
                        return true;
                    }
                }
            }
            // Reached only when neither view has a usable Path.
            return false;
        }
    }
}
