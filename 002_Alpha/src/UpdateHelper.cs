/*
 * Decides at installer start whether a normal install may proceed. It compares the running
 * installer's version with the installed one and with the recorded Office target marker. It
 * returns true only when no installed version string is found and no uninstall batch file exists
 * in the install folder. Every other path shows a message, a repair/uninstall dialog or an update
 * flow, and returns false. The batch-file path also moves the company rules file to the temp
 * folder before updating and back afterwards.
 */
using System;
using System.Linq;
using System.IO;
using System.Windows.Forms;

namespace TaldaRo
{
    class UpdateHelper
    {
        public bool CheckForUpdate()
        {
            // Both versions are read twice: as Version objects for the ordering tests, and with
            // dots removed as integers for the equality tests, so "1.2.3" becomes 123.
            string strCurrentVersionNo = CommonData.GetCurrentVersionNumber();
            Version currentVersion = new Version(strCurrentVersionNo);
            string strOldVersionNo = CommonData.GetInstalledVersionNo();
            Version oldVersion; 
            try
            {
                oldVersion = new Version(strOldVersionNo);
            }
            catch (Exception)
            {
                // An installed version string that fails to parse, including an empty one, counts
                // as 0.0.0.
                oldVersion = new Version("0.0.0");
            }
            strCurrentVersionNo = strCurrentVersionNo.Replace(".", "");
            strOldVersionNo = strOldVersionNo.Replace(".", "");

            string strOldVersionIsFor = CommonData.GetInstalledVersionIsFor();

            int iNewVersion;
            int iOldVersion;
            if (!string.IsNullOrEmpty(strCurrentVersionNo) && !string.IsNullOrEmpty(strOldVersionNo))
            {
                // A failed TryParse leaves 0 in its out variable.
                Int32.TryParse(strCurrentVersionNo, out iNewVersion);
                Int32.TryParse(strOldVersionNo, out iOldVersion);
                // The same version with the "2007" marker offers repair or uninstall instead of
                // installing.
                if (iOldVersion == iNewVersion && strOldVersionIsFor == "2007")
                {
                    //need to repair or uninstall as both the version are same 
                    frmRepairUninstall objfrmRepairUn = new frmRepairUninstall();
                    objfrmRepairUn.ShowDialog();
                    return false;

                }
                else if (iOldVersion == iNewVersion && strOldVersionIsFor != string.Empty && strOldVersionIsFor != "2007")
                {
                    if (strOldVersionIsFor == "2003")
                    {
                        string phraseCode = "BP01-02-EM07";
                        string message = "Cannot update the tool using updates for other versions of Microsoft Office. Please download the updates for the tool which supports MS Office 2003 version from the MiriNia portal.";
                        MsgBox.Show(message, phraseCode, MessageBoxIcon.Information);
                    }
                    else
                    {
                        string phraseCode = "BP01-02-EM08";
                        string message = "Cannot update the tool using updates from other versions of Microsoft Office. Please download the updates for the tool which supports MS Office <2007/2010/2013/2016/2019> version from the MiriNia portal.";
                        MsgBox.Show(message, phraseCode, MessageBoxIcon.Information);
                    }

                    return false;
                }
                else if (oldVersion < currentVersion && strOldVersionIsFor == "2007")
                {
                    UpdateMiriNiaPreprationTool();
                    return false;
                }
                else if (oldVersion < currentVersion && strOldVersionIsFor != "2007")
                {
                    if (strOldVersionIsFor == "2003")
                    {
                        string phraseCode = "BP01-02-EM07";
                        string message = "Cannot update the tool using updates for other versions of Microsoft Office. Please download the updates for the tool which supports MS Office 2003 version from the MiriNia portal.";
                        MsgBox.Show(message, phraseCode, MessageBoxIcon.Information);
                    }
                    else
                    {
                        string phraseCode = "BP01-02-EM08";
                        string message = "Cannot update the tool using updates from other versions of Microsoft Office. Please download the updates for the tool which supports MS Office <2007/2010/2013/2016/2019> version from the MiriNia portal.";
                        MsgBox.Show(message, phraseCode, MessageBoxIcon.Information);
                    }

                    return false;
                }
                else
                {
                    string phraseCode = "BP01-02-EM09";
                    string message = "Cannot install the older version of MiriNia Preparation tool. An updated version of the MiriNia preparation tool is already installed on your machine. Please uninstall the updated version and then try to install the older version of the tool";
                    MsgBox.Show(message, phraseCode, MessageBoxIcon.Information);

                    return false;
                }
            }
            else
            {
                // With no installed version string, the presence of the uninstall batch file
                // decides whether an older batch-installed copy exists.
                if (isMiriNiaMSIInstalled())
                {
                    // The marker is read again; an empty one is treated like "2007" and the update
                    // is allowed.
                    strOldVersionIsFor = CommonData.GetInstalledVersionIsFor();

                    if (!string.IsNullOrEmpty(strOldVersionIsFor))
                    {
                        if (strOldVersionIsFor != "2007")
                        {
                            if (strOldVersionIsFor == "2003")
                            {
                                string phraseCode = "BP01-02-EM07";
                                string message = "Cannot update the tool using updates for other versions of Microsoft Office. Please download the updates for the tool which supports MS Office 2003 version from the MiriNia portal.";
                                MsgBox.Show(message, phraseCode, MessageBoxIcon.Information);
                            }
                            else
                            {
                                string phraseCode = "BP01-02-EM08";
                                string message = "Cannot update the tool using updates from other versions of Microsoft Office. Please download the updates for the tool which supports MS Office <2007/2010/2013/2016/2019> version from the MiriNia portal.";
                                MsgBox.Show(message, phraseCode, MessageBoxIcon.Information);
                            }

                            return false;
                        }
                    }

                    // The rules file is moved to the temp folder before the update and moved back
                    // afterwards, even if the user declines the update.
                    BackupCompanyRuleMater();
                    UpdateMiriNiaPreprationToolForMsi();
                    RestoreCompanyRuleMaster();

                    return false;
                }
                else
                {
                    return true;
                }
            }

        }

