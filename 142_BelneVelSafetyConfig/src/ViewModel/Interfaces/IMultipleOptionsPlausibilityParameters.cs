namespace BelneVel.SafetyConfig.ViewModel.Interfaces
{
    /// <summary>
    /// Parameters for use by the <see cref="MultipleOptionsPlausibilityCheck"/> class. For internal use only.
    /// </summary>
    public interface IMultipleOptionsPlausibilityParameters
    {
        /// <summary>
        /// One flag per installed option; the check reads only these three.
        /// </summary>
        bool SafeOperationOption { get; }
        bool SafeRangeMonitoringOption { get; }
        bool SafeSingleBrakeOption { get; }
    }
}
