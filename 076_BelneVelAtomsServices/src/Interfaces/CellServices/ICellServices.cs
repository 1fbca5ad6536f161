namespace BelneVel.AtomsServices.Interfaces.CellServices
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;


    using BelneVel.Atoms;
    using BelneVel.Atoms.KinematicMachine;
    using BelneVel.Atoms.PhysicalObject;
    using BelneVel.AtomsServices.Interfaces.DeviceControllerServices;

    using Syritia.ObjectStore.Model;
    using BelneVel.Atoms.Device;
    using BelneVel.Atoms.Kinematic;
    using Syritia.ObjectStore;

    /// <summary>
    /// Cell-wide view of controllers, active devices, physical objects and teams, with a change
    /// event for each.
    /// </summary>
    public interface ICellServices
    {
        #region events

        event EventHandler<ControllerChildsChangedEventArgs<IActiveDevice>> CellActiveDevicesChanged;

        event EventHandler<ControllerChildsChangedEventArgs<IControllerComponent>> CellControllerComponentsChanged;

        event EventHandler<DeviceControllersChangedEventArgs<IDeviceController>> DeviceControllersChanged;

        event ListChangedEventHandler GeometricChanged;

        /// <summary>
        /// This event carries no data, so handlers must query again for the current online
        /// controllers.
        /// </summary>
        event EventHandler OnlineControllersChanged;

        event EventHandler<PhysicalObjectsChangedEventArgs<IPhysicalObject>> PhysicalObjectsChanged;

        event EventHandler<DomainObjectsListChangedEventArgs<IRoboTeam>> RoboTeamsChanged;

        #endregion

        #region properties

        ICell Cell { get; }

        #endregion

        #region methods

        /// <summary>
        /// Generic over T so the caller gets back the same concrete type it passed in.
        /// </summary>
        T AddPhysicalObject<T>(string displayName, T physicalObject)
            where T : class, IPhysicalObject;

        /// <summary>
        /// Starts the process of finding the online available controllers.
        /// Watch out: If you call this method while callback methods are
        /// registered in external tools, than the method can take a very
        /// long time.
        /// Because this class uses a windows message pump for async comunication,
        /// some calls could be suspended infinitely.
        /// </summary>
        /// <param name="userCallback">User callback</param>
        /// <param name="stateObject">State object</param>
        /// <returns>Task object.</returns>
        IAsyncResult BeginGetOnlineControllers(
            AsyncCallback userCallback,
            object stateObject);

        /// <summary>
        /// Completes BeginGetOnlineControllers; by the usual Begin/End pattern, pass its
        /// IAsyncResult and call this once per Begin.
        /// </summary>
        IList<IOnlineDeviceController> EndGetOnlineControllers(IAsyncResult result);

        IEnumerable<IKinematicMachine> GetKinematicMachines();

        /// <summary>
        /// Takes the master machine and returns the machines that are its motion slaves.
        /// </summary>
        IEnumerable<IKinematicMachine> GetMotionSlaves(
            IKinematicMachine motionMaster);

        #endregion
    }

}
