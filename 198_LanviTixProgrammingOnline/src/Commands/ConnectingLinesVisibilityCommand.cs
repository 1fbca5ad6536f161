/*
 * Toggles a shared on/off state as a toolbar action: each Execute publishes an executing message,
 * flips IsChecked, then publishes an executed message, and the IsChecked setter raises a change
 * notification and passes the new value to the connecting-lines action.
 */
using System.ComponentModel.Composition;
using TelveVo.UX.Shared;

namespace LanviTix.Programming.Online.Commands
{
    [Export(typeof(IActionItem))]
    [PartCreationPolicy(CreationPolicy.Shared)]
    internal class ConnectingLinesVisibilityCommand : ActionItem
    {
        private readonly IConnectingLinesAction action;

        private bool isChecked;

        public bool IsChecked
        {
            get => isChecked;
            set
            {
                isChecked = value;
                NotifyOfPropertyChange(() => IsChecked);
                action.Execute(value);
            }
        }

        public override void Execute()
        {
            EventMng.Publish(new ActionItemExecutingMessage(this));
            IsChecked = !IsChecked;
            EventMng.Publish(new ActionItemExecutedMessage(this));
        }
    }
}
