/*
 * Wraps an action item, looked up in a command registry by its identifier, behind the
 * statement-command interface, and forwards display text, tooltip, icon, enablement and execution
 * to it. The item is looked up lazily, the first time any forwarding member is read. At that
 * moment the wrapper subscribes to the item's property changes, so a "CanExecute" change is raised
 * again as CanExecuteChanged. Dispose removes that subscription only if the item was ever looked
 * up.
 */
using LanviTix.ProgrammingCore;
using System;
using System.Threading;
using TelveVo.UX.Shared;

namespace LanviTix.Programming.Commands
{
    public class ActionItemStatementCommand : IStatementCommand, IDisposable
    {
        private readonly Lazy<IActionItem> actionItem;

        private readonly Lazy<ICommandRegistry> commandRegistry;

        private bool disposed;

        public event EventHandler CanExecuteChanged;

        public event EventHandler OnExecuted;

        public ActionItemStatementCommand(string id, Lazy<ICommandRegistry> commandRegistry, GroupDescription groupDescription)
        {
            this.commandRegistry = commandRegistry;
            Identifier = id;
            GroupDescriptions = new GroupDescription[1] { groupDescription };
            // With PublicationOnly, concurrent first reads may each run GetActionItem; only one
            // result is kept, but each run subscribes its handler to the item it found.
            actionItem = new Lazy<IActionItem>(GetActionItem, LazyThreadSafetyMode.PublicationOnly);
        }

        public void Dispose()
        {
            Dispose(disposing: true);
            GC.SuppressFinalize(this);
        }

        public string Identifier { get; }

        public string DisplayName => actionItem.Value?.Content;

        /// <summary>
        /// Tooltip text exists only on the concrete ActionItem type; other implementations, or a
        /// null tooltip, give an empty string.
        /// </summary>
        public string Description => (actionItem.Value as ActionItem)?.ToolTipContent ?? string.Empty;

        public GroupDescription[] GroupDescriptions { get; }

        public string IconName => actionItem.Value?.IconName;

        public bool CanExecute()
        {
            return actionItem.Value?.CanExecute ?? false;
        }

        public void Execute()
        {
            actionItem.Value.Execute();
            this.OnExecuted?.Invoke(this, EventArgs.Empty);
        }

        protected virtual void Dispose(bool disposing)
        {
            // Checking IsValueCreated means Dispose never forces a registry lookup just to
            // unsubscribe.
            if (!disposed & disposing && actionItem.IsValueCreated)
            {
                actionItem.Value.PropertyChanged -= OnActionItemPropertyChanged;
            }
            disposed = true;
        }

        private IActionItem GetActionItem()
        {
            IActionItem actionItem = commandRegistry.Value.FindItem(Identifier);
            actionItem.PropertyChanged += OnActionItemPropertyChanged;
            return actionItem;
        }

        private void OnActionItemPropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            if (e.PropertyName == "CanExecute")
            {
                this.CanExecuteChanged?.Invoke(this, EventArgs.Empty);
            }
        }
    }
}
