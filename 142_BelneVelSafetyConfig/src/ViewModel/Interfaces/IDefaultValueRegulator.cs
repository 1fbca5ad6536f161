namespace BelneVel.SafetyConfig.ViewModel.Interfaces
{
    /// <summary>
    /// Interface for the <see cref="DefaultValueRegulator"/> class.
    /// </summary>
    public interface IDefaultValueRegulator
    {
        /// <summary>
        /// Takes a SafeGrid parameter id and returns its default value as a double.
        /// </summary>
        double GetDefaultValue(string safeGridParamId);
    }
}
