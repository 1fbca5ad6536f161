/*
 * Gives access to a controller's machine data: its services, its main kinematic, and whether it
 * has a Landalia robot. The service is IDisposable, so whoever owns it must dispose it.
 */
namespace BelneVel.SafetyConfig.MachineData
{
    using System;
    using BelneVel.Atoms.Device;
    using BelneVel.Atoms.KinematicMachine;
    using BelneVel.MadaConfiguration.Interfaces;

    /// <summary>
    /// Access to the machine data of a controller.
    /// </summary>
    public interface ISafetyMachineDataService : IDisposable
    {
        IMadaServicesFactory MadaServicesFactory { get; }

        IMadaServices GetMadaServices(IDeviceController controller);

        IKinematicMachine GetMainKinematic(IDeviceController controller);

        bool HasLandaliaRobot(IDeviceController deviceController);
    }
}
