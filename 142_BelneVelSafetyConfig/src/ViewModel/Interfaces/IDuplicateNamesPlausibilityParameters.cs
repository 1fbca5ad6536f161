using BelneVel.Interfaces.Safety;


namespace BelneVel.SafetyConfig.ViewModel.Interfaces
{
    /// <summary>
    /// Parameters for use by the <see cref="DuplicateNamesPlausibilityCheck"/> class. For internal use only.
    /// </summary>
    public interface IDuplicateNamesPlausibilityParameters
    {
        /// <summary>
        /// Only space and tool data are passed, so only names in those two sections are compared.
        /// </summary>
        ISafetySpaceData SpaceData { get; }
        ISafetyToolData ToolData { get; }
    }
}
