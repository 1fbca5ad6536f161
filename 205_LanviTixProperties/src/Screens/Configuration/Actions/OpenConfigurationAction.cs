/*
 * Holds an item and, when executed, finds the configuration dock panel by its id and shows the
 * item there; when no such panel is open, nothing happens.
 */
using System.Linq;
using Caliburn.Micro;

namespace LanviTix.Properties.Screens.Configuration.Actions
{
    public class OpenConfigurationAction
    {
        private readonly object configItem;

        public OpenConfigurationAction(object configItem)
        {
            this.configItem = configItem;
        }

        public void Execute()
        {
            var configurationsScreen = IoC.Get<TelveVo.UX.Shared.IDockAwareWindowManager>().DockPanels.FirstOrDefault(x => x.PanelId == nameof(ConfigurationViewModel)) as ConfigurationViewModel;
            configurationsScreen?.Show(configItem);
        }
    }
}
