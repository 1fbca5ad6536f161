/*
 * Hands out MADA configuration services for device controllers. It keeps one
 * MadaDeviceControllerInfo per controller in a dictionary, so repeated requests for the same
 * controller return the same cached connection manager and services. It follows the solution's
 * current cell: at construction, and whenever a solution is created, opened or closed, it
 * re-attaches to the cell services' controller and active-device events. It then re-syncs the
 * dictionary with the cell's controllers. Active-device changes reported by the cell are re-raised
 * through ControllerDevicesChanged with this namespace's event-args type. The remaining getters
 * build a new object on every call.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;

using BelneVel.AtomsServices;
using BelneVel.AtomsServices.AccessRights;
using BelneVel.AtomsServices.Interfaces;
using BelneVel.AtomsServices.Interfaces.CellServices;
using BelneVel.AtomsServices.Interfaces.DeviceControllerServices;
using BelneVel.AtomsServicesInterfaces;
using BelneVel.Atoms.Device;
using BelneVel.Atoms.KinematicMachine;
using BelneVel.MadaConfiguration.Connections;
using BelneVel.MadaConfiguration.FileGenerators;
using BelneVel.MadaConfiguration.Interfaces;
using BelneVel.MadaConfiguration.Model;
using BelneVel.MadaConfiguration.Parameters;
using BelneVel.MadaConfiguration.ViewModel;

using Syritia.ObjectStore.Model;

namespace BelneVel.MadaConfiguration
{
    public class MadaServicesFactory : ParametersFactory, IMadaServicesFactory
    {
        private readonly IAtomsServices atomServices;
        /// <summary>
        /// Entries are added on demand by GetOrAddDeviceControllerInfoObject.
        /// RefreshDeviceControllers disposes and removes an entry once its controller is no longer
        /// in the cell, and clears all entries when there is no cell.
        /// </summary>
        private readonly Dictionary<IDeviceController, MadaDeviceControllerInfo> deviceControllerObjects;
        private readonly IServiceProvider serviceProvider;

        /// <summary>
        /// Cell services for the current cell. They are reset to null only when the cell
        /// disappears.
        /// </summary>
        private ICellServices cellServices;

        public MadaServicesFactory(
          IPropertiesAccessorFactory propertiesAccessorFactory,
          IServiceProvider serviceProvider)
          : base(
            propertiesAccessorFactory,
            serviceProvider.GetService<IAccessRightsManager>())
        {
            this.serviceProvider = serviceProvider;
            this.deviceControllerObjects = new Dictionary<IDeviceController, MadaDeviceControllerInfo>();
            this.atomServices = this.serviceProvider.GetServiceSafe<IAtomsServices>();

            // These handlers are lambdas that are not stored anywhere, so they stay attached for
            // the factory's lifetime.
            this.atomServices.ObjectStore.Solution.SolutionCreated += (o, args) => this.RefreshCell();
            this.atomServices.ObjectStore.Solution.SolutionOpened += (o, args) => this.RefreshCell();
            this.atomServices.ObjectStore.Solution.SolutionClosed += (o, args) => this.RefreshCell();
            // Covers a solution that is already open when the factory is constructed.
            this.RefreshCell();
        }

        public event EventHandler<ControllerChildsChangedEventArgs<IActiveDevice>> ControllerDevicesChanged;

        public IMadaAutoConfiguration GetAutoConfigurationProvider(IMadaServices madaServices)
        {
            return new MadaAutoConfiguration(this, madaServices);
        }

        public ILinearUnitConfigurationService GetLinearUnitConfigurationProvider(IKinematicMachine kinematicMachine)
        {
            if (kinematicMachine == null)
            {
                throw new ArgumentNullException("kinematicMachine");
            }
            // The checks run in this order: a null machine throws ArgumentNullException, a missing
            // controller throws ArgumentException, and a machine that is not a linear unit throws
            // NotSupportedException. The GetMadaServices call also creates the controller's cached
            // entry.
            var controller = kinematicMachine.Controller;
            if (controller == null)
            {
                throw new ArgumentException("No controller found for kinematic machine", "kinematicMachine");
            }
            var madaServices = this.GetMadaServices(controller);
            if (!madaServices.IsLinearUnit(kinematicMachine))
            {
                throw new NotSupportedException(
                  "The given kinematic machine is no linear unit. Only linear units are supported.");
            }
            return new LinearUnitConfigurationService(kinematicMachine, madaServices);
        }

        public IAxisCouplingCreatorFactory GetAxisCouplingCreatorFactory(IDeviceController controller)
        {
            return new AxisCouplingCreatorFactory(
              this.GetMadaServices(controller),
              this.serviceProvider.GetServiceSafe<ITransactionService>(),
              this.serviceProvider.GetServiceSafe<IObjectStoreConnector>(),
              this.serviceProvider.GetServiceSafe<IAccessRightsManager>());
        }

        public ICellServices GetCellServices()
        {
            // While there is no cell this returns null and tries again on the next call. Once set,
            // the cached value is returned unchanged.
            if (this.cellServices == null && this.atomServices != null && this.atomServices.TheCell != null)
            {
                this.cellServices = this.atomServices.GetCellServices(this.atomServices.TheCell);
            }
            return this.cellServices;
        }

        public IMadaConnectionManager GetConnectionManager(IDeviceController controller)
        {
            // Creates an entry even for a controller that is not in the cell. The next refresh
            // disposes and removes such an entry.
            return this.GetOrAddDeviceControllerInfoObject(controller).GetConnectionManager();
        }

        public IEnvironmentContext GetEnvironmentContext(IDeviceController controller)
        {
            // Not cached; each call returns a new context.
            return new WorkVisualEnvironmentContext(controller);
        }

        public IMadaServices GetMadaServices(IEnvironmentContext environmentContext)
        {
            // Unlike the controller overload, this result is not cached, and it passes null as the
            // device controller.
            return new MadaServices(
              this,
              environmentContext,
              this.serviceProvider,
              new KinematicMachineServicesFactory(
                environmentContext,
                this),
              null);
        }

        public IMadaServices GetMadaServices(IDeviceController controller)
        {
            return this.GetOrAddDeviceControllerInfoObject(controller).GetMadaServices();
        }

        protected virtual void FireControllerDevicesChanged(ControllerChildsChangedEventArgs<IActiveDevice> e)
        {
            // Copies the delegate to a local first, so a handler removed between the null check
            // and the call cannot cause a null invocation.
            var handler = this.ControllerDevicesChanged;
            if (handler != null)
            {
                handler(this, e);
            }
        }

        private void CellActiveDevicesChanged(
          object sender,
          BelneVel.AtomsServices.Interfaces.DeviceControllerServices.ControllerChildsChangedEventArgs<IActiveDevice> e)
        {
            // Copies every value from the AtomsServices event args into this namespace's event
            // args type.
            this.FireControllerDevicesChanged(
              new ControllerChildsChangedEventArgs<IActiveDevice>(
                e.ListChangedType,
                e.NewIndex,
                e.OldIndex,
                e.DeviceController,
                e.OldValues,
                e.CurrentValues));
        }

        private void CellDeviceControllersChanged(object sender, ListChangedEventArgs e)
        {
            // An item change leaves the set of controllers unchanged. Every other change type,
            // such as an add, delete or reset, triggers a full resync.
            if (e.ListChangedType == ListChangedType.ItemChanged)
            {
                return;
            }
            this.RefreshDeviceControllers();
        }

        private MadaDeviceControllerInfo GetOrAddDeviceControllerInfoObject(IDeviceController deviceController)
        {
            MadaDeviceControllerInfo deviceControllerInfo;
            if (this.deviceControllerObjects.TryGetValue(deviceController, out deviceControllerInfo))
            {
                return deviceControllerInfo;
            }
            // Passes this factory as the owner, so the per-controller services call back into it.
            deviceControllerInfo = new MadaDeviceControllerInfo(this, this.serviceProvider, deviceController);
            this.deviceControllerObjects.Add(deviceController, deviceControllerInfo);
            return deviceControllerInfo;
        }

        private void RefreshCell()
        {
            if (this.atomServices.TheCell != null)
            {
                this.GetCellServices();
                if (this.atomServices.TheCell.DeviceControllers != null)
                {
                    // Detaching before attaching keeps repeated refreshes for the same cell from
                    // adding duplicate handlers.
                    this.cellServices.DeviceControllersChanged -= this.CellDeviceControllersChanged;
                    this.cellServices.CellActiveDevicesChanged -= this.CellActiveDevicesChanged;
                }
                if (this.atomServices.TheCell != null)
                {
                    this.cellServices.DeviceControllersChanged += this.CellDeviceControllersChanged;
                    this.cellServices.CellActiveDevicesChanged += this.CellActiveDevicesChanged;
                }
            }
            else if (this.cellServices != null)
            {
                // With no cell, the handlers are detached and the cached cell services are
                // dropped, so the next cell gets a fresh lookup.
                this.cellServices.DeviceControllersChanged -= this.CellDeviceControllersChanged;
                this.cellServices.CellActiveDevicesChanged -= this.CellActiveDevicesChanged;
                this.cellServices = null;
            }
            // Runs in every branch, so the dictionary always matches the cell state afterwards.
            this.RefreshDeviceControllers();
        }

        private void RefreshDeviceControllers()
        {
            // With no cell, every entry is disposed and the dictionary is emptied.
            if (this.atomServices.TheCell == null)
            {
                foreach (var deviceController in this.deviceControllerObjects.Values)
                {
                    deviceController.Dispose();
                }
                this.deviceControllerObjects.Clear();
                return;
            }
            // ToList takes a snapshot of the keys, so entries can be removed below without
            // modifying the dictionary while it is being enumerated.
            var controllersToRemove = this.deviceControllerObjects.Keys.Where(
              dc => !this.atomServices.TheCell.DeviceControllers.Contains(dc)).ToList();
            for (var i = controllersToRemove.Count() - 1; i >= 0; i--)
            {
                var dc = controllersToRemove[i];
                this.deviceControllerObjects[dc].Dispose();
                this.deviceControllerObjects.Remove(dc);
            }
            // Adds entries for controllers that are new in the cell. For example, if the cell
            // holds A, B and C and the dictionary holds A and D, then D is disposed and removed,
            // and B and C are added.
            foreach (var dc in
              this.atomServices.TheCell.DeviceControllers.Where(
                dc => !this.deviceControllerObjects.ContainsKey(dc)))
            {
                this.GetOrAddDeviceControllerInfoObject(dc);
            }
        }
    }
}
