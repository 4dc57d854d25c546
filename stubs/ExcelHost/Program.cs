// Stand-in for the Excel host of the add-in: Excel with the VSTO runtime loading a document customization.
// Usage: ExcelHost.exe [workbook-file] [addin-dll]   (either may be left out; defaults from ExcelHost.exe.config)
// As the VSTO runtime does, the customization runs in an application domain of its own whose configuration file is
// the add-in's "<assembly>.dll.config"; the domain is unloaded when the workbook closes (File > Open opens the next
// workbook in a new one).
using System;
using System.Configuration;
using System.IO;
using System.Linq;
using System.Windows.Forms;

namespace ExcelHost
{
    internal static class Program
    {
        internal const string WorkbookKey = "ExcelHost.Workbook", AddInKey = "ExcelHost.AddIn", NextKey = "ExcelHost.Next";

        [STAThread]
        private static int Main(string[] args)
        {
            string hostDir = AppDomain.CurrentDomain.BaseDirectory;
            string addIn = args.Where(a => a.EndsWith(".dll", StringComparison.OrdinalIgnoreCase)).Select(Path.GetFullPath).FirstOrDefault();
            string workbook = args.Where(a => !a.EndsWith(".dll", StringComparison.OrdinalIgnoreCase)).Select(Path.GetFullPath).FirstOrDefault();
            if (addIn == null)
            {
                addIn = Path.Combine(hostDir, "braroMex.dll");
                if (!File.Exists(addIn)) addIn = Path.GetFullPath(Path.Combine(hostDir, ConfigurationManager.AppSettings["AddIn"] ?? "braroMex.dll"));
            }
            if (!File.Exists(addIn))
            {
                Console.Error.WriteLine("ExcelHost: the add-in " + addIn + " does not exist (build it, or name it: ExcelHost.exe [workbook] [addin.dll]).");
                return 1;
            }
            if (workbook == null) workbook = DefaultWorkbook(hostDir, addIn);

            // Each workbook gets the customization in a fresh domain, as VSTO loads it per document.
            do
            {
                AppDomainSetup setup = new AppDomainSetup { ApplicationBase = hostDir, ConfigurationFile = addIn + ".config" };
                AppDomain domain = AppDomain.CreateDomain(Path.GetFileNameWithoutExtension(addIn), null, setup);
                domain.SetData(WorkbookKey, workbook);
                domain.SetData(AddInKey, addIn);
                domain.DoCallBack(HostForm.Run);
                workbook = (string)domain.GetData(NextKey);
                AppDomain.Unload(domain);
            }
            while (workbook != null);
            return 0;
        }

        /// <summary>The configured workbook, else the first template beside the add-in; "" for a new blank workbook.</summary>
        private static string DefaultWorkbook(string hostDir, string addIn)
        {
            string configured = ConfigurationManager.AppSettings["Workbook"];
            if (!string.IsNullOrEmpty(configured)) return Path.GetFullPath(Path.Combine(hostDir, configured));
            string dir = Path.GetDirectoryName(addIn);
            return Directory.GetFiles(dir, "*.xltx").Concat(Directory.GetFiles(dir, "*.xlt")).OrderBy(f => f).FirstOrDefault() ?? "";
        }
    }
}
