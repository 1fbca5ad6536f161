namespace Landalia.TechnologyCore
{
    /// <summary>
    /// The parameters a value is validated against (the inline form holding the parameter).
    /// </summary>
    public interface IParameterValidationContext : IParameterContainer
    {    }
}
