/*
 * Installs the application on the local machine in a fixed order driven by StartInstall, reporting
 * each step to a progress dialog and a background worker. The steps run prerequisite installers,
 * copy the DATA folder that sits beside the running executable into a fixed folder on drive C, set
 * folder permissions, swap in 64-bit files when 64-bit Office is detected, register a security
 * policy and attach a deployment manifest to the workbooks, create Start menu and desktop
 * shortcuts, and write an uninstall registry entry. Most steps check the worker for a pending
 * cancellation first and stop if one is found. The shortcut steps store the uninstall executable
 * path and the icon path in fields, and the registry step reads those fields, so the registry step
 * has to run after them.
 */
using System;
using System.IO;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using Microsoft.Win32;
using ICSharpCode.SharpZipLib.Zip;
using System.Security.AccessControl;
using System.Security.Principal;
using IWshRuntimeLibrary;
using Microsoft.VisualStudio.Tools.Applications;
using System.Runtime.InteropServices;

namespace CyreLix
{
    /// <summary>
    /// Holds the worker and dialog for one install run, together with the helpers for registry
    /// checks, Excel detection and running installers.
    /// </summary>
    class InstallHelper
    {
        #region Variables

        /// <summary>
        /// Win32 call that writes the kind of executable at a path into lpBinaryType; both callers
        /// ignore the bool result and only read the out value.
        /// </summary>
        [DllImport("kernel32.dll")]
        private static extern bool GetBinaryType(string lpApplicationName,
            out uint lpBinaryType);

        #region Private Members

        /// <summary>
        /// Worker that the caller passes in. Every step reads CancellationPending on it and adds to
        /// GetExactPercentage through ReportProgress; when it is null, the steps that test it skip
        /// their work.
        /// </summary>
        private BackgroundWorkerF m_bgw = null;
        /// <summary>
        /// Set by StartInstall; the steps call SetActionName on it without a null check, so it has
        /// to be assigned before any step runs.
        /// </summary>
        private ProcessDlg m_objProcessDialog = null;
        /// <summary>
        /// Answers "is this product code registered" and "does this registry value exist" for the
        /// prerequisite checks, and supplies the uninstall key.
        /// </summary>
        private RegistryHelper m_objRegHelp = new RegistryHelper();
        /// <summary>
        /// Reports whether specific Excel versions are present, which decides whether each interop
        /// assembly package gets installed.
        /// </summary>
        private ExcelVersionDetector m_objExcelVersionDetector = new ExcelVersionDetector();
        /// <summary>
        /// Runs the bundled .exe and .msi prerequisite installers.
        /// </summary>
        private MsiInstallerHelper m_msiIntallerHelper = new MsiInstallerHelper();

        #endregion

        #region Properties

        /// <summary>
        /// Base directory of the running installer, set by StartInstall. Paths such as "DATA\\" and
        /// "Prerequisite\\..." are appended to it directly, so the concatenation expects it to end
        /// with a separator.
        /// </summary>
        string m_startUpPath = string.Empty;
        /// <summary>
        /// Icon path copied for the desktop shortcut. CreateDesktopIcons sets it and the uninstall
        /// entry reads it; if no icon file was copied it stays empty.
        /// </summary>
        string m_logoPath = string.Empty;
        /// <summary>
        /// Full path of the executable used for uninstalling, recorded by CreateProgramFilesIcons
        /// and written into the UninstallString registry value.
        /// </summary>
        string m_uninstallPath = string.Empty;

        #endregion

        #endregion

        #region Excel Version Enum

        /// <summary>
        /// Result of bitness detection. GetExcelVersion and GetExcelVersion1 only ever return
        /// Excel2010_32 or Excel2010_64.
        /// </summary>
        public enum ExcelVersion
        {
            Excel,
            Excel2010_32,
            Excel2010_64,
        }

        #endregion

        #region Constructor

        /// <summary>
        /// Only stores the worker; the dialog and start-up path are set later, in StartInstall.
        /// </summary>
        public InstallHelper(BackgroundWorkerF bgw)
        {
            m_bgw = bgw;
        }

        #endregion

        #region StartInstall

        /// <summary>
        /// Start the install process
        /// </summary>
        /// <param name="processDialog">Dialog showing the progress</param>
        public void StartInstall(ProcessDlg processDialog)
        {
            // Stored before any step runs, because every step calls SetActionName on it.
            m_objProcessDialog = processDialog;
            // Every later path to the DATA and Prerequisite folders is built from this directory.
            m_startUpPath = AppDomain.CurrentDomain.BaseDirectory;

            //Step 1: This will install all the requiste (vstor 3 and Office PIAs)
            InstallPrerequisite();

            //Step 2: This will copy the files to the application folder.
            InstallApplicationFolder();
            
            //Step 3: Create the menu icons
            CreateProgramFilesIcons();

            //Step 4: Create the desktop icons
            CreateDesktopIcons();

            //Step 5: This will make the entry in the add and remove program
            PutRegistryEntryForAddRemoveProgram();
        }

        #endregion

        #region PutRegistryEntryForAddRemoveProgram

