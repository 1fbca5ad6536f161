namespace Landalia.TechnologyCore
{
    /// <summary>
    /// IValidation contract of the inline-form core.
    /// </summary>
    public interface IValidation : IParameterValidator
    {    }
}
