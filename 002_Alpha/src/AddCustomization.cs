/*
 * Registers a machine-level security policy for the add-in assembly in the fixed install folder,
 * then walks the top-level files of that folder and points each workbook or template at a
 * deployment manifest. A policy error shows an error message box but does not stop the workbook
 * pass. An error on a single file is swallowed so the remaining files are still processed.
 */
using System;
using System.IO;
using Microsoft.Win32;
using TaldaRo;

namespace TaldaRo
{
    class AddCustomization
    {
        public void AddVSTOCustomization()
        {
            string productName = "Ixvivel Prepration Tool";
            string m_strFolderName = "C:\\Ixvivel Preparation Tool";
            string m_strEntryPoint = "IXVIVEL Preparation Tool.dll";
            string orgName = "Ixvivel Prepration Tool";

            #region
            //Setting the security policy
            try
            {
                bool m_blmachine = true; ;
                string FilePath = Path.Combine(m_strFolderName, m_strEntryPoint);
                try
                {
                    // Any existing policy of the same name is removed first; an exception here is
                    // ignored so the add below still runs.
                    CaspolSecurityPolicyCreator.RemoveSecurityPolicy(m_blmachine, productName);
                }
                catch { }

                CaspolSecurityPolicyCreator.AddSecurityPolicy(m_blmachine,
                   productName, productName + "Description",
                   FilePath, orgName, orgName + "Description");
            }
            catch (Exception)
            {
                System.Windows.Forms.MessageBox.Show("Cannot set the security policy.", "", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Error);
            }

            // iterate all the excel files in installed folder and get the vsto path
            // and add the customization

            DirectoryInfo destFolder = new DirectoryInfo(m_strFolderName);
            FileInfo[] files = destFolder.GetFiles();
            for (int count = 0; count < files.Length; count++)
            {
                FileInfo file = files[count];
                try
                {
                    string extension = string.Empty;

                    // The extension is upper-cased and stripped of its dot, so ".Xlsx" becomes
                    // "XLSX". Open XML workbooks and templates get the .vsto manifest and older
                    // binary ones get the .dll path. Any other file keeps an empty suffix, so its
                    // manifest URI is the folder itself.
                    if (file.Extension.ToUpper().Trim('.') == "XLSX" || file.Extension.ToUpper().Trim('.') == "XLTX")
                    {
                        extension = "\\IXVIVEL Preparation Tool.vsto";
                    }
                    else if (file.Extension.ToUpper().Trim('.') == "XLS" || file.Extension.ToUpper().Trim('.') == "XLT")
                    {
                        extension = "\\IXVIVEL Preparation Tool.dll";
                    }

                    Microsoft.VisualStudio.Tools.Applications.ServerDocument sd = new Microsoft.VisualStudio.Tools.Applications.ServerDocument(m_strFolderName + @"\" + file.Name);

                    sd.DeploymentManifestUrl = new Uri(m_strFolderName + extension, UriKind.Absolute);
                    // Save writes the new manifest URL into the file before Close releases it; a
                    // failure at any point is caught and the loop moves on to the next file.
                    sd.Save();
                    sd.Close();
                }
                catch { }
            }
            #endregion
        }

    }
}
