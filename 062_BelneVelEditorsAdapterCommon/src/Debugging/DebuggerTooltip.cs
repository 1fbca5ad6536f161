namespace BelneVel.EditorsAdapter.Common.Debugging
{
    using System;
    using Editors.Common.Contracts;
    using Editors.Krl;
    using BelneVel.Debugging;
    using BelneVel.OnlineServicesFacade;

    /// <summary>
    /// Enables tooltips for debugging.
    /// </summary>
    internal class DebuggerTooltip : IDisposable
    {
        /// <summary>
        /// The tooltip provider.
        /// </summary>
        private IToolTipProvider tooltipProvider;

        /// <summary>
        /// Flag, indicating whether this instance has already been disposed.
        /// </summary>
        private bool disposed;

        /// <summary>
        /// Initializes a new instance of the <see cref="DebuggerTooltip"/> class.
        /// </summary>
        /// <param name="debugger">The debugger.</param>
        /// <param name="editor">The editor.</param>
        public DebuggerTooltip(IDebugger debugger, KrlEditor editor)
        {
            // The debugger is kept for the lifetime of this instance, because Dispose unsubscribes
            // from the same instance.
            this.Debugger = debugger;
            this.Editor = editor;

            // Subscribing before the IsAttached check means a later attach is still seen.
            this.Debugger.Attached += this.OnDebuggerAttached;
            this.Debugger.Detached += this.OnDebuggerDetachedOrAborted;
            this.Debugger.Aborted += this.OnDebuggerDetachedOrAborted;

            // A debugger that is already attached will not raise Attached for this instance, so
            // the tooltip is added here.
            if (this.Debugger.IsAttached)
            {
                this.AddTooltip();
            }
        }

        /// <summary>
        /// Gets the debugger, this tooltip belongs to.
        /// </summary>
        /// <value>
        /// The debugger, this tooltip belongs to.
        /// </value>
        public IDebugger Debugger { get; }

        /// <summary>
        /// Gets the editor, this tooltip works on.
        /// </summary>
        /// <value>
        /// The editor.
        /// </value>
        public KrlEditor Editor { get; }

        /// <summary>
        /// Performs application-defined tasks associated with freeing, releasing, or resetting unmanaged resources.
        /// </summary>
        public void Dispose()
        {
            this.Dispose(true);
            GC.SuppressFinalize(this);
        }
        
        /// <summary>
        /// Releases unmanaged and - optionally - managed resources
        /// </summary>
        /// <param name="disposing"><c>true</c> to release both managed and unmanaged resources; <c>false</c> to release only unmanaged resources.</param>
        protected virtual void Dispose(bool disposing)
        {
            // Repeated calls do nothing. The finalizer path also does nothing, and it leaves
            // disposed false.
            if (this.disposed || !disposing)
            {
                return;
            }

            // Unsubscribing first stops a late Attached event from pushing a new provider after
            // removal.
            this.Debugger.Attached -= this.OnDebuggerAttached;
            this.Debugger.Detached -= this.OnDebuggerDetachedOrAborted;
            this.Debugger.Aborted -= this.OnDebuggerDetachedOrAborted;

            this.RemoveTooltip();

            this.disposed = true;
        }
        
        /// <summary>
        /// Called when debugger was detached or aborted.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="EventArgs"/> instance, containing the event data.</param>
        private void OnDebuggerDetachedOrAborted(object sender, EventArgs e)
        {
            this.RemoveTooltip();
        }
        
        /// <summary>
        /// Called when debugger was attached.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="EventArgs"/> instance, containing the event data.</param>
        private void OnDebuggerAttached(object sender, EventArgs e)
        {
            this.AddTooltip();
        }

        /// <summary>
        /// Adds the Tooltip to the <see cref="Editor"/>.
        /// </summary>
        private void AddTooltip()
        {
            // The debugger may offer no variable watcher. Then no provider is pushed, and
            // RemoveTooltip later returns early.
            var watcher = this.Debugger.GetService(typeof(IVariableWatcher)) as IVariableWatcher;

            if (watcher != null)
            {
                this.tooltipProvider = new OnlineTooltipProvider(watcher, this.Editor.KrlModelManager, this.Editor.FilePath);
                this.Editor.PushTooltipProvider(this.tooltipProvider);
            }
        }

        /// <summary>
        /// Removes the tooltip from the <see cref="Editor"/>.
        /// </summary>
        private void RemoveTooltip()
        {
            // Detach, abort and dispose can all reach here. Only the first call after an add
            // removes anything.
            if (this.tooltipProvider == null)
            {
                return;
            }

            this.Editor.RemoveTooltipProvider(this.tooltipProvider);
            // Cleared so that the next attach pushes a fresh provider and a repeated removal is
            // skipped.
            this.tooltipProvider = null;
        }
    }
}
