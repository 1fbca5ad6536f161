/*
 * Adds a controller to the cell for a device that was found online. The device's type string is
 * mapped to a catalog controller type, and the first controller of that type in the
 * "LandaliaControllers" catalog group is used as a template. The work of adding it is passed to
 * IAddDeviceControllerToCellCommand. The controller that command produces is then given the online
 * device's base address and id, and exposed through DeviceController.
 */
using System;
using System.Linq;
using BelneVel.Atoms.Device;
using BelneVel.AtomsServices.Interfaces;
using BelneVel.Contracts.DeviceInfoService;
using Syritia.ObjectStore;

namespace BelneVel.AtomsServices.Commands.Implementation
{
    public class AddOnlineDeviceControllerToCellCommand : CommandBase, IAddOnlineDeviceControllerToCellCommand
    {
        public AddOnlineDeviceControllerToCellCommand(IObjectStore objectStore)
            : base(objectStore)
        {
        }

        public override string CommandName => "BelneVel.AddOnlineDeviceControllerToCellCommand";

        public IDeviceController DeviceController { get; private set; }

        public FullDeviceInfo DeviceInfo { get; private set; }

        public void Execute(FullDeviceInfo deviceInfo)
        {
            DeviceInfo = deviceInfo;
            Execute();
        }

        protected override void DoExecute()
        {
            // DeviceInfo is set only by Execute(FullDeviceInfo), so that overload must be the
            // entry point.
            string controllerType = GetControllerType(DeviceInfo.Type);

            ICatalogService catalogService = ObjectStore.GetService<ICatalogService>();
            // The first catalog entry whose ControllerType matches wins. Having no match is an
            // error rather than a silent no-op.
            IDeviceController template = catalogService.GetElements<IDeviceController>("LandaliaControllers")
                .FirstOrDefault(c => c.ControllerType == controllerType);

            if (template == null)
            {
                throw new InvalidOperationException("Couldn't find a valid device controller to add");
            }

            IAddDeviceControllerToCellCommand addCommand = CommandProvider.GetInstance(ObjectStore).GetCommand<IAddDeviceControllerToCellCommand>();
            addCommand.Execute(template, true);

            DeviceController = addCommand.DeviceController;

            // Overwrite base address and ID
            DeviceController.BaseAddress = DeviceInfo.BaseAddress;
            DeviceController.Identifier = DeviceInfo.Id;
        }

        /// <summary>
        /// Rewrites only two type prefixes; any other type passes through unchanged. For example,
        /// "KR C" becomes "KRC4", and a type starting "VKR C" has that text replaced by "VKRC4".
        /// </summary>
        private static string GetControllerType(string type)
        {
            if (type.StartsWith("VKR C", StringComparison.OrdinalIgnoreCase))
            {
                return type.Replace("VKR C", "VKRC4");
            }

            if (type.StartsWith("KR C", StringComparison.OrdinalIgnoreCase))
            {
                return type.Replace("KR C", "KRC4");
            }

            return type;
        }
    }
}
