/*
 * Builds the view models for one space of a controller, identified by space number and controller
 * id: one for configuration and one for the overview.
 */
using LanviTix.SafetyConfiguration.UI.SpaceMonitoring.SpaceConfiguration;
using LanviTix.SafetyConfiguration.UI.SpaceMonitoring.SpaceMonitoringOverview;

namespace LanviTix.SafetyConfiguration.UI.SpaceMonitoring
{
    public interface ISpaceViewModelFactory
    {
        SpaceDataViewModel CreateSpaceViewModel(uint spaceNumber, string controllerId);

        SpaceDataOverviewViewModel CreateSpaceViewModelForOverview(uint spaceNumber, string controllerId);
    }
}