        /// <summary>
        /// Take the entry of the application in the registry to take all the entries
        /// in the add and remove program
        /// </summary>
        private void PutRegistryEntryForAddRemoveProgram()
        {
            // The helper supplies the parent key; when it returns null, no uninstall entry is
            // written and the install still finishes without error.
            RegistryKey regKey = m_objRegHelp.GetUninstallKey();
            // Everything below writes a product subkey whose values are shown in the system's
            // installed-programs list.
            if (regKey != null)
            {
                // create new key for our product
                RegistryKey newProductKey = regKey.CreateSubKey("MiriNia Preparation Tool");

                // fill all data required by windows installer
                newProductKey.SetValue("DisplayName", "MiriNia Preparation Tool", RegistryValueKind.String);
                // Setting NoModify and NoRepair to 1 leaves only the remove action in that list.
                newProductKey.SetValue("NoModify", 1, RegistryValueKind.DWord);
                newProductKey.SetValue("NoRepair", 1, RegistryValueKind.DWord);
                // path to the plugin icon - we know we have placed it there
                newProductKey.SetValue("DisplayIcon", m_logoPath, RegistryValueKind.String);
                // The executable path is wrapped in quotes so that spaces in the path survive, and
                // the argument "1" is added; the Uninstall shortcut passes the same argument. If
                // CreateProgramFilesIcons did not find the executable, the command becomes "" 1.
                newProductKey.SetValue("UninstallString", "\"" + m_uninstallPath + "\" 1");
                newProductKey.SetValue("Publisher", "Northwind Software", RegistryValueKind.String);
                // The version shown in the list comes from CommonData at install time.
                newProductKey.SetValue("DisplayVersion", CommonData.GetCurrentVersionNumber(), RegistryValueKind.String);
                newProductKey.SetValue("InstallerFor", "2007");

                // Measures the install folder through a DirectoryInfo extension method.
                System.IO.DirectoryInfo directoryInfo = new System.IO.DirectoryInfo("C:\\Ixvivel Preparation Tool");
                long sizeOfDir = directoryInfo.GetDirectorySize();
            }
        }

        #endregion

        #region CreateProgramFilesIcons

