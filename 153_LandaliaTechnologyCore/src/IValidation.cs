namespace Landalia.TechnologyCore
{
    /// <summary>
    /// A validation attribute: a parameter validator given by a function.
    /// </summary>
    public interface IValidation : IParameterValidator
    {    }
}
