/*
 * Central entry point into the atoms model. It exposes the local controller, robot, cell and
 * object store. It hands out service interfaces for actions, paths, motion nodes, kinematic
 * machines, cells and device controllers, and answers questions about firmware versions and
 * supported I/O numbers. InitializeOpenedSolution is raised around the setup of an opened
 * solution, and PropertiesRootChanged offers path-based change subscriptions.
 */
using System;
using System.Collections.Generic;
using Syritia.ObjectStore;
using Syritia.ObjectStore.DomainObjects;
using BelneVel.Atoms;
using BelneVel.Atoms.Device;
using BelneVel.Atoms.KinematicMachine;
using BelneVel.Atoms.Path;
using BelneVel.Atoms.PhysicalObject;
using BelneVel.AtomsServices.PropertiesRootNotification;
using BelneVel.AtomsServicesInterfaces.ActionsServices;
using BelneVel.AtomsServicesInterfaces.KinematicMachineServices;
using BelneVel.AtomsServicesInterfaces.PathServices;
using BelneVel.AtomsServicesInterfaces.PhysicalObjectServices;

namespace BelneVel.AtomsServicesInterfaces
{
    /// <summary>
    /// As an IServiceProvider it also answers GetService(Type) lookups, beside the typed getters
    /// below.
    /// </summary>
    public interface IAtomsServices : IServiceProvider
    {
        event EventHandler InitializeOpenedSolution;

        IDeviceController LocalDeviceController { get; }

        IKinematicMachine LocalRobot { get; }

        IObjectStore ObjectStore { get; }

        IPropertiesRootNotifier PropertiesRootChanged { get; }

        ICell TheCell { get; }

        /// <summary>
        /// ContainsProperty, CreateProperty&lt;T&gt; and GetPropertyValue&lt;T&gt; address a domain
        /// object's properties by name, and T fixes the value type at the call site.
        /// </summary>
        bool ContainsProperty(IDomainObject domainObject, string propertyName);

        ICell CreateCell(string displayName, Syritia.ObjectStore.Model.IRoot parent);

        Syritia.ObjectStore.Model.IProperty CreateProperty<T>(IDomainObject domainObject, string propertyName, T value);

        IActionsServices GetActionsServices();

        BelneVel.AtomsServices.Interfaces.PhysicalObjectServices.IActiveDeviceService GetActiveDeviceService(ITcpReference tcpReference);

        IDictionary<string, IList<string>> GetAllSupportedVersions();

        /// <summary>
        /// The true flag turns any call to this overload into a compile error, so callers must use
        /// GetCellServices(cell) instead.
        /// </summary>
        [Obsolete("Use the overload without the checkOnline parameter", true)]
        BelneVel.AtomsServices.Interfaces.CellServices.ICellServices GetCellServices(ICell cell, bool checkOnline);

        BelneVel.AtomsServices.Interfaces.CellServices.ICellServices GetCellServices(ICell cell);

        BelneVel.AtomsServices.ControllerSettings GetControllerSettings(IDeviceController deviceController);

        BelneVel.AtomsServices.Interfaces.DeviceControllerServices.IDeviceControllerServices GetDeviceControllerServices(IDeviceController controller);

        IKinematicMachineServices GetKinematicMachineServices(IKinematicMachine kinematicMachine);

        /// <summary>
        /// The four GetLatestVersion overloads take either a controller instance or a controller
        /// type string, and each can be narrowed by a firmware version string.
        /// </summary>
        string GetLatestVersion(IDeviceController deviceController);

        string GetLatestVersion(IDeviceController deviceController, string firmwareVersion);

        string GetLatestVersion(string controllerType);

        string GetLatestVersion(string controllerType, string firmwareVersion);

        BelneVel.AtomsServices.IMotionNodeServices GetMotionNodeServices(IMotionNode motionNode);

        IPathServices GetPathServices(IPath path);

        IPhysicalObjectServices GetPhysicalObjectServices();

        T GetPropertyValue<T>(IDomainObject domainObject, string propertyName);

        IList<string> GetRequiredFiles(IDeviceController controller);

        IEnumerable<int> GetSupportedIoNumbers(IDeviceController deviceController, string firmwareVersion);

        IEnumerable<string> GetSupportedVersions(IDeviceController deviceController);

        bool IsComplete(IDeviceController deviceController);
    }
}
