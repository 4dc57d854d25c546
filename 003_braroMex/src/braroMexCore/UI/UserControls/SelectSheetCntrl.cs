using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using braroMex.braroMexCore.Classes;
using braroMex.braroMexCore.UI.Forms;
using braroMex.braroMexCore.Utility;
using braroMex.IXVIVEL.Utility;

namespace braroMex.braroMexCore.UI.UserControls
{
    /// <summary>
    /// The sheet selector of the actions pane: the sheets of the sheet catalogue (Tablexml), the ones already in the workbook
    /// ticked; the user ticks more and generates them. Shown after the filing information switched the workbook, it first makes
    /// the workbook's sheets again for the new answers.
    /// </summary>
    public partial class SelectSheetCntrl : UserControl
    {
        #region Data members

        /// <summary>
        /// Extended links the scoping answers leave out: their sheets are not offered
        /// </summary>
        public static List<string> _RoleUrisToDelete = new List<string>();

        #endregion

        public SelectSheetCntrl()
        {
            InitializeComponent();
            FillSheets();
        }

        #region Methods

        /// <summary>
        /// Shows a new sheet selector in the actions pane
        /// </summary>
        public static void AddToActionPane()
        {
            RegenerateSwitchedSheets();
            foreach (Control old in CommonData._WORKBOOK.ActionsPane.Controls.OfType<SelectSheetCntrl>().ToList())
                CommonData._WORKBOOK.ActionsPane.Controls.Remove(old);
            SelectSheetCntrl selector = new SelectSheetCntrl();
            selector.Dock = DockStyle.Fill;
            CommonData._WORKBOOK.ActionsPane.Controls.Add(selector);
            CommonData._WORKBOOK.ActionsPane.Visible = true;
            CommonData._WORKBOOK.ActionsPane.Show();
        }

        /// <summary>
        /// After the filing information switched the workbook (FrmScopingQuestion's Proceed, its data retained): to another
        /// taxonomy (EditXbrlData.EditDataTxChange), to other statements (EditDataStChange: the links the answers drop are in
        /// _RoleUrisToDelete) or to another nature of the statements (CommonData._PrevNatureofReport, the workbook's before,
        /// is not the new one), the sheets of the links dropped go, the other sheets are generated again with the statements
        /// the answers now ask for, and take company or group columns as the nature says; PriorYearData._NewSheets names the
        /// sheets made, where the screen lays the retained data back
        /// </summary>
        private static void RegenerateSwitchedSheets()
        {
            bool all = EditXbrlData.EditDataTxChange || (!string.IsNullOrEmpty(CommonData._PrevNatureofReport) && CommonData._PrevNatureofReport != CommonData._NatureofReport);
            string path = CommonData.GetPath("Tablexml");
            if ((!all && !EditXbrlData.EditDataStChange) || string.IsNullOrEmpty(path) || !System.IO.File.Exists(path))
                return;
            List<string> sheets = new List<string>();
            foreach (TableXmlSheet sheet in UtilSheetXml.GetTableXmlSheets(TableXml.GetTableXml(path)))
            {
                bool present = CommonUtilExcel.WorkbookSheet(sheet.SheetName) != null;
                bool dropped = _RoleUrisToDelete.Contains(sheet.LinkName);
                if (present && (dropped || all))
                    CommonUtilExcel.DeleteSheet(sheet.SheetName);
                if (!dropped && (present || (EditXbrlData.EditDataStChange && ActionScopingQuestion.MandatoryExtendedlinkAsPerScopingQuestion.Contains(sheet.LinkName))))
                    sheets.Add(sheet.SheetName);
            }
            sheets.RemoveAll(name => CommonUtilExcel.WorkbookSheet(name) != null);
            PriorYearData._NewSheets = sheets;
            if (sheets.Count == 0)
                return;
            GenerateTemplate.selsheet = sheets;
            GenerateTemplate.GenerateSelectedTemplate(sheets);
            Startup.UnlockAllSheets(string.Empty);
            foreach (string name in sheets)
                new GroupCompanyEditor().AddRemoveCompanyInDefaultExtLink(name);
            Startup.LockAllSheets(string.Empty);
            new Startup().ReloadNavigatorSheet();
        }

        private void FillSheets()
        {
            chkSheets.Items.Clear();
            string path = CommonData.GetPath("Tablexml");
            if (string.IsNullOrEmpty(path) || !System.IO.File.Exists(path))
                return;
            foreach (TableXmlSheet sheet in UtilSheetXml.GetTableXmlSheets(TableXml.GetTableXml(path)))
            {
                if (_RoleUrisToDelete.Contains(sheet.LinkName))
                    continue;
                bool present = CommonUtilExcel.WorkbookSheet(sheet.SheetName) != null;
                chkSheets.Items.Add(sheet.SheetName, present);
            }
            chkSheets.Invalidate();   // Mono leaves the ticks of re-added items unpainted
        }

        private void btnGenerate_Click(object sender, EventArgs e)
        {
            List<string> toAdd = new List<string>();
            // the ticked sheets in catalogue order: a new sheet goes after the ticked sheet before it (GenerateSheet.GetAfterSheet)
            GenerateTemplate.selsheet = chkSheets.CheckedItems.Cast<string>().ToList();
            foreach (string sheetName in chkSheets.CheckedItems)
            {
                if (CommonUtilExcel.WorkbookSheet(sheetName) == null)
                    toAdd.Add(sheetName);
            }
            if (toAdd.Count == 0)
                return;
            GenerateTemplate.GenerateSelectedTemplate(toAdd);
            // a consolidated document's new sheets take company or group columns (Conf/GroupDefault.xml), as the switch's remake gives them
            Startup.UnlockAllSheets(string.Empty);
            foreach (string name in toAdd)
                new GroupCompanyEditor().AddRemoveCompanyInDefaultExtLink(name);
            Startup.LockAllSheets(string.Empty);
            // the content page links the sheets of the workbook, the new ones too
            new Startup().ReloadNavigatorSheet();
            FillSheets();
        }

        #endregion
    }
}
