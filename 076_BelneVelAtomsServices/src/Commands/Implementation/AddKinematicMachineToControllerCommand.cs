/*
 * Attaches an active device to a device controller in steps. It raises an adding event that
 * handlers may cancel, then adds a required option to the controller when one is described and can
 * be added. Next it places the device into the controller's cell when it is a catalog object or
 * not in a cell, and finally links the device to the controller. Execute stores the controller,
 * device and behavior in properties first. AddedDevice follows the device through each step, and
 * ExternalFilesModified records whether the option step changed external files.
 */
using System;
using System.Linq;
using Syritia.ObjectStore;
using BelneVel.Atoms;
using BelneVel.Atoms.Device;
using BelneVel.Atoms.Kinematic;
using BelneVel.AtomsServices.ExtensionMethods;
using BelneVel.AtomsServices.Interfaces;
using BelneVel.AtomsServices.Interfaces.DeviceControllerServices;
using BelneVel.AtomsServices.OptionHandling;
using BelneVel.AtomsServices.OptionHandling.CommandBehavior;
using BelneVel.AtomsServicesInterfaces;

namespace BelneVel.AtomsServices.Commands.Implementation
{
    public class AddKinematicMachineToControllerCommand : CommandBase, IAddKinematicMachineToControllerCommand
    {
        /// <summary>
        /// Used only to look up the controller's services so the adding event can be raised.
        /// </summary>
        private readonly IAtomsServices atomsServices;

        public AddKinematicMachineToControllerCommand(IObjectStore objectStore, IAtomsServices atomsServices) : base(objectStore)
        {
            this.atomsServices = atomsServices;
        }

        /// <summary>
        /// Gets or sets the option command behavior. It defines which sub commands are to be executed and what are
        /// the parameters to these sub commands.
        /// </summary>
        public IAddOptionCommandBehavior AddOptionCommandBehavior { get; private set; }

        /// <summary>
        /// Gets the added activeDevice.
        /// </summary>
        public IActiveDevice AddedDevice { get; private set; }

        /// <summary>
        /// Set to true only when the nested add-option command reports modified files; nothing in
        /// this class sets it back to false.
        /// </summary>
        public bool ExternalFilesModified { get; private set; }


        public override string CommandName => "BelneVel.AddKinematicMachineCommand";

        /// <summary>
        /// Gets the device controller.
        /// </summary>
        public IDeviceController Controller { get; private set; }

        /// <summary>
        /// Gets the kinematic activeDevice.
        /// </summary>
        public IActiveDevice ActiveDevice { get; private set; }

        /// <summary>
        /// Executes the specified controller.
        /// </summary>
        /// <param name="controller">The device controller.</param>
        /// <param name="activeDevice">The kinematic activeDevice.</param>
        /// <param name="commandBehavior">The option command behavior. If <c>null</c>, default behavior is used.</param>
        public void Execute(IDeviceController controller, IActiveDevice activeDevice, IAddOptionCommandBehavior commandBehavior)
        {
            Controller = controller;
            ActiveDevice = activeDevice;
            // The behavior is handed unchanged to the add-option command.
            AddOptionCommandBehavior = commandBehavior;
            Execute();
        }

        protected override void DoExecute()
        {
            if (Controller == null)
            {
                throw new InvalidOperationException("The device controller can not be null");
            }

            if (ActiveDevice == null)
            {
                throw new InvalidOperationException("The kinematic activeDevice can not be null");
            }

            // A cancelled event returns before any change is made.
            if (EventCancelsAddActiveDevice())
            {
                return;
            }

           /*
            * new behavior: 
            * if addActiveDevice needs options required, they get added automatically 
            */
            var option = ActiveDevice.GetOptionDescriptionFromActiveDevice(ObjectStore);
            // The option is added only when one exists and CanAddOption allows it. A failed add
            // ends the command, while an option that cannot be added is skipped and the device is
            // still attached.
            if (option != null && OptionCommandHelper.CanAddOption(Controller, option) && !TryAddOptionToController(option))
            {
                return;
            }

            // Catalog devices, and devices whose parent is not a cell, are first placed into the
            // controller's parent cell; a device already held by a cell is used as it is.
            if (ObjectStore.DomainObjectManager.IsCatalogObject(ActiveDevice) || !(ActiveDevice.Parent is ICell))
            {
                // Placement uses the offset of the first geometric state, or Frame.Zero when there
                // are no states or that first state is null.
                var offset = ActiveDevice.GeometricStates.FirstOrDefault()?.Offset ?? Frame.Zero;
                // If the controller's parent is not an ICell, the as-cast passes null to the
                // nested command.
                var addPhysicalObjectCommand = new AddPhysicalObjectToCellCommand(ObjectStore, ActiveDevice, null, offset, Controller.Parent as ICell);
                addPhysicalObjectCommand.Execute();

                AddedDevice = addPhysicalObjectCommand.PhysicalObject as IActiveDevice;

                if (AddedDevice == null)
                {
                    return; // device was not loaded
                }
            }
            else
            {
                AddedDevice = ActiveDevice;
            }

            // The link command's ActiveDevice replaces AddedDevice, so callers see the device as
            // that command returns it.
            var addActiveDeviceToControllerCommand = new AddActiveDeviceToControllerCommand(ObjectStore, AddedDevice, Controller);
            addActiveDeviceToControllerCommand.Execute();
            AddedDevice = addActiveDeviceToControllerCommand.ActiveDevice;

        }

        /// <summary>
        /// Returns false without raising anything when the controller has no services; otherwise
        /// handlers can set Cancel on the shared event args.
        /// </summary>
        private bool EventCancelsAddActiveDevice()
        {
            var activeDeviceAddingCancelEventArgs = new ActiveDeviceAddingCancelEventArgs(Controller, ActiveDevice);
            IDeviceControllerServices deviceControllerServices = atomsServices.GetDeviceControllerServices(Controller);
            if (deviceControllerServices == null)
            {
                return false;
            }
            deviceControllerServices.RaiseActiveDeviceAdding(this, activeDeviceAddingCancelEventArgs);

            return activeDeviceAddingCancelEventArgs.Cancel;
        }

        private bool TryAddOptionToController(IOptionDescription option)
        {
            // The add-option command comes from the store's command provider service instead of
            // being constructed here.
            var addOptionCommand = ObjectStore.GetService<ICommandProvider>().GetCommand<IAddOptionCommand>(ObjectStore);
            addOptionCommand.Execute(Controller, option, AddOptionCommandBehavior);

            if (addOptionCommand.ExternalFilesModified)
            {
                ExternalFilesModified = true;
            }
            return addOptionCommand.Successful;
        }
    }
}
