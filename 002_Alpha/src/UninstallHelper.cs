/*
 * Removes the installed tool on a background worker. StartUninstall first clears the install
 * folder and, only if that reports success, deletes desktop shortcuts, the Start-menu program
 * folder and the uninstall registry subkey. Each step checks the worker for cancellation, names
 * its action on the progress dialog and reports an absolute percentage, found by adding its share
 * to the worker's last exact value. The dialog passed to StartUninstall is stored in a field that
 * every step uses, so that method must run first. A company rules file under the data subfolder
 * may be kept, depending on a one-time prompt shown on the dialog's thread.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using System.Windows.Forms;
using Microsoft.Win32;
using System.ComponentModel;
using System.Threading;
using IWshRuntimeLibrary;

namespace TaldaRo
{
    class UninstallHelper
    {
        #region Properties
        /// <summary>
        /// Set by StartUninstall; the private steps call SetActionName and Invoke on it without a
        /// null check.
        /// </summary>
        frmPrepareToRemove m_objProcessDialog;
        /// <summary>
        /// When this is null, every step returns at its cancellation check and StartUninstall
        /// returns false.
        /// </summary>
        BackgroundWorkerF m_bgw = null;
        RegistryHelper m_objRegHelp = new RegistryHelper(); 
        #endregion

        #region Constructors
        public UninstallHelper(BackgroundWorkerF bgw)
        {
            m_bgw = bgw;
        } 
        #endregion

        #region Methods
        /// <summary>
        /// Returns the result of deleting the application folder: false when the worker is missing
        /// or cancelled, or when the tool is running. The shortcut and registry steps run only when
        /// it is true. The silent flag is passed down to decide whether the rules-file prompt may
        /// appear.
        /// </summary>
        public bool StartUninstall(frmPrepareToRemove processDialog, bool silent)
        {
            m_objProcessDialog = processDialog;
            //Delete data from application folder.

            bool blDelete = DeleteApplicationFolder(silent);

            if (blDelete)
            {
                DeleteDesktopIcons();
                DeleteProgramFilesIcons();
                DeleteRegistryEntryForAddRemoveProgram();
            }

            return blDelete;
        }

        private void DeleteRegistryEntryForAddRemoveProgram()
        {
            try
            {
                if ((m_bgw != null) && (!m_bgw.CancellationPending))
                {
                    m_objProcessDialog.SetActionName("Deleting registry entries...");
                    // Progress is cumulative: with the last exact value at 63.0, this step reports
                    // 66.0.
                    double incrementBy = m_bgw.GetExactPercentage() + 3;
                    m_bgw.ReportProgress(incrementBy);
                }
                else
                    return;
                // DeleteSubKey with false as its second argument does not throw when the subkey is
                // absent; any other exception is swallowed.
                RegistryKey key = m_objRegHelp.GetUninstallKey();

                if (key != null)
                {
                    key.DeleteSubKey("MiriNia Preparation Tool", false);
                }
            }
            catch(Exception)
            {
            }
        }

        private void DeleteProgramFilesIcons()
        {
            try
            {
                if ((m_bgw != null) && (!m_bgw.CancellationPending))
                {
                    m_objProcessDialog.SetActionName("Deleting program file icons...");
                    double incrementBy = m_bgw.GetExactPercentage() + 3;
                    m_bgw.ReportProgress(incrementBy);
                }
                else
                    return;
                //Dynamically get the path of the program file
                string strShortcutPath = string.Empty;

                WshShell shell = new WshShell();
                // The all-users Start-menu programs folder is requested from the Windows Script
                // Host first; if that returns null, the current user's Programs folder is used
                // instead.
                object allUserDesktop = "AllUsersPrograms";
                object _allUserDesktop = shell.SpecialFolders.Item(ref allUserDesktop);
                if (_allUserDesktop != null)
                {
                    strShortcutPath = _allUserDesktop.ToString();
                }
                else
                {
                    strShortcutPath = Environment.GetFolderPath(Environment.SpecialFolder.Programs);
                }
                //Explicityl deleting the icons from Program Files.
                if (!Directory.Exists(strShortcutPath))
                    return;

                // Only the tool's own subfolder is removed, recursively with its shortcuts, and
                // only when it exists.
                strShortcutPath = Path.Combine(strShortcutPath, "MiriNia Preparation Tool");
                DirectoryInfo progFileIconsPath = new DirectoryInfo(strShortcutPath);

                if (progFileIconsPath.Exists)
                    progFileIconsPath.Delete(true);
            }
            catch (Exception ex)
            {

                // An error in this step shows its stack trace in a message box and does not stop
                // the uninstall.
                MessageBox.Show(ex.StackTrace);
            }
        }

        private void DeleteDesktopIcons()
        {
            try
            {
                if ((m_bgw != null) && (!m_bgw.CancellationPending))
                {
                    m_objProcessDialog.SetActionName("Deleting desktop icons...");
                    double incrementBy = m_bgw.GetExactPercentage() + 3;
                    m_bgw.ReportProgress(incrementBy);
                }
                else
                    return;
                //Dynamically get the path of the desktop
                string strShortcutPath = string.Empty;
                WshShell shell = new WshShell();
                // Same lookup as the program-icons step: the all-users desktop first, then the
                // current user's desktop directory if that returns null.
                object allUserDesktop = "AllUsersDesktop";
                object _allUserDesktop = shell.SpecialFolders.Item(ref allUserDesktop);
                if (_allUserDesktop != null)
                {
                    strShortcutPath = _allUserDesktop.ToString();
                }
                else
                {
                    strShortcutPath = Environment.GetFolderPath(Environment.SpecialFolder.DesktopDirectory);
                }
                //Explicitly deleting the icons from desktop.
                DirectoryInfo desktopIconsPath = new DirectoryInfo(strShortcutPath);
                // Only the top level of the desktop folder is scanned, and a name must match one
                // of the four shortcut file names exactly, including case.
                FileInfo[] shortCuts = desktopIconsPath.GetFiles();

                foreach (FileInfo shortCut in shortCuts)
                {
                    if (shortCut.Name == "MiriNia Preparation Tool.lnk")
                    {
                        shortCut.Delete();
                    }
                    else if(shortCut.Name == "MiriNia Embedded Excel Conversion Utility.lnk")
                    {
                        shortCut.Delete();
                    }
                    else if (shortCut.Name == "MiriNia Embedded Excel Converter.lnk")
                    {
                        shortCut.Delete();
                    }
                    else if (shortCut.Name == "Word Conversion Tool.lnk")
                    {
                        shortCut.Delete();
                    }
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.StackTrace);
            }
        }

        private void KillChildProcesses()
        {
            // isSilent becomes true at the first process on the local machine whose main window
            // title contains the tool's name; in that case neither helper process is killed.
            System.Diagnostics.Process[] processArray = System.Diagnostics.Process.GetProcesses(".");
            bool isSilent = false; 
            for (int i = 0; i < processArray.Length; i++)
            {
                if (processArray[i].MainWindowTitle.Contains("MiriNia Preparation Tool"))
                {
                    isSilent = true;
                    break;
                }
            }

            try
            {
                if (!isSilent)
                {
                    // Each helper process name has its own try block, so an exception while
                    // killing one kind does not stop the scan for the other.
                    foreach (System.Diagnostics.Process process in processArray)
                    {
                        if (process.ProcessName == "FormulaProcessor")
                            process.Kill();
                    }
                }
            }
            catch { /* ignore exception */}
            try
            {
                if (!isSilent)
                {
                    foreach (System.Diagnostics.Process process in processArray)
                    {
                        if (process.ProcessName == "XbrlValidatorIxvivel")
                            process.Kill();
                    }
                }
            }
            catch { /* ignore exception */}
        }

        private bool DeleteApplicationFolder(bool isSilent)
        {
            //First Delete all the files from the application directory
            long iTotalFiles = 0;
            // This first step also returns false, failing the whole uninstall, when the worker is
            // missing or cancelled.
            if ((m_bgw != null) && (!m_bgw.CancellationPending))
            {
                m_objProcessDialog.SetActionName("Deleting application files...");
                double incrementBy = m_bgw.GetExactPercentage() + 3;
                m_bgw.ReportProgress(incrementBy);
            }
            else
                return false;

            bool isToolRunning = CommonData.isToolRunning();
            if (isToolRunning)
            {
                // The warning is shown through Invoke so that it runs on the dialog's UI thread
                // rather than the worker thread.
                m_objProcessDialog.Invoke(new Action(() =>
                {
                    string phraseCode = "BP07-EM01";
                    string message = "MiriNia Preparation Tool or MiriNia Embedded Excel Conversion Utility is in use . Please close the application before uninstalling it.";
                    MsgBox.Show(message, phraseCode, MessageBoxIcon.Error);
                }));
                return false;
            }
            else
            {
                // Helper processes are killed only after confirming the tool itself is not
                // running.
                KillChildProcesses(); 

                try
                {
                    string strInstalledVersionNo = CommonData.GetInstalledVersionNo();
                    // With no installed version recorded there is nothing to delete, and success
                    // is returned so the later steps still run.
                    if (string.IsNullOrEmpty(strInstalledVersionNo))
                    {
                        return true;
                    }

                    string strDestinationFolderPath = "C:\\Ixvivel Preparation Tool";

                    if (Directory.Exists(strDestinationFolderPath))
                    {
                        DirectoryInfo destinationDir = new DirectoryInfo(strDestinationFolderPath);

                        string braroMexPath = (Path.Combine(strDestinationFolderPath, "braroMex"));
                        // The data subfolder is emptied first, keeping the rules file if chosen;
                        // the directory loop below skips it by name.
                        DeleteIxvivelFolder(braroMexPath, isSilent);

                        FileInfo[] arrFiles = destinationDir.GetFiles();
                        DirectoryInfo[] arrDir = destinationDir.GetDirectories();

                        if (arrFiles != null)
                        {
                            // iTotalFiles counts top-level files plus subfolders, including the
                            // data subfolder even though that is skipped below. It is used to
                            // spread 54 percent across them: 6 files and 3 folders give 54 / 9 = 6
                            // per entry. The loops run only when at least one entry exists, so the
                            // divisor is never zero there.
                            iTotalFiles = arrFiles.Count();
                        }
                        if (arrDir != null)
                        {
                            iTotalFiles = iTotalFiles + arrDir.Count();
                        }

                        if (Directory.Exists(braroMexPath))
                        {
                            // The data subfolder itself is removed only when DeleteIxvivelFolder
                            // left it completely empty; if the rules file was kept, the folder
                            // stays.
                            if (Directory.GetDirectories(braroMexPath).Length == 0 && Directory.GetFiles(braroMexPath).Length == 0)
                            {
                                try
                                {
                                    Directory.Delete(braroMexPath);
                                }
                                catch { /* ignore exception */}
                            }

                        }
                      

                        if (arrFiles != null)
                        {
                            foreach (FileInfo file in arrFiles)
                            {
                                // Cancellation in the middle of the loop returns false, leaving
                                // the remaining files in place and skipping the shortcut and
                                // registry steps.
                                if ((m_bgw != null) && (!m_bgw.CancellationPending))
                                {
                                    double incrementBy = m_bgw.GetExactPercentage() + (54.0 / iTotalFiles);
                                    m_bgw.ReportProgress(incrementBy);
                                }
                                else
                                    return false;
                                
                                try
                                {
                                    
                                        // A file that cannot be deleted is skipped silently.
                                        file.Delete();
                                    
                                }
                                catch { /* ignore exception */}
                            }
                        }

                        if (arrDir != null)
                        {
                            foreach (DirectoryInfo childDir in arrDir)
                            {

                                if ((m_bgw != null) && (!m_bgw.CancellationPending))
                                {
                                    double incrementBy = m_bgw.GetExactPercentage() + (54.0 / iTotalFiles);
                                    m_bgw.ReportProgress(incrementBy);
                                }
                                else
                                    return false;
                                // The data subfolder still gets its progress share but is never
                                // deleted recursively here, so a kept rules file survives.
                                if (childDir.Name != "braroMex")
                                {
                                    try
                                    {
                                        
                                            childDir.Delete(true);
                                        
                                    }
                                    catch { /* ignore exception */}
                                }
                            }
                        }
                        // The install folder itself is removed recursively only when its reported
                        // size is zero.
                        if (destinationDir.GetDirectorySize() == 0)
                        {
                            try
                            {
                                destinationDir.Delete(true);
                            }
                            catch { /* ignore exception */}
                        }
                    }
                }
                catch (Exception)
                {
                }

                // Returns true even if an exception was swallowed above, so the later steps still
                // run.
                return true;
            }
        }

        /// <summary>
        /// Shared across the recursive calls: once asked is true, the backup question is not shown
        /// again by this instance, and notToDeleteFiles holds the file names to keep.
        /// </summary>
        bool asked = false;
        List<string> notToDeleteFiles = null;
        public void DeleteIxvivelFolder(string path, bool silent)
        {
            

            if (!Directory.Exists(path))
                return;
            // The keep list is created lazily with the rules file name. Answering No replaces it
            // with an empty list, so from then on that file is deleted too, here and in later
            // folders.
            if (notToDeleteFiles == null)
            {
                notToDeleteFiles = new List<string>();
                notToDeleteFiles.Add("CompanyRuleMaster.xml");
            }
            var files = Directory.GetFiles(path);
            foreach (var file in files)
            {
                if (notToDeleteFiles.Contains(Path.GetFileName(file)))
                {
                    // In silent mode the prompt is skipped and the file is kept.
                    if (!asked && !silent)
                    {
                        int count = 0;

                        // Invoke needs a window handle, so the dialog is made visible at 1x1
                        // pixels and its control created, pausing one second per pass, until a
                        // handle exists.
                        while (!m_objProcessDialog.IsHandleCreated && count < 3)
                        {
                            m_objProcessDialog.Visible = true;
                            m_objProcessDialog.Size = new System.Drawing.Size(1, 1);
                            System.Threading.Thread.Sleep(1000);
                            m_objProcessDialog.CreateControl();

                        }
                        m_objProcessDialog.Invoke(new Action(() => {
                            asked = true;
                            string phraseCode = "BP07-EM03";
                            string message = "Uninstalling preparation tool will delete all associated data (including rules repository). Do you want to create a backup of the rules repository for future use?";
                            if (MsgBox.Show(message, phraseCode, MessageBoxIcon.Information, MessageBoxButtons.YesNo) == DialogResult.No)
                            {
                                notToDeleteFiles = new List<string>();
                            }
                        }));
                    }
                }
                // Checked after the prompt so that a No answer deletes the current file as well.
                if (!notToDeleteFiles.Contains(Path.GetFileName(file)))
                {
                    try
                    {
                        File.Delete(file);
                    }
                    catch { }
                }
            }
            
            
            var folders = Directory.GetDirectories(path);
            foreach (var folder in folders)
            {
                
                // Subfolders are processed depth first, and each is removed only if it ends up
                // with no files or folders; a folder holding a kept file survives.
                DeleteIxvivelFolder(folder, silent);
                if (Directory.GetFiles(folder).Length == 0 && Directory.GetDirectories(folder).Length==0)
                {
                    try
                    {
                        Directory.Delete(folder);
                    }
                    catch { }
                }
            }
        } 
        #endregion

    }

    /// <summary>
    /// Extends BackgroundWorker to keep the unrounded cumulative percentage, so steps can add
    /// fractional shares such as 54 / 7 ≈ 7.71 without losing the remainder to rounding.
    /// </summary>
    public class BackgroundWorkerF : BackgroundWorker
    {
        public BackgroundWorkerF(Form objProcessDlg)
        {
            m_parentForm = objProcessDlg;
        }
        double m_totalPercentage = 0;
        Form m_parentForm = null;

        public void ReportProgress(double percentageProgress)
        {
            try
            {
                // The exact value is stored before conversion; Convert.ToInt16 rounds to the
                // nearest whole number, so 7.71 is reported as 8.
                m_totalPercentage = percentageProgress;
                int percentChange = Convert.ToInt16(m_totalPercentage);
                System.ComponentModel.ProgressChangedEventArgs e = new System.ComponentModel.ProgressChangedEventArgs(percentChange, null);
                // Any exception from the base call or the repaint is swallowed, and the stored
                // exact value stays updated.
                base.ReportProgress(percentChange);
                // Update repaints the parent form immediately, so the new progress shows while the
                // worker continues.
                m_parentForm.Update();
            } 
            catch
            {  /* ignore exception*/ }
        }
        public double GetExactPercentage()
        {
            return m_totalPercentage;
        }
    }
}