        /// <summary>
        /// Differs from UpdateMiriNiaPreprationTool only in the second argument given to
        /// frmProgressDlg. After the user agrees and the tool is not running, it sets
        /// CommonData.isConvToolToBeInstalled and shows the confirm and progress dialogs modally,
        /// in that order. It then shows the completion dialog only if no installed MSI product code
        /// is found.
        /// </summary>
        private void UpdateMiriNiaPreprationToolForMsi()
        {
            if (MsgBox.Show("An older version of the MiriNia Preparation Tool is already present on your machine. Do you want to update it?", "BP01-02-EM10", MessageBoxIcon.Information, MessageBoxButtons.YesNo) == DialogResult.Yes)
            {
                bool isToolRunning = CommonData.isToolRunning();
                if (isToolRunning)
                {
                    string phraseCode = "BP07-EM06";
                    string message = "MiriNia Preparation Tool or MiriNia Embedded Excel Conversion Utility is already running. Please save your work and close the tool. Then run the installer to update the tool";
                    MsgBox.Show(message, phraseCode, MessageBoxIcon.Error);
                    return;
                }
                else
                {
                    CommonData.isConvToolToBeInstalled = true;
                    frmConfirmInstaller objFrmConfirmDlg = new frmConfirmInstaller(true);
                    objFrmConfirmDlg.ShowDialog();
                    frmProgressDlg objFrmProgressDlg = new frmProgressDlg(true, true);
                    objFrmProgressDlg.ShowDialog();
                    string productCode = CommonData.GetInstalledMSIProductCode();
                    if (string.IsNullOrEmpty(productCode))
                    {
                        frmCompleteInstaller completeInst = new frmCompleteInstaller();
                        completeInst.ShowDialog("Update Complete", true);
                    }
                    return;
                }
            }
        }

        private void UpdateMiriNiaPreprationTool()
        {
            if (MsgBox.Show("An older version of the MiriNia Preparation Tool is already present on your machine. Do you want to update it?", "BP01-02-EM10", MessageBoxIcon.Information, MessageBoxButtons.YesNo) == DialogResult.Yes)
            {
                bool isToolRunning = CommonData.isToolRunning();
                if (isToolRunning)
                {
                    string phraseCode = "BP07-EM06";
                    string message = "MiriNia Preparation Tool or MiriNia Embedded Excel Conversion Utility is already running. Please save your work and close the tool. Then run the installer to update the tool";
                    MsgBox.Show(message, phraseCode, MessageBoxIcon.Error);
                    return;
                }
                else
                {
                    CommonData.isConvToolToBeInstalled = true;
                    frmConfirmInstaller objFrmConfirmDlg = new frmConfirmInstaller(true);
                    objFrmConfirmDlg.ShowDialog();
                    frmProgressDlg objFrmProgressDlg = new frmProgressDlg(true, false);
                    objFrmProgressDlg.ShowDialog();
                    string productCode = CommonData.GetInstalledMSIProductCode();
                    if (string.IsNullOrEmpty(productCode))
                    {
                        frmCompleteInstaller completeInst = new frmCompleteInstaller();
                        completeInst.ShowDialog("Update Complete", true);
                    }
                    return;
                }
            }
        }
        /// <summary>
        /// An installed copy is detected solely by the uninstall batch file in the fixed install
        /// folder.
        /// </summary>
        private bool isMiriNiaMSIInstalled()
        {
            bool isToolInstalled = false;
            string fileToCheck = "C:\\Ixvivel Preparation Tool\\Uninstall.bat";
            if (System.IO.File.Exists(fileToCheck))
            {
                return true;
            }
            return isToolInstalled;
        }

        /// <summary>
        /// Moves rather than copies the rules file, so it is absent from the install folder while
        /// the update runs; nothing happens when the source file is missing.
        /// </summary>
        private void BackupCompanyRuleMater()
        {
            string sourceFolder = "C:\\Ixvivel Preparation Tool\\braroMex\\Conf\\CompanyRuleMaster.xml";
            string destFolder = Path.GetTempPath();
            string destFile = Path.Combine(destFolder, "CompanyRuleMaster.xml");
            if (File.Exists(sourceFolder))
            {
                File.Move(sourceFolder, destFile);
            }
        }

        /// <summary>
        /// Moves the rules file from the temp folder back to its configuration path; nothing
        /// happens if no backup is there.
        /// </summary>
        private void RestoreCompanyRuleMaster()
        {
            string destFile = "C:\\Ixvivel Preparation Tool\\braroMex\\Conf\\CompanyRuleMaster.xml";
            string sourceFolder = Path.GetTempPath();
            string sourceFile = Path.Combine(sourceFolder, "CompanyRuleMaster.xml");
            if (File.Exists(sourceFile))
            {
                File.Move(sourceFile, destFile);
            }
        }
    }
}
