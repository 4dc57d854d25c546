/*
 * Inspects and edits worksheets in the shared workbook held in CommonData._WORKBOOK. The static
 * checks classify a sheet by name. One check tests whether its SheetDetails carries a SheetID. The
 * others map the name to a link name and look that up in the DefaultSheets or GroupDefault XML.
 * The instance methods delete a sheet with Excel's prompts turned off, insert a new sheet at a
 * chosen position and write its details into it, and build a SheetDetails for a name, loading
 * layouts through LayoutEditorBL only when the sheet can be found.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using braroMex.braroMexCore.Classes;
using Microsoft.Office.Interop.Excel;
using System.Xml.Linq;
using System.Data;
using braroMex.IXVIVEL.Utility;
using System.Data.OleDb;
using braroMex.braroMexCore.Utility;
using System.Windows.Forms;
using Microsoft.VisualBasic;
using braroMex.braroMexCore.UI.UserControls;

namespace braroMex.braroMexCore.Classes
{
    public class SheetEditorBL
    {
        /// <summary>
        /// A sheet qualifies when building SheetDetails from its name gives a SheetID that is
        /// neither null nor empty.
        /// </summary>
        public static bool IsiFileSheet(string sheetName)
        {
            SheetDetails sheetDetails = new SheetDetails(sheetName);

            if (sheetDetails.SheetID != "" && sheetDetails.SheetID != null)
            {
                return true;
            }
            else
            {
                return false;
            }
        }

        public static bool IsDefaultSheet(string sheetName, ref bool IsBalanceSheet)
        {
            string linkNameField = TableXml.GetExtLinkFromSheetName(sheetName);
            XDocument xmlDoc = CommonData.GetXml("DefaultSheets");
            // Every Sheet element must carry a LinkName attribute, because its Value is read
            // without a check; only the first match is used below.
            var defaultSheets = (from xele in xmlDoc.Root.Elements("Sheet") where xele.Attribute("LinkName").Value == (linkNameField) select xele).ToList();
            if (defaultSheets != null)
            {
                if (defaultSheets.Count > 0)
                {
                    // When the attribute is absent, the ref flag keeps the value the caller passed
                    // in; when it is present, its text must parse with Convert.ToBoolean.
                    if (defaultSheets[0].Attribute("IsBalaceSheet") != null)
                    {
                        IsBalanceSheet = Convert.ToBoolean(defaultSheets[0].Attribute("IsBalaceSheet").Value);
                    }
                    return true;
                }
                else
                {
                    return false;
                }
            }
            else
            {
                return false;
            }            
        }

        public static bool IsDefaultGroupSheet(string sheetName)
        {
            string linkNameField = TableXml.GetExtLinkFromSheetName(sheetName);
            XDocument xmlDoc = CommonData.GetXml("GroupDefault");
            var defaultSheets = (from xele in xmlDoc.Root.Elements("Sheet")
                                 where xele.Attribute("LinkName").Value == (linkNameField)
                                 select xele.Attribute("LinkName").Value).ToList();
            if (defaultSheets != null)
            {
                if (defaultSheets.Count > 0)
                {
                    return true;
                }
                else
                {
                    return false;
                }
            }
            else
            {
                return false;
            }
        }
        
        public bool DeleteWorksheet(string sheetName)
        {
            try
            {
                if (CommonData._WORKBOOK.Sheets.Count > 0)
                {
                    Microsoft.Office.Interop.Excel.Worksheet worksheet = CommonData._WORKBOOK.Sheets[sheetName] as Microsoft.Office.Interop.Excel.Worksheet;
                    // Turning off DisplayAlerts stops Excel from asking for confirmation before
                    // the delete; the finally block sets it back to true even if the lookup or
                    // delete fails.
                    CommonData._WORKBOOK.Application.DisplayAlerts = false;
                    
                    worksheet.Delete();
                }
            }
            catch { }
            finally
            {
                CommonData._WORKBOOK.Application.DisplayAlerts = true; 
            }
            // Errors are swallowed, so the result is true whether or not a sheet was deleted.
            return true;
        }

        public bool AddWorksheet(SheetDetails sht, string Aftersheet)
        {
            Microsoft.Office.Interop.Excel.Worksheet sheetInfo = null;
            // An empty Aftersheet picks a default position: after the Content Page sheet if it
            // exists, otherwise after Introduction, otherwise after the active sheet. shtStatus
            // records whether one of the named sheets was used.
            if (Aftersheet == "")
            {
                bool shtStatus = false;
                Worksheet sheet = CommonUtilExcel.WorkbookSheet("Content Page");
                if (sheet != null)
                {
                    // Passing Missing.Value as Before and a sheet as After inserts one worksheet
                    // directly after that sheet.
                    sheetInfo = CommonData._WORKBOOK.Sheets.Add(Missing.Value, sheet, 1, XlSheetType.xlWorksheet) as Worksheet;
                    shtStatus = true;
                }
                Worksheet introSheet = CommonUtilExcel.WorkbookSheet("Introduction");
                if (introSheet != null && shtStatus == false)
                {
                    sheetInfo = CommonData._WORKBOOK.Sheets.Add(Missing.Value, introSheet, 1, XlSheetType.xlWorksheet) as Worksheet;
                    shtStatus = true;
                }
                if (shtStatus == false)
                {
                    sheetInfo = CommonData._WORKBOOK.Sheets.Add(Missing.Value, CommonData._WORKBOOK.ActiveSheet, 1, XlSheetType.xlWorksheet) as Worksheet;
                }
            }
            else
            {
                sheetInfo = CommonData._WORKBOOK.Sheets.Add(Missing.Value, CommonData._WORKBOOK.Sheets[Aftersheet], 1, XlSheetType.xlWorksheet) as Worksheet;
            }
           
            // The sheet is renamed before WriteSheetInformation receives it by ref.
            sheetInfo.Name = sht.SheetName;
            sht.WriteSheetInformation(ref sheetInfo, false);

            try
            {
                // Activating the sheet and selecting B2 are best effort; failures are ignored so
                // that the gridline setting below still runs on the active window.
                sheetInfo.Activate();
                sheetInfo.get_Range("B2").Select();
            }
            catch { }
            
            (CommonData._WORKBOOK.Application).ActiveWindow.DisplayGridlines = false;

            return true;
        }

        public SheetDetails GetSheetDetails(string sheetName, bool getLayouts, bool getPlaceholders)
        {
            SheetDetails sheetDetails = new SheetDetails(sheetName);
            sheetDetails.SheetName = sheetName;

            try
            {
                // This line serves only as an existence check. If indexing Sheets by the name
                // throws, the catch marks the details inactive, with no layouts and an empty
                // ExtendedLink, and turns off layout loading.
                Microsoft.Office.Interop.Excel.Worksheet sh = CommonData._WORKBOOK.Sheets[sheetName] as Microsoft.Office.Interop.Excel.Worksheet;
                             
            }
            catch
            {
                getLayouts = false;
                sheetDetails.IsActive = false;
                sheetDetails.Layouts = new List<LayoutDetails>();
                sheetDetails.ExtendedLink = "";
            }
            if (getLayouts)
            {
                LayoutEditorBL layoutEditorBL = new LayoutEditorBL();
                // getPlaceholders is passed through unchanged to the layout read.
                sheetDetails.Layouts = layoutEditorBL.GetLayoutDetailsFromSheet(sheetName, getPlaceholders);
            }
            return sheetDetails;
        }
    }
}
