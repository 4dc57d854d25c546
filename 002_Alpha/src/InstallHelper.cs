/*
 * Installs an Office add-in. It runs prerequisite installers and copies the packaged DATA folder
 * into a fixed folder on drive C. It then sets folder permissions, swaps in 64-bit binaries when
 * Office is 64-bit, creates Start-menu and desktop shortcuts, writes a key file and registers an
 * uninstall entry. StartInstall runs every step in a fixed order, reports progress through the
 * supplied BackgroundWorkerF and stops a step when cancellation is pending. Steps share state
 * through fields: the startup path feeds the prerequisite and copy steps, and the shortcut steps
 * record the uninstaller and logo paths that the final registry step reads.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using System.IO;
using Microsoft.Win32;
using System.Security.Principal;
using System.Security.AccessControl;
using IWshRuntimeLibrary;
using System.Runtime.InteropServices;
using System.Threading;
using ICSharpCode.SharpZipLib.Zip;


namespace TaldaRo
{
    /// <summary>
    /// Keeps the installer's state between StartInstall's steps. Its path fields are filled as the
    /// steps proceed, so any method that reads them depends on the order StartInstall uses.
    /// </summary>
    class InstallHelper
    {
        /// <summary>
        /// Win32 call that classifies an executable file. The code below reads a type of 6 as a
        /// 64-bit Windows binary and 0 as 32-bit, and never checks the bool it returns.
        /// </summary>
        [DllImport("kernel32.dll")]
        static extern bool GetBinaryType(string lpApplicationName, out uint lpBinaryType);

        /// <summary>
        /// Progress dialog whose caption each step updates. It is assigned only in StartInstall, so
        /// the private steps need StartInstall to run first.
        /// </summary>
        private frmProgressDlg m_objProcessDialog;
        /// <summary>
        /// Source of progress reporting and cancellation. When it is null, every guarded step skips
        /// itself, and only the uninstall registry entry is still written.
        /// </summary>
        BackgroundWorkerF m_bgw = null;
        RegistryHelper m_objRegHelp = new RegistryHelper();
        ExcelVersionDetector m_objExcelVersionDetector = new ExcelVersionDetector();
        MsiInstallerHelper m_msiIntallerHelper = new MsiInstallerHelper();
        /// <summary>
        /// Application startup folder with a trailing backslash, set in StartInstall. Prerequisite
        /// installer paths and the DATA source folder are appended to it directly.
        /// </summary>
        private string m_startUpPath = String.Empty;
        /// <summary>
        /// Path of the logo copied for the desktop shortcut, written to the registry as
        /// DisplayIcon. It stays empty if the source icon is absent or CreateDesktopIcons is
        /// skipped.
        /// </summary>
        private string m_logoPath = string.Empty;
        /// <summary>
        /// Executable that the Uninstall shortcut targets. It is set by CreateProgramFilesIcons and
        /// used to build the registry UninstallString.
        /// </summary>
        private string m_uninstallPath = string.Empty;

        /// <summary>
        /// Stores the worker without checking it; a null worker makes the guarded steps return
        /// early.
        /// </summary>
        public InstallHelper(BackgroundWorkerF bgw)
        {
            m_bgw = bgw;
        }

        /// <summary>
        /// Runs the install steps in a fixed order. Shortcuts need the copied files, so the copy
        /// must come first. PutRegistryEntryForAddRemoveProgram must come last, because it reads
        /// m_uninstallPath and m_logoPath, which the two icon steps fill. An exception from a step,
        /// such as one rethrown by SetKeyInSideFile, reaches the caller and skips the steps after
        /// it.
        /// </summary>
        public void StartInstall(frmProgressDlg processDialog)
        {
            m_objProcessDialog = processDialog;
            // The trailing backslash lets later code append relative paths such as @"DATA\" by
            // plain concatenation.
            m_startUpPath = System.Windows.Forms.Application.StartupPath + @"\";
            InstallPrerequisite();
            InstallApplicationFolder();
            CreateProgramFilesIcons();
            CreateDesktopIcons();
            PutRegistryEntryForAddRemoveProgram();
        }

        /// <summary>
        /// Writes the Add/Remove Programs entry under the key that RegistryHelper.GetUninstallKey
        /// returns; when that key is null, nothing is written. CreateSubKey opens the subkey if it
        /// already exists, so a repeat install overwrites the values instead of failing.
        /// </summary>
        private void PutRegistryEntryForAddRemoveProgram()
        {
            RegistryKey keyUninstall = m_objRegHelp.GetUninstallKey();
            if (keyUninstall != null)
            {
                RegistryKey keyHinvUninstall = keyUninstall.CreateSubKey("MiriNia Preparation Tool");
                keyHinvUninstall.SetValue("DisplayName", "MiriNia Preparation Tool", RegistryValueKind.String);
                keyHinvUninstall.SetValue("NoModify", 1, RegistryValueKind.DWord);
                keyHinvUninstall.SetValue("NoRepair", 1, RegistryValueKind.DWord);
                // Empty string when CreateDesktopIcons did not copy the logo.
                keyHinvUninstall.SetValue("DisplayIcon", m_logoPath, RegistryValueKind.String);
                // Quotes the path so spaces survive, then appends the argument 1, the same one the
                // Uninstall shortcut passes. For example, C:\App\Tool.exe becomes
                // "C:\App\Tool.exe" 1. If no uninstaller was recorded, the value is "" 1.
                keyHinvUninstall.SetValue("UninstallString", "\"" + m_uninstallPath + "\"" + " 1");
                keyHinvUninstall.SetValue("Publisher", "IXVIVEL, Singapore", RegistryValueKind.String);
                keyHinvUninstall.SetValue("DisplayVersion", CommonData.GetCurrentVersionNumber(), RegistryValueKind.String);
                keyHinvUninstall.SetValue("InstallerFor", "2007");
                // With no value kind given, SetValue stores this bool as the string "True" or
                // "False".
                keyHinvUninstall.SetValue("IsConversionToolInstalled", CommonData.isConvToolToBeInstalled);
                DirectoryInfo appFolder = new DirectoryInfo(@"C:\Ixvivel Preparation Tool");
                long applicationFolderSize = appFolder.GetDirectorySize();
            }
        }

        /// <summary>
        /// Creates the all-users Start-menu shortcuts, then writes the key file. It makes one
        /// shortcut for each template file directly in the application folder, an Uninstall
        /// shortcut for either of the two executable names, and one for the conversion tool when
        /// selected and present. Each shortcut is built in its own try block whose failures are
        /// swallowed, so one failing shortcut does not stop the others.
        /// </summary>
        private void CreateProgramFilesIcons()
        {
            double exactPercentage = 0;
            if (m_bgw != null && !m_bgw.CancellationPending)
            {
                m_objProcessDialog.SetActionName("Creating program menu icons...");
                // This step adds a fixed 3 points to the current percentage.
                exactPercentage = m_bgw.GetExactPercentage() + 3;
                m_bgw.ReportProgress(exactPercentage);
            }
            else
            {
                // Returns when cancellation is pending or the worker is null, so no shortcuts and
                // no key file are written.
                return;
            }

            string exactFolderPath = @"C:\Ixvivel Preparation Tool";

            // If the application folder is missing, nothing below runs, including
            // SetKeyInSideFile.
            if (Directory.Exists(exactFolderPath))
            {
                DirectoryInfo exactFolder = new DirectoryInfo(exactFolderPath);
                // Only top-level files are examined; subfolders are not searched.
                foreach (FileInfo file in exactFolder.GetFiles())
                {
                    if (file.Name == "MiriNia Preparation Tool.xltx" || file.Name == "MiriNia Preparation Tool.xlt")
                    {
                        try
                        {
                            WshShell wsh = new WshShell();
                            string allUsersProgramsPath = string.Empty;

                            // SpecialFolders.Item takes the folder name by ref as an object, hence
                            // the boxed local.
                            object strAllUsersPrograms = "AllUsersPrograms";
                            // A null result falls back to the current user's Programs folder.
                            object sc = wsh.SpecialFolders.Item(ref strAllUsersPrograms);
                            if (sc != null)
                            {
                                allUsersProgramsPath = sc.ToString();
                            }
                            else
                            {
                                allUsersProgramsPath = Environment.GetFolderPath(Environment.SpecialFolder.Programs);
                            }
                          
                            // The product subfolder is created only when the base folder exists.
                            // Otherwise the shortcut path is built on the base path as it stands,
                            // and any failure in CreateShortcut or Save is swallowed by the catch.
                            if (Directory.Exists(@allUsersProgramsPath))
                            {
                                allUsersProgramsPath = System.IO.Path.Combine(allUsersProgramsPath, "MiriNia Preparation Tool");
                                if (!Directory.Exists(allUsersProgramsPath))
                                    Directory.CreateDirectory(allUsersProgramsPath);
                            }
                            // Removes every occurrence of the extension text from the name, so a
                            // file "X.xltx" yields "X.lnk" in the subfolder.
                            string shortCutName = allUsersProgramsPath + "\\" + file.Name.Replace(file.Extension, "") + ".lnk";
                            IWshShortcut shortcut = (IWshShortcut)wsh.CreateShortcut(@shortCutName);
                            string iconPath = exactFolder.FullName + @"\Icons\Ixvivel-logo-new.ico";
                            string iconDestinationFolder = Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData) + @"\Acra Preparation Tool\";
                            // Provisional icon location, replaced by the copied icon file when the
                            // source icon exists.
                            shortcut.IconLocation = iconDestinationFolder;
                            if (File.Exists(iconPath))
                            {
                                if (!Directory.Exists(iconDestinationFolder))
                                {
                                    Directory.CreateDirectory(iconDestinationFolder);
                                }
                                string destIconFile = Path.Combine(iconDestinationFolder, "Ixvivel-logo-new.ico");
                                // Overwrites an icon left by an earlier install.
                                File.Copy(iconPath, destIconFile, true);
                                shortcut.IconLocation = destIconFile;
                            }
                            shortcut.TargetPath = file.FullName;
                            shortcut.Save();
                        }
                        catch
                        {
                        }
                    }
                    // Both executable names produce the same Uninstall.lnk. If both exist, the one
                    // enumerated later overwrites the shortcut and m_uninstallPath.
                    if (file.Name == "TaldaRo.exe" || file.Name == "TaldaRo2003.exe")
                    {

                        try
                        {
                            WshShell wsh = new WshShell();
                            string allUsersProgramsPath = string.Empty;

                            object strAllUsersPrograms = "AllUsersPrograms";
                            object sc = wsh.SpecialFolders.Item(ref strAllUsersPrograms);
                            if (sc != null)
                            {
                                allUsersProgramsPath = sc.ToString();
                            }
                            else
                            {
                                allUsersProgramsPath = Environment.GetFolderPath(Environment.SpecialFolder.Programs);
                            }
                          
                            if (Directory.Exists(@allUsersProgramsPath))
                            {
                                allUsersProgramsPath = System.IO.Path.Combine(allUsersProgramsPath, "MiriNia Preparation Tool");
                                if (!Directory.Exists(allUsersProgramsPath))
                                {
                                    Directory.CreateDirectory(allUsersProgramsPath);
                                }
                            }
                            string shortCutName = allUsersProgramsPath + "\\Uninstall.lnk";
                            IWshShortcut shortcut = (IWshShortcut)wsh.CreateShortcut(@shortCutName);
                            string iconPath = exactFolder.FullName + @"\Icons\Ixvivel-logo-new.ico";
                            string iconDestinationFolder = Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData) + @"\Acra Preparation Tool\";
                            shortcut.IconLocation = iconDestinationFolder;
                            // Argument 1 matches the one appended to UninstallString in the
                            // registry entry.
                            shortcut.Arguments = "1";
                            if (File.Exists(iconPath))
                            {
                                if (!Directory.Exists(iconDestinationFolder))
                                {
                                    Directory.CreateDirectory(iconDestinationFolder);
                                }
                                string destIconFile = Path.Combine(iconDestinationFolder, "Ixvivel-logo-new.ico");
                                File.Copy(iconPath, destIconFile, true);
                                shortcut.IconLocation = destIconFile;
                            }
                            shortcut.TargetPath = file.FullName;
                            // Recorded only when the try block reaches this line; if an earlier
                            // line throws, m_uninstallPath keeps its previous value.
                            m_uninstallPath = file.FullName;
                            shortcut.Save();
                        }
                        catch
                        {
                        }
                    }
                }
                // The same flag decides whether InstallApplicationFolder copied the Utility
                // folder, so the File.Exists test below normally fails when the flag is off.
                if (CommonData.isConvToolToBeInstalled)
                {
                    string conversionToolPath = @"C:\Ixvivel Preparation Tool\Utility\MiriNia Embedded Excel Converter\WordConversionTool.exe";
                    if (File.Exists(conversionToolPath))
                    {
                        try
                        {
                            WshShell wsh = new WshShell();
                            string allUsersProgramsPath = string.Empty;

                            object strAllUsersPrograms = "AllUsersPrograms";
                            object sc = wsh.SpecialFolders.Item(ref strAllUsersPrograms);
                            if (sc != null)
                            {
                                allUsersProgramsPath = sc.ToString();
                            }
                            else
                            {
                                allUsersProgramsPath = Environment.GetFolderPath(Environment.SpecialFolder.Programs);
                            }
                            
                            if (Directory.Exists(@allUsersProgramsPath))
                            {
                                allUsersProgramsPath = System.IO.Path.Combine(allUsersProgramsPath, "MiriNia Preparation Tool");
                                if (!Directory.Exists(allUsersProgramsPath))
                                    Directory.CreateDirectory(allUsersProgramsPath);
                            }
                            // Fixed shortcut name, independent of the executable's file name.
                            string shortCutName = allUsersProgramsPath + "\\MiriNia Embedded Excel Conversion Utility.lnk";
                            IWshShortcut shortcut = (IWshShortcut)wsh.CreateShortcut(@shortCutName);
                            // The conversion tool has its own icon, copied beside the logo under
                            // the same ProgramData subfolder.
                            string iconPath = exactFolder.FullName + @"\Icons\WordConversionTool.ico";
                            string iconDestinationFolder = Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData) + @"\Acra Preparation Tool\";
                            shortcut.IconLocation = iconDestinationFolder;
                            if (File.Exists(iconPath))
                            {
                                if (!Directory.Exists(iconDestinationFolder))
                                {
                                    Directory.CreateDirectory(iconDestinationFolder);
                                }
                                string destIconFile = Path.Combine(iconDestinationFolder, "WordConversionTool.ico");
                                File.Copy(iconPath, destIconFile, true);
                                shortcut.IconLocation = destIconFile;
                            }
                            shortcut.TargetPath = conversionToolPath;
                            shortcut.Save();
                        }
                        catch
                        {
                        }
                    }
                }
                // Runs only when the application folder exists. An exception from SetKeyInSideFile
                // is not caught here, so it leaves StartInstall before the desktop icons and
                // registry entry are made.
                SetKeyInSideFile(@"C:\Ixvivel Preparation Tool\braroMex\Conf");
            }
        }

        /// <summary>
        /// Creates all-users desktop shortcuts for the template files and, when selected and
        /// present, the conversion tool, in the same pattern as the Start-menu step. Unlike that
        /// step, it copies the logo to a different ProgramData subfolder under a different file
        /// name. It also records that copy in m_logoPath for the registry entry.
        /// </summary>
        private void CreateDesktopIcons()
        {
            double exactPercentage = 0;
            // Adds 3 points, or returns without creating shortcuts when cancelled or when the
            // worker is null.
            if (m_bgw != null && !m_bgw.CancellationPending)
            {
                m_objProcessDialog.SetActionName("Creating desktop icons...");
                exactPercentage = m_bgw.GetExactPercentage() + 3;
                m_bgw.ReportProgress(exactPercentage);
            }
            else
            {
                return;
            }

            string exactFolderPath = @"C:\Ixvivel Preparation Tool";

            if (Directory.Exists(exactFolderPath))
            {
                DirectoryInfo exactFolder = new DirectoryInfo(exactFolderPath);
                foreach (FileInfo file in exactFolder.GetFiles())
                {
                    if (file.Name == "MiriNia Preparation Tool.xltx" || file.Name == "MiriNia Preparation Tool.xlt")
                    {
                        try
                        {
                            WshShell wsh = new WshShell();
                            string desktopPath = string.Empty;
                            object AllUsersDesktop = "AllUsersDesktop";
                            // A null result falls back to the current user's desktop folder.
                            object sc = wsh.SpecialFolders.Item(ref AllUsersDesktop);
                            if (sc != null)
                            {
                                desktopPath = sc.ToString();
                            }
                            else
                            {
                                desktopPath = Environment.GetFolderPath(Environment.SpecialFolder.DesktopDirectory);
                            }

                            // The shortcut goes directly on the desktop, with no product
                            // subfolder.
                            string shortCutName = desktopPath + "\\" + file.Name.Replace(file.Extension, "") + ".lnk";
                            IWshShortcut shortcut = (IWshShortcut)wsh.CreateShortcut(@shortCutName);
                            string iconPath = exactFolder.FullName + @"\Icons\Ixvivel-logo-new.ico";
                            string iconDestinationFolder = Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData) + "\\MiriNia Preparation Tool\\";
                            shortcut.IconLocation = iconDestinationFolder;
                            if (File.Exists(iconPath))
                            {
                                if (!Directory.Exists(iconDestinationFolder))
                                {
                                    Directory.CreateDirectory(iconDestinationFolder);
                                }
                                string destIconFile = Path.Combine(iconDestinationFolder, "Ixvivel-logo.ico");
                                File.Copy(iconPath, destIconFile, true);
                                shortcut.IconLocation = destIconFile;
                                // Set only after a successful copy, so DisplayIcon names a file
                                // that was just written.
                                m_logoPath = destIconFile;
                            }
                            shortcut.TargetPath = file.FullName;
                            shortcut.Save();
                        }
                        catch
                        {
                        }
                    }
                }
                // Needs both the selection flag and the converter executable on disk.
                if (CommonData.isConvToolToBeInstalled)
                {
                    string conversionToolPath = @"C:\Ixvivel Preparation Tool\Utility\MiriNia Embedded Excel Converter\WordConversionTool.exe";
                    if (File.Exists(conversionToolPath))
                    {
                        try
                        {
                            WshShell wsh = new WshShell();
                            string desktopPath = string.Empty;
                            object AllUsersDesktop = "AllUsersDesktop";
                            object sc = wsh.SpecialFolders.Item(ref AllUsersDesktop);
                            if (sc != null)
                            {
                                desktopPath = sc.ToString();
                            }
                            else
                            {
                                // For the conversion tool, the fallback is the Programs folder
                                // rather than the desktop folder.
                                desktopPath = Environment.GetFolderPath(Environment.SpecialFolder.Programs);
                            }
                            string shortCutName = desktopPath + "\\MiriNia Embedded Excel Conversion Utility.lnk";
                            IWshShortcut shortcut = (IWshShortcut)wsh.CreateShortcut(@shortCutName);
                            string iconPath = exactFolder.FullName + @"\Icons\WordConversionTool.ico";
                            string iconDestinationFolder = Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData) + @"\Acra Preparation Tool\";
                            shortcut.IconLocation = iconDestinationFolder;
                            if (File.Exists(iconPath))
                            {
                                if (!Directory.Exists(iconDestinationFolder))
                                {
                                    Directory.CreateDirectory(iconDestinationFolder);
                                }
                                string destIconFile = Path.Combine(iconDestinationFolder, "WordConversionTool.ico");
                                File.Copy(iconPath, destIconFile, true);
                                shortcut.IconLocation = destIconFile;
                            }
                            shortcut.TargetPath = conversionToolPath;
                            shortcut.Save();
                        }
                        catch
                        {
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Grants the built-in Users group read-and-execute on everything below the application
        /// folder. It grants modify rights on the two data folders the add-in writes to at run
        /// time. Any failure, including creating those folders, is swallowed, so the install
        /// continues with the permissions it already has.
        /// </summary>
        private void SetPermissionForApplicationFolder(string applicationFolderPath)
        {
            try
            {
                DirectorySecurity sec = Directory.GetAccessControl(applicationFolderPath);
                // Despite the variable name, this SID is the local built-in Users group.
                SecurityIdentifier everyone = new SecurityIdentifier(WellKnownSidType.BuiltinUsersSid, null);
                // InheritOnly makes the rule apply to child files and folders only, not to the
                // application folder itself.
                FileSystemAccessRule rule1 = new FileSystemAccessRule(everyone, FileSystemRights.ReadAndExecute,
                InheritanceFlags.ObjectInherit | InheritanceFlags.ContainerInherit,
                PropagationFlags.InheritOnly, AccessControlType.Allow);

                sec.AddAccessRule(rule1);
                Directory.SetAccessControl(applicationFolderPath, sec);

                // The add-in writes its rules, log and downloaded taxonomies here
                foreach (string dataFolder in new string[] { @"braroMex\Conf", @"braroMex\Taxonomy" })
                {
                    string dataFolderPath = Path.Combine(applicationFolderPath, dataFolder);
                    // CreateDirectory does nothing when the folder exists, and it also creates
                    // braroMex if missing. This leaves the Conf folder in place for
                    // SetKeyInSideFile's later write.
                    Directory.CreateDirectory(dataFolderPath);
                    DirectorySecurity dataSec = Directory.GetAccessControl(dataFolderPath);
                    // PropagationFlags.None applies Modify to the data folder itself as well as to
                    // everything inside it.
                    dataSec.AddAccessRule(new FileSystemAccessRule(everyone, FileSystemRights.Modify,
                    InheritanceFlags.ObjectInherit | InheritanceFlags.ContainerInherit,
                    PropagationFlags.None, AccessControlType.Allow));
                    Directory.SetAccessControl(dataFolderPath, dataSec);
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Extracts a zip archive entry by entry into opFolder, recreating its folder layout. Entry
        /// names use forward slashes, which are turned into backslashes and appended to opFolder
        /// with a backslash. On any error, both input streams are closed and the exception is
        /// rethrown to the caller.
        /// </summary>
        private void UnZipFiles(string inpZipFile, string opFolder)
        {
            // 4096-byte copy buffer.
            int read_buffer_size = 0x1000;
            FileStream fs = new FileStream(inpZipFile, FileMode.Open, FileAccess.Read);
            ZipInputStream str = new ZipInputStream(fs);
            ZipEntry theEntry = null;
            
            if (!Directory.Exists(opFolder))
            {
                Directory.CreateDirectory(opFolder);
            }
            // GetNextEntry returns null after the last entry. The continue below jumps to the
            // while test, which then ends the loop.
            do
            {
                try
                {
                    theEntry = str.GetNextEntry();
                    if (theEntry != null)
                    {
                        string filePath = theEntry.Name.Replace('/', '\\');
                        string extDir = opFolder;
                        if (theEntry.IsDirectory)
                        {
                            extDir += @"\" + filePath;
                            if (!Directory.Exists(extDir))
                            {
                                Directory.CreateDirectory(extDir);
                            }
                        }
                        else if (theEntry.IsFile)
                        {
                            extDir += @"\" + filePath;
                            // Creates parent folders for file entries whose directory entries come
                            // later in the archive or are absent.
                            if (!Directory.Exists(Path.GetDirectoryName(extDir)))
                            {
                                Directory.CreateDirectory(Path.GetDirectoryName(extDir));
                            }
                            FileStream stream = new FileStream(extDir, FileMode.Create, FileAccess.Write);
                            int read;
                            byte[] data = new byte[read_buffer_size];
                            // Copies the current entry until Read returns 0. The final Write of 0
                            // bytes writes nothing.
                            do
                            {
                                read = str.Read(data, 0, data.Length);
                                stream.Write(data, 0, read);
                            } while (read > 0);
                            stream.Close();
                            stream.Dispose();
                        }
                    }
                    else
                        continue;
                }
                catch (Exception ex)
                {
                    str.Close();
                    fs.Close();
                    throw;
                }

            } while (null != theEntry);

            str.Close();
            fs.Close();

        }

        /// <summary>
        /// Reports whether a registered Outlook of version 14.0, 15.0 or 16.0 is 64-bit. For each
        /// version it checks the native key, then the Wow6432Node key, and stops at the first whose
        /// Bitness is x64. For example, with only 16.0 present and Bitness "x64", the 14.0 and 15.0
        /// lookups find no key and give false, and the 16.0 native key gives true.
        /// </summary>
        private bool isOutlook64Bit()
        {
            bool is64Outlook = false;
            RegistryKey outlook14Key;
            try
            {
                outlook14Key = null;
                // OpenSubKey returns null for a missing key, which is64BitRegistry treats as
                // false; only other registry errors reach the empty catch.
                outlook14Key = Registry.LocalMachine.OpenSubKey(@"Software\Microsoft\Office\14.0\Outlook");
                is64Outlook = is64BitRegistry(outlook14Key);
                if (!is64Outlook)
                {
                    outlook14Key = Registry.LocalMachine.OpenSubKey(@"SOFTWARE\Wow6432Node\Microsoft\Office\14.0\Outlook");
                    is64Outlook = is64BitRegistry(outlook14Key);
                }
            }
            catch
            {

            }

            if (!is64Outlook)
            {
                try
                {
                    outlook14Key = null;
                    outlook14Key = Registry.LocalMachine.OpenSubKey(@"Software\Microsoft\Office\15.0\Outlook");
                    is64Outlook = is64BitRegistry(outlook14Key);
                    if (!is64Outlook)
                    {
                        outlook14Key = Registry.LocalMachine.OpenSubKey(@"SOFTWARE\Wow6432Node\Microsoft\Office\15.0\Outlook");
                        is64Outlook = is64BitRegistry(outlook14Key);
                    }
                }
                catch
                {

                }
            }

            if (!is64Outlook)
            {
                try
                {
                    outlook14Key = null;
                    outlook14Key = Registry.LocalMachine.OpenSubKey(@"Software\Microsoft\Office\16.0\Outlook");
                    is64Outlook = is64BitRegistry(outlook14Key);
                    if (!is64Outlook)
                    {
                        outlook14Key = Registry.LocalMachine.OpenSubKey(@"SOFTWARE\Wow6432Node\Microsoft\Office\16.0\Outlook");
                        is64Outlook = is64BitRegistry(outlook14Key);
                    }
                }
                catch
                {

                }
            }

            return is64Outlook;
        }

        /// <summary>
        /// Returns true only when the key exists and its Bitness value, compared in lower case, is
        /// x64. A null key or a missing value gives false.
        /// </summary>
        private bool is64BitRegistry(RegistryKey regKey)
        {
            if (regKey != null)
            {
                object bitCheck = regKey.GetValue("Bitness");
                if (bitCheck != null)
                {
                    if (bitCheck.ToString().ToLower() == "x64")
                    {
                        return true;
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Same search as isOutlook64Bit but for x86. A false result covers both a missing Outlook
        /// key and a missing or different Bitness value.
        /// </summary>
        private bool IsOutlook32Bit()
        {
            bool is32Outlook = false;
            RegistryKey outlook14Key;
            try
            {
                outlook14Key = null;
                outlook14Key = Registry.LocalMachine.OpenSubKey(@"Software\Microsoft\Office\14.0\Outlook");
                is32Outlook = is32BitRegistry(outlook14Key);
                if (!is32Outlook)
                {
                    outlook14Key = Registry.LocalMachine.OpenSubKey(@"SOFTWARE\Wow6432Node\Microsoft\Office\14.0\Outlook");
                    is32Outlook = is32BitRegistry(outlook14Key);
                }
            }
            catch
            {

            }

            if (!is32Outlook)
            {
                try
                {
                    outlook14Key = null;
                    outlook14Key = Registry.LocalMachine.OpenSubKey(@"Software\Microsoft\Office\15.0\Outlook");
                    is32Outlook = is32BitRegistry(outlook14Key);
                    if (!is32Outlook)
                    {
                        outlook14Key = Registry.LocalMachine.OpenSubKey(@"SOFTWARE\Wow6432Node\Microsoft\Office\15.0\Outlook");
                        is32Outlook = is32BitRegistry(outlook14Key);
                    }
                }
                catch
                {

                }
            }

            if (!is32Outlook)
            {
                try
                {
                    outlook14Key = null;
                    outlook14Key = Registry.LocalMachine.OpenSubKey(@"Software\Microsoft\Office\16.0\Outlook");
                    is32Outlook = is32BitRegistry(outlook14Key);
                    if (!is32Outlook)
                    {
                        outlook14Key = Registry.LocalMachine.OpenSubKey(@"SOFTWARE\Wow6432Node\Microsoft\Office\16.0\Outlook");
                        is32Outlook = is32BitRegistry(outlook14Key);
                    }
                }
                catch
                {

                }
            }

            return is32Outlook;
        }

        /// <summary>
        /// Mirror of is64BitRegistry that matches "x86" instead.
        /// </summary>
        private bool is32BitRegistry(RegistryKey regKey)
        {
            if (regKey != null)
            {
                object bitCheck = regKey.GetValue("Bitness");
                if (bitCheck != null)
                {
                    if (bitCheck.ToString().ToLower() == "x86")
                    {
                        return true;
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Result of the bitness detection. Neither detection method in this class returns Excel.
        /// </summary>
        public enum ExcelVersion 
        { 
            Excel = 0, 
            Excel2010_32 = 1, 
            Excel2010_64 = 2
        }

        /// <summary>
        /// Decides Office bitness. An x64 Outlook gives Excel2010_64 and an x86 Outlook gives
        /// Excel2010_32. Otherwise it reads the Excel COM server path, keeps the text before the
        /// first '/', and asks GetBinaryType about that file, but only if the path ends in an
        /// office14, office15 or office16 excel.exe. Every other outcome returns Excel2010_32.
        /// </summary>
        private ExcelVersion GetExcelVersion()
        {

            bool is64Bit = false;

            is64Bit = isOutlook64Bit();
            if (!is64Bit)
            {
                if (IsOutlook32Bit())
                {
                    return ExcelVersion.Excel2010_32;
                }

                RegistryKey excel14Key = null;
                // Tries the native class registration first, then the Wow6432Node copy.
                excel14Key = Registry.ClassesRoot.OpenSubKey(@"CLSID\{00024500-0000-0000-C000-000000000046}\LocalServer");
                if (excel14Key == null)
                {
                    excel14Key = Registry.LocalMachine.OpenSubKey(@"SOFTWARE\Wow6432Node\Classes\CLSID\{00024500-0000-0000-C000-000000000046}\LocalServer");
                }
                if (excel14Key != null)
                {
                    // The value is expected to be the executable followed by a switch starting
                    // with '/'. With no '/', IndexOf returns -1 and Substring throws, which the
                    // caller Place64BitTextControlDll catches.
                    string binaryPath = excel14Key.GetValue(string.Empty).ToString();
                    excel14Key.Close();
                    binaryPath = binaryPath.Substring(0, binaryPath.IndexOf('/'));
                    binaryPath = Path.GetFullPath(binaryPath);
                    // Compared in lower case, so "...\Office16\EXCEL.EXE" matches
                    // "office16\excel.exe".
                    if (binaryPath.ToLower().EndsWith(@"office14\excel.exe") || binaryPath.ToLower().EndsWith(@"office15\excel.exe") || binaryPath.ToLower().EndsWith("office16\\excel.exe"))
                    {
                        uint binaryType = 0;
                        GetBinaryType(binaryPath, out binaryType);
                        // Type 6 is the 64-bit executable class in GetBinaryType's classification;
                        // anything else counts as 32-bit.
                        if (binaryType == 0x6)
                        {
                            is64Bit = true;
                        }
                        else
                        {
                            is64Bit = false;
                        }
                    }
                }

            }
            if (is64Bit)
            {
                return ExcelVersion.Excel2010_64;
            }
            return ExcelVersion.Excel2010_32;
        }

        /// <summary>
        /// Variant detection that skips the Outlook checks and does not restrict the path to
        /// particular Office folders. IntPtr.Size is 4 in a 32-bit process; both branches open the
        /// same class key, and only the 64-bit branch adds the Wow6432Node fallback. Type 0 maps to
        /// 32-bit, 6 to 64-bit, and any other type also gives 32-bit.
        /// </summary>
        private ExcelVersion GetExcelVersion1()
        {
            RegistryKey excel14Key = null;
            if (IntPtr.Size == 4)
            {
                excel14Key = Registry.ClassesRoot.OpenSubKey(@"CLSID\{00024500-0000-0000-C000-000000000046}\LocalServer");
            }
            else
            {
                excel14Key = Registry.ClassesRoot.OpenSubKey(@"CLSID\{00024500-0000-0000-C000-000000000046}\LocalServer");
                if (excel14Key == null)
                {
                    excel14Key = Registry.LocalMachine.OpenSubKey(@"SOFTWARE\Wow6432Node\Classes\CLSID\{00024500-0000-0000-C000-000000000046}\LocalServer");
                }
            }
            if (excel14Key != null)
            {
                string binaryPath = excel14Key.GetValue(string.Empty).ToString();
                excel14Key.Close();
                binaryPath = binaryPath.Substring(0, binaryPath.IndexOf('/'));
                binaryPath = Path.GetFullPath(binaryPath);
                uint binaryType = 0;
                GetBinaryType(binaryPath, out binaryType);
                if (binaryType == 0x0)
                {
                    return ExcelVersion.Excel2010_32;
                }
                else if (binaryType == 0x6)
                {
                    return ExcelVersion.Excel2010_64;
                }
            }
            return ExcelVersion.Excel2010_32;
        }

        /// <summary>
        /// Unpacks the 32-bit validator archive into the validator folder. When Excel is detected
        /// as 64-bit, it also copies the contents of the application folder's x64 subfolder over
        /// the application folder and deletes x64. Any exception from these steps, including
        /// detection, shows an error box and lets the install continue.
        /// </summary>
        private void Place64BitTextControlDll(string applicationFolder)
        {
            try
            {
                // Runs whatever the Excel bitness, before detection. The trailing backslash is
                // required because archive names are appended directly.
                PlaceXBRLValidator32Bit(@"C:\Ixvivel Preparation Tool\acravalidator\Validator\");

                ExcelVersion excelVersion = GetExcelVersion();
                if (excelVersion == ExcelVersion.Excel2010_64)
                {
                    string sourceFolder = applicationFolder + @"\x64";
                    if (System.IO.Directory.Exists(sourceFolder))
                    {
                        string[] files = Directory.GetFiles(sourceFolder);
                        foreach (string file in files)
                        {
                            string filename = System.IO.Path.GetFileName(file);
                            // Overwrites any top-level file of the same name with its 64-bit copy.
                            System.IO.File.Copy(file, @applicationFolder + '\\' + filename, true);
                        }
                        files = Directory.GetDirectories(sourceFolder);
                        foreach (string file in files)
                        {
                            string filename = System.IO.Path.GetFileName(file);
                            // CopyDirectoryTo is a DirectoryInfo extension, called with overwrite
                            // true into the matching subfolder of the application folder.
                            new DirectoryInfo(file).CopyDirectoryTo(@applicationFolder + '\\' + filename, true);
                        }
                    }
                    if (System.IO.Directory.Exists(sourceFolder))
                    {
                        // With x64 removed, a later run finds no source folder and leaves the
                        // installed files as they are.
                        Directory.Delete(sourceFolder, true);
                    }
                }

            }
            catch (Exception)
            {
                MessageBox.Show("Error while copying 64bit dlls", "", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }


        /// <summary>
        /// Expects applicationFolder to end with a backslash, because names are appended directly:
        /// @"C:\V\" gives @"C:\V\64bitExe.zip". It unzips the archive into that folder, expecting a
        /// 64bitExe folder inside. It then copies that folder's top-level files up, passes the
        /// folder to CopyDirectoryTo, and deletes the extracted folder and the archive. Without the
        /// archive, nothing happens, so a repeat run does nothing.
        /// </summary>
        private void PlaceXBRLValidator64Bit(string applicationFolder)
        {
            try
            {
                if (File.Exists(applicationFolder + "64bitExe.zip"))
                {
                    UnZipFiles(applicationFolder + "64bitExe.zip", applicationFolder);
                    string sourceFolder = applicationFolder + @"64bitExe";
                    if (System.IO.Directory.Exists(sourceFolder))
                    {
                        string[] files = Directory.GetFiles(sourceFolder);
                        foreach (string file in files)
                        {
                            string filename = System.IO.Path.GetFileName(file);
                            System.IO.File.Copy(file, @applicationFolder + filename, true);
                        }

                        DirectoryInfo ssourceFolder = new DirectoryInfo(sourceFolder);
                        ssourceFolder.CopyDirectoryTo(applicationFolder, true);
                    }
                    if (System.IO.Directory.Exists(sourceFolder))
                    {
                        Directory.Delete(sourceFolder, true);
                    }
                    string filePath = applicationFolder + "64bitExe.zip";
                    if (File.Exists(filePath))
                    {
                        File.Delete(filePath);
                    }
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }


        /// <summary>
        /// 32-bit counterpart of PlaceXBRLValidator64Bit, working on 32bitExe.zip with the same
        /// trailing-backslash rule and steps. It also removes a jre6\.svn folder under
        /// applicationFolder if one is present.
        /// </summary>
        private void PlaceXBRLValidator32Bit(string applicationFolder)
        {
            try
            {
                if (File.Exists(applicationFolder + @"32bitExe.zip"))
                {
                    UnZipFiles(applicationFolder + @"32bitExe.zip", applicationFolder);
                    string sourceFolder = applicationFolder + @"32bitExe";
                    if (System.IO.Directory.Exists(sourceFolder))
                    {
                        string[] files = Directory.GetFiles(sourceFolder);
                        foreach (string file in files)
                        {
                            string filename = System.IO.Path.GetFileName(file);
                            System.IO.File.Copy(file, @applicationFolder + filename, true);
                        }

                        DirectoryInfo ssourceFolder = new DirectoryInfo(sourceFolder);
                        ssourceFolder.CopyDirectoryTo(applicationFolder, true);
                    }
                    if (System.IO.Directory.Exists(sourceFolder))
                    {
                        Directory.Delete(sourceFolder, true);
                    }

                    string filePath = applicationFolder + @"32bitExe.zip";
                    if (File.Exists(filePath))
                    {
                        File.Delete(filePath);
                    }
                    if (Directory.Exists(applicationFolder + @"jre6\.svn"))
                    {
                        Directory.Delete(applicationFolder + @"jre6\.svn",true);
                    }
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }


        /// <summary>
        /// Copies the DATA folder under the startup path into the fixed application folder, with
        /// overwrite: each top-level subfolder first, then each top-level file. It skips Utility
        /// when the conversion tool is not selected. Afterwards it sets permissions, places 64-bit
        /// binaries when needed and calls AddVSTOCustomization. If DATA is missing, the copy is
        /// skipped but those three calls still run. Cancellation or a null worker returns without
        /// them.
        /// </summary>
        private void InstallApplicationFolder()    
        {
            long numberOfCount = 0;
            if (m_bgw != null && !m_bgw.CancellationPending)
            {
                m_objProcessDialog.SetActionName("Copying files to application folder...");
            }
            else
            {
                return;
            }

            
            string zipFilepath = m_startUpPath + @"DATA\";
            
            if (Directory.Exists(zipFilepath))
            {
                DirectoryInfo rootDirectory = new DirectoryInfo(zipFilepath);
                string applicationFolderPath = @"C:\Ixvivel Preparation Tool";
                if (!Directory.Exists(applicationFolderPath))
                {
                    Directory.CreateDirectory(applicationFolderPath);
                }
                DirectoryInfo[] directories = rootDirectory.GetDirectories();
                FileInfo[] allFiles = rootDirectory.GetFiles();
                if (allFiles != null)
                {
                    // numberOfCount is the number of top-level entries; the progress points are
                    // split among them.
                    numberOfCount = allFiles.Count();
                }
                if (directories != null)
                {
                    numberOfCount += directories.Count();
                }

                foreach (DirectoryInfo directory in directories)
                {
                    if (m_bgw != null && !m_bgw.CancellationPending)
                    {
                        // Long integer division: with 10 entries, 54 / 10 adds 5 points per
                        // folder, and with more than 54 entries it adds 0. This body runs only
                        // when there is at least one entry, so numberOfCount is never 0 here.
                        double exactPercentage = m_bgw.GetExactPercentage() + (54) / numberOfCount;
                        m_bgw.ReportProgress(exactPercentage);
                    }
                    else
                    {
                        return;
                    }
                    // When the conversion tool is not selected, its Utility folder is left out of
                    // the copy.
                    if (!CommonData.isConvToolToBeInstalled)
                    {
                        if (directory.Name == "Utility")
                            continue;
                    }

                    string destinationFolderPath = System.IO.Path.Combine(applicationFolderPath, directory.Name);
                    directory.CopyDirectoryTo(destinationFolderPath, true);
                }
                foreach (FileInfo file in allFiles)
                {
                    if (m_bgw != null && !m_bgw.CancellationPending)
                    {
                        // Files use 50 instead of 54; with 10 entries, 50 / 10 adds 5 points per
                        // file.
                        double exactPercentage = m_bgw.GetExactPercentage() + (50) / numberOfCount;
                        m_bgw.ReportProgress(exactPercentage);
                    }
                    else
                    {
                        return;
                    }
                    string destinationFilePath = Path.Combine(applicationFolderPath, file.Name);
                    file.CopyTo(destinationFilePath, true);
                }
            }
            // Runs even when DATA was missing, in which case SetPermissionForApplicationFolder
            // creates the data folders itself.
            SetPermissionForApplicationFolder(@"C:\Ixvivel Preparation Tool");
            Place64BitTextControlDll(@"C:\Ixvivel Preparation Tool");
            AddCustomization disableMenu = new AddCustomization();
            // Called last, after the files and permissions are in place.
            disableMenu.AddVSTOCustomization();
        }

        /// <summary>
        /// Writes to Excel.txt under the fixed Conf folder; the path is fixed in the body. It
        /// writes the encrypted key that the DPAPI helper returns for the name from
        /// CommonData.ENCRYPTDECRYPTKEYNAME. Both branches leave the file holding only the key,
        /// because WriteAllText replaces any existing content. Exceptions, such as a missing Conf
        /// folder, are rethrown to the caller.
        /// </summary>
        public void SetKeyInSideFile(string FilePath)
       {       

           try
           {
               string encryptedKey = EncryptDecrypyKeyDPAPI.DPAPITest.GetEncryptedKey(CommonData.ENCRYPTDECRYPTKEYNAME());

               if (System.IO.File.Exists(@"C:\Ixvivel Preparation Tool\braroMex\Conf\Excel.txt"))
               {
                   System.IO.File.WriteAllText(@"C:\Ixvivel Preparation Tool\braroMex\Conf\Excel.txt", string.Empty);
                   System.IO.File.WriteAllText(@"C:\Ixvivel Preparation Tool\braroMex\Conf\Excel.txt", encryptedKey);
               }
               else
               {
                   // Create returns an open stream; disposing it releases the handle so
                   // WriteAllText can open the file.
                   System.IO.File.Create(@"C:\Ixvivel Preparation Tool\braroMex\Conf\Excel.txt").Dispose();
                   System.IO.File.WriteAllText(@"C:\Ixvivel Preparation Tool\braroMex\Conf\Excel.txt", string.Empty);
                   System.IO.File.WriteAllText(@"C:\Ixvivel Preparation Tool\braroMex\Conf\Excel.txt", encryptedKey);
               }

           }
           catch (Exception ex)
           {
               throw ex;
           }
       }




        /// <summary>
        /// Runs each prerequisite step in turn, checking cancellation before each and adding 10
        /// progress points after each one that runs. Once cancellation is pending, every remaining
        /// step is skipped; with a null worker, all are skipped.
        /// </summary>
        public void InstallPrerequisite()
        {
            double exactPercentage = 0;

            if (m_bgw != null && !m_bgw.CancellationPending)
            {
                m_objProcessDialog.SetActionName("Installing vstor 3.0...");
                InstallVSTOR30();
                exactPercentage = m_bgw.GetExactPercentage() + 10;
                m_bgw.ReportProgress(exactPercentage);
            }

            if (m_bgw != null && !m_bgw.CancellationPending)
            {
                m_objProcessDialog.SetActionName("Installing Office 2007 PIA...");
                Install2007PIA();
                exactPercentage = m_bgw.GetExactPercentage() + 10;
                m_bgw.ReportProgress(exactPercentage);
            }

            if (m_bgw != null && !m_bgw.CancellationPending)
            {
                m_objProcessDialog.SetActionName("Installing Office 2010 PIA...");
                Install2010PIA();
                exactPercentage = m_bgw.GetExactPercentage() + 10;
                m_bgw.ReportProgress(exactPercentage);
            }

            if (m_bgw != null && !m_bgw.CancellationPending)
            {
                m_objProcessDialog.SetActionName("Installing Office 2013 PIA...");
                Install2013PIA();
                exactPercentage = m_bgw.GetExactPercentage() + 10;
                m_bgw.ReportProgress(exactPercentage);
            }

            if (m_bgw != null && !m_bgw.CancellationPending)
            {
                m_objProcessDialog.SetActionName("Installing Office 2016 PIA...");
                Install2013PIA();
                exactPercentage = m_bgw.GetExactPercentage() + 10;
                m_bgw.ReportProgress(exactPercentage);
            }
        }

        /// <summary>
        /// Runs the bundled runtime installer unless two checks pass: the product code is
        /// registered, and an "Install" value exists under the native or Wow6432Node setup key. If
        /// either check fails, the installer runs. Both checks come from RegistryHelper.
        /// </summary>
        private void InstallVSTOR30()
        {
            bool isInstallationRequired = true;
            // Installation is required exactly when the product code is not registered; the
            // registry check below can only turn it back on.
            isInstallationRequired = !(m_objRegHelp.isProductIsInstalled("{8FB53850-246A-3507-8ADE-0060093FFEA6}"));
            if (!isInstallationRequired)
            {
                bool isRegistryCheck = m_objRegHelp.isRegistryExist(@"SOFTWARE\Microsoft\VSTO Runtime Setup\v9.0.21022", "Install");
                if (!isRegistryCheck)
                {
                    isRegistryCheck = m_objRegHelp.isRegistryExist(@"Software\Wow6432Node\Microsoft\VSTO Runtime Setup\v9.0.21022", "Install");
                }
                isInstallationRequired = !isRegistryCheck;
            }
            if (isInstallationRequired)
            {
                // Quoted because the startup path may contain spaces.
                string installerexePath = "\"" + m_startUpPath + @"Prerequisite\VSTOR30\vstor30.exe"+"\"";
                m_msiIntallerHelper.RunInstallExe(installerexePath);
            }
        }

        /// <summary>
        /// Same two-stage check as InstallVSTOR30, for another runtime version with its own product
        /// code, setup keys and installer path.
        /// </summary>
        private void InstallVSTOR20()
        {
            bool isInstallationRequired = true;
            isInstallationRequired = !(m_objRegHelp.isProductIsInstalled("{388E4B09-3E71-4649-8921-F44A3A2954A7}"));
            if (!isInstallationRequired)
            {
                bool isRegistryCheck = m_objRegHelp.isRegistryExist(@"Software\Microsoft\vsto runtime Setup\v2.0.50727", "Install");
                if (!isRegistryCheck)
                {
                    isRegistryCheck = m_objRegHelp.isRegistryExist(@"Software\Wow6432Node\Microsoft\vsto runtime Setup\v2.0.50727", "Install");
                }
                isInstallationRequired = !isRegistryCheck;
            }

            if (isInstallationRequired)
            {
                string installerexePath = "\"" + m_startUpPath + @"Prerequisite\VSTOSERuntime\vstor.exe" + "\"";
                m_msiIntallerHelper.RunInstallExe(installerexePath);
            }
        }

        /// <summary>
        /// Despite its name, isPiaRequired is true when the product is already installed. The MSI
        /// runs only when it is not installed and the detector reports the matching Excel version.
        /// </summary>
        private void Install2003PIA()
        {
            bool isPiaRequired = m_objRegHelp.isProductIsInstalled("{91490409-6000-11D3-8CFE-0150048383C9}");
            if (!isPiaRequired)
            {
                bool isExcel2003Installed = m_objExcelVersionDetector.isExcel2003Installed();
                if (isExcel2003Installed)
                {
                    string msiFilePath = "\"" + m_startUpPath + @"Prerequisite\Office2003PIA\O2003PIA.msi" + "\"";
                    m_msiIntallerHelper.RunInstallMSI(msiFilePath);
                }
            }
        }

        /// <summary>
        /// Same check as Install2003PIA for the 2007 version. This path is passed to RunInstallMSI
        /// without surrounding quotes.
        /// </summary>
        private void Install2007PIA()
        {
            bool isPiaRequired = m_objRegHelp.isProductIsInstalled("{50120000-1105-0000-0000-0000000FF1CE}");
            if (!isPiaRequired)
            {
                bool isExcel2007Installed = m_objExcelVersionDetector.isExcel2007Installed();
                if (isExcel2007Installed)
                {
                    string msiFilePath = m_startUpPath + @"Prerequisite\Office2007PIA\o2007pia.msi";
                    m_msiIntallerHelper.RunInstallMSI(msiFilePath);
                }
            }
        }

        /// <summary>
        /// Same check as Install2003PIA for the 2010 version, again with an unquoted MSI path.
        /// </summary>
        private void Install2010PIA()
        {
            bool isPiaRequired = m_objRegHelp.isProductIsInstalled("{90140000-1146-0000-0000-0000000FF1CE}");
            if (!isPiaRequired)
            {
                bool isExcel2010Installed = m_objExcelVersionDetector.isExcel2010Installed();
                if (isExcel2010Installed)
                {
                    string msiFilePath = m_startUpPath + @"Prerequisite\Office2010PIA\o2010pia.msi";
                    m_msiIntallerHelper.RunInstallMSI(msiFilePath);
                }
            }
        }



        private void Install2013PIA()
        {
        }

    }
}
