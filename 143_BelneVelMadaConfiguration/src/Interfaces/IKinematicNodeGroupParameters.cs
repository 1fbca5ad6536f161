namespace BelneVel.MadaConfiguration.Interfaces
{
    /// <summary>
    /// Base of the controller-specific kinematic node group parameter sets.
    /// </summary>
    public interface IKinematicNodeGroupParameters : IParameters
    {
    }
}
