namespace BelneVel.MadaConfiguration.Interfaces
{
    /// <summary>
    /// Base of the controller-specific parameter sets.
    /// </summary>
    public interface IControllerParameters : IParameters
    {
    }
}
