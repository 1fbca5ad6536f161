namespace Landalia.TechnologyCore
{
    /// <summary>
    /// IParameterValidationContext contract of the inline-form core.
    /// </summary>
    public interface IParameterValidationContext : IParameterContainer
    {    }
}
