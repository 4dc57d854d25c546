// Stand-in for the Excel host: the Excel window with the add-in's workbook. It shows the visible sheets as tabs (see
// SheetView), the "Worksheet Menu Bar" command bar as the menu (after Excel's own File menu), the document actions
// pane docked on the right, and Application.StatusBar. Once shown it starts the customization (see Customization);
// closing runs the host items' shutdown.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Microsoft.Office.Core;
using Microsoft.Office.Tools;
using Microsoft.VisualStudio.Tools.Applications.Runtime;
using XL = Microsoft.Office.Interop.Excel;

namespace ExcelHost
{
    internal sealed class HostForm : Form
    {
        private const string FileFilter = "Workbooks (*.xlsx;*.xlsm;*.xls;*.xltx;*.xlt;*.xml)|*.xlsx;*.xlsm;*.xls;*.xltx;*.xlt;*.xml|All files (*.*)|*.*";

        private readonly XL.ApplicationClass app;
        private readonly XL.Workbook workbook;
        private readonly string addInPath;
        private readonly MenuStrip menu = new MenuStrip();
        private readonly ToolStripMenuItem fileMenu = new ToolStripMenuItem("&File");
        private readonly ContextMenuStrip cellMenu = new ContextMenuStrip();
        private readonly TabControl tabs = new TabControl { Dock = DockStyle.Fill, Alignment = TabAlignment.Bottom };
        private readonly Panel taskPane = new Panel { Dock = DockStyle.Right, Width = 250, Visible = false };
        // the pane's edge, dragged to widen the pane as in Excel
        private readonly Splitter taskPaneSplitter = new Splitter { Dock = DockStyle.Right, Width = 6, BorderStyle = BorderStyle.Fixed3D, Visible = false };
        private readonly ToolStripStatusLabel status = new ToolStripStatusLabel("Ready");
        private readonly Timer timer = new Timer { Interval = 1000 };
        private readonly Dictionary<XL.Worksheet, SheetView> views = new Dictionary<XL.Worksheet, SheetView>();
        private Customization customization;
        private ActionsPane actionsPane;
        private bool menuChanged = true, syncing, closed;
        private int paneWidth;

        /// <summary>Runs in the customization's application domain (see Program): opens the workbook and shows the window.</summary>
        public static void Run()
        {
            string file = (string)AppDomain.CurrentDomain.GetData(Program.WorkbookKey);
            string addIn = (string)AppDomain.CurrentDomain.GetData(Program.AddInKey);
            Application.EnableVisualStyles();
            Application.SetUnhandledExceptionMode(UnhandledExceptionMode.CatchException);
            Application.ThreadException += (s, e) => ShowError(e.Exception);
            XL.ApplicationClass app = new XL.ApplicationClass { Visible = true, UserControl = true };
            XL.Workbook workbook;
            try { workbook = Open(app, file); }
            catch (Exception ex) { ShowError(ex); return; }
            Application.Run(new HostForm(app, workbook, addIn));
        }

        /// <summary>A template opens as a new workbook made from it, as in Excel; any other file opens as it is.</summary>
        private static XL.Workbook Open(XL.ApplicationClass app, string file)
        {
            if (string.IsNullOrEmpty(file)) return app.Workbooks.Add();
            string ext = Path.GetExtension(file).ToLowerInvariant();
            return ext == ".xltx" || ext == ".xlt" || ext == ".xltm" ? app.Workbooks.Add(file) : app.Workbooks.Open(file);
        }

        /// <summary>What Excel shows for an exception the add-in let through; also written to the console.</summary>
        public static void ShowError(Exception ex)
        {
            Console.Error.WriteLine("ExcelHost: " + ex);
            string text = ex.ToString();
            MessageBox.Show(text.Length > 3000 ? text.Substring(0, 3000) + " ..." : text, "Microsoft Excel - add-in error", MessageBoxButtons.OK, MessageBoxIcon.Error);
        }

