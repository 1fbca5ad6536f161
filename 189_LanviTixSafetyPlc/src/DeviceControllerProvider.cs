/*
 * Tracks the device controllers of the current cell and reports each one joining or leaving
 * through ControllerAdded and ControllerRemoved, keyed by the controller's domain object path. The
 * constructor and the layout-loaded handler bind to the cell's DeviceControllers list and sync
 * against it. List change notifications re-run the same sync, and closing a layout reports every
 * tracked controller as removed. observedControllers is the shared state: UpdateControllers diffs
 * it against the live list, and GetController reads it.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.Composition;
using System.Linq;
using Syritia.Components;
using Syritia.ObjectStore;
using Syritia.ObjectStore.DomainObjects;
using BelneVel.Atoms.Device;
using BelneVel.AtomsServicesInterfaces;
using TelveVo.Create3D;

namespace LanviTix.SafetyPlc
{
    /// <summary>
    /// Provides <see cref="IDeviceController"/>s.
    /// </summary>
    [Export(typeof(IDeviceControllerProvider))]
    public sealed class DeviceControllerProvider : IDeviceControllerProvider, IDisposable
    {
        private readonly ISyritiaComponentFramework syritiaFramework;
        private readonly IApplication application;
        /// <summary>
        /// Maps a controller's path to its domain object; that path is the id carried in both
        /// events and accepted by GetController.
        /// </summary>
        private readonly IDictionary<string, IDeviceController> observedControllers = new Dictionary<string, IDeviceController>();
        /// <summary>
        /// The list currently subscribed to; null when services, cell or list are unavailable, or
        /// after a layout closed.
        /// </summary>
        private IDomainObjectList<IDeviceController> controllers;

        [ImportingConstructor]
        public DeviceControllerProvider(
            [Import] ISyritiaComponentFramework syritiaFramework,
            [Import] IApplication application)
        {
            this.syritiaFramework = syritiaFramework;
            this.application = application;

            var atomsServices = syritiaFramework.GetService(typeof(IAtomsServices)) as IAtomsServices;
            controllers = atomsServices?.TheCell?.DeviceControllers;

            // Without a cell, nothing is tracked until a layout is loaded.
            if (controllers != null)
            {
                // Fills the map with the controllers already present before listening for later
                // changes.
                this.UpdateControllers();
                controllers.ListChanged += this.ControllersChanged;
            }

            application.LayoutClosing += this.Application_LayoutClosing;
            application.LayoutLoaded += this.Application_LayoutLoaded;
        }

        /// <inheritdoc/>
        public event EventHandler<ControllerChangedEventArgs> ControllerAdded;

        /// <inheritdoc/>
        public event EventHandler<ControllerChangedEventArgs> ControllerRemoved;

        /// <inheritdoc/>
        public IDeviceController GetController(string controllerId)
        {
            return this.observedControllers.TryGetValue(controllerId, out var dc) ? dc : null;
        }

        /// <inheritdoc/>
        public void Dispose()
        {
            application.LayoutClosing -= this.Application_LayoutClosing;
            application.LayoutLoaded -= this.Application_LayoutLoaded;

            if (this.controllers != null)
            {
                this.controllers.ListChanged -= this.ControllersChanged;
                this.controllers = null;
            }

            // Disposal empties the map without raising ControllerRemoved, unlike layout closing.
            this.observedControllers.Clear();
        }

        private void Application_LayoutClosing(object sender, LayoutClosingEventArgs e)
        {
            // Already unbound, so there is nothing to report.
            if (this.controllers == null)
            {
                return;
            }

            this.controllers.ListChanged -= this.ControllersChanged;
            this.controllers = null;
            // Each tracked id is reported as removed, with a null sender, before the map is
            // emptied.
            foreach (var key in this.observedControllers.Keys)
            {
                this.ControllerRemoved?.Invoke(null, new ControllerChangedEventArgs(key));
            }

            this.observedControllers.Clear();
        }

        private void Application_LayoutLoaded(object sender, LayoutLoadedEventArgs e)
        {
            // Detaches from the previous list so its changes no longer reach this instance.
            if (this.controllers != null)
            {
                this.controllers.ListChanged -= this.ControllersChanged;
            }

            var atomsServices = syritiaFramework.GetService(typeof(IAtomsServices)) as IAtomsServices;
            this.controllers = atomsServices?.TheCell?.DeviceControllers;

            if (this.controllers == null)
            {
                return;
            }

            this.UpdateControllers();
            this.controllers.ListChanged += this.ControllersChanged;
        }

        private void ControllersChanged(object sender, ListChangedEventArgs e)
        {
            // Only additions and deletions trigger a sync; other change kinds are ignored.
            switch (e.ListChangedType)
            {
                case ListChangedType.ItemAdded:
                    this.UpdateControllers();
                    break;
                case ListChangedType.ItemDeleted:
                    this.UpdateControllers();
                    break;
            }
        }

        private void UpdateControllers()
        {
            // Ids whose controller is no longer in the live list, collected first so the
            // dictionary is not changed while enumerated. Example: tracked {A, B} and list {B, C}
            // removes A here and adds C below.
            var oldControllerIds = this.observedControllers
                .Where(kvp => !this.controllers.Contains(kvp.Value))
                .Select(kvp => kvp.Key)
                .ToList();

            foreach (var id in oldControllerIds)
            {
                this.observedControllers.Remove(id);
                this.ControllerRemoved?.Invoke(null, new ControllerChangedEventArgs(id));
            }

            foreach (var controller in this.controllers.Where(controller => !this.observedControllers.Values.Contains(controller)))
            {
                // The path built from the controller's parent and the controller itself becomes
                // both the dictionary key and the event id.
                var domainObjectManager = ((IObjectStore)syritiaFramework.GetService(typeof(IObjectStore)))?.DomainObjectManager;
                var controllerPath = domainObjectManager?.GetPath(controller.Parent, controller);
                // Without an object store or a path the method returns at once, and controllers
                // not yet visited in this loop wait for the next sync.
                if (controllerPath == null)
                {
                    return;
                }

                this.observedControllers[controllerPath] = controller;
                // Unlike removals, additions pass the controller itself as the sender.
                this.ControllerAdded?.Invoke(controller, new ControllerChangedEventArgs(controllerPath));
            }
        }
    }
}
