namespace BelneVel.MadaConfiguration.Interfaces
{
    using System.Collections.Generic;

    /// <summary>
    /// A catalog of kinematic machines: the view of a machines catalog handler that lists its machines.
    /// </summary>
    public interface IMachineCatalog
    {
        IEnumerable<IKinematicMachineReference> GetMachines();
    }
}
