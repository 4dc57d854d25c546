/*
 * Translates interface text and mirrors alignment when the active taxonomy language is "ar".
 * ReadLabels must run first: it creates the resource manager that Get uses and loads sheet labels
 * from Sht.txt in the settings folder. Get returns its input unchanged for other languages, and
 * also when no Arabic text is found; in that case it records the miss in a file.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.IO;
using System.Windows.Forms;
using System.Resources;


namespace braroMex.braroMexCore.Classes
{
    class LngLbl
    {
        public static ResourceManager Rm = null;
        static Dictionary<string, string> ShtLabs = new Dictionary<string, string>();

        public static void ReadLabels()
        {
            Rm = new ResourceManager(typeof(braroMex.braroMexCore.Classes.MessageResource));
            ReadSheetLabel();

        }

        /// <summary>
        /// Lookup tries the exact text, then the trimmed text. If ReadLabels has not run, Rm is
        /// still null and the first GetString throws whenever the language is "ar".
        /// </summary>
        public static string Get(string orgStr)
        {
            if (TaxonomyLoader.TaxonomyManaging.language == "ar")
            {
                string str = Rm.GetString(orgStr);
                if (str == null || str == "")
                {
                    string trimedStr = orgStr.Trim(); 
                    str = Rm.GetString(trimedStr);
                }
                if (str == null || str == "")
                {
                    // Each missing text is added once to LabelsNotFound.txt, and the whole file is
                    // read and rewritten each time. Write errors are swallowed, so a miss never
                    // stops the caller.
                    string filePath = Path.Combine(CommonData.FolderSettingsPath, "LabelsNotFound.txt");
                    List<string> fileData = new List<string>();
                    if (File.Exists(filePath))
                    {
                        string[] strData = File.ReadAllLines(filePath);
                        fileData = strData.ToList();
                    }
                    if (!fileData.Contains(orgStr))
                    {
                        if (fileData != null)
                        {
                            fileData.Add(orgStr);
                        }

                        try
                        {
                            File.WriteAllLines(filePath, fileData.ToArray());
                        }
                        catch 
                        {
                        }
                    }
                }
                else
                {
                    if (str != null && str != "")
                    {
                        // Found text is padded so it sits apart from neighbouring text: "X"
                        // becomes " X ", while "X[" gets only the leading space.
                        if (!str.StartsWith(" ")) str = " " + str;
                        if (!str.EndsWith("[") && !str.EndsWith(" ")) str += " ";
                    }
                    return str;
                }
            }
            return orgStr;
        }

        /// <summary>
        /// For "ar", left and right are swapped; for "en", the input is kept; any other language
        /// forces left alignment.
        /// </summary>
        public static Microsoft.Office.Interop.Excel.XlHAlign GetHorizontalAlignmentForLanguage(Microsoft.Office.Interop.Excel.XlHAlign halign)
        {
            if (TaxonomyLoader.TaxonomyManaging.language == "ar")
            {
                if (halign == Microsoft.Office.Interop.Excel.XlHAlign.xlHAlignRight) return Microsoft.Office.Interop.Excel.XlHAlign.xlHAlignLeft;
                if (halign == Microsoft.Office.Interop.Excel.XlHAlign.xlHAlignLeft) return Microsoft.Office.Interop.Excel.XlHAlign.xlHAlignRight;
                return halign;
            }
            else if (TaxonomyLoader.TaxonomyManaging.language == "en")
            {
                return halign;
            }

            return Microsoft.Office.Interop.Excel.XlHAlign.xlHAlignLeft;
        }

        private static void ReadSheetLabel()
        {
            string[] line = File.ReadAllLines(CommonData.FolderSettingsPath + @"\Sht.txt");
            foreach (string item in line)
            {
                string[] subItem = System.Text.RegularExpressions.Regex.Split(item, ":::");
                // Each line must contain ":::", or subItem[1] throws. Keys must be unique, and
                // ShtLabs is never cleared, so a second ReadLabels call throws on Dictionary.Add.
                ShtLabs.Add(subItem[0], subItem[1]);
            }
        }

    }
}
