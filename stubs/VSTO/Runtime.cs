// Stand-in for the VSTO runtime's loader contracts (Microsoft.VisualStudio.Tools.Applications.Runtime): the
// StartupObject attribute that orders a customization's host items, the IStartup sequence a host runs on each
// of them, the IHostItemProvider a host offers so a host item finds the Excel object it wraps (by code name),
// and the cached-data provider behind a host item's DataHost.
using System;
using System.Collections.Generic;
using System.Linq;
using Excel = Microsoft.Office.Interop.Excel;

namespace Microsoft.VisualStudio.Tools.Applications.Runtime
{
    /// <summary>Marks a host item class; the runtime creates and starts host items in ascending Index order.</summary>
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = false)]
    public sealed class StartupObjectAttribute : Attribute
    {
        public StartupObjectAttribute(int index) { Index = index; }
        public int Index { get; private set; }
    }

    /// <summary>What a host calls on each host item, in this order: Initialize (binds it to its Excel object),
    /// InitializeDataBindings, FinishInitialization (raises Startup); OnShutdown when the document closes.</summary>
    public interface IStartup
    {
        void Initialize(IServiceProvider hostContext);
        void InitializeDataBindings();
        void FinishInitialization();
        void OnShutdown();
    }

    /// <summary>Offered by the host (through the IServiceProvider given to Initialize): the Excel object of a host item.</summary>
    public interface IHostItemProvider
    {
        object GetHostObject(Type primaryType, string primaryCookie);
    }

    /// <summary>The data a document caches for its host items' [Cached] members.</summary>
    public interface ICachedDataProvider
    {
        bool IsCacheInitialized { get; }
        void FillCachedData(object hostItem);
        void StartCaching(object hostItem, string memberName);
        void StopCaching(object hostItem, string memberName);
        bool IsCached(object hostItem, string memberName);
        bool NeedsFill(object hostItem, string memberName);
    }

    /// <summary>Finds a workbook's objects for host items: the workbook itself, and its sheets by code name
    /// (the cookie the generated code passes, e.g. "Sheet7"), or by sheet name when no code name matches.</summary>
    public class WorkbookHostItemProvider : IHostItemProvider, IServiceProvider
    {
        private readonly Excel.Workbook workbook;
        private readonly ICachedDataProvider cache;

        /// <param name="cache">the document's cached data, if the host keeps any</param>
        public WorkbookHostItemProvider(Excel.Workbook workbook, ICachedDataProvider cache = null)
        {
            this.workbook = workbook;
            this.cache = cache;
        }

        public object GetHostObject(Type primaryType, string primaryCookie)
        {
            if (primaryType.IsAssignableFrom(typeof(Excel.Workbook))) return workbook;
            List<Excel.Worksheet> sheets = workbook.Worksheets.Cast<Excel.Worksheet>().ToList();
            Excel.Worksheet ws = sheets.FirstOrDefault(s => string.Equals(s.CodeName, primaryCookie, StringComparison.OrdinalIgnoreCase))
                ?? sheets.FirstOrDefault(s => string.Equals(s.Name, primaryCookie, StringComparison.OrdinalIgnoreCase));
            if (ws == null) throw new ArgumentException("The workbook has no sheet with the code name " + primaryCookie + ".");
            return ws;
        }

        public object GetService(Type serviceType)
        {
            if (serviceType == typeof(IHostItemProvider)) return this;
            if (serviceType == typeof(ICachedDataProvider)) return cache;
            return null;
        }
    }
}
