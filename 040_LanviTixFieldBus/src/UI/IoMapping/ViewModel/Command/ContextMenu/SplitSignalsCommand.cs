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
    /// <summary>
    /// Context menu entry for splitting the selected signals. It does nothing itself and offers one
    /// sub-item for each type that the signal manager lists as a split target. On each can-execute
    /// evaluation it clears SubItems and takes the data type of the first selected signal. If the
    /// manager allows the split, it adds a GenericSubItemCommand per target type that calls
    /// SplitSignals with that type. The entry is enabled only when at least one sub-item exists.
    /// </summary>
    internal class SplitSignalsCommand : ContextMenuCommandBase
    {
        private static readonly string iconName = IconNames.Split;
        private static readonly string id = "SplitSignalsCommand";
        private static readonly string TranslatedText = Resource.SplitSignalsCommand;

        public SplitSignalsCommand(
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
                // The selection is enumerated once, so the type lookup and the CanSplitSignals
                // check see the same list.
                var selSignals = signals.ToList();
                // The list is cleared before any check, so a refused split leaves no sub-items
                // from an earlier selection.
                SubItems.Clear();
                if (IoPanelViewModel.SignalManager == null)
                    return false;

                // Only the first signal decides the type; an empty selection gives null, which is
                // still passed on to CanSplitSignals.
                var type = selSignals.FirstOrDefault()?.Type;
                if (!IoPanelViewModel.SignalManager.CanSplitSignals(signalProvider, selSignals, type))
                    return false;

                // Target types depend only on the data type, not on the provider or on the other
                // selected signals.
                GenerateSubItems(type);
                return SubItems.Any();
            });
        }


        protected override Action<ISignalProvider, IEnumerable<ISignal>> ExecuteContextMenuCommand
        {
            get => ((signalProvider, signals) => { });
        }

        private void GenerateSubItems(IDataType type)
        {
            foreach (var signalType in IoPanelViewModel.SignalManager
                .GetToSplitSignalTypes(type))
            {
                var translatedText = string.Format(
                    Resource.GenericSubItemCommand,
                    TranslatedText,
                    signalType.DisplayText);

                // For a type displayed as "Bit" the id becomes "SplitSignalsCommand.Bit".
                var generatedId = $"{id}.{signalType.DisplayText}";

                var commandn =
                    new GenericSubItemCommand(MessageService, IoPanelViewModel, generatedId, translatedText,
                        ((signalProvider, signals) =>
                        {
                            // Only signalType is captured here; the provider and signals come from
                            // the moment the sub-item runs.
                            IoPanelViewModel.SignalManager.SplitSignals(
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
