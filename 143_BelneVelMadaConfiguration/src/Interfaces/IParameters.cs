namespace BelneVel.MadaConfiguration.Interfaces
{
    /// <summary>
    /// Common base of the parameter sets the parameters factory creates for a domain object.
    /// </summary>
    public interface IParameters
    {
    }
}
