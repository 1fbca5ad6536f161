/*
 * Builds tool view models by tool number and controller id, for configuration and for the
 * overview.
 */
namespace LanviTix.SafetyConfiguration.UI.Tools
{
    public interface IToolViewModelFactory
    {
        ToolViewModel CreateToolViewModel(uint toolNumber, string controllerId);

        ToolOverviewViewModel CreateToolViewModelForOverview(uint toolNumber, string controllerId);
    }
}
