/*
 * Keeps a set of device controllers in step with the framework's current controller list and turns
 * differences into ControllerAdded, ControllerRemoved and ControllerUpdated events. Each
 * controller is identified by its domain object path, which also serves as the controllerId in
 * lookups. Each tracked controller has its ObjectChanged handler attached, and that handler is
 * detached when the controller leaves the set. The set is refreshed at construction, on a lookup
 * miss and on every full listing, and it is emptied when the layout closes.
 */
using Syritia.ObjectStore.DomainObjects;
using Syritia.ObjectStore.Model;
using LanviTix.SafetyConfiguration.Contracts;
using LanviTix.SafetyConfiguration.Contracts.Interfaces;
using BelneVel.Atoms.Device;
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Linq;
using TelveVo.Create3D;

namespace LanviTix.SafetyConfiguration.InfrastructureServices
{
    [Export(typeof(IDeviceControllerTracker))]
    public class DeviceControllerTracker : IDeviceControllerTracker
    {
        private readonly ISyritiaFrameworkDataAccess syritiaFrameworkAccess;
        /// <summary>
        /// Holds exactly the controllers whose ObjectChanged handler is currently attached. Adding
        /// and removing go only through AddController and InternalRemoveController, which keep the
        /// handler and the set membership in step.
        /// </summary>
        private readonly HashSet<IDeviceController> knownControllers = new HashSet<IDeviceController>();

        [ImportingConstructor]
        public DeviceControllerTracker([Import] ISyritiaFrameworkDataAccess syritiaFrameworkAccess, [Import] IApplication application)
        {
            this.syritiaFrameworkAccess = syritiaFrameworkAccess;
            // This runs before any caller can subscribe, so ControllerAdded is raised for the
            // initial controllers with no handlers attached.
            UpdateControllers();

            application.LayoutClosed += Application_LayoutClosed;
        }

        /// <summary>
        /// For all three events the sender argument is the controller's ControllerDto, and the
        /// event args carry its path.
        /// </summary>
        public event EventHandler<ControllerChangedEventArgs> ControllerAdded;
        public event EventHandler<ControllerChangedEventArgs> ControllerRemoved;
        public event EventHandler<ControllerChangedEventArgs> ControllerUpdated;

        public string GetControllerPath(IDeviceController controller)
        {
            return syritiaFrameworkAccess.GetDomainObjectPath(controller);
        }

        public ControllerDto GetDeviceControllerDto(string controllerId)
        {
            // Checks the cached set first, so a hit costs no framework query.
            var controller = knownControllers.FirstOrDefault(controller => GetControllerPath(controller).Equals(controllerId));
            if (controller != null)
            {
                return CreateControllerDto(controller);
            }

            // On a miss the set is refreshed once, so a controller created since the last refresh
            // can still be found. If it is still absent, the method throws.
            UpdateControllers();

            controller = knownControllers.FirstOrDefault(controller => GetControllerPath(controller).Equals(controllerId));
            if (controller == null)
            {
                throw new InvalidOperationException("No controller with requested controllerId");
            }

            return CreateControllerDto(controller);
        }

        public IEnumerable<ControllerDto> GetDeviceControllerDtos()
        {
            UpdateControllers();

            // Select is lazy, so the DTOs are built from the set's contents at the time the caller
            // enumerates them.
            return knownControllers.Select(CreateControllerDto);
        }

        private void AddController(IDeviceController controller)
        {
            knownControllers.Add(controller);
            controller.ObjectChanged += DeviceController_ObjectChanged;

            ControllerAdded?.Invoke(CreateControllerDto(controller), new ControllerChangedEventArgs(GetControllerPath(controller)));
        }

        private void Application_LayoutClosed(object sender, LayoutClosedEventArgs e)
        {
            RemoveAllKnownControllers();
        }

        private ControllerDto CreateControllerDto(IDeviceController controller)
        {
            return new ControllerDto(GetControllerPath(controller), controller.ActiveDevices, controller.Options, controller.DisplayName, controller.ControllerType, controller.FirmwareVersion);
        }

        private void DeviceController_ObjectChanged(object sender, ObjectChangedEventArgs e)
        {
            // Notifications from any sender that is not a controller are ignored.
            if (sender is not IDeviceController controller)
            {
                return;
            }

            // A controller reported as removed by the object store is dropped and ControllerRemoved
            // is raised.
            if (e.AlterationType == AlterationType.ObjectRemoved)
            {
                RemoveController(controller);
                return;
            }

            ControllerUpdated?.Invoke(CreateControllerDto(controller), new ControllerChangedEventArgs(GetControllerPath(controller)));
        }

        private void RemoveAllKnownControllers()
        {
            // The set is copied because RemoveController removes entries from it during the loop.
            foreach (var deviceController in knownControllers.ToList())
            {
                RemoveController(deviceController);
            }
        }

        private void RemoveController(IDeviceController deviceController)
        {
            InternalRemoveController(deviceController);

            // The DTO is built from the controller object after it has left the set, so removal
            // events can still report its details.
            ControllerRemoved?.Invoke(CreateControllerDto(deviceController), new ControllerChangedEventArgs(GetControllerPath(deviceController)));
        }

        private void InternalRemoveController(IDeviceController deviceController)
        {
            knownControllers.Remove(deviceController);
            deviceController.ObjectChanged -= DeviceController_ObjectChanged;
        }

        private void UpdateControllers()
        {
            IDomainObjectList<IDeviceController> controllers = syritiaFrameworkAccess.GetControllers();
            // A null list is treated as an empty one, and every known controller is removed.
            if (controllers == null)
            {
                RemoveAllKnownControllers();
                return;
            }

            // Removals run before additions. For example, if the known set is {A,B} and the
            // framework list is {B,C}, A raises ControllerRemoved and then C raises
            // ControllerAdded, while B is left untouched.
            foreach (var controller in knownControllers.Where(controller => !controllers.Contains(controller)).ToList())
            {
                RemoveController(controller);
            }

            foreach (var controller in controllers.Where(controller => !knownControllers.Contains(controller)))
            {
                AddController(controller);
            }
        }
    }
}
