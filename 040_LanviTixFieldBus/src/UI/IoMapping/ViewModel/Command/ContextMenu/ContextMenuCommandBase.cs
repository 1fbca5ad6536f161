/*
 * Base for IO tree panel context menu entries that act on the signals selected in one panel. It
 * wires ActionItem's canExecute and executeAction delegates to that panel's selection. Derived
 * classes supply only two delegates, one that decides and one that acts, and both receive the
 * parsed signal provider and signals. Any PropertyChanged on the panel triggers EvaluateCanExecute
 * again.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using LanviTix.FieldBus.Interfaces;
using LanviTix.FieldBus.UI.IoMapping.Interface;
using TelveVo.Create3D;
using TelveVo.UX.Shared;
using ISignal = LanviTix.FieldBus.Interfaces.ISignal;

namespace LanviTix.FieldBus.UI.IoMapping.ViewModel.Command.ContextMenu
{
    internal abstract class ContextMenuCommandBase : ActionItem
    {
        /// <summary>
        /// Child menu entries, exposed as SubItems so a menu can nest them.
        /// </summary>
        private readonly ObservableCollection<ContextMenuCommandBase> subItems = 
            new ObservableCollection<ContextMenuCommandBase>();

        protected ContextMenuCommandBase(
            IMessageService messageService,
            IIoTreePanelViewModel ioPanelViewModel, 
            string id, 
            string translatedText, 
            string iconText) : base(
                id, 
                translatedText, 
                iconText)
        {
            MessageService = messageService;
            IoPanelViewModel = ioPanelViewModel;

            // Reads SelectedDataItems at each call, so the check follows the current selection
            // rather than the one at construction.
            canExecute = () => CanExecuteAction(ioPanelViewModel.SelectedDataItems);
            executeAction = ExecuteAction;
            ToolTipContent = translatedText;
            ioPanelViewModel.PropertyChanged += OnSelectionChanged;
            // Called during base construction, before any derived constructor body has run.
            EvaluateCanExecute();
        }

        protected abstract Func<ISignalProvider, IEnumerable<ISignal>, bool> CanExecuteContextMenuCommand { get; }
        protected abstract Action<ISignalProvider, IEnumerable<ISignal>> ExecuteContextMenuCommand { get; }

        public IIoTreePanelViewModel IoPanelViewModel { get; }
        public ObservableCollection<ContextMenuCommandBase> SubItems => subItems;

        protected IMessageService MessageService { get; }

        private bool CanExecuteAction(object[] nodes)
        {
            var nodeToSignalConverter = new NodeToSignalConverter(nodes);
            // Fails when the selection has no signal under a parent node or when the first
            // selected node's parent is not an ISignalProvider. The derived check is then skipped.
            if (!nodeToSignalConverter.TryParse)
            {
                return false;
            }

            return CanExecuteContextMenuCommand.Invoke(
                nodeToSignalConverter.SignalProvider,
                nodeToSignalConverter.Signals);
        }

        private void ExecuteAction()
        {
            var nodeToSignalConverter = new NodeToSignalConverter(IoPanelViewModel.SelectedDataItems);
            if (!nodeToSignalConverter.TryParse)
            {
                return;
            }

            // Exceptions from the derived action are not rethrown; they are reported to the
            // message service at ERROR level with the exception message.
            try
            {
                ExecuteContextMenuCommand.Invoke(nodeToSignalConverter.SignalProvider, nodeToSignalConverter.Signals);
            }
            catch (Exception e)
            {
                MessageService.AppendMessage($"Error in {executeAction}: {e.Message}", MessageLevel.ERROR);
            }
        }

        private void OnSelectionChanged(object sender, EventArgs e)
        {
            EvaluateCanExecute();
        }
    }
}
