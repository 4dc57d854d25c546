// Stand-in for the Excel host: the part of the VSTO runtime that loads a document customization. It loads the add-in
// assembly, creates its host items (the classes marked [StartupObject]) in Index order and starts them as the runtime
// does: Initialize on each (binds it to its Excel object), then InitializeDataBindings on each, then
// FinishInitialization on each (raises Startup, ThisWorkbook first); OnShutdown on each, in the same order, at close.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using Microsoft.VisualStudio.Tools.Applications.Runtime;
using Tools = Microsoft.Office.Tools.Excel;
using XL = Microsoft.Office.Interop.Excel;

namespace ExcelHost
{
    internal sealed class Customization
    {
        private readonly List<IStartup> items = new List<IStartup>();
        private readonly string folder;

        public Customization(string addInPath)
        {
            folder = Path.GetDirectoryName(addInPath);
            // The add-in's own references (TaxonomyLoader, ...) are found beside it.
            AppDomain.CurrentDomain.AssemblyResolve += ResolveBesideAddIn;
            Assembly = Assembly.LoadFrom(addInPath);
        }

        public Assembly Assembly { get; private set; }

        /// <summary>The workbook host item (ThisWorkbook), once initialized; null when the add-in has none.</summary>
        public Tools.Workbook WorkbookItem { get { return items.OfType<Tools.Workbook>().FirstOrDefault(); } }

        /// <summary>The host item classes in StartupObject Index order.</summary>
        public IEnumerable<Type> HostItemTypes()
        {
            Type[] types;
            try { types = Assembly.GetTypes(); }
            catch (ReflectionTypeLoadException ex) { types = ex.Types.Where(t => t != null).ToArray(); }
            return types.Where(t => t.IsClass && !t.IsAbstract && typeof(IStartup).IsAssignableFrom(t))
                .Select(t => new { Type = t, Attribute = t.GetCustomAttribute<StartupObjectAttribute>(false) })
                .Where(x => x.Attribute != null)
                .OrderBy(x => x.Attribute.Index)
                .Select(x => x.Type);
        }

        /// <summary>Creates and initializes every host item; initialized is called on each before any Startup runs,
        /// so the host can show what it holds (the actions pane, controls on sheets).</summary>
        public void Start(XL.Workbook workbook, Action<IStartup> initialized)
        {
            WorkbookHostItemProvider provider = new WorkbookHostItemProvider(workbook);
            foreach (Type t in HostItemTypes())
            {
                IStartup item = (IStartup)Activator.CreateInstance(t, true);
                item.Initialize(provider);
                items.Add(item);
                initialized(item);
            }
            foreach (IStartup item in items) item.InitializeDataBindings();
            foreach (IStartup item in items) item.FinishInitialization();
        }

        /// <summary>Raises Shutdown on every host item; one that fails does not keep the others from theirs.</summary>
        public void Shutdown(Action<Exception> failed)
        {
            foreach (IStartup item in items)
            {
                try { item.OnShutdown(); }
                catch (Exception ex) { failed(ex); }
            }
            items.Clear();
        }

        private Assembly ResolveBesideAddIn(object sender, ResolveEventArgs args)
        {
            string file = Path.Combine(folder, new AssemblyName(args.Name).Name + ".dll");
            return File.Exists(file) ? Assembly.LoadFrom(file) : null;
        }
    }
}
