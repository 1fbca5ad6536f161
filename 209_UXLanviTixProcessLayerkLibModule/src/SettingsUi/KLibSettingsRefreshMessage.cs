/*
 * Empty class with no members, so it carries no data.
 */
namespace UX.LanviTix.ProcessLayer.kLibModules.SettingsUi
{
    internal class KLibSettingsRefreshMessage
    {
    }
}
