/*
 * Resolves an enum-valued parameter by its string id within the owning ParameterDataObject.
 */
namespace BelneVel.SafetyConfig.Interfaces
{
    using BelneVel.Interfaces.Safety;
    using BelneVel.SafetyConfig.ViewModel.Model;

    /// <summary>
    /// Provides enum parameters.
    /// </summary>
    public interface IEnumParameterRepository
    {
        IEnumValueData GetParameterById(ParameterDataObject owner, string id);
    }
}
