/*
 * Builds WPF ListCollectionView objects over a list of safety axes, one method for each axis
 * table. Every method takes the axes and the owning view model. Three of them also take the data
 * their table depends on: common safety data, the safety-stop enable value, or one monitoring
 * space.
 */
namespace BelneVel.SafetyConfig.Interfaces
{
    using System.Collections.Generic;
    using System.Windows.Data;
    using BelneVel.Interfaces.Safety;
    using BelneVel.SafetyConfig.ViewModel.Interfaces;

    /// <summary>
    /// Creates the axis list views.
    /// </summary>
    public interface IAxisListViewProvider
    {
        ListCollectionView CreateBrakingBeforeRestrictedAreasAxesViewmodel(IList<ISafetyAxis> safetyAxes, ISafetyConfigBaseVM viewModel);

        ListCollectionView CreateMonitoredAxesViewmodel(IList<ISafetyAxis> safetyAxes, ICommonSafetyData commonData, ISafetyConfigBaseVM viewModel);

        ListCollectionView CreateRefPosAxesViewmodel(IList<ISafetyAxis> safetyAxes, ISafetyConfigBaseVM viewModel);

        ListCollectionView CreateSafetyStopAxesViewmodel(IList<ISafetyAxis> safetyAxes, IEnumValueData safetyStopEnabled, ISafetyConfigBaseVM viewModel);

        ListCollectionView CreateSpaceMonitoringAxesViewmodel(IList<ISafetyAxis> safetyAxes, ISafetyMonitoringSpace monitoringSpace, ISafetyConfigBaseVM viewModel);
    }
}
