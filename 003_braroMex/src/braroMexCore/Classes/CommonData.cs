/*
 * Keeps add-in-wide state in static fields (the workbook, the project and application configs, and
 * flags) and offers helpers that work on it. Settings keys are looked up in FolderSettings.xml
 * under FolderSettingsPath. Each key points either to a file under that folder or to a cell on
 * MainSheet, and GetPath, GetXml and SetXml resolve, read or write it accordingly. Other helpers
 * read and write Excel ranges and search sheets for text. They also check a cell against its list
 * validation and zip a folder. SaveInstanceDocument asks for a zip name and calls PackageZipFiles.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Xml;
using System.Xml.Linq;
using System.Data;
using System.IO;
using Microsoft.Office.Interop.Excel;
using ICSharpCode.SharpZipLib;
using ICSharpCode.SharpZipLib.BZip2;
using ICSharpCode.SharpZipLib.GZip;
using ICSharpCode.SharpZipLib.Tar;
using ICSharpCode.SharpZipLib.Zip;
using ICSharpCode.SharpZipLib.Zip.Compression.Streams;
using TaxonomyLoader;

namespace braroMex.braroMexCore.Classes
{
    partial class CommonData
    {
        /// <summary>
        /// File names are appended to this path with no separator added, so it must end with one.
        /// </summary>
        public static string FolderSettingsPath;
        public static ThisWorkbook _WORKBOOK;
        public static ProjectConfig _PROJECTCONFIG;
        public static ApplicationConfig _APPCONFIG;
        public static string ExtLinkName;
        public static System.Windows.Forms.TreeNode SelectedNodes;
        public static int tabSelectedIndex;
        /// <summary>
        /// Stays null until GetLockSheetNames fills it.
        /// </summary>
        public static List<string> _LOCKEDSHEETNAMES = null;
        public static TaxonomyTabType TbTyp;
        public static bool _ISDRAGDROP = false;
        public static string InstancePathForExtension = "";
        public static bool DoCalculation = true;
        public static bool DoSorting = true;
        public static bool ShowTrvwExpanded = false;
        public static bool _IsRestated = false;
        public static string _NatureofReport = "";
        /// <summary>
        /// Reloads FolderSettings.xml on every call and uses the first Path element whose key
        /// matches. A file entry returns FolderSettingsPath plus its value, and a cell entry
        /// returns "MainSheet!" plus the cell address. An unknown key or any error returns null,
        /// because the thrown exception is caught.
        /// </summary>
        public static string GetPath(string key)
        {
            try
            {
                XDocument doc = XDocument.Load(FolderSettingsPath + "FolderSettings.xml");
                foreach (XElement element in doc.Root.Elements("Path"))
                {
                    if (element.Attribute("key").Value == key)
                    {
                        if (Convert.ToBoolean(element.Attribute("IsFile").Value))
                        {
                            string filename = element.Attribute("value").Value;
                            if (filename.StartsWith("[SchemaFile]"))
                            {
                                //prepend schemafilename to it
                                try
                                {
                                    // With entry path "C:\x\abc.xsd", the value
                                    // "[SchemaFile]_lab.xml" becomes "abc_lab.xml". If no taxonomy
                                    // is loaded, the exception is swallowed and the name keeps its
                                    // "[SchemaFile]" marker. An empty entry path just drops the
                                    // marker.
                                    string schemafile = TaxonomyLoader.TaxonomyManaging._DTS.EntryPath;
                                    if (schemafile != "")
                                        schemafile = Path.GetFileNameWithoutExtension(schemafile);
                                    filename = filename.Replace("[SchemaFile]", "").Insert(0, schemafile);
                                }
                                catch { }
                            }
                            return FolderSettingsPath + filename;
                        }
                        else
                        {
                            //read from excel
                            return "MainSheet!" + element.Attribute("value").Value;
                        }
                    }
                }
                throw new Exception("Invalid Key");
            }
            catch { }
            return null;
        }

        /// <summary>
        /// Finds the key the same way GetPath does. A file entry is loaded from GetPath's location,
        /// which reads the settings file a second time. A cell entry parses the text of that
        /// MainSheet cell as XML. An empty cell, a parse error or an unknown key returns null.
        /// </summary>
        public static XDocument GetXml(string key)
        {
            try
            {
                XDocument doc = XDocument.Load(FolderSettingsPath + "FolderSettings.xml");
                foreach (XElement element in doc.Root.Elements("Path"))
                {
                    if (element.Attribute("key").Value == key)
                    {
                        if (Convert.ToBoolean(element.Attribute("IsFile").Value))
                        {
                            XDocument xmlDoc = XDocument.Load(GetPath(key));
                            return xmlDoc;
                        }
                        else
                        {
                            object objData = (_WORKBOOK.Sheets["MainSheet"] as Worksheet).get_Range(element.Attribute("value").Value).Value2;
                            if (objData == null)
                                return null;
                            XDocument xmlDoc = XDocument.Parse(objData.ToString());
                            return xmlDoc;
                        }
                    }
                }
                throw new Exception("Invalid Key");
            }
            catch { }
            return null;
        }

        /// <summary>
        /// Returns false for a null document, an unknown key or any failure. A file entry is saved
        /// to GetPath's location, and a cell entry is written into the MainSheet cell as XML text.
        /// </summary>
        public static bool SetXml(string key, XDocument writeDoc)
        {
            try
            {
                if (writeDoc == null)
                    throw new Exception("xdocument passed cannot be null");
                XDocument doc = XDocument.Load(FolderSettingsPath + "FolderSettings.xml");
                foreach (XElement element in doc.Root.Elements("Path"))
                {
                    if (element.Attribute("key").Value == key)
                    {
                        if (Convert.ToBoolean(element.Attribute("IsFile").Value))
                        {
                            writeDoc.Save(GetPath(key));
                            return true;
                        }
                        else
                        {
                            (_WORKBOOK.Sheets["MainSheet"] as Worksheet).get_Range(element.Attribute("value").Value).Value2 = writeDoc.ToString();
                            return true;
                        }
                    }
                }
                throw new Exception("Invalid Key");
            }
            catch { }
            return false;
        }

        /// <summary>
        /// Entry names are made relative to tempDir's parent, so the folder's own name leads each
        /// path. For example, with tempDir "C:\tmp\Pkg" the parent "C:\tmp" is 6 characters plus 1
        /// for the backslash. That turns "C:\tmp\Pkg\a.xml" into "Pkg\a.xml". Each file is read
        /// whole into memory before it is written.
        /// </summary>
        public static void PackageZipFiles(string tempDir, string zipFile)
        {

            ArrayList FileList = GenerateFileList(tempDir);
            int TrimLength = (Directory.GetParent(tempDir)).ToString().Length;

            // find number of chars to remove
            // from orginal file path
            TrimLength += 1; //remove backslash

            FileStream fs;
            Byte[] Buffer = null;
            ZipEntry ZipEntry = null;

            string[] srcFoldr = tempDir.Split('\\');
            string RootFolder = srcFoldr[srcFoldr.Length - 1];

            string ZipFileName = zipFile;
            ZipOutputStream ZipFile = new ZipOutputStream(File.Create(ZipFileName));

            // Level 9 is SharpZipLib's highest compression setting.
            ZipFile.SetLevel(9);

            foreach (string fileName in FileList)
            {

                ZipEntry = new ZipEntry(fileName.Remove(0, TrimLength));
                ZipFile.PutNextEntry(ZipEntry);

                // Entries ending in "/" come from GenerateFileList for empty folders and are added
                // with no data.
                if (!fileName.EndsWith(@"/")) //if a file ends with '/' its a directory
                {
                    fs = File.OpenRead(fileName);
                    Buffer = new byte[fs.Length];
                    fs.Read(Buffer, 0, Buffer.Length);
                    fs.Close();
                    ZipFile.Write(Buffer, 0, Buffer.Length);
                }

            }

            ZipFile.Finish();//Finish/Close arvhive
            ZipFile.Close();

            ZipEntry = null;
            ZipFile = null;

        }

        /// <summary>
        /// Lists this folder's files and then recurses into its subfolders. A folder with no files
        /// and no subfolders is added as Dir + "/", so it still appears in the zip. A folder that
        /// has subfolders but no files adds nothing for itself.
        /// </summary>
        static ArrayList GenerateFileList(string Dir)
        {
            ArrayList fils = new ArrayList();
            bool Empty = true;

            foreach (string file in Directory.GetFiles(Dir))
            {

                fils.Add(file);
                Empty = false;

            }

            if (Empty)
            {

                if (Directory.GetDirectories(Dir).Length == 0)
                {

                    fils.Add(Dir + "/"); //for empty directory, it should end with '/'

                }

            }

            foreach (string dirs in Directory.GetDirectories(Dir))
            {

                foreach (object obj in GenerateFileList(dirs))
                {

                    fils.Add(obj);

                }

            }

            return fils; // recursive

        }

        /// <summary>
        /// Addresses passed to get_Range on a Range are relative to its top-left cell, so "A1" is
        /// the range's first cell. A one-row range is filled across from arr[1, i+1], and otherwise
        /// column A is filled down from arr[i+1, 1]. Locked cells are skipped and keep their
        /// values.
        /// </summary>
        public static void SetAllValues(Range range, Array arr, bool isRngHor)
        {
            if (range.Rows.Count == 1)
            {
                for (int i = 0; i < arr.GetUpperBound(1); i++)
                {
                    Range rng = range.get_Range(ExtensionMethods.Chr(i + 1) + 1.ToString());
                    if (!(bool)rng.Locked)
                    {
                        rng.Value2 = arr.GetValue(1, (i + 1));
                    }
                }
            }
            else
            {
                for (int i = 0; i < arr.GetUpperBound(0); i++)
                {
                    Range rng = range.get_Range("A" + (i + 1));
                    if (!(bool)rng.Locked) { 
                        rng.Value2 = arr.GetValue((i + 1), 1);
                    }
                }
            }
        }

        /// <summary>
        /// For a single cell, Value2 is a scalar rather than an array, so it is wrapped in a
        /// 1-based 1×1 array. That gives it the same shape as the 2-D, 1-based array Excel returns
        /// for larger ranges.
        /// </summary>
        public static Array ReadAllValues(Range range)
        {
            Array AllData = null;
            if (range.Columns.Count == 1 && range.Rows.Count == 1)
            {
                AllData = Array.CreateInstance(typeof(object), new int[2] { 1, 1 }, new int[2] { 1, 1 });
                AllData.SetValue(range.Value2, 1, 1);
            }
            else
                AllData = (Array)range.Value;
            return AllData;
        }

        /// <summary>
        /// Steps through arr.Length elements along row 1 when isRngHor is true and down column 1
        /// otherwise, turning nulls into "". If the range spans several rows and columns, indexes
        /// run past the edge and throw, and the catch returns the values gathered so far.
        /// </summary>
        public static List<string> GetListValues(Range range, bool isRngHor)
        {
            Array arr = ReadAllValues(range);
            List<string> lst = new List<string>();
            try
            {
                for (int i = 1; i <= arr.Length; i++)
                {
                    object data = null;
                    if (isRngHor)
                        data = arr.GetValue(1, i);
                    else
                        data = arr.GetValue(i, 1);
                    if (data == null)
                        lst.Add("");
                    else
                        lst.Add(data.ToString());
                }
            }
            catch
            {
            }
            return lst;
        }

        /// <summary>
        /// A sheet that is not visible is revealed after unprotecting the workbook. Afterwards it
        /// is set very hidden and the workbook is protected again, so a sheet that was merely
        /// hidden comes back very hidden. The search looks in formulas, goes by columns and is
        /// case-sensitive. FindNext wraps around, so the loop stops when it returns to the first
        /// address. Results look like "Sheet1!C:12".
        /// </summary>
        public static List<string> FindStringInExcel(string srchStr, Worksheet currWs, bool matchWhole)
        {
            List<string> addresses = new List<string>();
            XlLookAt xlPart = matchWhole ? XlLookAt.xlWhole : XlLookAt.xlPart;
            bool PROT = false;
            if (currWs.Visible != XlSheetVisibility.xlSheetVisible)
            {
                PROT = true;
                _WORKBOOK.Unprotect(_PROJECTCONFIG.SecurityCode);
                currWs.Visible = XlSheetVisibility.xlSheetVisible;
            }
            currWs.Select();
            Range range1 = currWs.Cells.Find(srchStr, currWs.Cells[1, 1],
                                    XlFindLookIn.xlFormulas, xlPart, XlSearchOrder.xlByColumns, XlSearchDirection.xlNext,
                                    true);
            if (range1 != null)
            {
                string firstAddress = range1.get_Address(true, true, XlReferenceStyle.xlA1);
                addresses.Add(currWs.Name + "!" + (ExtensionMethods.Chr(range1.Column)) + ":" + range1.Row);
                range1 = currWs.Cells.FindNext(range1);
                string address = range1.get_Address(true, true, XlReferenceStyle.xlA1);
                while (!address.Equals(firstAddress))
                {
                    addresses.Add(currWs.Name + "!" + (ExtensionMethods.Chr(range1.Column)) + ":" + range1.Row);
                    range1 = currWs.Cells.FindNext(range1);
                    address = range1.get_Address(true, true, XlReferenceStyle.xlA1);
                }
            }
            if (PROT)
            {
                currWs.Visible = XlSheetVisibility.xlSheetVeryHidden;
                _WORKBOOK.Protect(_PROJECTCONFIG.SecurityCode, true, false);
            }
            return addresses;
        }

        /// <summary>
        /// An empty cell, a cell without list validation, or any error reading the validation
        /// counts as valid. A list given as "=name" is resolved through
        /// SetPlaceholders.GetListItems. A literal list is split on ';' if it has one, otherwise on
        /// ','. Matching is exact and case-sensitive, so "yes" fails against "Yes,No".
        /// </summary>
        public static bool CheckValidationDataValue(Range range)
        {
            try
            {
                int VTyp = range.Validation.Type;
                object value = range.Value2;
                if (value == null)
                    return true;
                string txtVal = value.ToString();
                if (VTyp == 3) //XlDVType.xlValidateList
                {
                    string FormulaLst = range.Validation.Formula1;
                    List<string> lst = new List<string>();
                    if (FormulaLst.StartsWith("="))
                    {
                        lst = SetPlaceholders.GetListItems(FormulaLst.Trim(new char[] { '=' }));
                    }
                    else
                    {
                        if (FormulaLst.Contains(';'))
                        {
                            lst = FormulaLst.Split(new char[] { ';' }).ToList();
                        }
                        else
                        {
                            lst = FormulaLst.Split(new char[] { ',' }).ToList();
                        }
                    }
                    if (lst.Contains(txtVal))
                        return true;
                    else
                        return false;
                }
                else
                    return true;
            }
            catch
            {//if problem in reading excel like Validation removed
                return true;
            }
        }

        /// <summary>
        /// Builds one RoleRef from each roleRef element's roleURI and href attributes. If the XML
        /// is missing, the list comes back empty.
        /// </summary>
        public static List<RoleRef> GetPresentationRoleRef()
        {
            List<RoleRef> lstrole = new List<RoleRef>();
            XDocument xmlProp = CommonData.GetXml("PresentationRoleType");
            if (xmlProp != null)
            {
                RoleRef role;
                foreach (XElement element in xmlProp.Root.Elements("roleRef"))
                {
                    role = new RoleRef();
                    role.RoleUri = element.Attribute("roleURI").Value;
                    role.Href = element.Attribute("href").Value;
                    lstrole.Add(role);
                }
            }
            return lstrole;
        }
        /// <summary>
        /// Puts the text in an XML text node and returns its escaped form, so "a&lt;b&amp;c"
        /// becomes "a&amp;lt;b&amp;amp;c".
        /// </summary>
        public static string XmlEncode(string str)
        {
            return new XmlDocument().CreateTextNode(str).OuterXml;
        }

        /// <summary>
        /// Returns the part after '!' of the first name whose range starts at the same row and
        /// column as rng. A name without '!' throws on parts[1]; that is caught, and the search
        /// moves on. Returns "" when nothing matches.
        /// </summary>
        public static string GetRangeName(ref Worksheet ws, ref Range rng)
        {
            foreach (Name nm in ws.Names)
            {
                if (nm != null)
                {
                    try
                    {
                        Range rg = nm.RefersToRange;
                        if (rg.Row == rng.Row && rg.Column == rng.Column)
                        {
                            string[] parts = nm.Name.Split('!');
                            return parts[1];
                        }
                    }
                    catch { }
                }
            }
            return "";
        }

        /// <summary>
        /// Skips sheets whose SheetDetails has no SheetID and runs a partial-match search on the
        /// rest. Each search selects its sheet, so the active sheet changes.
        /// </summary>
        public static List<string> FindItemsOnSheet(string item)
        {
            List<string> lst = new List<string>();
            foreach (Worksheet ws in CommonData._WORKBOOK.Sheets)
            {
                SheetDetails sheetet = new SheetDetails(ws.Name);
                if (sheetet.SheetID == null || sheetet.SheetID == "")
                {//no need to load mainsheet
                    continue;
                }
                //load the sheet
                Worksheet newWs = CommonData._WORKBOOK.Sheets[ws.Name] as Worksheet;
                List<string> addresses = new List<string>();
                addresses = CommonData.FindStringInExcel(item, newWs, false);
                if (addresses.Count > 0)
                {
                    lst.AddRange(addresses);
                }
            }
            return lst;
        }
        /// <summary>
        /// Keeps only the digits, in order, so "C12" gives "12" and a string with no digits gives
        /// "".
        /// </summary>
        public static string GetColumnNumber(string cell)
        {
            string no = "";
            foreach (char c in cell)
            {
                if (Char.IsDigit(c))
                {
                    no += c;
                }
            }
            return no;
        }

        /// <summary>
        /// Fills the list only the first time; later calls leave the existing list unchanged.
        /// </summary>
        public static void GetLockSheetNames()
        {
            if (_LOCKEDSHEETNAMES == null)
            {
                _LOCKEDSHEETNAMES = new List<string>() { "MAINSHEET", "STARTUP", "DATA", "+FOOTNOTETEXTS", "+FOOTNOTETEXTS0", "+FOOTNOTETEXTS1", "+FOOTNOTETEXTS2", "+FOOTNOTETEXTS3", "+FOOTNOTETEXTS4", "+ELEMENTS" };
            }
        }
        /// <summary>
        /// The suggested name joins the package name, site identifier, current end date
        /// (dd-MMM-yyyy) and today's date (ddMMyyyy) with underscores. ".zip" is added if the
        /// chosen name lacks it, and the strFileNm folder is zipped to that file. Returns true
        /// whether the user saves or cancels.
        /// </summary>
        public static bool SaveInstanceDocument(string strFileNm)
        {
            string siteIdentifier = GetPlaceholderValue.GetIdentifier();
            DateTime currEndDate = GetPlaceholderValue.GlobalCurrentEndDate();

            System.Windows.Forms.SaveFileDialog saveFileDialog = new System.Windows.Forms.SaveFileDialog();
            saveFileDialog.Filter = "Zip folder(*.zip)|*.zip";
            saveFileDialog.FileName = CommonData._PROJECTCONFIG.PackageName + "_" + siteIdentifier + "_" + currEndDate.ToString("dd-MMM-yyyy") + "_" + DateTime.Now.ToString("ddMMyyyy");
            System.Windows.Forms.DialogResult dialogResult = saveFileDialog.ShowDialog();
            if (dialogResult == System.Windows.Forms.DialogResult.OK)
            {
                if (saveFileDialog.FileName != "")
                {
                    if (Path.GetExtension(saveFileDialog.FileName).ToLower() != ".zip")
                    {
                        saveFileDialog.FileName = saveFileDialog.FileName + ".zip";
                    }
                    PackageZipFiles(strFileNm, saveFileDialog.FileName);
                    System.Windows.Forms.MessageBox.Show(LngLbl.Get("Instance file generated successfully"));
                }
            }
            else
            {
                System.Windows.Forms.MessageBox.Show(LngLbl.Get("User cancelled instance generate process"));
            }
            return true;
        }
    }
}
