/*
 * Raises this trigger's Changed event, named "ActiveDevicesChanged", whenever the active devices
 * of the current cell change. The constructor hooks solution open and close on the object store.
 * Opening a solution fetches the cell services for the cell and subscribes to their active-devices
 * notification, and closing unsubscribes and drops that reference. Each notification in between is
 * forwarded to OnChanged, so listeners only hear about changes while a solution is open.
 */
using JetBrains.Annotations;
using BelneVel.AtomsServices.Interfaces.CellServices;
using Syritia.ObjectStore;
using BelneVel.ProjectAnalysis.Ioc;
using System;

namespace BelneVel.MadaConfiguration.WorkVisual.Triggers
{
    using AtomsServicesInterfaces;
    using ProjectAnalysis;
    using ProjectAnalysis.Contracts;

    /// <summary>
    /// Inject the Devices Node to check for active Devices
    /// </summary>
    public class ActiveDevicesChangedTrigger : IAnalyzerTrigger
    {
        /// <summary>
        /// Left null when the constructor receives null, in which case no solution events are
        /// hooked and the opened handler never runs.
        /// </summary>
        private readonly IAtomsServices atomsServices;
        /// <summary>
        /// Cell services of the open solution; non-null only between a solution opening and
        /// closing.
        /// </summary>
        private ICellServices cellServices;

        /// <summary>
        /// Constructor via dependency injection
        /// </summary>
        /// <param name="atomsServices">AtomsServices</param>
        public ActiveDevicesChangedTrigger([NotNull] IAtomsServices atomsServices)
        {
            // A null argument leaves the trigger inert instead of throwing, despite the NotNull
            // annotation.
            if (atomsServices != null)
            {
                this.atomsServices = atomsServices;
                atomsServices.ObjectStore.Solution.SolutionOpened += OnSolutionOpened;
                atomsServices.ObjectStore.Solution.SolutionClosed += OnSolutionClosed;
            }
        }

        /// <summary>
        /// Occurs when the active devices of the cell change.
        /// </summary>
        public event EventHandler<TriggerEventArgs> Changed;

        /// <summary>
        /// Triggername
        /// </summary>
        public string Name { get { return "ActiveDevicesChanged"; } }

        /// <summary>
        /// Analysis trigger Changed
        /// </summary>
        public void OnChanged()
        {
            // Copying the delegate first means a subscriber removed after the null check cannot
            // turn the invocation into a null call.
            var handler = Changed;
            if (handler != null)
            {
                handler(this, new TriggerEventArgs(Name));
            }
        }

        /// <summary>
        /// The event arguments are ignored: any change to the active devices produces the same
        /// trigger event.
        /// </summary>
        private void OnDevicesChanged(object sender, BelneVel.AtomsServices.Interfaces.DeviceControllerServices.ControllerChildsChangedEventArgs<BelneVel.Atoms.Device.IActiveDevice> controllerChildsChangedEventArgs)
        {
            OnChanged();
        }

        private void OnSolutionOpened(object sender, EventArgs eventArgs)
        {
            // The cell is looked up again on every open, so a newly opened solution gets its own
            // cell services.
            this.cellServices = atomsServices.GetCellServices(atomsServices.TheCell);
            this.cellServices.CellActiveDevicesChanged += this.OnDevicesChanged;
        }

        private void OnSolutionClosed(object sender, EventArgs e)
        {
            // Guards against a close with no preceding open, where there is nothing to
            // unsubscribe.
            if (this.cellServices != null)
            {
                this.cellServices.CellActiveDevicesChanged -= this.OnDevicesChanged;

                // Clearing the reference releases the closed solution's cell services and makes a
                // repeated close a no-op.
                this.cellServices = null;
            }
        }
    }
}
