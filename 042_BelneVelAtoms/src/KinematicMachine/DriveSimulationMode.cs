using Syritia.ObjectStore.DomainObjects;

namespace BelneVel.Atoms.KinematicMachine
{
    /// <summary>
    /// On is 0, so a default-initialised value means simulation is on.
    /// </summary>
    public enum DriveSimulationMode
    {
        On = 0,
        Off = 1,
    }
}
