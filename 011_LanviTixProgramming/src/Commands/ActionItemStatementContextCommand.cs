/*
 * Base class for statement commands bound to a programming context. It finds a registry item by
 * identifier, asks that item for a copy created for this context, and forwards display data,
 * enablement and execution to the copy. Subclasses supply CreateForContext, so the same command
 * can be rebuilt for another context. The copy is made lazily on first use, and its "CanExecute"
 * changes are raised again as CanExecuteChanged. Because this class created the copy, Dispose both
 * unsubscribes from it and disposes it when it implements IDisposable; an item that was never
 * created is left alone.
 */
using LanviTix.ProgrammingCore;
using System;
using System.ComponentModel;
using System.Threading;
using TelveVo.UX.Shared;
using GroupDescription = LanviTix.ProgrammingCore.GroupDescription;

namespace LanviTix.Programming.Commands
{
    public abstract class ActionItemStatementContextCommand : IStatementContextCommand, IStatementCommand, IDisposable
    {
        private readonly Lazy<IActionItem> actionItem;

        private bool disposed;

        public event EventHandler CanExecuteChanged;

        public event EventHandler OnExecuted;

        protected ActionItemStatementContextCommand(IProgrammingContext programmingContext, string id, Lazy<ICommandRegistry> commandRegistry, GroupDescription groupDescription)
        {
            CommandRegistry = commandRegistry;
            ProgrammingContext = programmingContext;
            Identifier = id;
            GroupDescriptions = new GroupDescription[1] { groupDescription };
            // The registry must be able to resolve Identifier by the time any forwarding member is
            // first read, not when the constructor runs.
            actionItem = new Lazy<IActionItem>(GetActionItem, LazyThreadSafetyMode.PublicationOnly);
        }

        public abstract IStatementContextCommand CreateForContext(IProgrammingContext context);

        public void Dispose()
        {
            Dispose(disposing: true);
            GC.SuppressFinalize(this);
        }

        public string Identifier { get; }

        public string DisplayName => actionItem.Value?.Content;

        public string Description => (actionItem.Value as ActionItem)?.ToolTipContent ?? string.Empty;

        public GroupDescription[] GroupDescriptions { get; }

        public string IconName => actionItem.Value?.IconName;

        public IProgrammingContext ProgrammingContext { get; }

        public Lazy<ICommandRegistry> CommandRegistry { get; }

        public bool CanExecute()
        {
            return actionItem.Value?.CanExecute ?? false;
        }

        public void Execute()
        {
            actionItem.Value.Execute();
            // OnExecuted fires only after the item's Execute returns; if Execute throws, the event
            // is not raised.
            OnExecuted?.Invoke(this, EventArgs.Empty);
        }

        protected virtual void Dispose(bool disposing)
        {
            if (!disposed & disposing && actionItem.IsValueCreated)
            {
                actionItem.Value.PropertyChanged -= OnActionItemPropertyChanged;
                (actionItem.Value as IDisposable)?.Dispose();
            }
            disposed = true;
        }

        private IActionItem GetActionItem()
        {
            // The cast requires the registered item to implement IProgrammingActionItem; any other
            // item type throws InvalidCastException here. Only the per-context copy is subscribed
            // and later disposed; the shared registry entry itself is not touched.
            IActionItem actionItem = ((IProgrammingActionItem)CommandRegistry.Value.FindItem(Identifier)).CreateForContext(ProgrammingContext);
            actionItem.PropertyChanged += OnActionItemPropertyChanged;
            return actionItem;
        }

        private void OnActionItemPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == "CanExecute")
            {
                CanExecuteChanged?.Invoke(this, EventArgs.Empty);
            }
        }
    }
}
