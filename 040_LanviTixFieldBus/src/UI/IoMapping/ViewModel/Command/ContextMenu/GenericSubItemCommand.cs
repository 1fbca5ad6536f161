/*
 * Context menu entry that runs a caller-supplied action on the signal provider and the selected
 * signals. It is always enabled, so any check on whether the action fits must happen before the
 * entry is built. The group and split commands do this check when they generate their sub-items.
 */
using System;
using System.Collections.Generic;
using LanviTix.FieldBus.UI.IoMapping.Interface;
using LanviTix.FieldBus.Interfaces;
using TelveVo.Create3D;
using ISignal = LanviTix.FieldBus.Interfaces.ISignal;

namespace LanviTix.FieldBus.UI.IoMapping.ViewModel.Command.ContextMenu
{
    internal class GenericSubItemCommand : ContextMenuCommandBase
    {
        /// <summary>
        /// Returned unchanged as the execute action.
        /// </summary>
        private readonly Action<ISignalProvider, IEnumerable<ISignal>> action;

        public GenericSubItemCommand(
              IMessageService messageService
            , IIoTreePanelViewModel ioPanelViewModel
            , string id
            , string translatedText
            , Action<ISignalProvider, IEnumerable<ISignal>> action
            , string iconName)
            : base(messageService, ioPanelViewModel, id, translatedText, iconName)
        {
            this.action = action;
        }

        protected override Func<ISignalProvider, IEnumerable<ISignal>, bool> CanExecuteContextMenuCommand
        {
            get => ((a, b) => true);
        }

        protected override Action<ISignalProvider, IEnumerable<ISignal>> ExecuteContextMenuCommand
        {
            get => action;
        }
    }
}
