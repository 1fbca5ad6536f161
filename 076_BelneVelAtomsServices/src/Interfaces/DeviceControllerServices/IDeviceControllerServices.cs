/*
 * Disposable services bound to one IDeviceController. They list that controller's kinematic
 * machines and raise events when its active devices or controller components change. Adding an
 * active device is announced through ActiveDeviceAdding, whose arguments are an
 * ActiveDeviceAddingCancelEventArgs.
 */
namespace BelneVel.AtomsServices.Interfaces.DeviceControllerServices
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;

    using Syritia.ObjectStore.Model;

    using BelneVel.Atoms;
    using BelneVel.Atoms.Device;
    using BelneVel.Atoms.KinematicMachine;
    using BelneVel.Atoms.PhysicalObject;
    using BelneVel.CoreUtil.Attributes;

    public interface IDeviceControllerServices : IDisposable
    {
        #region events

        [Description("Occurs while an active device is being added to a device controller.")]
        [LandaliaAPI("ArcTechBasic 2.0")]
        event EventHandler<ActiveDeviceAddingCancelEventArgs> ActiveDeviceAdding;

        event EventHandler<ControllerChildsChangedEventArgs<IActiveDevice>> ActiveDevicesChanged;

        event EventHandler<ControllerChildsChangedEventArgs<IControllerComponent>> ControllerComponentsChanged;

        #endregion

        #region properties

        IDeviceController DeviceController { get; }

        #endregion

        #region methods

        IEnumerable<IKinematicMachine> GetKinematicMachines();

        /// <summary>
        /// Public, so code other than the implementation can fire ActiveDeviceAdding. Handlers
        /// receive the sender and the arguments passed here, so a caller can read the arguments
        /// back after the call.
        /// </summary>
        void RaiseActiveDeviceAdding(object sender, ActiveDeviceAddingCancelEventArgs e);

        #endregion
    }
}