        private HostForm(XL.ApplicationClass app, XL.Workbook workbook, string addInPath)
        {
            this.app = app;
            this.workbook = workbook;
            this.addInPath = addInPath;
            Width = 1200;
            Height = 760;
            fileMenu.DropDownItems.Add("&Open...", null, (s, e) => OpenOther());
            fileMenu.DropDownItems.Add("&Save", null, (s, e) => Save(false));
            fileMenu.DropDownItems.Add("Save &As...", null, (s, e) => Save(true));
            fileMenu.DropDownItems.Add(new ToolStripSeparator());
            fileMenu.DropDownItems.Add("E&xit", null, (s, e) => Close());
            MainMenuStrip = menu;
            StatusStrip statusStrip = new StatusStrip();
            statusStrip.Items.Add(status);
            // Docking runs from the last control added: menu, status bar, actions pane, its splitter, then the sheets.
            Controls.Add(tabs);
            Controls.Add(taskPaneSplitter);
            Controls.Add(taskPane);
            Controls.Add(statusStrip);
            Controls.Add(menu);
            tabs.SelectedIndexChanged += TabSelected;
            app.CommandBars.OnUpdate += () => menuChanged = true;
            timer.Tick += (s, e) => RefreshAll();
            RefreshAll();
        }

        protected override void OnShown(EventArgs e)
        {
            base.OnShown(e);
            try
            {
                customization = new Customization(addInPath);
                customization.Start(workbook, HostItemInitialized);
            }
            catch (Exception ex) { ShowError(ex); }
            RefreshAll();
            timer.Start();
        }

        /// <summary>Docks the workbook's actions pane once ThisWorkbook is bound; it shows when controls are added, as in VSTO,
        /// scrolled to the control added.</summary>
        private void HostItemInitialized(IStartup item)
        {
            Microsoft.Office.Tools.Excel.Workbook workbookItem = item as Microsoft.Office.Tools.Excel.Workbook;
            if (workbookItem == null) return;
            actionsPane = workbookItem.ActionsPane;
            taskPane.Controls.Add(actionsPane);
            actionsPane.ControlAdded += (s, e) =>
            {
                actionsPane.Visible = true;
                app.DisplayDocumentActionTaskPane = true;
                ShowActionsPane();
                actionsPane.ScrollControlIntoView(e.Control);
            };
            actionsPane.ControlRemoved += (s, e) => ShowActionsPane();
        }

        /// <summary>Shows the window as the workbook now is: after each user action and every second.</summary>
        private void RefreshAll()
        {
            if (closed || !app.ScreenUpdating) return;
            Text = workbook.Name + " - " + app.Caption;
            status.Text = app.StatusBar is string ? (string)app.StatusBar : "Ready";
            if (menuChanged) BuildMenus();
            SyncTabs();
            foreach (SheetView view in views.Values)
            {
                if (view == tabs.SelectedTab) view.RefreshView();
            }
            ShowActionsPane();
        }

        private void ShowActionsPane()
        {
            bool show = actionsPane != null && actionsPane.Controls.Count > 0 && app.DisplayDocumentActionTaskPane;
            int width = app.CommandBars["Task Pane"].Width;
            if (width != paneWidth) taskPane.Width = paneWidth = width;
            taskPane.Visible = taskPaneSplitter.Visible = show;
        }

        #region Sheets

        /// <summary>One tab per visible sheet, in workbook order; the active sheet's tab is the selected one.</summary>
        private void SyncTabs()
        {
            List<XL.Worksheet> visible = workbook.Worksheets.Cast<XL.Worksheet>().Where(s => s.Visible == XL.XlSheetVisibility.xlSheetVisible).ToList();
            syncing = true;
            try
            {
                if (!visible.SequenceEqual(tabs.TabPages.Cast<SheetView>().Select(v => v.Sheet)))
                {
                    foreach (XL.Worksheet gone in views.Keys.Where(s => !visible.Contains(s)).ToList()) views.Remove(gone);
                    foreach (XL.Worksheet added in visible.Where(s => !views.ContainsKey(s))) views[added] = new SheetView(added, cellMenu, RefreshAll);
                    tabs.TabPages.Clear();
                    tabs.TabPages.AddRange(visible.Select(s => (TabPage)views[s]).ToArray());
                }
                SheetView active;
                XL.Worksheet activeSheet = workbook.ActiveSheet as XL.Worksheet;
                if (activeSheet != null && views.TryGetValue(activeSheet, out active) && tabs.SelectedTab != active) tabs.SelectedTab = active;
            }
            finally { syncing = false; }
        }

