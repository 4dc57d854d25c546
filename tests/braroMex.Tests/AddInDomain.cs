using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Microsoft.Office.Core;
using Microsoft.VisualStudio.Tools.Applications.Runtime;
using Excel = Microsoft.Office.Interop.Excel;

namespace braroMex.Tests
{
    /// <summary>
    /// The add-in as the host runs it: in an AppDomain of its own with braroMex.dll.config, its host items started on a workbook.
    /// </summary>
    internal static class AddInDomain
    {
        /// <summary>
        /// Runs the job in the add-in's domain ("folder": the add-in's folder; "zip": a fresh file name for a saved zip;
        /// "job": the name given), with the add-in's settings or those of the configuration file given; the job leaves what it found as "got"
        /// </summary>
        public static Dictionary<string, object> Run(CrossAppDomainDelegate job, string name = null, string configuration = null)
        {
            // CodeBase is the assembly's original location rather than a shadow copy; LocalPath
            // turns the file URI into a path.
            string folder = Path.GetDirectoryName(new Uri(typeof(ThisWorkbook).Assembly.CodeBase).LocalPath);
            // With no configuration given, the add-in's own braroMex.dll.config is used.
            AppDomainSetup setup = new AppDomainSetup { ApplicationBase = folder, ConfigurationFile = configuration ?? Path.Combine(folder, "braroMex.dll.config") };
            AppDomain domain = AppDomain.CreateDomain("braroMex", null, setup);
            try
            {
                domain.SetData("folder", folder);
                // Each run gets its own GUID-named zip path in the temp folder.
                domain.SetData("zip", Path.Combine(Path.GetTempPath(), "braroMex-" + Guid.NewGuid().ToString("N") + ".zip"));
                domain.SetData("job", name);
                // The job runs inside the new domain and reads "folder", "zip" and "job" there
                // with GetData.
                domain.DoCallBack(job);
                // The result crosses back through GetData, so everything in it must be
                // serializable. It is null if the job set no "got".
                return (Dictionary<string, object>)domain.GetData("got");
            }
            finally
            {
                // Unloading drops the add-in's statics, so the next run starts without a loaded
                // workbook or taxonomy.
                AppDomain.Unload(domain);
            }
        }

        /// <summary>
        /// Starts the host items on the workbook in StartupObject order, as the VSTO runtime does
        /// </summary>
        public static void Start(Excel.Workbook wb)
        {
            // True lets Activator use a non-public constructor.
            List<IStartup> items = typeof(ThisWorkbook).Assembly.GetTypes()
                .Where(t => t.GetCustomAttribute<StartupObjectAttribute>(false) != null)
                .OrderBy(t => t.GetCustomAttribute<StartupObjectAttribute>(false).Index)
                .Select(t => (IStartup)Activator.CreateInstance(t, true)).ToList();
            // Each phase runs on every item before the next phase starts.
            items.ForEach(i => i.Initialize(new WorkbookHostItemProvider(wb)));
            items.ForEach(i => i.InitializeDataBindings());
            items.ForEach(i => i.FinishInitialization());
        }

        /// <summary>
        /// A new workbook on the add-in's template with the default answers to the scoping questions (in the add-in's domain)
        /// </summary>
        public static Excel.Workbook NewWorkbook()
        {
            string folder = (string)AppDomain.CurrentDomain.GetData("folder");
            Excel.Workbook wb = new Excel.ApplicationClass().Workbooks.Add(Path.Combine(folder, "MiriNia Preparation Tool.xltx"));
            AddInStartupTests.SaveDefaultAnswers(wb, folder);
            return wb;
        }

        /// <summary>
        /// The start on a new workbook with the default answers, then the sheet selector's job for the named sheets
        /// </summary>
        public static Excel.Workbook StartAndGenerate(params string[] names)
        {
            Excel.Workbook wb = NewWorkbook();
            Start(wb);
            GenerateSheets(names);
            return wb;
        }

        /// <summary>
        /// The sheet selector's job for the named sheets (all its sheets when none is named); returns its list
        /// </summary>
        public static CheckedListBox GenerateSheets(params string[] names)
        {
            Control pane = Globals.ThisWorkbook.ActionsPane.Controls.Cast<Control>().Single(c => c.GetType().Name == "SelectSheetCntrl");
            CheckedListBox sheets = (CheckedListBox)pane.Controls.Find("chkSheets", true)[0];
            for (int i = 0; i < sheets.Items.Count; i++)
            {
                // With no names, every item is checked.
                if (names.Length == 0 || names.Contains((string)sheets.Items[i]))
                    sheets.SetItemChecked(i, true);
            }
            ((Button)pane.Controls.Find("btnGenerate", true)[0]).PerformClick();
            return sheets;
        }

        /// <summary>
        /// Clicks the add-in's menu command with the key
        /// </summary>
        public static void RunCommand(Excel.Application app, string key)
        {
            Func<CommandBarControls, IEnumerable<CommandBarControl>> all = null;
            // "all" is declared before it is assigned so the lambda can call itself. It flattens
            // popups at any depth into their commands.
            all = controls => controls.Cast<CommandBarControl>().SelectMany(c => c is CommandBarPopup ? all(((CommandBarPopup)c).Controls) : new[] { c });
            // Exactly one command must carry the key; none or several throws.
            all(app.CommandBars["Worksheet Menu Bar"].Controls).Single(c => c.Parameter == key).Execute();
        }
    }
}
