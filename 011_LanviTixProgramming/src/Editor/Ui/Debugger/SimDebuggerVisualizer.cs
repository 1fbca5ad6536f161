/*
 * Shows an interpreter's execution position inside an open editor for as long as this object
 * lives. The constructor turns off editor analysis, clears markers, draws the first position and
 * subscribes to call-stack and state changes. Each change queues VisualizePosition on the editor's
 * dispatcher, which rebuilds the position element from the call-stack entries belonging to this
 * file, with lines shifted by the module attribute count. Dispose unhooks the events, disposes the
 * position element and restores the saved analysis setting.
 */
using System;
using System.Linq;
using BelneVel.CoreUtil.Windows;
using BelneVel.Editors.Common.Debugging;
using BelneVel.Editors.Debugging;
using BelneVel.Editors.Krl;
using BelneVel.Krl2.Io;
using BelneVel.KrlController.Core;

namespace LanviTix.Programming.Editor.Ui.Debugger
{
    internal class SimDebuggerVisualizer : IDebuggerVisualizer, IDisposable
    {
        private readonly SimDebuggerPositionElement debuggerPositionElement;
        /// <summary>
        /// Analysis is switched off while attached, and this holds the editor's earlier setting so
        /// Dispose can put it back.
        /// </summary>
        private readonly bool analysisEnabledBeforeAttaching;

        private bool disposed;

        public SimDebuggerVisualizer(IInterpreter interpreter, IKrlFile file, KrlEditor editor, IDebuggerVisualizeResources visualizeResources)
        {
            VisualizeResources = visualizeResources;
            Interpreter = interpreter;
            File = file;
            Editor = editor;
            // Interpreter lines are offset by this count before display; a null document gives 0,
            // meaning no shift.
            KrlModuleAttributeCount = editor.Document?.GetKrlModuleAttributeCount() ?? 0;

            Dispatcher = new DispatcherProxy(editor.Dispatcher);

            debuggerPositionElement = new SimDebuggerPositionElement(this, true);
            // Must be set before the first VisualizePosition, which returns early while it is
            // false.
            IsAttached = true;

            analysisEnabledBeforeAttaching = Editor.AnalysisEnabled;
            Editor.AnalysisEnabled = false;

            Editor.MarkerService.ClearAllMarkers();

            // The first draw happens before subscribing, so the element shows the current state
            // even if no change event ever follows.
            VisualizePosition();

            Interpreter.CallStack.Changed += OnCallStackChanged;
            Interpreter.StateChanged += OnStateChanged;
        }

        public event EventHandler StatusChanged;

        public bool IsAttached { get; private set; }

        public bool RequiresSynchronization => false;

        public IDispatcher Dispatcher { get; }
        public IInterpreter Interpreter { get; }

        public IKrlFile File { get; }

        public KrlEditor Editor { get; }

        public int KrlModuleAttributeCount { get; }

        public IDebuggerVisualizeResources VisualizeResources { get; }

        public int GetAdvanceLin()
        {
            return debuggerPositionElement.AdvanceLine;
        }

        public int GetLine()
        {
            return debuggerPositionElement.Line;
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(bool disposing)
        {
            if (!disposed)
            {
                if (disposing)
                {
                    IsAttached = false;
                    // IsAttached is cleared before listeners are notified, so they see the
                    // detached state, and any redraw still queued on the dispatcher becomes a
                    // no-op.
                    StatusChanged?.Invoke(this, EventArgs.Empty);

                    Interpreter.CallStack.Changed -= OnCallStackChanged;
                    Interpreter.StateChanged -= OnStateChanged;

                    debuggerPositionElement.Dispose();

                    Editor.AnalysisEnabled = analysisEnabledBeforeAttaching;
                }
            }

            disposed = true;
        }

        private void OnCallStackChanged(object sender, EventArgs e)
        {
            // The redraw is queued on the editor's dispatcher rather than run inside the handler,
            // and it is not awaited.
            Dispatcher.BeginInvoke(new Action(VisualizePosition));
        }

        private void OnStateChanged(object sender, InterpreterStateChangedEventArgs e)
        {
            Dispatcher.BeginInvoke(new Action(VisualizePosition));
        }

        private void VisualizePosition()
        {
            if (!IsAttached)
            {
                return;
            }

            debuggerPositionElement.InterpreterState = (BelneVel.Editors.Common.Debugging.InterpreterState)Interpreter.State;

            // The displayed call stack is rebuilt from scratch on every redraw.
            debuggerPositionElement.Callstack.Clear();

            // The last call-stack entry is the advance position. When it is missing or belongs to
            // another file, the advance line is -1 and every matching frame is listed.
            var advanceStep = Interpreter.CallStack?.LastOrDefault();
            if (advanceStep == null || !IsCurrentProgramPath(advanceStep.Path))
            {
                debuggerPositionElement.AdvanceLine = -1;
                VisualizeCallstack(Interpreter.CallStack, -1, false);
            }
            else
            {
                int advanceLine = GetKrlModuleAttributeAdjustedLine(advanceStep);
                debuggerPositionElement.AdvanceLine = advanceLine;

                VisualizeCallstack(Interpreter.CallStack, advanceLine, true);
            }

            // The motion step gives the main marker line, or -1 when it is absent or in another
            // file; PointArrived reflects whether that step has executed.
            var motionStep = Interpreter.CallStack?.MotionStep;
            int line = motionStep == null || !IsCurrentProgramPath(motionStep.Path)
                ? -1
                : GetKrlModuleAttributeAdjustedLine(motionStep);

            debuggerPositionElement.Move(line);
            debuggerPositionElement.PointArrived = motionStep != null && motionStep.IsExecuted;
            debuggerPositionElement.Update();
        }

        private void VisualizeCallstack(ICallStack callStack, int advanceLine, bool hideAdvance)
        {
            var newCallstack = callStack
                .Where(ci => IsCurrentProgramPath(ci.Path))
                .Select(l => new CallStackItem
                {
                    Line = GetKrlModuleAttributeAdjustedLine(l),
                    Interrupt = l.IsInterrupt
                }).ToList();

            foreach (var newStackItem in newCallstack)
            {
                if (hideAdvance)
                {
                    if (newStackItem.Line.Equals(advanceLine))
                    {
                        continue;
                    }
                }

                if (!debuggerPositionElement.Callstack.Contains(newStackItem))
                {
                    debuggerPositionElement.Callstack.Add(newStackItem);
                }
            }
        }

        /// <summary>
        /// A path matches on its full form, ignoring case. A path starting with '/' also matches on
        /// its file name alone, so '/R1/prog.src' matches when File.Name is 'prog.src'.
        /// </summary>
        private bool IsCurrentProgramPath(string interpreterPath)
        {
            if (File == null)
            {
                return false;
            }

            if (File.FullPath.Equals(interpreterPath, StringComparison.InvariantCultureIgnoreCase))
            {
                return true;
            }

            if (interpreterPath.StartsWith("/"))
            {
                string name = System.IO.Path.GetFileName(interpreterPath);
                return File.Name.Equals(name, StringComparison.InvariantCultureIgnoreCase);
            }

            return false;
        }

        private int GetKrlModuleAttributeAdjustedLine(IInterpreterStep interpreterStep)
        {
            return interpreterStep.Line + KrlModuleAttributeCount;
        }
    }
}