        private void TabSelected(object sender, EventArgs e)
        {
            SheetView view = tabs.SelectedTab as SheetView;
            if (syncing || view == null) return;
            try { view.Sheet.Activate(); }
            catch (Exception ex) { ShowError(ex); }
            RefreshAll();
        }

        #endregion

        #region Menus

        /// <summary>File, then the "Worksheet Menu Bar" controls; the "Cell" bar becomes the cells' context menu.</summary>
        private void BuildMenus()
        {
            menuChanged = false;
            menu.Items.Clear();
            menu.Items.Add(fileMenu);
            CommandBar bar = app.CommandBars["Worksheet Menu Bar"];
            if (bar.Visible) AddControls(menu.Items, bar.Controls);
            cellMenu.Items.Clear();
            AddControls(cellMenu.Items, app.CommandBars["Cell"].Controls);
        }

        private void AddControls(ToolStripItemCollection into, CommandBarControls controls)
        {
            foreach (CommandBarControl control in controls)
            {
                if (!control.Visible) continue;
                if (control.BeginGroup && into.Count > 0) into.Add(new ToolStripSeparator());
                ToolStripMenuItem item = new ToolStripMenuItem(control.Caption) { Enabled = control.Enabled, ToolTipText = control.TooltipText };
                CommandBarPopup popup = control as CommandBarPopup;
                if (popup != null) AddControls(item.DropDownItems, popup.Controls);
                else item.Click += (s, e) => Execute(control);
                into.Add(item);
            }
        }

        private void Execute(CommandBarControl control)
        {
            try { control.Execute(); }
            catch (Exception ex) { ShowError(ex); }
            RefreshAll();
        }

        #endregion

        #region File

        private void OpenOther()
        {
            using (OpenFileDialog dialog = new OpenFileDialog { Filter = FileFilter, InitialDirectory = workbook.Path })
            {
                if (dialog.ShowDialog(this) != DialogResult.OK) return;
                AppDomain.CurrentDomain.SetData(Program.NextKey, dialog.FileName);
                Close();
                if (!closed) AppDomain.CurrentDomain.SetData(Program.NextKey, null);
            }
        }

        /// <summary>Saves in the stand-in's workbook format; a workbook never saved (e.g. made from the template) asks for a name.</summary>
        private bool Save(bool askName)
        {
            try
            {
                if (!askName && workbook.Path != "")
                {
                    workbook.Save();
                    return true;
                }
                using (SaveFileDialog dialog = new SaveFileDialog { Filter = FileFilter, FileName = workbook.Name, InitialDirectory = workbook.Path })
                {
                    if (dialog.ShowDialog(this) != DialogResult.OK) return false;
                    workbook.SaveAs(dialog.FileName);
                }
                return true;
            }
            catch (Exception ex)
            {
                ShowError(ex);
                return false;
            }
            finally { RefreshAll(); }
        }

        /// <summary>As Excel closes a workbook: offer to save changes, raise BeforeClose (which may cancel), then shut the customization down.</summary>
        protected override void OnFormClosing(FormClosingEventArgs e)
        {
            base.OnFormClosing(e);
            if (closed || e.Cancel) return;
            if (!workbook.Saved)
            {
                DialogResult answer = MessageBox.Show(this, "Do you want to save the changes you made to '" + workbook.Name + "'?", "Microsoft Excel",
                    MessageBoxButtons.YesNoCancel, MessageBoxIcon.Warning);
                if (answer == DialogResult.Cancel || answer == DialogResult.Yes && !Save(false))
                {
                    e.Cancel = true;
                    return;
                }
            }
            try { workbook.Close(false); }
            catch (Exception ex) { ShowError(ex); }
            if (app.Workbooks.Cast<XL.Workbook>().Contains(workbook))
            {
                e.Cancel = true;
                return;
            }
            closed = true;
            timer.Stop();
            if (customization != null) customization.Shutdown(ShowError);
            app.Quit();
        }

        #endregion
    }
}
