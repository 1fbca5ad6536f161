namespace BelneVel.EditorsAdapter.Common.Debugging
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using Editors.Common;
    using Editors.Common.Debugging;
    using Editors.Debugging;
    using Editors.Krl;
    using CoreUtil.Logging;
    using CoreUtil.Windows;
    using BelneVel.Debugging;
    using BelneVel.OnlineServicesFacade;

    /// <summary>
    /// Marks the run pointer, advance pointer and call stack of one debugger in one editor. While
    /// the debugger is attached, the editor is read-only and analysis is off. Both settings are
    /// restored on detach.
    /// </summary>
    public class DebuggerVisualizer : IDebuggerVisualizer, IDisposable
    {
        private readonly DebuggerPositionElement debuggerPositionElement;
        private bool analysisEnabledBeforeAttaching;
        private bool disposed;
        private bool readOnlyBeforeAttaching;
        private IInterpreter interpreter;

        /// <summary>
        /// Initializes a new instance of the <see cref="DebuggerVisualizer"/> class.
        /// </summary>
        /// <param name="debugger">The debugger, which visualizer is created for.</param>
        /// <param name="editor">The editor, the debugger visualizer is created for.</param>
        public DebuggerVisualizer(IDebugger debugger, KrlEditor editor, IOutputWindow logger)
        {
            this.Debugger = debugger;
            this.Editor = editor;
            this.Dispatcher = new DispatcherProxy(editor.Dispatcher);
            // Created once and reused across attach and detach cycles through Attach and Detach.
            this.debuggerPositionElement = new DebuggerPositionElement(this.Editor) { FullLineMode = true };

            this.Debugger.Attached += this.OnDebuggerAttached;
            this.Debugger.Detached += this.OnDebuggerDetachedOrAborted;
            this.Debugger.Aborted += this.OnDebuggerDetachedOrAborted;
            this.Debugger.PositionChanged += this.OnDebuggerPositionChanged;
            this.Debugger.InterpreterStateChanged += this.OnDebuggerInterpreterStateChanged;
            this.TraceLogger = logger;
            // A debugger that is already attached has passed its Attached event, so visualizing
            // starts here.
            if (this.Debugger.IsAttached)
            {
                this.StartVisualizing();
            }
        }

        /// <summary>
        /// Raised when the visualizer's status changed.
        /// </summary>
        public event EventHandler StatusChanged;

        /// <summary>
        /// Gets a value indicating whether the target of the visualizer is currently being debugged.
        /// </summary>
        /// <value><c>true</c> if the target is currently debugged; otherwise, <c>false</c>.</value>
        public bool IsAttached
        {
            get
            {
                return this.Debugger.IsAttached;
            }
        }

        /// <summary>
        /// Gets a value indicating whether requires synchronization.
        /// </summary>
        /// <value>
        /// <c>true</c> if requires synchronization; otherwise, <c>false</c>.
        /// </value>
        public bool RequiresSynchronization
        {
            get
            {
                // A null debugger or null options give false instead of throwing.
                return this.Debugger?.Options?.RequiresSynchronization == true;
            }
        }

        /// <summary>
        /// Gets the debugger, this visualizer belongs to.
        /// </summary>
        /// <value>
        /// The debugger, this visualizer belongs to.
        /// </value>
        public IDebugger Debugger { get; }

        /// <summary>
        /// Gets the dispatcher, to invoke interactions with the views' controls in a valid CoreThread.
        /// </summary>
        /// <value>
        /// The dispatcher.
        /// </value>
        public IDispatcher Dispatcher { get; }

        /// <summary>
        /// Gets the editor, this visualizer works on.
        /// </summary>
        /// <value>
        /// The editor.
        /// </value>
        public KrlEditor Editor { get; }

        /// <summary>
        /// Gets the path of the file, that is currently debugged.
        /// </summary>
        /// <value>The path of the file, that is currently debugged.</value>
        public string FilePath
        {
            get
            {
                return this.Editor.FilePath;
            }
        }

        /// <summary>
        /// Gets the debugger options.
        /// </summary>
        /// <value>The options.</value>
        public DebuggerOptions Options
        {
            get
            {
                return this.Debugger.Options;
            }
        }

        public IOutputWindow TraceLogger { get; }

        /// <summary>
        /// Performs application-defined tasks associated with freeing, releasing, or resetting unmanaged resources.
        /// </summary>
        public void Dispose()
        {
            this.Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Gets the advance run pointer, if available.
        /// </summary>
        /// <returns>
        /// Returns The advance run pointer, if available.
        /// </returns>
        public int GetAdvanceLin()
        {
            return this.debuggerPositionElement.AdvanceLine;
        }

        /// <summary>
        /// Gets the line advance or program run pointer, depends on which one is visible.
        /// </summary>
        /// <returns>
        /// Returns the line advance or program run pointer, depends on which one is visible.
        /// </returns>
        public int GetLine()
        {
            return this.debuggerPositionElement.Line;
        }

        /// <summary>
        /// Releases unmanaged and - optionally - managed resources
        /// </summary>
        /// <param name="disposing"><c>true</c> to release both managed and unmanaged resources; <c>false</c> to release only unmanaged resources.</param>
        protected virtual void Dispose(bool disposing)
        {
            if (!this.disposed)
            {
                if (disposing)
                {
                    this.Debugger.Attached -= this.OnDebuggerAttached;
                    this.Debugger.Detached -= this.OnDebuggerDetachedOrAborted;
                    this.Debugger.Aborted -= this.OnDebuggerDetachedOrAborted;
                    this.Debugger.PositionChanged -= this.OnDebuggerPositionChanged;
                    this.Debugger.InterpreterStateChanged -= this.OnDebuggerInterpreterStateChanged;
                }
            }

            this.disposed = true;
        }

        /// <summary>
        /// Called when debugger attached.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="EventArgs"/> instance, containing the event data.</param>
        private void OnDebuggerAttached(object sender, EventArgs e)
        {
            this.StartVisualizing();
            this.StatusChanged?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>
        /// Called when debugger detached or aborted.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="EventArgs"/> instance, containing the event data.</param>
        private void OnDebuggerDetachedOrAborted(object sender, EventArgs e)
        {
            this.TraceLogger.Info("Debugger was detached");
            // Detach can be raised off the UI thread, and editor state is touched only on the
            // dispatcher thread. BeginInvoke does not make the raising thread wait.
            if (this.Dispatcher.CheckAccess())
            {
                this.StopVisualizing();
                this.StatusChanged?.Invoke(this, EventArgs.Empty);
            }
            else
            {
                this.Dispatcher.BeginInvoke(new Action(
                    () =>
                    {
                        this.StopVisualizing();
                        this.StatusChanged?.Invoke(this, EventArgs.Empty);
                    }));
            }
        }

        /// <summary>
        /// Called when debugger position changed.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="EventArgs"/> instance, containing the event data.</param>
        private void OnDebuggerPositionChanged(object sender, EventArgs e)
        {
            // Position events that arrive after detach are ignored. Invoke below blocks the
            // raising thread until the position has been drawn.
            if (this.Debugger.IsAttached)
            {
                if (this.Dispatcher.CheckAccess())
                {
                    this.VisualizePosition();
                }
                else
                {
                    this.Dispatcher.Invoke(new Action(this.VisualizePosition));
                }
            }
        }
        
        /// <summary>
        /// Called when debugger interpreter state changed.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="InterpreterEventArgs"/> instance, containing the event data.</param>
        private void OnDebuggerInterpreterStateChanged(object sender, InterpreterEventArgs e)
        {
            // The interpreter state is read inside VisualizePosition, so a state change redraws
            // the whole position.
            if (this.Debugger.IsAttached)
            {
                if (this.Dispatcher.CheckAccess())
                {
                    this.VisualizePosition();
                }
                else
                {
                    this.Dispatcher.Invoke(new Action(this.VisualizePosition));
                }
            }
        }

        /// <summary>
        /// Starts visualizing.
        /// </summary>
        private void StartVisualizing()
        {
            // Called from both the constructor and the Attached handler. It does nothing unless
            // the debugger is attached.
            if (!this.Debugger.IsAttached)
            {
                return;
            }
            this.TraceLogger.Debug("Starting debugger visualizing for '{0}'", this.FilePath);

            // Saved so that StopVisualizing restores whatever the editor had before, instead of
            // forcing it to be writable.
            this.readOnlyBeforeAttaching = this.Editor.IsReadOnly;
            this.Editor.IsReadOnly = true;

            this.analysisEnabledBeforeAttaching = this.Editor.AnalysisEnabled;
            this.Editor.AnalysisEnabled = false;

            // Markers from earlier analysis are cleared once on attach. They are not restored on
            // detach.
            this.Editor.MarkerService.ClearAllMarkers();

            // Attached before the first draw, so that VisualizePosition has an element to update.
            this.debuggerPositionElement.Attach();

            this.VisualizePosition();
        }

        /// <summary>
        /// Stops visualizing.
        /// </summary>
        private void StopVisualizing()
        {
            if (this.debuggerPositionElement == null)
            {
                return;
            }

            this.TraceLogger.Debug("Stopping debugger visualizing for '{0}'", this.FilePath);

            // Dropping the cached interpreter makes the next attach fetch it again from the
            // debugger.
            this.interpreter = null;
            this.debuggerPositionElement.Detach();

            this.Editor.IsReadOnly = this.readOnlyBeforeAttaching;
            this.Editor.AnalysisEnabled = this.analysisEnabledBeforeAttaching;
        }
        
        /// <summary>
        /// Visualizes the callstack.
        /// </summary>
        private void VisualizeCallstack(IEnumerable<InterpreterPosition> callStack, int advanceLine, bool hideAdvance)
        {
            // When ShowCallStack is off, the call stack stays empty, as the caller left it.
            if (this.Options.ShowCallStack)
            {
                List<CallStackItem> callstackItems = null;

                // Only frames in this editor's file are shown, and paths are compared
                // case-insensitively.
                callstackItems = callStack.Where(ci => ci.File.LocalPath.Equals(this.FilePath, StringComparison.InvariantCultureIgnoreCase))
                                          .Select(l => new CallStackItem { Line = l.Line, Interrupt = l.Interrupt }).ToList();
                
                foreach (var callstackItem in callstackItems)
                {
                    // When the advance pointer's file is this one, a frame on its line is skipped.
                    // This happens even if options hide the advance pointer.
                    if (hideAdvance)
                    {
                        if (callstackItem.Line.Equals(advanceLine))
                        {
                            continue;
                        }
                    }

                    // An item equal to one already in the list is added only once.
                    if (!this.debuggerPositionElement.Callstack.Contains(callstackItem))
                    {
                        this.debuggerPositionElement.Callstack.Add(callstackItem);
                    }
                }
            }
        }

        /// <summary>
        /// Visualizes a used position.
        /// </summary>
        private void VisualizePosition()
        {
            InterpreterPosition debuggerPos = this.Debugger.Position;
            InterpreterPosition advancePos = this.Debugger.AdvancePosition;

            // If either pointer has no file, all marks are cleared and the interpreter state is
            // not read.
            if (debuggerPos.File == null || advancePos.File == null)
            {
                // -1 means no line is marked, for both the run pointer and the advance pointer.
                this.debuggerPositionElement.Move(-1);
                this.debuggerPositionElement.AdvanceLine = -1;
                this.debuggerPositionElement.Callstack.Clear();
                this.debuggerPositionElement.Update();
                return;
            }

            this.debuggerPositionElement.InterpreterState = this.GetInterpreterState();
            // Rebuilt from scratch on every call, so frames from an earlier position do not
            // remain.
            this.debuggerPositionElement.Callstack.Clear();
            Stack<InterpreterPosition> callStack = this.Debugger.CallStack;

            if (this.Editor.FilePath.Equals(advancePos.File.LocalPath, StringComparison.InvariantCultureIgnoreCase))
            {
                // The advance pointer is marked only when its file is this editor's and
                // ShowAdvanceRunPointer is on. Otherwise the value is -1.
                this.debuggerPositionElement.AdvanceLine = this.Options.ShowAdvanceRunPointer ? advancePos.Line : -1;
                this.VisualizeCallstack(callStack, advancePos.Line, true);
            }
            else
            {
                this.debuggerPositionElement.AdvanceLine = -1;
                this.VisualizeCallstack(callStack, advancePos.Line, false);
            }

            // The run pointer is marked only when its file is this editor's and
            // ShowProgramRunPointer is on.
            if (this.Editor.FilePath.Equals(debuggerPos.File.LocalPath, StringComparison.InvariantCultureIgnoreCase))
            {
                this.debuggerPositionElement.PointArrived = debuggerPos.PointArrived;

                if (this.Options.ShowProgramRunPointer)
                {
                    this.debuggerPositionElement.Move(debuggerPos.Line);
                }
                else
                {
                    this.debuggerPositionElement.Move(-1);
                }
            }
            else
            {
                this.debuggerPositionElement.Move(-1);
            }

            // Update is called once, after all fields are set.
            this.debuggerPositionElement.Update();
        }

        /// <summary>
        /// Gets the interpreter state.
        /// </summary>
        /// <returns>Returns the current interpreter state.</returns>
        private InterpreterState GetInterpreterState()
        {
            // Fetched on the first draw and reused until StopVisualizing clears it.
            if (this.interpreter == null)
            {
                this.interpreter = this.Debugger.GetInterpreter(InterpreterType.Cbs);
            }

            return this.interpreter.State;
        }
    }
}
