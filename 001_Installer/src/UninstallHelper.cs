/*
 * Removes an installed copy of the tool step by step on a background worker, posting a step name
 * and percentage to a progress dialog and stopping when the worker is cancelled. StartUninstall
 * deletes the application folder first and removes the shared desktop shortcut, the Start-menu
 * folder and the uninstall registry subkey only when that step returns true. Folder deletion stops
 * if the tool's lock file is held, ends helper processes and lets the user keep a rules file
 * inside the data subfolder. It then deletes the remaining top-level files and folders. Extension
 * methods for bitmap conversion, directory size and recursive copy follow.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using ICSharpCode.SharpZipLib.Core;
using ICSharpCode.SharpZipLib.Zip;
using System.IO;
using System.Diagnostics;
using WshSh = IWshRuntimeLibrary.WshShell;

namespace CyreLix
{
    class UninstallHelper
    {
        /// <summary>
        /// Set by StartUninstall and used by every step, so StartUninstall must run before any
        /// step.
        /// </summary>
        ProcessDlg m_objProcessDialog;
        /// <summary>
        /// With no worker every step returns early, and DeleteApplicationFolder returns false.
        /// </summary>
        BackgroundWorkerF m_bgw = null;
        RegistryHelper m_objRegHelp = new RegistryHelper();
        public UninstallHelper(BackgroundWorkerF bgw)
        {
            m_bgw = bgw;
        }

        public bool StartUninstall(ProcessDlg processDialog,bool silent)
        {
            m_objProcessDialog = processDialog;
            bool bApplicationFolderDeleted = DeleteApplicationFolder(silent);

            // A false result, from cancellation, no worker or the tool being in use, leaves
            // shortcuts and registry entries in place.
            if (bApplicationFolderDeleted == true)
            {
                DeleteDesktopIcons();
                DeleteProgramFilesIcons();
                DeleteRegistryEntryForAddRemoveProgram();
            }
            
            return bApplicationFolderDeleted;
        }

        private void DeleteRegistryEntryForAddRemoveProgram()
        {
            try
            {
                // Each step adds 3 to the current percentage, so at 40 percent this reports 43.
                if (m_bgw != null && m_bgw.CancellationPending == false)
                {
                    m_objProcessDialog.SetActionName("Deleting registry entries...");
                    Double percentCompleted = m_bgw.GetExactPercentage() + 3;
                    m_bgw.ReportProgress(percentCompleted);
                }
                else
                {
                    return;
                }
                Microsoft.Win32.RegistryKey uninstallKey = m_objRegHelp.GetUninstallKey();
                if (uninstallKey != null)
                {
                    // Passing false means a subkey that is already gone raises no error.
                    uninstallKey.DeleteSubKey("MiriNia Preparation Tool", false);
                }
            }
            catch (Exception x)
            {
                // Failures only show the stack trace, and the uninstall carries on with later
                // steps.
                MessageBox.Show(x.StackTrace);
            }
        }

        private void DeleteProgramFilesIcons()
        {
            try
            {
                if (m_bgw != null && m_bgw.CancellationPending == false)
                {
                    m_objProcessDialog.SetActionName("Deleting program file icons...");
                    Double percentCompleted = m_bgw.GetExactPercentage() + 3;
                    m_bgw.ReportProgress(percentCompleted);
                }
                else
                {
                    return;
                }

                IWshRuntimeLibrary.WshShell shell = new IWshRuntimeLibrary.WshShellClass();
                string sAllUsersDesktopPath = string.Empty;
                // Shared Start-menu programs folder; if the shell returns nothing, the current
                // user's Programs folder is used instead.
                object objSpecialFolder = "AllUsersPrograms";
                object result = shell.SpecialFolders.Item(ref objSpecialFolder);
                if (result != null)
                {
                    sAllUsersDesktopPath = result.ToString();
                }
                else
                {
                    sAllUsersDesktopPath = System.Environment.GetFolderPath(System.Environment.SpecialFolder.Programs);
                }

                if (System.IO.Directory.Exists(sAllUsersDesktopPath))
                {
                    // Only the product's own subfolder is removed, recursively.
                    sAllUsersDesktopPath = System.IO.Path.Combine(sAllUsersDesktopPath, "MiriNia Preparation Tool");
                    if (System.IO.Directory.Exists(sAllUsersDesktopPath))
                        System.IO.Directory.Delete(sAllUsersDesktopPath, true);
                }
            }
            catch (Exception x)
            {
                MessageBox.Show(x.StackTrace);
            }
        }

        private void DeleteDesktopIcons()
        {
            try
            {
                if (m_bgw != null && m_bgw.CancellationPending == false)
                {
                    m_objProcessDialog.SetActionName("Deleting desktop icons...");
                    Double percentCompleted = m_bgw.GetExactPercentage() + 3;
                    m_bgw.ReportProgress(percentCompleted);
                }
                else
                {
                    return;
                }

                IWshRuntimeLibrary.WshShell  shell = new IWshRuntimeLibrary.WshShellClass();
                string sAllUsersDesktopPath = string.Empty;
                // Shared desktop first, falling back to the current user's desktop folder.
                object objSpecialFolder = "AllUsersDesktop";
                object result = shell.SpecialFolders.Item(ref objSpecialFolder);
                if (result != null)
                {
                    sAllUsersDesktopPath = result.ToString();
                }
                else
                {
                    sAllUsersDesktopPath = System.Environment.GetFolderPath(System.Environment.SpecialFolder.DesktopDirectory);
                }
                DirectoryInfo diDesktopDirectory = new DirectoryInfo(sAllUsersDesktopPath);

                foreach (FileInfo file in diDesktopDirectory.GetFiles())
                {
                    // Exact, case-sensitive name match, so only this one shortcut is removed.
                    if (file.Name == "MiriNia Preparation Tool.lnk")
                    {
                        file.Delete();
                    }
                }
            }
            catch (Exception x)
            {
                MessageBox.Show(x.StackTrace);
            }
        }

        void KillChildProcesses()
        {
            // Lists processes on the local machine.
            Process[] processlist = Process.GetProcesses(".");
            bool isNormalRunning = false;
            for (int i = 0; i < processlist.Length; i++)
            {
                // If any window title contains the product name, the tool counts as running and no
                // helper process is stopped.
                if (processlist[i].MainWindowTitle.Contains("MiriNia Preparation Tool"))
                {
                    isNormalRunning = true;
                    break;
                }
            }
            try
            {
                if (!isNormalRunning)
                {
                    // Names are compared exactly; one failed Kill ends this loop without stopping
                    // the rest.
                    foreach (Process theprocess in processlist)
                    {
                        if (theprocess.ProcessName == "FormulaProcessor")
                            theprocess.Kill();
                    }
                }
            }
            catch
            {
            }
            // A separate try block, so a failure in the first loop does not skip the second.
            try
            {
                if (!isNormalRunning)
                {
                    foreach (Process theprocess in processlist)
                    {
                        if (theprocess.ProcessName == "XbrlValidatorIxvivel")
                            theprocess.Kill();
                    }
                }
            }
            catch
            {
            }
        }

        private bool DeleteApplicationFolder(bool isSilent)
        {
            // Count of top-level files plus folders, used to split a 54 percent share of the
            // progress evenly.
            long iTotFileCountTobeDeleted=0;
            if (m_bgw != null && m_bgw.CancellationPending == false)
            {
                m_objProcessDialog.SetActionName("Deleting application files...");

                Double percentCompleted = m_bgw.GetExactPercentage() + 3;
                m_bgw.ReportProgress(percentCompleted);
            }
            else
            {
                return false;
            }
            // Also deletes a lock file that is not held, see CommonData.isToolRunning.
            bool isIxvivelRunning = CommonData.isToolRunning();
            if (isIxvivelRunning)
            {
                // Runs on the dialog's thread because this method runs on the worker; Invoke
                // blocks until the message is dismissed.
                m_objProcessDialog.Dispatcher.Invoke(new Action(delegate
                {
                    string sCase = "BP07-EM01";
                    string sMsg = "MiriNia Preparation Tool is in use. Please close the application before uninstalling it.";
                    OkDlg dlg = new OkDlg();
                    dlg.ShowDialog(sMsg);
                }));
                // Returning false makes StartUninstall skip the remaining steps.
                return false;
            }
            else
            {
                KillChildProcesses();
            }

            
            try
            {
                string sInstalledVersion = CommonData.GetInstalledVersionNo();
                // With no installed version recorded, nothing is deleted, but true lets the
                // shortcut and registry steps run.
                if (string.IsNullOrEmpty(sInstalledVersion))
                    return true;

                string sApplicationFolder = CommonData.APPLICATIONFOLDERPATH;

                if (System.IO.Directory.Exists(CommonData.APPLICATIONFOLDERPATH))
                {
                    DirectoryInfo diApplicationFolder = new DirectoryInfo(CommonData.APPLICATIONFOLDERPATH);

                    string sInstallationDataPath = System.IO.Path.Combine(sApplicationFolder, "braroMex");
                    // Handles the data subfolder first, which may keep the rules file and asks the
                    // user unless silent.
                    DeleteIxvivelFolder(sInstallationDataPath,isSilent);

                    FileInfo[] files = diApplicationFolder.GetFiles();
                    DirectoryInfo[] dis = diApplicationFolder.GetDirectories();
                    if (files != null)
                    {
                        iTotFileCountTobeDeleted += files.Count();
                    }
                    if (dis != null)
                    {
                        iTotFileCountTobeDeleted += dis.Count();
                    }
                    // The data subfolder is removed only if nothing was kept in it.
                    if (System.IO.Directory.Exists(sInstallationDataPath))
                    {
                        if (System.IO.Directory.GetDirectories(sInstallationDataPath).Length == 0 && System.IO.Directory.GetFiles(sInstallationDataPath).Length == 0)
                        {
                            System.IO.Directory.Delete(sInstallationDataPath);
                        }
                    }

                    if (files != null)
                    {
                        foreach (FileInfo fi in files)
                        {
                            if (m_bgw != null && m_bgw.CancellationPending == false)
                            {
                                // Example: 9 files and 3 folders give 12 entries, each adding 54 /
                                // 12 = 4.5 percent.
                                Double percentCompleted = m_bgw.GetExactPercentage() + (54.0 / iTotFileCountTobeDeleted);
                                m_bgw.ReportProgress(percentCompleted);
                            }
                            else
                            {
                                // Cancelling returns false part-way, leaving any entries not yet
                                // reached on disk.
                                return false;
                            }

                            try
                            {
                                // A file that cannot be deleted is skipped silently.
                                fi.Delete();
                            }
                            catch
                            {
                            }
                        }
                    }
                    if (dis != null)
                    {
                        foreach (DirectoryInfo di in dis)
                        {
                            if (m_bgw != null && m_bgw.CancellationPending == false)
                            {
                                // The data subfolder is still counted here, so the progress added
                                // still totals 54 percent.
                                Double percentCompleted = m_bgw.GetExactPercentage() + (54.0 / iTotFileCountTobeDeleted);
                                m_bgw.ReportProgress(percentCompleted);
                            }
                            else
                            {
                                return false;
                            }
                            // Skipped because any kept rules file lives there.
                            if (di.Name != "braroMex")
                            {
                                di.Delete(true);
                            }
                        }
                    }
                    // GetDirectorySize sums file lengths, so the folder is removed when only empty
                    // folders or zero-byte files remain, and kept when the rules file survives.
                    if (diApplicationFolder.GetDirectorySize() == 0)
                        diApplicationFolder.Delete(true);
                }
            }
            catch (Exception)
            {
            }
            // Also reached after a swallowed exception, so errors past the in-use check still
            // count as success.
            return true;
        }

        /// <summary>
        /// Filled lazily with the one file name to keep; replaced by an empty list when the user
        /// declines the backup, so later matches are deleted too.
        /// </summary>
        List<string> notToDeleteFiles = null;
        /// <summary>
        /// Ensures the backup question is asked at most once per helper, across all recursive
        /// calls.
        /// </summary>
        bool asked = false;
        /// <summary>
        /// Delete files recursively except the CompanyRuleMaster.xml and its subfolders and files
        /// </summary>
        public void DeleteIxvivelFolder(string path,bool silent)
        {
            if (!Directory.Exists(path))
                return;

            if (notToDeleteFiles == null)
            {
                notToDeleteFiles = new List<string>();
                notToDeleteFiles.Add("CompanyRuleMaster.xml");
            }

            string[] files = Directory.GetFiles(path);

            foreach (string file in files)
            {
                // Only the file name is compared, so a file of this name is kept in any subfolder.
                if (notToDeleteFiles.Contains(Path.GetFileName(file)))
                {
                    if (!asked&&!silent)
                    {
                        m_objProcessDialog.Dispatcher.Invoke(new Action(delegate
                        {
                            asked = true;
                            string sMsg = "Uninstalling preparation tool will delete all associated data (including rules repository). Do you want to create a backup of the rules repository for future use?";
                            string sCase = "BP07-EM03";
                            // Answering No empties the keep list, so the file is deleted by the
                            // check below; any other answer keeps it.
                            if (new CancelDlg().ShowDialog(sMsg)==MessageBoxResult.No)
                            {
                                notToDeleteFiles = new List<string>();
                            }
                        }));
                    }
                }
                if (!notToDeleteFiles.Contains(Path.GetFileName(file)))
                {
                    File.Delete(file);
                }
            }

            string[] subDirs = Directory.GetDirectories(path);

            // Depth-first: a subfolder is cleared first and then removed only if empty, so folders
            // holding the kept file survive.
            foreach (string subDir in subDirs)
            {
                DeleteIxvivelFolder(subDir,silent);
                if (Directory.GetFiles(subDir).Length == 0 && Directory.GetDirectories(subDir).Length == 0)
                {
                    Directory.Delete(subDir);
                }
            }
        }
    }

    internal static class ExtensionMethods
    {
        /// <summary>
        /// Converts a GDI bitmap to a WPF image source of the same width and height, via a GDI
        /// bitmap handle.
        /// </summary>
        public static System.Windows.Media.ImageSource ToImageSource(this System.Drawing.Bitmap bitmap)
        {
            IntPtr hBitmap = bitmap.GetHbitmap();
            System.Windows.Media.ImageSource wpfBitmap = System.Windows.Interop.Imaging.CreateBitmapSourceFromHBitmap(
                hBitmap, IntPtr.Zero, System.Windows.Int32Rect.Empty,
                System.Windows.Media.Imaging.BitmapSizeOptions.FromWidthAndHeight(bitmap.Width, bitmap.Height)
                );
            return wpfBitmap;
        }

        /// <summary>
        /// Total bytes of all files in the folder and all its subfolders; a null folder gives 0.
        /// </summary>
        public static long GetDirectorySize(this System.IO.DirectoryInfo parentDirectoryInfo)
        {
            if (parentDirectoryInfo != null)
            {
                string parentDirectory = parentDirectoryInfo.FullName;
                return new System.IO.DirectoryInfo(parentDirectory).GetFiles("*.*", System.IO.SearchOption.AllDirectories).Sum(file => file.Length);
            }
            return 0;
        }

        /// <summary>
        /// Copies the folder's files into the destination, creating it if needed and overwriting
        /// files of the same name, and recurses into subfolders only when copySubDirs is true.
        /// </summary>
        public static void CopyDirectoryTo(this DirectoryInfo diSrcInfo, string destDirName, bool copySubDirs)
        {
            string sourceDirName = diSrcInfo.FullName;

            // If the source directory does not exist, throw an exception.
            DirectoryInfo dir = new DirectoryInfo(sourceDirName);
            DirectoryInfo[] dirs = dir.GetDirectories();
            if (!dir.Exists)
            {
                throw new DirectoryNotFoundException(
                    "Source directory does not exist or could not be found: "
                    + sourceDirName);
            }

            if (!Directory.Exists(destDirName))
            {
                Directory.CreateDirectory(destDirName);
            }

            // Get the files in the directory and copy them to the new location.
            FileInfo[] files = dir.GetFiles();
            foreach (FileInfo file in files)
            {
                string temppath = Path.Combine(destDirName, file.Name);
                file.CopyTo(temppath, true);
            }

            // If copying subdirectories, copy them and their contents to new location.
            if (copySubDirs)
            {
                foreach (DirectoryInfo subdir in dirs)
                {
                    string temppath = Path.Combine(destDirName, subdir.Name);
                    // Each subfolder maps to a same-named folder under the destination.
                    CopyDirectoryTo(subdir, temppath, copySubDirs);
                }
            }
        }
    }
}
