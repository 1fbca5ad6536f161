/*
 * Keeps PLC programs in step with the editor by calling each program manager's Synchronize after a
 * program turns Modified or Unsafe. Initialize subscribes to the provider's current local and
 * online managers and subscribes again whenever the provider reports a changed set; callers can
 * also request a run directly. Requests go through two delay invokers, one local and one online,
 * and each run is posted to the WPF dispatcher. A run waits for every open KRL editor not yet in
 * step with its module to raise its change event, then synchronizes each manager and requests a
 * render. Requests made before Initialize are logged and ignored.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Threading;

using Landalia.Logging;
using LanviTix.ProgrammingCore;
using LanviTix.ProgrammingCore.Programs;

using BelneVel.CoreUtil.Misc;
using BelneVel.Editors.Common.Contracts;
using BelneVel.Editors.Krl;

using TelveVo.Create3D;
using TelveVo.UX.Shared;

namespace LanviTix.Programming
{
    /// <summary>
    /// Synchronizes the different PLC programs with the user interface of sim.
    /// </summary>
    [Export(typeof(IPlugin))]
    [Export(typeof(IAutomaticProgramSynchronization))]
    public class AutomaticProgramSynchronization : IAutomaticProgramSynchronization, IPlugin, IDisposable
    {
        private static readonly ILogger Logger = LoggerFactory.GetLogger<AutomaticProgramSynchronization>();

        /// <summary>
        /// The wrapped services of these lazy imports are created on first .Value access, so the
        /// constructor touches none of them.
        /// </summary>
        private readonly Lazy<IProgramManagerProvider> programManagerProvider;
        private readonly Lazy<Editor.ISimEditorEnvironment> editorEnvironment;
        private readonly Lazy<ISimulationControl> simulationControl;
        private readonly Lazy<IRenderService> renderService;
        /// <summary>
        /// Delay invokers bound to SynchronizeLocal with a two-second span and to SynchronizeOnline
        /// with a 500 ms span. Each is cancelled at the start of its own synchronization and
        /// disposed with this object.
        /// </summary>
        private readonly DelayInvoker delayedLocalProgramSynchronization;
        private readonly DelayInvoker delayedOnlineProgramSynchronization;
        /// <summary>
        /// Managers whose ProgramSynchronizationStateChanged this instance currently handles, kept
        /// so the handlers can be removed again on refresh and on dispose.
        /// </summary>
        private readonly List<IProgramManager> registeredLocalProgramManagers;
        private readonly List<IProgramManager> registeredOnlineProgramManagers;

        /// <summary>
        /// Set only at the end of Initialize; until then every request method logs a warning and
        /// returns.
        /// </summary>
        private bool initialized;
        private bool disposed;

        [ImportingConstructor]
        public AutomaticProgramSynchronization(
        [Import] Lazy<IProgramManagerProvider> programManagerProvider,
        [Import] Lazy<Editor.ISimEditorEnvironment> editorEnvironment,
        [Import] Lazy<ISimulationControl> simulationControl,
        [Import] Lazy<IRenderService> renderService)
        {
            this.programManagerProvider = programManagerProvider;
            this.editorEnvironment = editorEnvironment;
            this.simulationControl = simulationControl;
            this.renderService = renderService;

            // The values 5 and 3 are only initial capacities, and the lists grow to hold any
            // number of managers.
            this.registeredLocalProgramManagers = new List<IProgramManager>(5);
            this.registeredOnlineProgramManagers = new List<IProgramManager>(3);

            this.delayedLocalProgramSynchronization = new DelayInvoker(this.SynchronizeLocal, TimeSpan.FromSeconds(2));
            this.delayedOnlineProgramSynchronization = new DelayInvoker(this.SynchronizeOnline, TimeSpan.FromMilliseconds(500));

            // Synchronization runs by default. With IsEnabled false, requests are still accepted,
            // but the synchronization methods return before doing any work.
            this.IsEnabled = true;
        }

        /// <summary>
        /// Request automatic synchronization between the different PLC programs and the user interface of sim.
        /// </summary>
        public void RequestSynchronization()
        {
            if (this.initialized == false)
            {
                Logger.Warn("Request automatic program synchronization is ignored because automatic synchronizing is not initialized.");
                return;
            }

            Logger.Trace("Request automatic program synchronization.");
            // A pending delayed local run is dropped because the immediate run below covers it; a
            // pending online run is not affected.
            this.delayedLocalProgramSynchronization.Cancel();
            this.SynchronizeLocal();
        }

        public void RequestDelayedSynchronization()
        {
            if (this.initialized == false)
            {
                Logger.Warn("Request delayed automatic program synchronization is ignored because automatic synchronizing is not initialized.");
                return;
            }

            // Only the local invoker is used here; online managers go through
            // RequestOnlineDelayedSynchronization.
            this.delayedLocalProgramSynchronization.CallActionDelayed();
        }

        /// <summary>
        /// Free unmanaged resources.
        /// </summary>
        public void Dispose()
        {
            // IsDisposing is true.
            this.Dispose(true);

            // No need for the GC to call the finalizer because we have called the Dispose previously.
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// This method is called when this plugin is loaded and initialized.
        /// </summary>
        public void Initialize()
        {
            // Managers are subscribed before the provider events are hooked and before initialized
            // is set. A state change raised during this setup reaches a request method that still
            // sees initialized as false, so it is logged and dropped.
            this.RefreshLocalProgramManagers();
            this.RefreshOnlineProgramManagers();

            this.programManagerProvider.Value.ManagersChanged += this.OnManagersChanged;
            this.programManagerProvider.Value.OnlineManagersChanged += this.OnOnlineManagersChanged;

            this.initialized = true;
        }

        /// <summary>
        /// This method is called when the plugin is being unloaded.
        /// </summary>
        public void Exit()
        {
            this.Dispose();
        }

        public bool IsEnabled { get; set; }

        /// <summary>
        /// Request automatic synchronization for the online connection between the different PLC programs and the user interface of sim.
        /// </summary>
        public void RequestOnlineDelayedSynchronization()
        {
            if (this.initialized == false)
            {
                Logger.Warn("Request delayed automatic program synchronization is ignored because automatic synchronizing is not initialized.");
                return;
            }

            this.delayedOnlineProgramSynchronization.CallActionDelayed();
        }

        /// <summary>
        /// Free unmanaged resources.
        /// </summary>
        /// <param name="disposing"> Is it disposing? </param>
        protected virtual void Dispose(bool disposing)
        {
            // Cleanup runs only on the first call with disposing true; later calls skip it because
            // disposed is already set.
            if (this.disposed == false & disposing)
            {
                this.delayedLocalProgramSynchronization.Dispose();

                foreach (var programManager in this.registeredLocalProgramManagers)
                {
                    programManager.ProgramSynchronizationStateChanged -= this.OnLocalProgramSynchronizationStateChanged;
                }

                this.delayedOnlineProgramSynchronization.Dispose();

                foreach (var programManager in this.registeredOnlineProgramManagers)
                {
                    programManager.ProgramSynchronizationStateChanged -= this.OnOnlineProgramSynchronizationStateChanged;
                }

                // The provider handlers are attached only in Initialize. Checking initialized also
                // avoids creating the lazy provider just to detach from it.
                if (this.initialized)
                {
                    this.programManagerProvider.Value.ManagersChanged -= this.OnManagersChanged;
                    this.programManagerProvider.Value.OnlineManagersChanged -= this.OnOnlineManagersChanged;
                }
            }

            // Set even when disposing is false, so a later Dispose(true) performs no cleanup.
            this.disposed = true;
        }

        private void OnManagersChanged(object sender, ProgramManagersChangedEventArgs e)
        {
            this.RefreshLocalProgramManagers();
        }

        private void OnOnlineManagersChanged(object sender, ProgramManagersChangedEventArgs e)
        {
            this.RefreshOnlineProgramManagers();
        }

        /// <summary>
        /// Every old handler is removed before the new set is added, so a manager present in both
        /// sets ends up subscribed once, not twice.
        /// </summary>
        private void RefreshLocalProgramManagers()
        {
            foreach (var programManager in this.registeredLocalProgramManagers)
            {
                programManager.ProgramSynchronizationStateChanged -= this.OnLocalProgramSynchronizationStateChanged;
            }

            this.registeredLocalProgramManagers.Clear();
            // The provider's Managers is copied into the list here. Managers it gains later are
            // only picked up at the next ManagersChanged refresh.
            this.registeredLocalProgramManagers.AddRange(this.programManagerProvider.Value.Managers);
            foreach (var programManager in this.registeredLocalProgramManagers)
            {
                programManager.ProgramSynchronizationStateChanged += this.OnLocalProgramSynchronizationStateChanged;
            }
        }

        private void RefreshOnlineProgramManagers()
        {
            foreach (var programManager in this.registeredOnlineProgramManagers)
            {
                programManager.ProgramSynchronizationStateChanged -= this.OnOnlineProgramSynchronizationStateChanged;
            }

            this.registeredOnlineProgramManagers.Clear();
            this.registeredOnlineProgramManagers.AddRange(this.programManagerProvider.Value.OnlineManagers);
            foreach (var programManager in this.registeredOnlineProgramManagers)
            {
                programManager.ProgramSynchronizationStateChanged += this.OnOnlineProgramSynchronizationStateChanged;
            }
        }

        /// <summary>
        /// Only a change into Modified or Unsafe leads on; a program moving to any other state
        /// returns at this first check.
        /// </summary>
        private void OnLocalProgramSynchronizationStateChanged(object sender, ManagedProgramSynchronizationStateChangedEventArgs e)
        {
            if (e.Program.SynchronizationState is SynchronizationState.Modified or SynchronizationState.Unsafe) { }
            else
            {
                return;
            }

            // Changes seen while the program reports IsSynchronizing are ignored, as are changes
            // during simulation initialization, so neither queues a run.
            if (e.Program.IsSynchronizing)
            {
                return;
            }

            if (this.simulationControl.Value.IsInitializingSimulation)
            {
                return;
            }

            Logger.Trace("Request automatic delayed program synchronization cause program '{0}' changed to synchronization state '{1}'.", e.Program.Name, e.Program.SynchronizationState);
            this.RequestDelayedSynchronization();
        }

        /// <summary>
        /// Uses the same filters as the local handler but feeds the online delay invoker.
        /// </summary>
        private void OnOnlineProgramSynchronizationStateChanged(object sender, ManagedProgramSynchronizationStateChangedEventArgs e)
        {
            if (e.Program.SynchronizationState is SynchronizationState.Modified or SynchronizationState.Unsafe) { }
            else
            {
                return;
            }

            if (e.Program.IsSynchronizing)
            {
                return;
            }

            if (this.simulationControl.Value.IsInitializingSimulation)
            {
                return;
            }

            Logger.Trace("Request automatic delayed program synchronization cause program '{0}' changed to synchronization state '{1}'.", e.Program.Name, e.Program.SynchronizationState);
            this.RequestOnlineDelayedSynchronization();
        }

        private void SynchronizeLocal()
        {
            // Cancelling here clears any further pending delayed run, however this method was
            // reached.
            this.delayedLocalProgramSynchronization.Cancel();

            if (this.IsEnabled == false)
            {
                return;
            }

            // The work is only posted to the dispatcher. Waiting for editors and synchronizing
            // managers both happen after this method has returned.
            Application.Current.Dispatcher.BeginInvoke(new Action(() =>
            {
                // ContinueWith has no options or scheduler, so managers are synchronized however
                // the wait ends, and the continuation need not run on the UI thread. For that
                // reason SynchronizeLocalProgramManager posts each manager back to the dispatcher.
                this.WaitForAllKrlEditorsToBeSynchronWithItsModels().ContinueWith(_ => { this.SynchronizeLocalProgramManager(); });
            }));
        }

        private void SynchronizeLocalProgramManager()
        {
            // Reads the provider's current Managers rather than the registered list. Each manager
            // gets its own dispatcher post at Loaded priority, followed by a render request.
            foreach (var programManager in this.programManagerProvider.Value.Managers)
            {
                Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                {
                    programManager.Synchronize(false);
                    this.renderService.Value.RequestRender();
                }), DispatcherPriority.Loaded);
            }
        }

        private void SynchronizeOnline()
        {
            this.delayedOnlineProgramSynchronization.Cancel();

            if (this.IsEnabled == false)
            {
                return;
            }

            // Mirrors SynchronizeLocal, but continues with the online managers.
            Application.Current.Dispatcher.BeginInvoke(new Action(() =>
            {
                this.WaitForAllKrlEditorsToBeSynchronWithItsModels().ContinueWith(_ => { this.SynchronizeOnlineProgramManager(); });
            }));
        }

        private void SynchronizeOnlineProgramManager()
        {
            foreach (var programManager in this.programManagerProvider.Value.OnlineManagers)
            {
                Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                {
                    programManager.Synchronize(false);
                    this.renderService.Value.RequestRender();
                }), DispatcherPriority.Loaded);
            }
        }

        private Task WaitForAllKrlEditorsToBeSynchronWithItsModels()
        {
            // ToArray takes a snapshot of the open KRL editors. With none open, Task.WhenAll
            // returns a completed task and synchronization follows at once.
            return Task.WhenAll(this.editorEnvironment.Value.Editors.OfType<KrlEditor>().ToArray().Select(this.WaitForSynchronizedKrlModule));
        }

        private Task WaitForSynchronizedKrlModule(KrlEditor editor)
        {
            // A null editor, or one already in step with its module, needs no waiting.
            if (editor is null || editor.IsSynchronizedWithKrlModule)
            {
                return Task.CompletedTask;
            }

            var completionSource = new TaskCompletionSource<object>();

            // Runs on the first change notification whatever the new value. It detaches itself so
            // it runs only once, then completes the task.
            void OnIsSynchonisedWithKrlModuleChanged(object sender, EventArgs e)
            {
                editor.IsSynchronizedWithKrlModuleChanged -= OnIsSynchonisedWithKrlModuleChanged;
                completionSource.SetResult(null);
            }

            editor.IsSynchronizedWithKrlModuleChanged += OnIsSynchonisedWithKrlModuleChanged;
            // Checked again after subscribing, for the case where the editor became synchronized
            // between the first check and the subscription.
            if (editor.IsSynchronizedWithKrlModule)
            {
                return Task.CompletedTask;
            }

            return completionSource.Task;
        }
    }
}
