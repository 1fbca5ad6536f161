/*
 * Choices for which spaces the space-monitoring overview shows, from the operating area through
 * stopping and alarm spaces.
 */
namespace LanviTix.SafetyConfiguration.UI.SpaceMonitoring.AxisSliders.SpaceMonOverview.Filter
{
    public enum SpaceFilterSetting
    {
        OperatingArea,
        AllSpaces,
        ActiveSpaces,
        StoppingSpaces,
        ViolatedStoppingSpaces,
        AllAlarmSpaces,
        ActiveAlarmSpaces
    }
}
