using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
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
        /// "job": the name given); the job leaves what it found as "got"
        /// </summary>
        public static Dictionary<string, object> Run(CrossAppDomainDelegate job, string name = null)
        {
            string folder = Path.GetDirectoryName(new Uri(typeof(ThisWorkbook).Assembly.CodeBase).LocalPath);
            AppDomainSetup setup = new AppDomainSetup { ApplicationBase = folder, ConfigurationFile = Path.Combine(folder, "braroMex.dll.config") };
            AppDomain domain = AppDomain.CreateDomain("braroMex", null, setup);
            try
            {
                domain.SetData("folder", folder);
                domain.SetData("zip", Path.Combine(Path.GetTempPath(), "braroMex-" + Guid.NewGuid().ToString("N") + ".zip"));
                domain.SetData("job", name);
                domain.DoCallBack(job);
                return (Dictionary<string, object>)domain.GetData("got");
            }
            finally
            {
                AppDomain.Unload(domain);
            }
        }

        /// <summary>
        /// Starts the host items on the workbook in StartupObject order, as the VSTO runtime does
        /// </summary>
        public static void Start(Excel.Workbook wb)
        {
            List<IStartup> items = typeof(ThisWorkbook).Assembly.GetTypes()
                .Where(t => t.GetCustomAttribute<StartupObjectAttribute>(false) != null)
                .OrderBy(t => t.GetCustomAttribute<StartupObjectAttribute>(false).Index)
                .Select(t => (IStartup)Activator.CreateInstance(t, true)).ToList();
            items.ForEach(i => i.Initialize(new WorkbookHostItemProvider(wb)));
            items.ForEach(i => i.InitializeDataBindings());
            items.ForEach(i => i.FinishInitialization());
        }
    }
}
