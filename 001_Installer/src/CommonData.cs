/*
 * Holds the installer's fixed paths and build markers, and reads the state of an existing install.
 * The app version comes from the config file in the DATA folder under the base directory. The
 * installed version and build branch come from the uninstall registry subkey. The product code
 * comes from the Uninstall.bat in the application folder. A running tool is detected through a
 * lock file in that folder.
 */
using System;
using System.IO;
using System.Security.Principal;
using System.Xml.Linq;
using Microsoft.Win32;

namespace CyreLix
{
    class CommonData
    {
        public const string BUILDFOR = "2007";
        /// <summary>
        /// These two values are what GetInstalledVersionIsFor returns when it falls back to
        /// inspecting the application folder.
        /// </summary>
        public const string BUILD2003 = "2003";
        public const string BUILD2007 = "2007";
        /// <summary>
        /// Absolute folder where the lock file and Uninstall.bat are looked for.
        /// </summary>
        public const string APPLICATIONFOLDERPATH = @"C:\Ixvivel Preparation Tool";
        /// <summary>
        /// Relative folder joined to the base directory by plain concatenation, so it keeps its
        /// trailing backslash.
        /// </summary>
        public const string APPLICATIONDATAPATH = @"DATA\";
        public const string LOGOPATH = @"\Icons\Ixvivel-logo.ico";
        public const string COMMUSRLOGOPATH = @"C:\ProgramData\Ixvivel Preparation Tool";
        public const string PUBLISHERNAME = "Contoso";
        public const string CONFIGFILENAME = "IXVIVEL Preparation Tool.dll.config";
        public const string TermsAndConditionFileName = "License Agreement.rtf";

        /// <summary>
        /// Read the App DLL config file and get the Version number
        /// </summary>
        public static string GetCurrentVersionNumber()
        {
            string sVersion = string.Empty;
            // For a base directory of C:\Setup\ this gives C:\Setup\DATA\IXVIVEL Preparation
            // Tool.dll.config.
            string sPath = AppDomain.CurrentDomain.BaseDirectory + CommonData.APPLICATIONDATAPATH + CONFIGFILENAME;

            XDocument xmlconfig = XDocument.Load(sPath);

            // Descendants walks the whole tree, so the setting is found at any nesting depth, and
            // the first element keyed AppVersion wins; with no match the result stays empty.
            foreach (XElement element in xmlconfig.Root.Descendants())
            {
                if (element.HasAttributes && element.Attribute("key") != null && element.Attribute("value") != null)
                {
                    String key = element.Attribute("key").Value;
                    if (key == "AppVersion" && element.Attribute("value") != null)
                    {
                        sVersion = element.Attribute("value").Value;
                        return sVersion;
                    }
                }
            }
            return sVersion;
        }

        /// <summary>
        /// Check whether main tool is running
        /// </summary>
        public static bool isToolRunning()
        {
            string sLockPath = Path.Combine(APPLICATIONFOLDERPATH, "lock");
            // A lock file that can be deleted counts as not in use, so a free lock file is removed
            // as a side effect.
            if (File.Exists(sLockPath))
            {
                try
                {
                    File.Delete(sLockPath);
                }
                catch
                {
                    // Deletion failing, for example because another process holds the file open,
                    // is taken to mean the tool is running.
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Get the installed Version No.
        /// </summary>
        public static string GetInstalledVersionNo()
        {
            string installedVersion = string.Empty;
            RegistryHelper objRegHelp = new RegistryHelper();
            RegistryKey uninstallKey = objRegHelp.GetUninstallKey();
            RegistryKey uninstallLogoKey = uninstallKey.OpenSubKey("MiriNia Preparation Tool");
            if (uninstallLogoKey != null)
            {
                // Returns an empty string when the subkey lacks DisplayVersion, which callers
                // treat as nothing installed.
                installedVersion = uninstallLogoKey.GetValue("DisplayVersion", "").ToString();
            }
            return installedVersion;
        }

        /// <summary>
        /// Get the GUID based on Installed Product version
        /// </summary>
        public static string GetInstalledMSIProductCode()
        {
            string installedPath = string.Empty;
            string sUninstallPath = CommonData.APPLICATIONFOLDERPATH + @"\" + "Uninstall.bat";
            if (File.Exists(sUninstallPath))
            {
                string sPath = File.ReadAllText(sUninstallPath);
                // Keeps everything from the first brace to the end of the file, so a line ending
                // in {product-guid} yields "{product-guid}" with any trailing text.
                installedPath = sPath.Substring(sPath.IndexOf("{"));
            }

            return installedPath;
        }

        /// <summary>
        /// Checking the installation for is branch 2003 or 2007
        /// </summary>
        public static string GetInstalledVersionIsFor()
        {
            RegistryHelper objRegHelp = new RegistryHelper();
            RegistryKey uninstallKey = objRegHelp.GetUninstallKey();
            if (uninstallKey != null)
            {
                uninstallKey = uninstallKey.OpenSubKey("MiriNia Preparation Tool");
                if (uninstallKey != null)
                {
                    // The registry value written at install time takes priority over inspecting
                    // the folder.
                    if (uninstallKey.GetValue("InstallerFor") != null)
                    {
                        return uninstallKey.GetValue("InstallerFor").ToString();
                    }
                }
            }

            if (System.IO.Directory.Exists(CommonData.APPLICATIONFOLDERPATH) && System.IO.File.Exists(System.IO.Path.Combine(CommonData.APPLICATIONFOLDERPATH, "Uninstall.bat")))
            {
                DirectoryInfo diApplicationFolder = new DirectoryInfo(CommonData.APPLICATIONFOLDERPATH);
                FileInfo[] files = diApplicationFolder.GetFiles();
                if (files != null)
                {
                    foreach (FileInfo fi in files)
                    {
                        // The extension is lower-cased, so .VSTO and .vsto both mark the 2007
                        // build.
                        if (fi.Extension.ToLower() == ".vsto")
                        {
                            return BUILD2007;
                        }
                    }
                }
                // The folder and Uninstall.bat exist but no .vsto file was found.
                return BUILD2003;

            }
            return string.Empty;
        }
    }
}
