/*
 * Context menu entry for grouping the selected signals. It does nothing itself and instead offers
 * one sub-item for each signal type that the signal manager allows grouping into. Its can-execute
 * check rebuilds SubItems each time it is evaluated: it clears the list, asks the manager whether
 * grouping is possible, and if so adds a GenericSubItemCommand per target type that calls
 * GroupSignals with that type. The entry is enabled only when at least one sub-item was made.
 */
using LanviTix.FieldBus.UI.IoMapping.Interface;
using System;
using System.Collections.Generic;
using System.Linq;
using LanviTix.FieldBus.Interfaces;
using LanviTix.FieldBus.Properties;
using LanviTix.FieldBus.Icons;
using TelveVo.Create3D;
using ISignal = LanviTix.FieldBus.Interfaces.ISignal;

namespace LanviTix.FieldBus.UI.IoMapping.ViewModel.Command.ContextMenu
{
    internal class GroupSignalsCommand : ContextMenuCommandBase
    {
        private static readonly string iconName = IconNames.Group;
        private static readonly string id= "GroupSignalsCommand";
        private static readonly string TranslatedText = Resource.GroupSignalsCommand;

        public GroupSignalsCommand(
            IMessageService messageService,
            IIoTreePanelViewModel ioPanelViewModel
            )
            : base(
                  messageService,
                  ioPanelViewModel,
                  id,
                  TranslatedText,
                  iconName)
        {
        }

        protected override Func<ISignalProvider, IEnumerable<ISignal>, bool> CanExecuteContextMenuCommand
        {
            get => ((signalProvider, signals) =>
            {
                // The selection is enumerated once, so CanGroupSignals and GetToGroupSignalTypes
                // both see the same list.
                var selSignals = signals.ToList();
                // The list is cleared before any check, so a failed check leaves no sub-items from
                // an earlier selection.
                SubItems.Clear();
                if (IoPanelViewModel.SignalManager == null || !IoPanelViewModel.SignalManager.CanGroupSignals(signalProvider, selSignals))
                    return false;

                GenerateSubItems(signalProvider, selSignals);
                return SubItems.Any();
            });
        }


        protected override Action<ISignalProvider, IEnumerable<ISignal>> ExecuteContextMenuCommand
        {
            get => ((signalProvider, signals) => { });
        }

        private void GenerateSubItems(ISignalProvider provider, IEnumerable<ISignal> selSignals)
        {
            foreach (var signalType in IoPanelViewModel.SignalManager
                .GetToGroupSignalTypes(provider, selSignals))
            {
                var translatedText = string.Format(
                    Resource.GenericSubItemCommand,
                    TranslatedText,
                    signalType.DisplayText);

                // For a type displayed as "Byte" the id becomes "GroupSignalsCommand.Byte", so two
                // types with the same display text get the same id.
                var generatedId = $"{id}.{signalType.DisplayText}";

                var commandn =
                    new GenericSubItemCommand(MessageService, IoPanelViewModel, generatedId, translatedText,
                        ((signalProvider, signals) =>
                        {
                            // Only signalType is captured here; the provider and signals are the
                            // ones passed when the sub-item runs, not the selection seen while
                            // generating.
                            IoPanelViewModel.SignalManager.GroupSignals(
                                signalProvider,
                                signals,
                                signalType);
                        }), iconName);
                commandn.EvaluateCanExecute();
                SubItems.Add(commandn);
            }
        }
    }
}
