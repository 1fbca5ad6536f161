/*
 * Signals, through the base trigger's delayed raise, that the controller components of the current
 * cell were added or removed. The injected object store's solution events drive the lifetime. On
 * open, the lazily created CellServices property fetches the cell services and the
 * component-changed notification is subscribed. On close, it is unsubscribed and the cached
 * services are cleared, so the next open fetches them afresh. Each notification in between asks
 * the base class to raise Changed with a delay of tickDelta.
 */
using System;
using Syritia.ObjectStore;
using BelneVel.AtomsServices.Interfaces.DeviceControllerServices;
using BelneVel.ProjectAnalysis.Ioc;
using BelneVel.ProjectAnalysis.Triggers;

namespace BelneVel.MadaConfiguration.WorkVisual.Triggers
{
    using AtomsServices.Interfaces.CellServices;

    using AtomsServicesInterfaces;

    using BelneVel.Atoms.Device;

    /// <summary>
    /// Trigger which is triggered when controller components are changed (added/removed).
    /// </summary>
    public class ControllerComponentsChangedTrigger : AnalyzerTriggerBase
    {
        /// <summary>
        /// Delay handed to RaiseChangedDelayed for every component change; its unit and handling
        /// belong to the base class.
        /// </summary>
        private static readonly int tickDelta = 300;
        private readonly IAtomsServices atomsServices;
        private ICellServices cellServices;

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="atomsServices">The atomsServices.</param>
        /// <param name="objectStore">The object store.</param>
        [InjectionConstructor]
        public ControllerComponentsChangedTrigger(IAtomsServices atomsServices, IObjectStore objectStore)
        {
            // Only stored here: cell services are resolved on first use of CellServices, not in
            // the constructor.
            this.atomsServices = atomsServices;

            // Solution events come from the injected object store, not from atomsServices.
            objectStore.Solution.SolutionOpened += OnSolutionOpened;
            objectStore.Solution.SolutionClosed += OnSolutionClosed;
        }

        private void OnSolutionClosed(object sender, EventArgs e)
        {
            // Skips unsubscribing when no solution was opened, or when it was already closed.
            if (this.cellServices != null)
            {
                this.cellServices.CellControllerComponentsChanged -= this.OnControllerComponentsChanged;
                // Resetting the cache makes CellServices resolve the cell again after the next
                // open.
                this.cellServices = null;
            }
        }

        /// <summary>
        /// Gets the name.
        /// </summary>
        public override string Name
        {
            get { return "ControllerComponentsChanged"; }
        }

        private void OnControllerComponentsChanged(object sender, BelneVel.AtomsServices.Interfaces.DeviceControllerServices.ControllerChildsChangedEventArgs<IControllerComponent> e)
        {
            // The event arguments are not inspected: additions and removals are handled alike.
            this.RaiseChangedDelayed(tickDelta);
        }

        /// <summary>
        /// Gets the cell services.
        /// </summary>
        protected ICellServices CellServices
        {
            get
            {
                // Lazy lookup: the first access after construction or after a close resolves the
                // services for the cell current at that moment.
                if (this.cellServices == null)
                {
                    this.cellServices = atomsServices.GetCellServices(atomsServices.TheCell);
                }

                return this.cellServices;
            }
        }

        private void OnSolutionOpened(object sender, EventArgs eventArgs)
        {
            // Reading the property here is what fills the cache that OnSolutionClosed later
            // unsubscribes from.
            this.CellServices.CellControllerComponentsChanged += OnControllerComponentsChanged;
        }
    }
}
