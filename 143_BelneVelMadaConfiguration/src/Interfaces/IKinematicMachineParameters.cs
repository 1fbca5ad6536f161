namespace BelneVel.MadaConfiguration.Interfaces
{
    /// <summary>
    /// Base of the controller-specific kinematic machine parameter sets.
    /// </summary>
    public interface IKinematicMachineParameters : IParameters
    {
    }
}
