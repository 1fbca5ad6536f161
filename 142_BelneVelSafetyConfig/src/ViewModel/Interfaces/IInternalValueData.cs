using System.ComponentModel;
using BelneVel.Interfaces.Safety;
using BelneVel.SafetyConfig.Repositories.ParameterInfoRepositories.DevUserSettings;
using BelneVel.SafetyConfig.ViewModel.Model;
using BelneVel.SafetyConfig.ViewModel.PlausibilityCheck;


namespace BelneVel.SafetyConfig.ViewModel.Interfaces
{
    /// <summary>
    /// Interface for internal use like in plausibility checks and safety config generators
    /// </summary>
    public interface IInternalValueData : IValueData, IDataErrorInfo, INotifyPropertyChanged
    {
        /// <summary>
        /// Owner ties the value back to its parameter data object, so a check can report where an
        /// error belongs.
        /// </summary>
        ParameterDataObject Owner { get; }
        Parameter Parameter { get; }
        PlausibilityErrorInfo GetPlausibilityErrorInfo();
    }
}
