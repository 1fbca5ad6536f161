using System.ComponentModel.Composition;
using System;
using System.Windows;

using LanviTix.ProgrammingCore;

namespace LanviTix.Programming.Commands
{
    /// <summary>
    /// Base implementation for Programming commands.
    /// </summary>
    public abstract class ProgrammingCommandBase : TelveVo.UX.Shared.ActionItem, IProgrammingActionItem, IDisposable
    {
        /// <summary>
        /// Indicates whether this IDisposable object has already been disposed.
        /// </summary>
        protected bool Disposed;
        
        /// <summary>
        /// Creates a new copy of the ProgrammingCommandBase for the specified context.
        /// </summary>
        /// <param name="programmingContext">The IProgrammingContext, where the action item will be used.</param>
        /// <returns>new instance of the ProgrammingCommandBase for given context.</returns>
        public abstract IProgrammingActionItem CreateForContext(IProgrammingContext programmingContext);

        /// <summary>
        /// The actions for releasing unmanaged resources.
        /// </summary>
        protected abstract void OnDispose();

        /// <summary>
        /// Checks whether the command can be executed on the object selected at the designated workspace.
        /// </summary>
        /// <returns>True if the command can be executed; otherwise, false.</returns>
        protected abstract bool CanExecuteCommand();

        /// <summary>
        /// Executes the command on the object selected at the designated workspace.
        /// </summary>
        protected abstract void ExecuteCommand();

        /// <summary>
        /// Initializes a new instance of the ProgrammingCommandBase class.
        /// </summary>
        /// <param name="programmingContext">The IProgrammingContext, where the action item will be used.</param>
        /// <param name="id">The command id.</param>
        /// <param name="caption">The command caption.</param>
        /// <param name="icon">The command icon.</param>
        protected ProgrammingCommandBase(
          IProgrammingContext programmingContext, 
          string id,
          string caption, 
          string icon) 
          : this(programmingContext, id, caption, null, icon)
        {
        }

        /// <summary>
        /// Initializes a new instance of the ProgrammingCommandBase class.
        /// </summary>
        /// <param name="programmingContext">The IProgrammingContext, where the action item will be used.</param>
        /// <param name="id">The command id.</param>
        /// <param name="caption">The command caption.</param>
        /// <param name="toolTip">The command tooltip.</param>
        /// <param name="icon">The command icon.</param>
        protected ProgrammingCommandBase(
          IProgrammingContext programmingContext, 
          string id,
          string caption,
          string toolTip,
          string icon) 
          : base(id, caption, icon, null, "ButtonTool", true, true)
        {
            // Set before the delegates are wired so that CanExecuteCommand overrides can use the
            // context.
            this.ProgrammingContext = programmingContext;
            // The ActionItem base calls these delegates; they dispatch to the abstract members
            // implemented by each command.
            this.canExecute = new Func<bool>(CanExecuteCommand);
            this.executeAction = new Action(ExecuteCommand);

            ToolTipVisibility = Visibility.Visible;
            ToolTipHeader = caption;
            // An empty tooltip is stored as null so the tooltip shows only the header.
            ToolTipContent = string.IsNullOrEmpty(toolTip) ? null : toolTip;
            ToolTipHeaderSeparatorVisibility = Visibility.Collapsed;
            ToolTipFooterSeparatorVisibility = Visibility.Collapsed;

            // Commands are shown only in the "Teach" context filter.
            ContextFilter = "Teach";
        }

        /// <summary>
        /// Releases all resources used by current instance.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
            
        /// <summary>
        /// Gets the IProgrammingContext instance, passed to the command.
        /// </summary>
        public IProgrammingContext ProgrammingContext { get; }

        /// <summary>
        /// Releases all resources used by current instance.
        /// </summary>
        /// <param name="disposing">True to release managed resources, false to release unmanaged resources only.</param>
        protected virtual void Dispose(bool disposing)
        {
            // Makes Dispose idempotent so OnDispose runs at most once.
            if (Disposed)
            {
                return;
            }

            // Derived cleanup runs before the flag is set; if it throws, Disposed stays false and
            // a later Dispose will retry.
            OnDispose();

            Disposed = true;
        }
    }
}
