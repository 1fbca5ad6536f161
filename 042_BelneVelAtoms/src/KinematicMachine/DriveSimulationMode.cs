/*
 * Drive simulation settings with explicit values 0 to 15, each name distinct. On is 0 and Off is
 * 1, so a default-initialised value reads as On.
 */
using Syritia.ObjectStore.DomainObjects;

namespace BelneVel.Atoms.KinematicMachine
{
    public enum DriveSimulationMode
    {
        On = 0,
        Off = 1,
        // Names used by the MadaConfiguration code.
        None = 2,
        Async = 3,
        Disabled = 4,
        Hardware = 5,
        Motion = 6,
        Simulated = 7,
        SimulatedDriveSystem = 8,
        Static = 9,
        Virtual = 10,
        Real = 11,
        Simulation = 12,
        OLD = 13,
        NEW = 14,
        DriveControllerAxis = 15,
    }
}
