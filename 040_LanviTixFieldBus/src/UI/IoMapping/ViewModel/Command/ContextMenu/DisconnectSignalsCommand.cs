/*
 * Lets the user remove the connections selected in the mapping view's connection panel, both as an
 * ActionItem and as a WPF ICommand. Both routes share one availability rule: at least one selected
 * connection must be disconnectable. Execution passes the selected connections' Data to
 * MainConnectionManager.DeleteConnections. Selection changes in the connection panel re-evaluate
 * availability.
 */
using System.Linq;
using System.Windows.Input;
using LanviTix.FieldBus.Icons;
using LanviTix.FieldBus.Interfaces;
using LanviTix.FieldBus.Properties;
using LanviTix.FieldBus.UI.IoMapping.Interface;
using TelveVo.UX.Shared;

namespace LanviTix.FieldBus.UI.IoMapping.ViewModel.Command.ContextMenu
{
    internal class DisconnectSignalsCommand : ActionItem, ICommand
    {
        private readonly IIoMappingViewModel ioMappingViewModel;
        private static readonly string iconName = IconNames.UnConnect;
        private static readonly string TranslatedText = Resource.DisconnectSignalsCommand;
        private static readonly string id = "DisconnectSignalsCommand";

        public DisconnectSignalsCommand(IIoMappingViewModel ioMappingViewModel) : base(id, TranslatedText, iconName)
        {
            this.ioMappingViewModel = ioMappingViewModel;
            // Reads SelectedDataItems on each evaluation, so availability follows the current
            // selection.
            canExecute = () => CanExecuteAction(ioMappingViewModel.IoConnectionPanel.SelectedDataItems);
            executeAction = ExecuteAction;
            ToolTipContent = TranslatedText;
            ioMappingViewModel.IoConnectionPanel.PropertyChanged += OnSelectionChanged;
        }

        public bool CanExecute(object parameter)
        {
            return CanExecuteAction(ioMappingViewModel.IoConnectionPanel.SelectedDataItems);
        }

        public event System.EventHandler CanExecuteChanged
        {
            add => CommandManager.RequerySuggested += value;
            remove => CommandManager.RequerySuggested -= value;
        }

        public void Execute(object parameter)
        {
            ExecuteAction();
        }

        private bool CanExecuteAction(object[] nodes)
        {
            // Cast throws InvalidCastException if a selected item is not an IConnectionWrapper. A
            // null selection array yields false below.
            var dataItems = nodes?.Cast<IConnectionWrapper>().ToList();
            if (dataItems != null && dataItems.Any())
            {
                // One disconnectable item is enough: selecting one disconnectable and two fixed
                // connections still returns true.
                return dataItems.Select(x => x.Data).Any(x => x.Disconnectable);
            }

            return false;
        }

        private void ExecuteAction()
        {
            // Shows the wait cursor until the dispatcher is idle again.
            UiServices.SetBusyState();
            // Reads the selection again from the panel at this moment instead of reusing the array
            // the availability check saw.
            var dataItems = ioMappingViewModel.IoConnectionPanel.SelectedDataItems?.Cast<IConnectionWrapper>().ToList();
            if (dataItems != null && dataItems.Any())
            {
                if (dataItems.Select(x => x.Data).Any())
                {
                    ioMappingViewModel.MainConnectionManager.DeleteConnections(dataItems.Select(x => x.Data));
                }
            }
        }

        private void OnSelectionChanged(object sender, System.EventArgs e)
        {
            EvaluateCanExecute();
        }
    }
}
