/*
 * Static helpers for an Excel workbook add-in: plain-text clipboard transfer, showing the actions
 * pane, building file paths from the folder that holds the executing assembly, loading XML rule
 * and character-set objects into shared DataStructure fields, selecting a sheet, quitting Excel
 * and picking a document file. Configured file names are appended directly to a folder path that
 * has no trailing separator, so each setting value needs to start with one. LoadRules caches what
 * it loads in DataStructure and loads again only while a field is still null.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using System.Data;
using System.Data.OleDb;
using Microsoft.Office.Tools.Excel;
using Microsoft.Office.Interop.Excel;
using Excel = Microsoft.Office.Interop.Excel;
using System.Windows.Forms;
using System.Configuration;
using braroMex.IXVIVEL.Classes;
using System.Reflection;
using System.IO;


namespace braroMex.IXVIVEL.Utility
{
    public static partial class CommonUtil
    {
        /// <summary>
        /// The format argument is ignored, and any value is written as plain text through
        /// Convert.ToString.
        /// </summary>
        public static void SetClipboardData(string format,object dataValue)
        {
            Clipboard.SetText(Convert.ToString(dataValue), TextDataFormat.Text);
            
        }
       
        /// <summary>
        /// The format argument is ignored; a missing or empty clipboard text comes back as null
        /// rather than an empty string.
        /// </summary>
        public static object GetClipboardData(string format)
        {
            string dataObject = string.Empty;
            dataObject = Clipboard.GetText(TextDataFormat.Text);
            if (!string.IsNullOrEmpty(dataObject))
            {
                return dataObject;
            }
            else
                return null; ;

        }

        /// <summary>
        /// The pane is made visible, shown and docked left, and then Excel itself is told to
        /// display the document task pane.
        /// </summary>
        public static void ShowExtendedLinkPane()
        {
            DataStructure.WORKBOOK.ActionsPane.Visible = true;
            DataStructure.WORKBOOK.ActionsPane.Show();
            DataStructure.WORKBOOK.ActionsPane.Dock = DockStyle.Left;
            DataStructure.WORKBOOK.Application.DisplayDocumentActionTaskPane = true;
        }

        public static string GetApplicationStartupPath()
        {
            // CodeBase is a file URI, so Uri.LocalPath turns it into a file system path, and
            // GetDirectoryName strips the assembly file name.
            string filePath = Path.GetDirectoryName(new Uri(Assembly.GetExecutingAssembly().CodeBase).LocalPath);
            return filePath;
        }

        public static string GetCompanyRuleMasterFileName()
        {
            // The combined path is also stored in the shared field, so later readers of
            // DataStructure see it.
            DataStructure.CompanyRuleFileName = GetApplicationStartupPath() + ConfigurationSettings.AppSettings["CompanyRuleFileName"];
            return DataStructure.CompanyRuleFileName;
        }
        public static string GetSynonymRuleMasterFileName()
        {
            DataStructure.SynonymRuleFileName = GetApplicationStartupPath() + ConfigurationSettings.AppSettings["SynonymRuleFileName"];
            return DataStructure.SynonymRuleFileName;
        }

        /// <summary>
        /// Rule objects load only when their file exists and nothing is cached yet, so a missing
        /// file leaves the field null and is tried again on the next call; file names are rebuilt
        /// and stored every time.
        /// </summary>
        public static void LoadRules()
        {
            if (DataStructure.AllowedCharsObject == null)
                DataStructure.AllowedCharsObject = GetAllowedCharacterSets();
            DataStructure.CompanyRuleFileName = GetApplicationStartupPath() + ConfigurationSettings.AppSettings["CompanyRuleFileName"];
            if (!string.IsNullOrEmpty(DataStructure.CompanyRuleFileName) && System.IO.File.Exists(DataStructure.CompanyRuleFileName) && DataStructure.CompanyRuleMasterObject == null)
            {
                DataStructure.CompanyRuleMasterObject = ActionXMLSerializer<CompanyRuleMaster>.Load(DataStructure.CompanyRuleFileName, null);
            }
            DataStructure.SynonymRuleFileName = GetApplicationStartupPath() + ConfigurationSettings.AppSettings["SynonymRuleFileName"];
            if (!string.IsNullOrEmpty(DataStructure.SynonymRuleFileName) && System.IO.File.Exists(DataStructure.SynonymRuleFileName) && DataStructure.SynonymsRuleMasterObject == null)
            {
                DataStructure.SynonymsRuleMasterObject = ActionXMLSerializer<SynonymsRuleMaster>.Load(DataStructure.SynonymRuleFileName, null);
            }
        }

        public static AllowedCharacters GetAllowedCharacterSets()
        {
            // No existence check is made here, so the result for a missing file depends on
            // ActionXMLSerializer.Load.
            AllowedCharacters allowedChars = ActionXMLSerializer<AllowedCharacters>.Load(GetApplicationStartupPath() + ConfigurationSettings.AppSettings["CharactersAllowed"], null);
            return allowedChars;
        }

        public static void SetNavigateSheet()
        {
            // The lookup uses the workbook held in CommonData, not DataStructure.WORKBOOK, and the
            // as-cast gives null if the item named Navigator is not a worksheet.
            Excel.Worksheet objNavigateSheet = braroMex.braroMexCore.Classes.CommonData._WORKBOOK.Worksheets["Navigator"] as Excel.Worksheet;
            objNavigateSheet.Select();
          

        }

        public static class FormUtil
        {
            [System.Runtime.InteropServices.DllImport("Gdi32.dll", EntryPoint = "CreateRoundRectRgn")]
            public static extern IntPtr CreateRoundRectRgn(
                                int nLeftRect,  // x-coordinate of upper-left corner
                                int nTopRect,  // y-coordinate of upper-left corner
                                int nRightRect,  // x-coordinate of lower-right corner
                                int nBottomRect,  // y-coordinate of lower-right corner
                                 int nWidthEllipse, // width of ellipse
                                 int nHeightEllipse // height of ellipse
                            );

            public static void SetGridColumnReadOnly(List<int> columnIndexes, DataGridView dg)
            {
              // Exists serves only as a loop: the predicate returns false every time, so every
              // index is visited and the bool result is unused.
              bool readonlyColumns =  columnIndexes.Exists(delegate(int colIndex) { 
                // Indexes at or above the column count are skipped.
                if (dg.Columns.Count > colIndex) { 
                    dg.Columns[colIndex].ReadOnly = true; 
                } 
                return false; 
            });
            }
        }

        internal static void CloseApplication()
        {
            // This quits the whole Excel application, not only this workbook.
            braroMex.braroMexCore.Classes.CommonData._WORKBOOK.Application.Quit();
        }
        internal static string OpenFileDialogSelectFile()
        {
            OpenFileDialog openfiledlg = new OpenFileDialog();
            openfiledlg.Filter = "Doc Files|*.doc|Docx File|*.docx|Richtext Files|*.rtf";
            string selectedFileName = string.Empty;
            // A cancelled dialog leaves the empty string, which callers can test for; the filter
            // offers .doc, .docx and .rtf as separate choices.
            if (openfiledlg.ShowDialog() == DialogResult.OK)
            {
                selectedFileName = openfiledlg.FileName;
            }
            return selectedFileName;
        }
    }
}
