using System;
using System.ComponentModel;
using Syritia.Components;

namespace BelneVel.Debugging
{
    /// <summary>
    /// Serves the <see cref="IDebuggerManager"/> the debug and watch windows ask their site for: one manager
    /// over the debugger providers of the "BelneVel.Debugging.DebuggerProviders" section, its debuggers set up
    /// by the "BelneVel.Debugging.Debug" section (defaults when it is missing). Disposed with the framework.
    /// </summary>
    public class DebuggingComponent : SyritiaComponent, IServiceProvider
    {
        private DebuggerManager debuggerManager;

        /// <summary>
        /// Gets the debugger manager, created on first use (the providers it loads may be components that
        /// start after this one).
        /// </summary>
        public IDebuggerManager DebuggerManager
        {
            get
            {
                return this.debuggerManager ?? (this.debuggerManager = new DebuggerManager(
                           new SyritiaDebuggerProviderPersistence(this.ComponentFramework, this.ConfigurationService),
                           this.ConfigurationService.ReadConfiguration(DebuggingConfiguration.SectionName) as DebuggingConfiguration));
            }
        }

        /// <inheritdoc />
        public override void Initialize()
        {
            base.Initialize();
            this.ComponentFramework.Terminating += this.OnTerminating;
        }

        /// <summary>
        /// Answers the debugger manager; no other service.
        /// </summary>
        public object GetService(Type serviceType)
        {
            return serviceType == typeof(IDebuggerManager) ? this.DebuggerManager : null;
        }

        /// <inheritdoc />
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                this.debuggerManager?.Dispose();
                this.debuggerManager = null;
            }

            base.Dispose(disposing);
        }

        private void OnTerminating(object sender, CancelEventArgs e)
        {
            this.debuggerManager?.Dispose();
            this.debuggerManager = null;
        }
    }
}
