/*
 * Keeps a KrlExecutor's three program manager slots (ProgramManager, OnlineProgramManager,
 * ActiveProgramManager) in step with the program manager provider and with the executor's online
 * state. The constructor hooks three executor events and two provider events. Enabled-state and
 * connection changes trigger a full Refresh that queries the provider again, while provider
 * add/remove notifications patch the slots for this executor only. ActiveProgramManager follows
 * the online manager only while a view-only online connection is active, otherwise the offline
 * one. When the executor raises ObjectInvalidated the activator disposes itself and unhooks every
 * handler.
 */
using System;
using Caliburn.Micro;
using LanviTix.ProgrammingCore.Programs;

namespace LanviTix.ProgrammingCore.Execution
{
    internal class KrlExecutorManagerActivator : IDisposable
    {
        private readonly KrlExecutor krlExecutor;
        private readonly IProgramManagerProvider programManagerProvider;
        /// <summary>
        /// Set once by Dispose and checked by IsValid, so provider events that arrive late are
        /// ignored.
        /// </summary>
        private bool disposed;

        public KrlExecutorManagerActivator(KrlExecutor krlExecutor)
        {
            this.krlExecutor = krlExecutor;
            this.krlExecutor.ObjectInvalidated += OnObjectInvalidated;
            this.krlExecutor.IsEnabledChanged += OnIsEnabledChanged;
            this.krlExecutor.OnlineConnectionChanged += OnOnlineConnectionChanged;
            // Resolved from the Caliburn.Micro IoC container at construction, so the container has
            // to be configured before an activator is created.
            this.programManagerProvider = IoC.Get<IProgramManagerProvider>();
            this.programManagerProvider.ManagersChanged += OnManagersChanged;
            this.programManagerProvider.OnlineManagersChanged += OnOnlineManagersChanged;
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(bool disposing)
        {
            // Unhooks the same five events the constructor hooked; the flag turns repeated calls,
            // such as ObjectInvalidated followed by an owner's Dispose, into no-ops.
            if (!this.disposed && disposing)
            {
                this.disposed = true;
                this.krlExecutor.ObjectInvalidated -= OnObjectInvalidated;
                this.krlExecutor.IsEnabledChanged -= OnIsEnabledChanged;
                this.krlExecutor.OnlineConnectionChanged -= OnOnlineConnectionChanged;
                this.programManagerProvider.ManagersChanged -= OnManagersChanged;
                this.programManagerProvider.OnlineManagersChanged -= OnOnlineManagersChanged;
            }
        }

        private void OnOnlineConnectionChanged(object sender, EventArgs e)
        {
            Refresh();
        }

        private void OnIsEnabledChanged(object sender, EventArgs e)
        {
            Refresh();
        }

        private void OnManagersChanged(object sender, ProgramManagersChangedEventArgs e)
        {
            // The provider raises these events for every executor's managers; the reference check
            // keeps only the manager bound to this executor.
            if (!IsValid() || !ReferenceEquals(e.ProgramManager.KrlExecutor, this.krlExecutor))
            {
                return;
            }

            if (e.ChangeType == ProgramManagersChangeType.Added)
            {
                this.krlExecutor.ProgramManager = e.ProgramManager;
                // In view-only online mode the active slot belongs to the online manager, so
                // adding or removing an offline manager must not overwrite it.
                if (!IsViewOnlyOnlineConnectionActive())
                {
                    this.krlExecutor.ActiveProgramManager = this.krlExecutor.ProgramManager;
                }
            }
            else
            {
                this.krlExecutor.ProgramManager = null;
                if (!IsViewOnlyOnlineConnectionActive())
                {
                    this.krlExecutor.ActiveProgramManager = null;
                }
            }
        }

        private void OnOnlineManagersChanged(object sender, ProgramManagersChangedEventArgs e)
        {
            if (!IsValid() || !ReferenceEquals(e.ProgramManager.KrlExecutor, this.krlExecutor))
            {
                return;
            }

            if (e.ChangeType == ProgramManagersChangeType.Added)
            {
                this.krlExecutor.OnlineProgramManager = e.ProgramManager;
                if (IsViewOnlyOnlineConnectionActive())
                {
                    this.krlExecutor.ActiveProgramManager = this.krlExecutor.OnlineProgramManager ?? this.krlExecutor.ProgramManager;
                }
            }
            else
            {
                this.krlExecutor.OnlineProgramManager = null;
                // Removing the online manager always sends the active slot back to the offline
                // manager, whatever the connection mode.
                this.krlExecutor.ActiveProgramManager = this.krlExecutor.ProgramManager;
            }
        }

        private void Refresh()
        {
            if (!IsValid())
            {
                return;
            }

            // Rebuilds all three slots from the provider, keyed by the executor node's component,
            // because enabled-state and connection changes are not covered by the incremental
            // provider events.
            this.krlExecutor.ProgramManager = this.programManagerProvider.GetProgramManager(this.krlExecutor.Node.Component);
            if (!IsViewOnlyOnlineConnectionActive())
            {
                // Outside view-only online mode the online slot is cleared and the offline manager
                // becomes active.
                this.krlExecutor.OnlineProgramManager = null;
                this.krlExecutor.ActiveProgramManager = this.krlExecutor.ProgramManager;
                return;
            }

            this.krlExecutor.OnlineProgramManager = this.programManagerProvider.GetOnlineProgramManager(this.krlExecutor.Node.Component);
            // If the provider has no online manager for the component, the active slot falls back
            // to the offline manager instead of becoming null.
            this.krlExecutor.ActiveProgramManager = this.krlExecutor.OnlineProgramManager ?? this.krlExecutor.ProgramManager;
        }

        private bool IsViewOnlyOnlineConnectionActive()
        {
            return this.krlExecutor.OnlineExecution && this.krlExecutor.OnlineConnectionMode == OnlineConnectionMode.ViewOnly;
        }

        private void OnObjectInvalidated(object sender, EventArgs e)
        {
            // Disposing here is what unhooks the provider events; without it the provider would
            // keep holding this activator's handlers.
            Dispose();
        }

        private bool IsValid()
        {
            return !this.disposed
                   && this.krlExecutor.IsValid
                   && this.krlExecutor.Node.IsValid;
        }
    }
}
