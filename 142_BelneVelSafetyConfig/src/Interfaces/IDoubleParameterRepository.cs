/*
 * Resolves a double-valued parameter by its string id within the ParameterDataObject that owns it.
 */
namespace BelneVel.SafetyConfig.Interfaces
{
    using BelneVel.Interfaces.Safety;
    using BelneVel.SafetyConfig.ViewModel.Model;

    /// <summary>
    /// Provides double parameters.
    /// </summary>
    public interface IDoubleParameterRepository
    {
        IDoubleValueData GetParameterById(ParameterDataObject owner, string id);
    }
}
