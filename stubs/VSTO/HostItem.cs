// Stand-in for the VSTO host-item base (Microsoft.Office.Tools): what the generated ThisWorkbook/SheetN classes
// inherit. A host creates the host item, then runs IStartup: Initialize binds it to its Excel object through the
// host's IHostItemProvider (by the cookie the generated constructor passes) and takes the host's cached-data
// provider; InitializeDataBindings runs between BeginInit and EndInit; FinishInitialization raises Startup;
// OnShutdown raises Shutdown.
using System;
using System.ComponentModel;
using Microsoft.VisualStudio.Tools.Applications.Runtime;

namespace Microsoft.Office.Tools
{
    public abstract class HostItem : Component, IStartup
    {
        private readonly string primaryCookie;
        private int initializing;

        protected HostItem(string primaryCookie, string identifier)
        {
            this.primaryCookie = primaryCookie;
            Identifier = identifier;
        }

        /// <summary>The generated name of the host item (e.g. "Sheet7").</summary>
        public string Identifier { get; private set; }

        /// <summary>What the host offered at Initialize.</summary>
        public IServiceProvider HostContext { get; private set; }

        /// <summary>The document's cached data, or null when the host keeps none.</summary>
        protected ICachedDataProvider DataHost { get; private set; }

        /// <summary>True between BeginInit and EndInit: the wrapped object's events are not passed on meanwhile.</summary>
        protected bool IsInitializing { get { return initializing > 0; } }

        /// <summary>The interop type of the wrapped object, asked of the IHostItemProvider.</summary>
        protected abstract Type PrimaryType { get; }

        /// <summary>Takes the Excel object and starts passing its events on.</summary>
        protected abstract void Bind(object primaryObject);

        public event EventHandler Startup;
        public event EventHandler Shutdown;

        void IStartup.Initialize(IServiceProvider hostContext)
        {
            HostContext = hostContext;
            Initialize();
        }

        void IStartup.InitializeDataBindings() { InitializeDataBindings(); }
        void IStartup.FinishInitialization() { FinishInitialization(); }
        void IStartup.OnShutdown() { OnShutdown(); }

        protected virtual void Initialize()
        {
            if (HostContext == null) throw new InvalidOperationException(Identifier + ": the host passed no IServiceProvider to Initialize.");
            IHostItemProvider provider = (IHostItemProvider)HostContext.GetService(typeof(IHostItemProvider));
            if (provider == null) throw new InvalidOperationException(Identifier + ": the host offers no IHostItemProvider.");
            Bind(provider.GetHostObject(PrimaryType, primaryCookie));
            DataHost = (ICachedDataProvider)HostContext.GetService(typeof(ICachedDataProvider));
        }

        protected virtual void InitializeDataBindings()
        {
            BeginInit();
            EndInit();
        }

        protected virtual void FinishInitialization() { OnStartup(); }

        protected virtual void OnStartup()
        {
            if (Startup != null) Startup(this, EventArgs.Empty);
        }

        protected virtual void OnShutdown()
        {
            if (Shutdown != null) Shutdown(this, EventArgs.Empty);
        }

        /// <summary>Starts data binding: the host item's controls wait (ISupportInitialize) and events are held back.</summary>
        public virtual void BeginInit() { initializing++; }

        public virtual void EndInit() { if (initializing > 0) initializing--; }
    }
}
