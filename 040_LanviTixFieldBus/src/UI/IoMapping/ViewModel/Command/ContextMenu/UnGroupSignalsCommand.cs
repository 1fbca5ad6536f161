/*
 * Context menu entry that ungroups the selected signals directly and has no sub-items. It is
 * enabled only when a signal manager exists, every selected signal has IsKrcSignal set, and the
 * manager reports that ungrouping is possible. If no manager is present when it runs, executing it
 * does nothing.
 */
using LanviTix.FieldBus.UI.IoMapping.Interface;
using System;
using System.Collections.Generic;
using System.Linq;
using LanviTix.FieldBus.Interfaces;
using LanviTix.FieldBus.Properties;
using LanviTix.FieldBus.Icons;

namespace LanviTix.FieldBus.UI.IoMapping.ViewModel.Command.ContextMenu
{
    internal class UnGroupSignalsCommand : ContextMenuCommandBase
    {
        private static readonly string iconName = IconNames.UnGroup;
        private static readonly string TranslatedText = Resource.UnGroupSignalsCommand;
        private static readonly string id = "UnGroupSignalsCommand";

        public UnGroupSignalsCommand(
            TelveVo.Create3D.IMessageService messageService,
            IIoTreePanelViewModel ioPanelViewModel)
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
                if (IoPanelViewModel.SignalManager == null)
                    return false;

                // All is true for an empty selection, which leaves that case to CanUnGroupSignals.
                // The && skips asking the manager once any signal is not a KRC signal.
                return signals.All(x => x.IsKrcSignal)
                       && IoPanelViewModel.SignalManager.CanUnGroupSignals(signalProvider, signals);
            });
        }


        protected override Action<ISignalProvider, IEnumerable<ISignal>> ExecuteContextMenuCommand
        {
            get => ((signalProvider, signals) =>
            {
                // The null-conditional call checks the manager again, because it is read anew at
                // execution time and may be null then.
                IoPanelViewModel.SignalManager
                    ?.UnGroupSignals(signalProvider, signals);
            });
        }

    }
}
