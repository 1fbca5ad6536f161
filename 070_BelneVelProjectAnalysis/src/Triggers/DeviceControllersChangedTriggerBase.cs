namespace BelneVel.ProjectAnalysis.Triggers
{
    using System;
    using Contracts;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Linq;
    using Syritia.ObjectStore;
    using Syritia.ObjectStore.DomainObjects;
    using Syritia.ObjectStore.Model;
    using BelneVel.Atoms;
    using BelneVel.Atoms.Device;
    using BelneVel.AtomsServicesInterfaces;

    /// <summary>
    /// The base class for triggers observing the controllers.
    /// </summary>
    /// <seealso cref="IAnalyzerTrigger"/>
    /// <seealso cref="IStrongEventProvider"/>
    public abstract class DeviceControllersChangedTriggerBase : IAnalyzerTrigger
    {
        /// <summary>
        /// The controllers cache.
        /// </summary>
        private readonly HashSet<IDeviceController> controllersCache;

        /// <summary>
        /// Initializes a new instance of the <see cref="DeviceControllersChangedTriggerBase"/> class.
        /// </summary>
        /// <param name="objectStore">The object store.</param>
        /// <param name="atomsServices">The atoms services used to get the currently used cells controllers.</param>
        protected DeviceControllersChangedTriggerBase(
            IObjectStore objectStore,
            IAtomsServices atomsServices)
        {
            this.AtomsServices = atomsServices;
            // The cache records every controller seen, so that after a delete or reset the ones
            // that left can be found by comparing it with the list.
            this.controllersCache = new HashSet<IDeviceController>();
            // With a null store no solution events are attached and no controller is tracked.
            if (objectStore != null)
            {
                objectStore.Solution.SolutionOpened += this.OnSolutionOpened;
                objectStore.Solution.SolutionClosed += this.OnSolutionClosed;
            }
        }

        /// <summary>
        /// Gets the name of this trigger.
        /// </summary>
        public abstract string Name { get; }

        /// <inheritdoc />
        public event EventHandler<TriggerEventArgs> Changed;

        /// <summary>
        /// Gets the Atoms services.
        /// </summary>
        protected IAtomsServices AtomsServices { get; private set; }

        /// <summary>
        /// Gets the controllers.
        /// </summary>
        protected IDomainObjectList<IDeviceController> Controllers { get; private set; }

        /// <summary>
        /// Raises the change event of the trigger.
        /// </summary>
        public void RaiseChanged()
        {
            // The delegate is copied first, so a handler that unsubscribes between the check and
            // the call cannot cause a NullReferenceException.
            var callback = this.Changed;
            callback?.Invoke(this, new TriggerEventArgs(this.Name));
        }

        /// <summary>
        /// Called when a controller has been added.
        /// </summary>
        /// <param name="deviceController">The added controller.</param>
        protected virtual void OnControllerAdded(IDeviceController deviceController)
        {
        }

        /// <summary>
        /// Called if the controller has been deleted.
        /// </summary>
        /// <param name="deviceController">The deleted controller.</param>
        protected virtual void OnControllerDeleted(IDeviceController deviceController)
        {
        }

        /// <summary>
        /// Called when the device controllers are changing.
        /// </summary>
        /// <param name="sender">The sender of the event.</param>
        /// <param name="e">The event arguments.</param>
        protected virtual void OnDeviceControllersChanged(object sender, ListChangedEventArgs e)
        {
            // The cast throws InvalidCastException unless the sender is the controller list; the
            // handler is attached only to Controllers.
            var controllersList = (IDomainObjectList<IDeviceController>)sender;
            if (e.ListChangedType == ListChangedType.ItemAdded)
            {
                // NewIndex refers to the list after the insertion, so the new item is read from it
                // directly.
                this.AddController(controllersList[e.NewIndex]);
                return;
            }

            // Delete and reset events do not name the item that left, so the cache is compared
            // with the list. A cache of {A, B, C} and a list of {A, C} removes only B. A reset
            // also adds the controllers of the list that the cache lacks.
            if (e.ListChangedType == ListChangedType.ItemDeleted || e.ListChangedType == ListChangedType.Reset)
            {
                // ToList takes a snapshot because RemoveController changes the cache being
                // enumerated.
                foreach (var controller
                    in this.controllersCache.Where(c => !controllersList.Contains(c)).ToList())
                {
                    this.RemoveController(controller);
                }
            }

            if (e.ListChangedType == ListChangedType.Reset)
            {
                foreach (var controller in controllersList)
                {
                    if (!this.controllersCache.Contains(controller))
                    {
                        this.AddController(controller);
                    }
                }
            }
        }

        /// <summary>
        /// Called when the solution is about to be closed.
        /// </summary>
        /// <param name="sender">The sender of the event.</param>
        /// <param name="e">The event arguments.</param>
        protected virtual void OnSolutionClosed(object sender, EventArgs e)
        {
            // A close with no prior successful open has nothing to detach.
            if (this.Controllers == null)
            {
                return;
            }

            // The handler is detached first, so list events cannot re-enter while controllers are
            // being removed.
            this.Controllers.ListChanged -= this.OnDeviceControllersChanged;
            foreach (var controller in this.Controllers)
            {
                this.RemoveController(controller);
            }

            this.Controllers = null;
            // The loop walks the current list, so clearing the cache also drops any controller
            // that only the cache still held.
            this.controllersCache.Clear();
        }

        /// <summary>
        /// Called when a solution is opened.
        /// </summary>
        /// <param name="sender">The sender of the event.</param>
        /// <param name="eventArgs">The event arguments.</param>
        protected virtual void OnSolutionOpened(object sender, EventArgs eventArgs)
        {
            // Without a cell nothing is tracked until the next open.
            if (this.AtomsServices == null || this.AtomsServices.TheCell == null)
            {
                return;
            }

            this.Controllers = this.AtomsServices.TheCell.DeviceControllers;

            foreach (var controller in this.Controllers)
            {
                this.AddController(controller);
            }
            // Existing controllers are added before the list is observed, so each is added once.
            this.Controllers.ListChanged += this.OnDeviceControllersChanged;
        }

        /// <summary>
        /// Handles the addition of a new controller.
        /// </summary>
        /// <param name="controller">The controller.</param>
        private void AddController(IDeviceController controller)
        {
            // HashSet.Add ignores a duplicate, but OnControllerAdded is called every time.
            this.controllersCache.Add(controller);
            this.OnControllerAdded(controller);
        }

        /// <summary>
        /// Handles the deleting of a controller.
        /// </summary>
        /// <param name="controller">The controller.</param>
        private void RemoveController(IDeviceController controller)
        {
            // Removing a missing controller changes nothing in the set, but OnControllerDeleted is
            // still called.
            this.controllersCache.Remove(controller);
            this.OnControllerDeleted(controller);
        }
    }
}
