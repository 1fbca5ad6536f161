namespace BelneVel.EditorsAdapter.Common.Debugging
{
    using System;
    using EditorHandling;
    using Editors.Common;
    using Editors.Debugging;
    using Editors.Krl;
    using CoreUtil.Logging;
    using BelneVel.Debugging;

    /// <summary>
    /// Abstraction for KRL editors that support debugging.
    /// </summary>
    internal class KrlDebuggableEditor
    {
        private readonly IOutputWindow logger;

        /// <summary>
        /// Initializes a new instance of the <see cref="KrlDebuggableEditor"/> class.
        /// </summary>
        /// <param name="editor">The editor data.</param>
        /// <param name="krlEditor">The KRL editor.</param>
        /// <param name="path">The path.</param>
        public KrlDebuggableEditor(Editor editor, KrlEditor krlEditor, string path, IOutputWindow logger)
        {
            this.logger = logger;
            this.Editor = editor;
            this.KrlEditor = krlEditor;
            this.Path = path;
        }

        /// <summary>
        /// Gets the current debugger.
        /// </summary>
        /// <value>The current debugger.</value>
        public IDebugger CurrentDebugger { get; private set; }

        /// <summary>
        /// Gets the editor abstraction.
        /// </summary>
        /// <value>The editor.</value>
        public Editor Editor { get; }

        /// <summary>
        /// Gets the KRL editor.
        /// </summary>
        /// <value>The KRL editor.</value>
        public KrlEditor KrlEditor { get; }

        /// <summary>
        /// Gets the path.
        /// </summary>
        /// <value>The path.</value>
        public string Path { get; }

        /// <summary>
        /// Assigns the debugger.
        /// </summary>
        /// <param name="debugger">The debugger.</param>
        public void AssignDebugger(IDebugger debugger)
        {
            // Assigning the same debugger again, including null twice, keeps the existing
            // visualizer and tooltip instead of rebuilding them.
            if (this.CurrentDebugger == debugger)
            {
                return;
            }

            this.CurrentDebugger = debugger;

            // Everything belonging to the old debugger is removed before anything new is added, so
            // the text view holds at most one debugger, visualizer and tooltip at a time.
            this.KrlEditor.TextArea.TextView.Services.RemoveService(typeof(IDebugger));

            this.RemoveCurrentVisualizer();
            this.RemoveCurrentDebuggerToolTip();

            // Passing null only detaches, and leaves no visualizer or tooltip registered.
            if (debugger != null)
            {
                this.KrlEditor.TextArea.TextView.Services.AddService(typeof(IDebugger), debugger);

                this.AssignVisualizer(debugger);
                this.AssignDebuggerToolTip(debugger);
            }
        }

        /// <summary>
        /// Gets the current visualizer.
        /// </summary>
        /// <returns>Returns the current visualizer.</returns>
        private IDebuggerVisualizer GetCurrentVisualizer()
        {
            return this.KrlEditor.GetService<IDebuggerVisualizer>();
        }
        
        /// <summary>
        /// Removes the current visualizer.
        /// </summary>
        private void RemoveCurrentVisualizer()
        {
            IDebuggerVisualizer visualizer = this.GetCurrentVisualizer();
            
            if (visualizer == null)
            {
                return;
            }

            // It is taken out of the services before disposal, so a later lookup cannot return a
            // disposed visualizer. Disposing unsubscribes it from the old debugger's events.
            this.KrlEditor.TextArea.TextView.Services.RemoveService(typeof(IDebuggerVisualizer));
            (visualizer as IDisposable)?.Dispose();
        }

        /// <summary>
        /// Assigns the visualizer.
        /// </summary>
        /// <param name="debugger">The debugger.</param>
        private void AssignVisualizer(IDebugger debugger)
        {
            // The visualizer subscribes to the debugger in its constructor. If the debugger is
            // already attached, it locks the editor at once.
            this.KrlEditor.TextArea.TextView.Services.AddService(typeof(IDebuggerVisualizer), new DebuggerVisualizer(debugger, this.KrlEditor, this.logger));
        }
        
        /// <summary>
        /// Gets the current debugger tooltip.
        /// </summary>
        /// <returns>Returns the current debugger tooltip.</returns>
        private DebuggerTooltip GetCurrentDebuggerTooltip()
        {
            return this.KrlEditor.GetService<DebuggerTooltip>();
        }

        /// <summary>
        /// Removes the current debugger tool tip.
        /// </summary>
        private void RemoveCurrentDebuggerToolTip()
        {
            DebuggerTooltip tooltip = this.GetCurrentDebuggerTooltip();

            if (tooltip == null)
            {
                return;
            }

            this.KrlEditor.TextArea.TextView.Services.RemoveService(typeof(DebuggerTooltip));
            // Disposing unsubscribes from the debugger's events and removes the pushed tooltip
            // provider from the editor.
            tooltip.Dispose();
        }

        /// <summary>
        /// Assigns the Debugger tooltip.
        /// </summary>
        /// <param name="debugger">The debugger.</param>
        private void AssignDebuggerToolTip(IDebugger debugger)
        {
            // The constructor pushes a tooltip provider immediately when the debugger is already
            // attached.
            this.KrlEditor.TextArea.TextView.Services.AddService(typeof(DebuggerTooltip), new DebuggerTooltip(debugger, this.KrlEditor));
        }
    }
}
