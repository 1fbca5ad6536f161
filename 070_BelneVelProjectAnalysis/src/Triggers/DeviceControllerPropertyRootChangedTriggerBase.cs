using System;
using System.ComponentModel;
using System.Linq;
using Syritia.ObjectStore;
using Syritia.ObjectStore.DomainObjects;
using Syritia.ObjectStore.Model;
using BelneVel.Atoms;
using BelneVel.Atoms.Device;
using BelneVel.AtomsServicesInterfaces;
using BelneVel.ProjectAnalysis.Contracts;

namespace BelneVel.ProjectAnalysis.Triggers
{
    /// <summary>
    /// The base class for triggers observing INamedModule properties of the device controllers.
    /// </summary>
    /// <seealso cref="IAnalyzerTrigger"/>
    /// <seealso cref="IStrongEventProvider"/>
    public abstract class DeviceControllerPropertyRootChangedTriggerBase : IAnalyzerTrigger
    {
        /// <summary>
        /// The device controller list.
        /// </summary>
        private IDomainObjectList<IDeviceController> controllers;

        /// <inheritdoc />
        public abstract string Name { get; }

        /// <inheritdoc />
        public event EventHandler<TriggerEventArgs> Changed;

        /// <summary>
        /// Gets the current device controller list.
        /// </summary>
        public IDomainObjectList<IDeviceController> Controllers => this.controllers;

        /// <summary>
        /// Gets the path to the property that should be observed.
        /// </summary>
        public abstract string Path { get; }

        /// <summary>
        /// Gets the Atoms services.
        /// </summary>
        protected IAtomsServices AtomsServices { get; private set; }

        /// <summary>
        /// Initializes a new instance of the DeviceControllerPropertyRootChangedTriggerBase class.
        /// </summary>
        /// <param name="objectStore">The object store.</param>
        /// <param name="atomsServices">The atoms services used to get the currently used cells controllers.</param>
        protected DeviceControllerPropertyRootChangedTriggerBase(
            IObjectStore objectStore,
            IAtomsServices atomsServices)
        {
            this.AtomsServices = atomsServices;
            // With a null store no solution events are attached, so no controller is ever watched.
            if (objectStore != null)
            {
                objectStore.Solution.SolutionOpened += this.OnSolutionOpened;
                objectStore.Solution.SolutionClosed += this.OnSolutionClosed;
            }
        }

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
        /// Called when the solution is about to be closed.
        /// </summary>
        /// <param name="sender">The sender of the event.</param>
        /// <param name="e">The event arguments.</param>
        protected virtual void OnSolutionClosed(object sender, EventArgs e)
        {
            // A close with no prior successful open leaves the list null, so there is nothing to
            // detach.
            if (this.controllers == null)
            {
                return;
            }

            // The list handler is detached before the property handlers, so no Add or Remove runs
            // during teardown.
            this.controllers.ListChanged -= this.OnDeviceControllersChanged;
            foreach (var controller in this.controllers)
            {
                this.Remove(controller);
            }
            // Clearing the list makes a second close a no-op and lets the next open start from
            // scratch.
            this.controllers = null;
        }

        /// <summary>
        /// Called when a solution is opened.
        /// </summary>
        /// <param name="sender">The sender of the event.</param>
        /// <param name="eventArgs">The event arguments.</param>
        protected virtual void OnSolutionOpened(object sender, EventArgs eventArgs)
        {
            // Without a cell nothing is watched until the next open.
            if (this.AtomsServices != null && this.AtomsServices.TheCell != null)
            {
                this.controllers = this.AtomsServices.TheCell.DeviceControllers;

                foreach (var controller in this.controllers)
                {
                    this.Add(controller);
                }

                // Existing controllers are hooked before the list is observed, so each of them is
                // hooked once.
                this.controllers.ListChanged += this.OnDeviceControllersChanged;
            }
        }

        /// <summary>
        /// Called when the domain object has been changed.
        /// </summary>
        /// <param name="sender">The sender of the event.</param>
        /// <param name="e">The event argument.</param>
        protected virtual void OnPropertyObjectChanged(object sender, ObjectChangedEventArgs e)
        {
            // Only Modified alterations raise; every other alteration type is ignored.
            if (e.AlterationType == AlterationType.Modified)
            {
                this.RaiseChanged();
            }
        }

        /// <summary>
        /// Called when the device controller list has been changed.
        /// </summary>
        /// <param name="sender">The sender of the event.</param>
        /// <param name="e">The event arguments.</param>
        private void OnDeviceControllersChanged(object sender, ListChangedEventArgs e)
        {
            if (e.ListChangedType == ListChangedType.ItemAdded)
            {
                // The new controller is taken from the list at the added index. When there is no
                // such item the lookup yields null and Add does nothing.
                this.Add(this.controllers?.ElementAtOrDefault(e.NewIndex));
                return;
            }

            // Moves, resets and item edits fall through without changing any subscription.
            if (e.ListChangedType == ListChangedType.ItemDeleted)
            {
                this.Remove(sender as IDeviceController);
            }
        }

        /// <summary>
        /// Adds the change handler to the controller object.
        /// </summary>
        /// <param name="controller">The controller.</param>
        private void Add(IDeviceController controller)
        {
            if (controller == null)
            {
                return;
            }

            // Add and Remove use the same test, so Path must return the same value for the
            // trigger's lifetime or the handler cannot be found again.
            if (controller.PropertiesRoot.ContainsProperty(this.Path))
            {
                controller.PropertiesRoot.GetProperty(this.Path).ObjectChanged += this.OnPropertyObjectChanged;
            }
        }

        /// <summary>
        /// Removes the change handler from the controller object.
        /// </summary>
        /// <param name="controller">The controller.</param>
        private void Remove(IDeviceController controller)
        {
            if (controller == null)
            {
                return;
            }

            if (controller.PropertiesRoot.ContainsProperty(this.Path))
            {
                controller.PropertiesRoot.GetProperty(this.Path).ObjectChanged -= this.OnPropertyObjectChanged;
            }
        }
    }
}