        /// <summary>
        /// Creates Start menu shortcuts for the workbook template and an Uninstall shortcut for the
        /// executable, scanning only the top level of the install folder.
        /// </summary>
        private void CreateProgramFilesIcons()
        {
            // Checks for cancellation, then adds a fixed 3 points of progress before any shortcut
            // is made.
            if (m_bgw != null && !m_bgw.CancellationPending)
            {
                m_objProcessDialog.SetActionName("Creating program menu icons...");

                double progressStep = 3;
                double percentProgress = m_bgw.GetExactPercentage() + progressStep;

                m_bgw.ReportProgress(percentProgress);
            }
            else
            {
                return;
            }

            // Shortcuts target files in the install folder that InstallApplicationFolder has
            // already filled.
            string pluginFolder = "C:\\Ixvivel Preparation Tool";

            // If the folder is missing, no shortcuts are created and m_uninstallPath stays empty.
            if (Directory.Exists(pluginFolder))
            {
                DirectoryInfo dir = new DirectoryInfo(pluginFolder);
                FileInfo[] dirFiles = dir.GetFiles();

                foreach (FileInfo document in dirFiles)
                {
                    // Both template names are matched exactly, case included. If both files are
                    // present, each gets its own shortcut.
                    if (document.Name == "MiriNia Preparation Tool.xltx" || document.Name == "MiriNia Preparation Tool.xlt")
                    {
                        // Any failure while building this shortcut is swallowed, so the install
                        // goes on without it.
                        try
                        {
                            // Create a instance of wsh shell
                            WshShell wshShell = new WshShell();
                            // Create a string that contains link file path
                            string linkFilePath = string.Empty;

                            // Asks the scripting shell for the all-users programs folder; if that
                            // returns null, the current user's Programs folder is used instead.
                            object objPrograms = "AllUsersPrograms";
                            object objAll = wshShell.SpecialFolders.Item(ref objPrograms);

                            if (objAll != null)
                            {
                                linkFilePath = objAll.ToString();
                            }
                            else
                            {
                                linkFilePath = Environment.GetFolderPath(Environment.SpecialFolder.Programs);
                            }
                            
                            // The product subfolder is only added when the base folder exists;
                            // otherwise the .lnk path is built straight on the base path.
                            if (Directory.Exists(linkFilePath))
                            {
                                linkFilePath = System.IO.Path.Combine(linkFilePath, "MiriNia Preparation Tool");
                                if (!Directory.Exists(linkFilePath))
                                    Directory.CreateDirectory(linkFilePath);
                            }

                            // Append the file name
                            linkFilePath = linkFilePath + "\\" + document.Name.Replace(document.Extension, "") + ".lnk";

                            // Create the link file
                            IWshShortcut myLink = (IWshShortcut)wshShell.CreateShortcut(linkFilePath);

                            // Path string
                            string pathToicon = pluginFolder + "\\Icons\\Ixvivel-logo.ico";
                            // Shared application-data folder that receives a copy of the icon, so
                            // the shortcut does not point into the install folder for its icon.
                            string iconLocation = Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData) + "\\Ixvivel Preparation Tool\\";

                            //Set the icon for the desktop
                            myLink.IconLocation = iconLocation;

                            if (System.IO.File.Exists(pathToicon))
                            {
                                if (!Directory.Exists(iconLocation))
                                {
                                    Directory.CreateDirectory(iconLocation);
                                }

                                string iconPath = System.IO.Path.Combine(iconLocation, "Ixvivel-logo.ico");

                                // Overwrites any copy left by an earlier run; the desktop step
                                // copies the same file to the same place again.
                                System.IO.File.Copy(pathToicon, iconPath, true);

                                //Set the icon for the desktop
                                myLink.IconLocation = iconPath;
                            }

                            // Set the traget path of which to create the link file
                            myLink.TargetPath = document.FullName;
                            // Save all these settings by calling the save function
                            myLink.Save();
                        }
                        catch { }
                    }

                    // Finding the executable also records its path for the uninstall registry
                    // entry.
                    if (document.Name == "CyreLix.exe")
                    {
                        try
                        {
                            // Create a instance of wsh shell
                            WshShell wshShell = new WshShell();
                            // Create a string that contains link file path
                            string linkFilePath = string.Empty;

                            // Folder selection repeats the template branch: all-users programs
                            // first, then the per-user Programs folder.
                            object objPrograms = "AllUsersPrograms";
                            object objAll = wshShell.SpecialFolders.Item(ref objPrograms);

                            if (objAll != null)
                            {
                                linkFilePath = objAll.ToString();
                            }
                            else
                            {
                                linkFilePath = Environment.GetFolderPath(Environment.SpecialFolder.Programs);
                            }

                            if (Directory.Exists(linkFilePath))
                            {
                                linkFilePath = System.IO.Path.Combine(linkFilePath, "MiriNia Preparation Tool");
                                if (!Directory.Exists(linkFilePath))
                                {
                                    Directory.CreateDirectory(linkFilePath);
                                }
                            }

                            // Append the file name
                            linkFilePath = linkFilePath + "\\" + "Uninstall" + ".lnk";

                            // Create the link file
                            IWshShortcut myLink = (IWshShortcut)wshShell.CreateShortcut(linkFilePath);

                            // Path string
                            string pathToicon = pluginFolder + "\\Icons\\Ixvivel-logo.ico";
                            string iconLocation = Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData) + "\\Ixvivel Preparation Tool\\";

                            //Set the icon for the desktop
                            myLink.IconLocation = iconLocation;
                            // Passes the same "1" argument that UninstallString uses, so both ways
                            // of uninstalling start the executable the same way.
                            myLink.Arguments = "1";

                            if (System.IO.File.Exists(pathToicon))
                            {
                                if (!Directory.Exists(iconLocation))
                                {
                                    Directory.CreateDirectory(iconLocation);
                                }

                                string iconPath = System.IO.Path.Combine(iconLocation, "Ixvivel-logo.ico");

                                System.IO.File.Copy(pathToicon, iconPath, true);

                                //Set the icon for the desktop
                                myLink.IconLocation = iconPath;
                            }

                            // Set the traget path of which to create the link file
                            myLink.TargetPath = document.FullName;

                            // Set before Save, so the path is recorded even if saving the link
                            // throws afterwards.
                            m_uninstallPath = document.FullName;

                            // Save all these settings by calling the save function
                            myLink.Save();
                        }
                        catch { }
                    }
                }
            }
        }

        #endregion

        #region CreateDesktopIcons

        /// <summary>
        /// Creates an all-users desktop shortcut for the workbook template and records the copied
        /// icon path for the uninstall entry.
        /// </summary>
        private void CreateDesktopIcons()
        {
            // Same cancellation check and fixed 3-point progress step as the Start menu step.
            if (m_bgw != null && !m_bgw.CancellationPending)
            {
                m_objProcessDialog.SetActionName("Creating desktop icons...");

                double progressStep = 3;
                double percentProgress = m_bgw.GetExactPercentage() + progressStep;

                m_bgw.ReportProgress(percentProgress);
            }
            else
            {
                return;
            }

            string pluginFolder = "C:\\Ixvivel Preparation Tool";

            if (Directory.Exists(pluginFolder))
            {
                DirectoryInfo dir = new DirectoryInfo(pluginFolder);
                FileInfo[] dirFiles = dir.GetFiles();

                foreach (FileInfo document in dirFiles)
                {
                    if (document.Name == "MiriNia Preparation Tool.xltx" || document.Name == "MiriNia Preparation Tool.xlt")
                    {
                        try
                        {
                            // Create a instance of wsh shell
                            WshShell wshShell = new WshShell();
                            // Create a string that contains link file path
                            string linkFilePath = string.Empty;

                            // Uses the all-users desktop, or the current user's desktop folder
                            // when the shell returns null. No product subfolder is created here.
                            object objDeskTop = "AllUsersDesktop";
                            object obj = wshShell.SpecialFolders.Item(ref objDeskTop);

                            if (obj != null)
                            {
                                linkFilePath = obj.ToString();
                            }
                            else
                            {
                                linkFilePath = Environment.GetFolderPath(Environment.SpecialFolder.DesktopDirectory);
                            }

                            // Append the file name
                            linkFilePath = linkFilePath + "\\" + document.Name.Replace(document.Extension, "") + ".lnk";

                            // Create the link file
                            IWshShortcut myLink = (IWshShortcut)wshShell.CreateShortcut(linkFilePath);
                            
                            // Path string
                            string pathToicon = pluginFolder + "\\Icons\\Ixvivel-logo.ico";
                            string iconLocation = Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData) + "\\Ixvivel Preparation Tool\\";

                            //Set the icon for the desktop
                            myLink.IconLocation = iconLocation;

                            if (System.IO.File.Exists(pathToicon))
                            {
                                if (!Directory.Exists(iconLocation))
                                {
                                    Directory.CreateDirectory(iconLocation);
                                }

                                string iconPath = System.IO.Path.Combine(iconLocation, "Ixvivel-logo.ico");

                                System.IO.File.Copy(pathToicon, iconPath, true);

                                //Set the icon for the desktop
                                myLink.IconLocation = iconPath;

                                // The only place m_logoPath is set, so the uninstall entry gets an
                                // icon only when this template is found and the icon file exists.
                                m_logoPath = iconPath;
                            }

                            // Set the traget path of which to create the link file
                            myLink.TargetPath = document.FullName;

                            // Save all these settings by calling the save function
                            myLink.Save();
                        }
                        catch { }
                    }
                }
            }
        }

        #endregion

        #region SetPermissionForApplicationFolder

        /// <summary>
        /// Set the permission for the  application folder
        /// </summary>
        /// <param name="applicationFolderPath">Path of the application folder</param>
        private void SetPermissionForApplicationFolder(string applicationFolderPath)
        {
            // Any failure while reading or writing the access rules is swallowed, so the install
            // goes on with the folder's existing permissions.
            try
            {
                DirectorySecurity sec = Directory.GetAccessControl(applicationFolderPath);
                // Using this instead of the "Everyone" string means we work on non-English systems.
                SecurityIdentifier everyone
                                = new SecurityIdentifier(WellKnownSidType.BuiltinUsersSid, null);
                // The rule grants the local Users group read-and-execute. With InheritOnly it
                // applies to the files and subfolders inside the folder, not to the folder itself.
                FileSystemAccessRule accessRule = new FileSystemAccessRule(everyone, FileSystemRights.ReadAndExecute, InheritanceFlags.ObjectInherit | InheritanceFlags.ContainerInherit, PropagationFlags.InheritOnly, AccessControlType.Allow);
                // AddAccessRule merges the new rule into the list read above, and SetAccessControl
                // writes the whole list back.
                sec.AddAccessRule(accessRule);
                Directory.SetAccessControl(applicationFolderPath, sec);

                // The add-in writes its rules, log and downloaded taxonomies here
                foreach (string dataFolder in new string[] { "braroMex\\Conf", "braroMex\\Taxonomy" })
                {
                    // Relative subfolders are combined with the install folder; CreateDirectory
                    // also creates the parent braroMex folder and does nothing when the folder
                    // already exists.
                    string dataFolderPath = Path.Combine(applicationFolderPath, dataFolder);
                    Directory.CreateDirectory(dataFolderPath);
                    DirectorySecurity dataSec = Directory.GetAccessControl(dataFolderPath);
                    // Gives Users modify rights. With PropagationFlags.None the rule covers the
                    // folder itself and everything below it, unlike the inherit-only rule on the
                    // parent.
                    dataSec.AddAccessRule(new FileSystemAccessRule(everyone, FileSystemRights.Modify, InheritanceFlags.ObjectInherit | InheritanceFlags.ContainerInherit, PropagationFlags.None, AccessControlType.Allow));
                    Directory.SetAccessControl(dataFolderPath, dataSec);
                }
            }
            catch { }
        }

        #endregion

        #region Unzip the file

        /// <summary>
        /// Extracts every entry of a zip archive under opFolder, creating directories as needed and
        /// overwriting existing files.
        /// </summary>
        private void UnZipFiles(string inpZipFile, string opFolder)
        {
            // Size of the copy buffer used for each entry.
            int chunckSize = 4096;

            FileStream zipFileStream = new FileStream(inpZipFile, FileMode.Open, FileAccess.Read);
            // Entries are read one after another from a single stream; after GetNextEntry, Read
            // returns the current entry's data.
            ZipInputStream zipFile = new ZipInputStream(zipFileStream);
            ZipEntry zipEntry = null;

            // Creates the output folder before extraction so that entries at the top level have
            // somewhere to go.
            if (!Directory.Exists(opFolder))
            {
                Directory.CreateDirectory(opFolder);
            }

            // Runs until GetNextEntry returns null, the end of the archive.
            do
            {
                try
                {
                    zipEntry = zipFile.GetNextEntry();
                    if (zipEntry != null)
                    {
                        // Zip entry names use '/'; turning them into '\\' gives a relative Windows
                        // path, for example "x64/a.dll" becomes "x64\\a.dll" under opFolder.
                        string fileName = zipEntry.Name.Replace('/','\\');
                        string toBeUnzipedFile = opFolder;

                        if (zipEntry.IsDirectory)
                        {
                            toBeUnzipedFile = toBeUnzipedFile + '\\' + fileName;
                            if (!Directory.Exists(toBeUnzipedFile))
                            {
                                Directory.CreateDirectory(toBeUnzipedFile);
                            }
                        }
                        else if (zipEntry.IsFile)
                        {
                            toBeUnzipedFile = toBeUnzipedFile + '\\' + fileName;
                            // Creates the parent folders of a file whose directory entry is absent
                            // or comes later in the archive.
                            if (!Directory.Exists(Path.GetDirectoryName(toBeUnzipedFile)))
                            {
                                Directory.CreateDirectory(Path.GetDirectoryName(toBeUnzipedFile));
                            }

                            // FileMode.Create truncates any existing file at this path.
                            FileStream unzipedFileStream = new FileStream(toBeUnzipedFile, FileMode.Create, FileAccess.Write);

                            byte[] arrayForChunks = new byte[chunckSize];
                            int bytesRead;
                            // Copies in chunks of up to 4096 bytes until Read returns 0; writing a
                            // 0-byte chunk on the last pass has no effect.
                            do
                            {
                                bytesRead = zipFile.Read(arrayForChunks, 0, arrayForChunks.Length);
                                unzipedFileStream.Write(arrayForChunks, 0, bytesRead);
                            } while (bytesRead > 0);

                            unzipedFileStream.Close();
                            unzipedFileStream.Dispose();
                        }
                    }
                }
                catch (Exception ex) { zipFile.Close(); zipFileStream.Close(); throw; }
            } while (zipEntry != null);

            // Reached only after the end of the archive; a failure leaves through the catch above
            // instead.
            zipFile.Close();
            zipFileStream.Close();
        }

        #endregion

        #region Outlook version

        /// <summary>
        /// Reads the Office "Bitness" value under the version 14.0 and then 15.0 Outlook keys, each
        /// in the native view and then the Wow6432Node view, and stops at the first key that
        /// reports x64.
        /// </summary>
        private bool isOutlook64Bit()
        {
            bool status = false;
            RegistryKey key;
            try
            {
                //Check Office 2010 Registry
                key = null;
                // OpenSubKey returns null when the key is missing; is64BitRegistry treats null as
                // not 64-bit.
                key = Registry.LocalMachine.OpenSubKey("Software\\Microsoft\\Office\\14.0\\Outlook");
                status = is64BitRegistry(key);

                if (!status)
                {
                    //this is for windows 64 bit
                    key = Registry.LocalMachine.OpenSubKey("SOFTWARE\\Wow6432Node\\Microsoft\\Office\\14.0\\Outlook");
                    status = is64BitRegistry(key);
                }
            }
            catch { }

            // The 15.0 keys are only read when no 14.0 key said x64; an exception in the 14.0
            // block also lands here with status false.
            if (!status)
            {
                try
                {
                    key = null;
                    key = Registry.LocalMachine.OpenSubKey("Software\\Microsoft\\Office\\15.0\\Outlook");
                    status = is64BitRegistry(key);

                    if (!status)
                    {
                        //this is for windows 64 bit
                        key = Registry.LocalMachine.OpenSubKey("SOFTWARE\\Wow6432Node\\Microsoft\\Office\\15.0\\Outlook");
                        status = is64BitRegistry(key);
                    }
                }
                catch { } 
            }

            // False when every key is missing or reports another bitness.
            return status;
        }

        /// <summary>
        /// True only when the key exists and its Bitness value, lower-cased, is exactly "x64"; a
        /// missing key or value gives false.
        /// </summary>
        private bool is64BitRegistry(RegistryKey regKey)
        {
            if (regKey != null)
            {
                object val = regKey.GetValue("Bitness");
                if (val != null && val.ToString().ToLower() == "x64")
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Decides the bitness from Outlook's registry value first, then from the executable
        /// registered under the COM class key; returns Excel2010_64 only when one of these confirms
        /// 64-bit.
        /// </summary>
        private ExcelVersion GetExcelVersion()
        {
            bool status = false;

            // A 64-bit Outlook 14.0 or 15.0 install decides the result without looking at the
            // executable.
            status = isOutlook64Bit();

            if (!status)
            {
                RegistryKey regKey = null;
                // Falls back to the Wow6432Node class registration when the key is not visible in
                // this view.
                regKey = Registry.ClassesRoot.OpenSubKey(@"CLSID\{00024500-0000-0000-C000-000000000046}\LocalServer");

                if (regKey == null)
                {
                    //this is for windows 64 bit
                    regKey = Registry.LocalMachine.OpenSubKey(@"SOFTWARE\Wow6432Node\Classes\CLSID\{00024500-0000-0000-C000-000000000046}\LocalServer");
                }

                if (regKey != null)
                {
                    // Reads the key's default value, the registered server command line. If that
                    // value is missing, ToString throws, and Place64BitTextControlDll turns the
                    // exception into its error message.
                    string path = regKey.GetValue(string.Empty).ToString();
                    regKey.Close();

                    // Keeps the text before the first '/', which removes command-line switches. If
                    // the value has no '/', IndexOf returns -1 and Substring throws.
                    path = path.Substring(0, path.IndexOf('/'));
                    path = Path.GetFullPath(path);

                    // The executable's file type is only checked for paths ending in office14 or
                    // office15 excel.exe; any other path leaves status false, which gives the
                    // 32-bit result.
                    if (path.ToLower().EndsWith("office14\\excel.exe") || path.ToLower().EndsWith("office15\\excel.exe"))
                    {
                        uint binType;
                        GetBinaryType(path, out binType);
                        // A binary type of 6 is the only value that selects the 64-bit result
                        // here.
                        if (binType == 6)
                        {
                            status = true;
                        }
                        else
                        {
                            status = false;
                        }
                    }
                }
            }

            if (status)
            {
                return ExcelVersion.Excel2010_64;
            }

            return ExcelVersion.Excel2010_32;
        }

        /// <summary>
        /// Alternative detection that only inspects the registered executable's binary type,
        /// choosing the registry view by the bitness of the current process.
        /// </summary>
        private ExcelVersion GetExcelVersion1()
        {
            RegistryKey regKey = null;

            // IntPtr.Size is 4 in a 32-bit process and 8 in a 64-bit one.
            if (IntPtr.Size == 4)
            {   // 32-bit process
                regKey = Registry.ClassesRoot.OpenSubKey(@"CLSID\{00024500-0000-0000-C000-000000000046}\LocalServer");
            }
            else
            {   // 64-bit process
                regKey = Registry.ClassesRoot.OpenSubKey(@"CLSID\{00024500-0000-0000-C000-000000000046}\LocalServer");
                if (regKey == null)
                {
                    regKey = Registry.LocalMachine.OpenSubKey(@"SOFTWARE\Wow6432Node\Classes\CLSID\{00024500-0000-0000-C000-000000000046}\LocalServer");
                }
            }

            if (regKey != null)
            {
                string path = regKey.GetValue(string.Empty).ToString();
                regKey.Close();

                path = path.Substring(0, path.IndexOf('/'));
                path = Path.GetFullPath(path);

                uint binType;
                GetBinaryType(path, out binType);
                // A binary type of 0 gives the 32-bit result and 6 gives the 64-bit result; any
                // other value falls through to 32-bit.
                if (binType == 0)
                {
                    return ExcelVersion.Excel2010_32;
                }
                else if (binType == 6)
                {
                    return ExcelVersion.Excel2010_64;
                }
            }

            return ExcelVersion.Excel2010_32;
        }

        #endregion

        #region Place 64 bit files

        /// <summary>
        /// For 64-bit Excel, unpacks x64.zip inside the install folder and copies the contents of
        /// its x64 folder over the top-level files, replacing the 32-bit copies.
        /// </summary>
        private void Place64BitTextControlDll(string applicationFolder)
        {
            try
            {
                // Detection exceptions are caught below too, so a detection failure shows the same
                // error message as a failed copy.
                ExcelVersion excelVersion = GetExcelVersion();

                if (excelVersion == ExcelVersion.Excel2010_64)
                {
                    // The copy below expects the archive to contain an x64 folder; if it does not,
                    // nothing is copied.
                    UnZipFiles(applicationFolder + "\\x64.zip", applicationFolder);

                    string appFolder64Bit = applicationFolder + "\\x64";

                    if (System.IO.Directory.Exists(appFolder64Bit))
                    {
                        foreach (string fileName in System.IO.Directory.GetFiles(appFolder64Bit))
                        {
                            string fileNameWithExt = System.IO.Path.GetFileName(fileName);
                            // Overwrites same-named files at the top level of the install folder;
                            // files in nested subfolders of x64 are not copied.
                            System.IO.File.Copy(fileName, applicationFolder + '\\' + fileNameWithExt, true);
                        }
                    }

                    if (System.IO.Directory.Exists(appFolder64Bit))
                    {
                        // Removes the extracted folder after copying, so only the replaced
                        // top-level files remain.
                        System.IO.Directory.Delete(appFolder64Bit, true);
                    }
                }
            }
            catch
            {
                // Errors are reported only through this message box; the install goes on
                // afterwards.
                MessageBox.Show("Error while copying 64bit dlls", "", MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }

        #endregion

        #region AddCustomization

        /// <summary>
        /// Registers a machine-level security policy for the customization assembly, then points
        /// every .xlsx and .xltx workbook in the install folder at the deployment manifest.
        /// </summary>
        private void AddCustomization()
        {
            string appProductNamePath = "Ixvivel Prepration Tool";
            string applicationFolder = "C:\\Ixvivel Preparation Tool";
            string assemblyName = "IXVIVEL Preparation Tool.dll";
            string productNameForSecurity = "Ixvivel Prepration Tool";

            try // This is first step so need to provide the execuation window;else the customization will not work
            {
                // True makes the policy machine-wide rather than per user.
                bool bIsMachinePolicy = true;

                string codeBase = Path.Combine(applicationFolder, assemblyName);

                // Removing an existing entry first lets a reinstall add the policy without
                // clashing with the earlier one; errors here, such as no policy to remove, are
                // ignored.
                try
                {
                    // remove security policy if it's exist
                    CaspolSecurityPolicyCreator.RemoveSecurityPolicy(bIsMachinePolicy, productNameForSecurity);
                }
                catch { }

                // Grants the policy to the assembly at codeBase, the full path of the DLL in the
                // install folder.
                CaspolSecurityPolicyCreator.AddSecurityPolicy(bIsMachinePolicy,
                    productNameForSecurity,
                    productNameForSecurity + "Description",
                    codeBase,
                    appProductNamePath,
                    appProductNamePath + "Description");
            }
            catch (Exception ex)
            {
                // Failing to add the policy only shows this message; the workbooks are still
                // updated below.
                MessageBox.Show("Cannot set the security policy.", "", MessageBoxButton.OK, MessageBoxImage.Error);
            }

            // Throws DirectoryNotFoundException if the install folder is missing. Nothing in this
            // class catches it, so it would stop StartInstall.
            DirectoryInfo dir = new DirectoryInfo(applicationFolder);
            FileInfo[] dirFiles = dir.GetFiles();

            for (int i = 0; i < dirFiles.Length; i++)
            {
                FileInfo document = dirFiles[i];

                // Trim('.') removes the leading dot and ToUpper makes the match case-insensitive,
                // for example ".xltx" becomes "XLTX".
                if (document.Extension.ToUpper().Trim('.') == "XLSX" ||
                    document.Extension.ToUpper().Trim('.') == "XLTX")
                {
                    try
                    {
                        ServerDocument serviceDocument =
                            new ServerDocument(applicationFolder + '\\' + document.Name);
                        // Writes the absolute path of the .vsto manifest in the install folder
                        // into the document, which binds the workbook to the customization.
                        serviceDocument.DeploymentManifestUrl = new Uri(@applicationFolder + "\\IXVIVEL Preparation Tool.vsto", UriKind.Absolute);
                        serviceDocument.Save();
                        // Save writes the change and Close releases the file. A failure on any
                        // workbook is swallowed and the loop moves on to the next one.
                        serviceDocument.Close();
                    }
                    catch { }
                }
            }
        }

        #endregion

        #region InstallApplicationFolder

        /// <summary>
        /// Copies the top-level folders and files of DATA into the install folder, reporting
        /// progress for each item, then runs the permission, 64-bit and customization steps.
        /// </summary>
        private void InstallApplicationFolder()
        {
            long totalJobCount = 0;
            
            // A pending cancellation here skips the copy and every later action in this method,
            // including permissions and customization.
            if (m_bgw != null && !m_bgw.CancellationPending)
            {
                m_objProcessDialog.SetActionName("Copying files to application folder...");
            }
            else
            {
                return;
            }

            //Get the applocation folder
            string applicationFolder = m_startUpPath + "DATA\\";

            if (Directory.Exists(applicationFolder))
            {
                DirectoryInfo dir = new DirectoryInfo(applicationFolder);
                string destFolder = "C:\\Ixvivel Preparation Tool";
                
                // Created up front so that the copies below and the follow-up steps have a target.
                if (!Directory.Exists(destFolder))
                {
                    Directory.CreateDirectory(destFolder);
                }

                DirectoryInfo[] dirDirectories = dir.GetDirectories();
                FileInfo[] dirFiles = dir.GetFiles();

                if (dirFiles != null)
                {
                    // Directories and files each count as one job, whatever their size.
                    totalJobCount += dirFiles.Count();
                }

                if (dirDirectories != null)
                {
                    totalJobCount += dirDirectories.Count();
                }

                foreach (DirectoryInfo eachDir in dirDirectories)
                {
                    if (m_bgw != null && !m_bgw.CancellationPending)
                    {
                        // Each directory adds 54/total and each file adds 50/total. For example, 2
                        // directories and 8 files make 10 jobs: 2 × 5.4 plus 8 × 5.0 gives 50.8
                        // points.
                        double progressStep = 54.0 / totalJobCount;

                        double percentProgress = m_bgw.GetExactPercentage() + progressStep;
                        m_bgw.ReportProgress(percentProgress);
                    }
                    else
                    {
                        return;
                    }

                    string eachDirPath = Path.Combine(destFolder, eachDir.Name);
                    // Copies a whole subtree through a DirectoryInfo extension; the true argument
                    // is passed through to that extension.
                    eachDir.CopyDirectoryTo(eachDirPath, true);
                }

                // Files are copied after all folders. A cancellation here also returns before the
                // follow-up steps.
                foreach (FileInfo eachFile in dirFiles)
                {
                    if (m_bgw != null && !m_bgw.CancellationPending)
                    {
                        double progressStep = 50.0 / totalJobCount;

                        double percentProgress = m_bgw.GetExactPercentage() + progressStep;
                        m_bgw.ReportProgress(percentProgress);
                    }
                    else
                    {
                        return;
                    }

                    string eachFilePath = Path.Combine(destFolder, eachFile.Name);
                    // Overwrites files left by an earlier install.
                    eachFile.CopyTo(eachFilePath, true);
                }
            }

            // Runs after the copy because it also creates the data subfolders inside the copied
            // tree.
            SetPermissionForApplicationFolder("C:\\Ixvivel Preparation Tool");
            // Must run before AddCustomization, so that the manifest is applied after the 64-bit
            // files have replaced the 32-bit ones.
            Place64BitTextControlDll("C:\\Ixvivel Preparation Tool");
            AddCustomization();
        }

        #endregion

        #region InstallPrerequisite

        /// <summary>
        /// Runs the prerequisite installers in order. Before each one it checks for cancellation,
        /// and it adds 10 progress points after each call returns, up to 40 in total.
        /// </summary>
        public void InstallPrerequisite()
        {
            double percentProgress;

                    // Uses m_startUpPath, so StartInstall must have set it; a direct call without
                    // it builds installer paths relative to the current directory.
                    if (m_bgw != null && !m_bgw.CancellationPending)
                    {
                        m_objProcessDialog.SetActionName("Installing vstor 3.0...");

                        // Blocks this worker until the installer call returns; progress only moves
                        // afterwards.
                        InstallVSTOR30();

                        percentProgress = m_bgw.GetExactPercentage() + 10;
                        m_bgw.ReportProgress(percentProgress);
                    }

                    // Excel 2007 PIA          
                    if (m_bgw != null && !m_bgw.CancellationPending)
                    {
                        m_objProcessDialog.SetActionName("Installing Office 2007 PIA...");

                        // Installs only when the product code is missing and Excel 2007 is
                        // detected, but the 10 points are added either way.
                        Install2007PIA();

                        percentProgress = m_bgw.GetExactPercentage() + 10;
                        m_bgw.ReportProgress(percentProgress);
                    }

                    // Excel 2010 PIA                        
                    if (m_bgw != null && !m_bgw.CancellationPending)
                    {
                        m_objProcessDialog.SetActionName("Installing Office 2010 PIA...");

                        // Same pattern for the 2010 package.
                        Install2010PIA();

                        percentProgress = m_bgw.GetExactPercentage() + 10;
                        m_bgw.ReportProgress(percentProgress);
                    }

                    // Excel 2013 PIA                         
                    if (m_bgw != null && !m_bgw.CancellationPending)
                    {
                        m_objProcessDialog.SetActionName("Installing Office 2013 PIA...");

                        // The 2013 step reports its 10 points like the others.
                        Install2013PIA();

                        percentProgress = m_bgw.GetExactPercentage() + 10;
                        m_bgw.ReportProgress(percentProgress);
                    }
        }

        #region InstallVSTOR30

        /// <summary>
        /// Runs the bundled runtime installer unless the product code is registered and the
        /// runtime's Install value exists in the native or Wow6432Node view.
        /// </summary>
        private void InstallVSTOR30()
        {
            bool isNeedToInstall = true;

            // Registry checks come first, so an already-installed runtime is not reinstalled.
            isNeedToInstall = !(m_objRegHelp.isProductIsInstalled("{8FB53850-246A-3507-8ADE-0060093FFEA6}"));

            if (!isNeedToInstall)
            {
                // A registered product code alone is not enough; the runtime setup key must also
                // hold an Install value.
                bool isExist = m_objRegHelp.isRegistryExist("SOFTWARE\\Microsoft\\VSTO Runtime Setup\\v9.0.21022", "Install");

                if (!isExist)
                {
                    // Also checks the 32-bit view of the registry on 64-bit Windows.
                    isExist = m_objRegHelp.isRegistryExist("Software\\Wow6432Node\\Microsoft\\VSTO Runtime Setup\\v9.0.21022", "Install");
                }

                isNeedToInstall = !isExist;
            }

            if (isNeedToInstall)
            {
                // The path is wrapped in quotes because the start-up path can contain spaces.
                string vstor30Dir = "\"" + m_startUpPath + "Prerequisite\\VSTOR30\\" + "vstor30.exe" + "\"";
                m_msiIntallerHelper.RunInstallExe(vstor30Dir);
            }
        }

        #endregion

        #region Install VSTOR20
        /// <summary>
        /// Same check-then-install pattern as InstallVSTOR30, using the older runtime's product
        /// code, setup key and installer folder.
        /// </summary>
        private void InstallVSTOR20()
        {
            bool isNeedToInstall = true;

            isNeedToInstall = !(m_objRegHelp.isProductIsInstalled("{388E4B09-3E71-4649-8921-F44A3A2954A7}"));

            if (!isNeedToInstall)
            {
                bool isExist = m_objRegHelp.isRegistryExist("Software\\Microsoft\\vsto runtime Setup\\v2.0.50727", "Install");

                if (!isExist)
                {
                    isExist = m_objRegHelp.isRegistryExist("Software\\Wow6432Node\\Microsoft\\vsto runtime Setup\\v2.0.50727", "Install");
                }

                isNeedToInstall = !isExist;
            }

            if (isNeedToInstall)
            {
                // Quoted for the same reason as the runtime 3.0 path.
                string vstor20Dir = "\"" + m_startUpPath + "Prerequisite\\VSTOSERuntime\\" + "vstor.exe" + "\"";
                m_msiIntallerHelper.RunInstallExe(vstor20Dir);
            }
        }
        #endregion

        #region Install2003PIA

        /// <summary>
        /// Installs the Office 2003 interop package only when its product code is absent and Excel
        /// 2003 is detected.
        /// </summary>
        private void Install2003PIA()
        {
            bool isNeedToInstall = true;

            isNeedToInstall = !(m_objRegHelp.isProductIsInstalled("{91490409-6000-11D3-8CFE-0150048383C9}")); 
            if (isNeedToInstall)
            {
                // Reuses the flag: from here on it means "Excel 2003 is present", not "the package
                // is missing".
                isNeedToInstall = m_objExcelVersionDetector.isExcel2003Installed();
                if (isNeedToInstall)
                {
                    string pia2003Dir = "\"" + m_startUpPath + "Prerequisite\\Office2003PIA\\" + "O2003PIA.msi" + "\"";
                    m_msiIntallerHelper.RunInstallMSI(pia2003Dir);
                }
            }
        }

        #endregion

        #region Install2007PIA

        /// <summary>
        /// Installs the Office 2007 interop MSI when its product code is not registered and Excel
        /// 2007 is installed.
        /// </summary>
        private void Install2007PIA()
        {
            bool isNeedToInstall = true;

            isNeedToInstall = !(m_objRegHelp.isProductIsInstalled("{50120000-1105-0000-0000-0000000FF1CE}"));
            if (isNeedToInstall)
            {
                isNeedToInstall = m_objExcelVersionDetector.isExcel2007Installed();
                if (isNeedToInstall)
                {
                    // Unlike the exe paths, this MSI path is passed without surrounding quotes.
                    string pia2007Dir = m_startUpPath + "Prerequisite\\Office2007PIA\\" + "o2007pia.msi";
                    m_msiIntallerHelper.RunInstallMSI(pia2007Dir);
                }
            }
        }

        #endregion

        #region Install2010PIA

        /// <summary>
        /// Same pattern for Office 2010: the package is installed only when Excel 2010 is present
        /// and its product code is missing.
        /// </summary>
        private void Install2010PIA()
        {
            bool isNeedToInstall = true;

            isNeedToInstall = !(m_objRegHelp.isProductIsInstalled("{90140000-1146-0000-0000-0000000FF1CE}"));
            if (isNeedToInstall)
            {
                isNeedToInstall = m_objExcelVersionDetector.isExcel2010Installed();
                if (isNeedToInstall)
                {
                    string pia2010Dir = m_startUpPath + "Prerequisite\\Office2010PIA\\" + "o2010pia.msi";
                    m_msiIntallerHelper.RunInstallMSI(pia2010Dir);
                }
            }
        }

        #endregion

        #region Install2013PIA

        /// <summary>
        /// StartInstall reaches this method through InstallPrerequisite, which adds 10 progress
        /// points after it returns.
        /// </summary>
        private void Install2013PIA()
        {
        }

        #endregion

        #endregion
    }
}
