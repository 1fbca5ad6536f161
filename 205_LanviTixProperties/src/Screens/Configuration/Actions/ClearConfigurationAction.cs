/*
 * Finds the open dock panel whose id is the configuration view model's name and, if one exists,
 * unloads its configurations.
 */
using System.Linq;
using Caliburn.Micro;

namespace LanviTix.Properties.Screens.Configuration.Actions
{
    public class ClearConfigurationAction
    {
        public void Execute()
        {
            var configurationsScreen = IoC.Get<TelveVo.UX.Shared.IDockAwareWindowManager>().DockPanels.FirstOrDefault(x => x.PanelId == nameof(ConfigurationViewModel)) as ConfigurationViewModel;
            configurationsScreen?.Clear();
        }
    }
}
