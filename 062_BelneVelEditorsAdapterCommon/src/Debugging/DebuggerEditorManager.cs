/*
 * Links KRL editors to debugger sessions so that the editors follow the interpreter's run pointer.
 * The constructor subscribes to the debugger manager's add, remove and active-change events, and
 * to the position and program events of every debugger known at that moment. AddEditor and
 * RemoveEditor maintain a list of wrapped KRL editors, and each wrapper is given whatever debugger
 * the manager returns for its path. When a debugger's position changes, the followed position is
 * matched to a registered editor by path, ignoring case. Depending on the debugger's options, that
 * editor is then scrolled or activated, or a new editor is opened, with the UI work queued through
 * dispatchers. A program change that concerns the active editor's file is handed to the callback
 * passed to the constructor.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Threading;

using ICSharpCode.AvalonEdit;

using BelneVel.CoreUtil.Logging;
using BelneVel.Debugging;
using BelneVel.Editors.Krl;
using BelneVel.EditorsAdapter.Common.EditorHandling;
using BelneVel.EditorsAdapter.Common.Properties;

namespace BelneVel.EditorsAdapter.Common.Debugging
{
    using KrlEditor = BelneVel.Editors.Krl.KrlEditor;

    internal class DebuggerEditorManager
    {
        public DebuggerEditorManager(
            IDebuggerManager debuggerManager,
            EditorManager editorManager,
            IOutputWindow logger,
            Action<DebuggerProgramChangedEventArgs> programChangedAction)
        {
            this.debuggerManager = debuggerManager;
            this.editorManager = editorManager;
            this.logger = logger;
            this.programChangedAction = programChangedAction;

            this.registeredEditors = new List<KrlDebuggableEditor>();
            // A null collection from the manager is treated as empty. Each debugger found here is
            // subscribed at once, and debuggers that appear later arrive through DebuggerAdded.
            this.currentDebuggers = new List<IDebugger>(debuggerManager.Debuggers ?? new IDebugger[0]);

            this.debuggerManager.ActiveDebuggerChanged += this.OnActiveDebuggerChanged;
            this.debuggerManager.DebuggerAdded += this.OnDebuggerAdded;
            this.debuggerManager.DebuggerRemoved += this.OnDebuggerRemoved;

            foreach (var debugger in this.currentDebuggers)
            {
                this.RegisterDebuggerEvents(debugger);
            }
        }

        public void AddEditor(Editor editor, string path)
        {
            // Only editors whose control is a KrlEditor are tracked. Any other editor is ignored,
            // and RemoveEditor will later find nothing for it.
            if (!(editor.Control is KrlEditor krlEditor))
            {
                return;
            }

            if (this.debuggerManager == null)
            {
                return;
            }

            var watchedEditor = new KrlDebuggableEditor(editor, krlEditor, path, this.logger);
            this.registeredEditors.Add(watchedEditor);
            // The debugger is looked up by the editor's path, so an editor opened during a running
            // session is bound immediately instead of waiting for the next active-debugger change.
            watchedEditor.AssignDebugger(this.debuggerManager.GetDebugger(watchedEditor.Path));
        }

        public void RemoveEditor(Editor editor)
        {
            var watchedEditor = this.registeredEditors.FirstOrDefault(d => d.Editor == editor);
            if (watchedEditor == null)
            {
                return;
            }

            this.registeredEditors.Remove(watchedEditor);
            // Assigning null unbinds the wrapper from its debugger once it has left the list.
            watchedEditor.AssignDebugger(null);
        }

        /// <summary>
        /// Brings the editor to the front and, when scrollTo is set, scrolls to the line at column
        /// 1. The cast requires the editor's control to be a TextEditor.
        /// </summary>
        private static void ActivateEditor(IEditor editor, bool scrollTo, int line)
        {
            editor.Activate();

            if (scrollTo)
            {
                ((TextEditor)editor.Control).ScrollTo(line, 1);
            }
        }

        /// <summary>
        /// Rebinds every registered editor, because a new active debugger can change which debugger
        /// GetDebugger returns for a given path.
        /// </summary>
        private void OnActiveDebuggerChanged(object sender, ActiveDebuggerChangedEventArgs e)
        {
            foreach (var watchedEditor in this.registeredEditors)
            {
                watchedEditor.AssignDebugger(this.debuggerManager.GetDebugger(watchedEditor.Path));
            }
        }

        /// <summary>
        /// Unsubscribing keeps a removed debugger from moving editors, and keeps currentDebuggers
        /// in step with the events that are actually subscribed.
        /// </summary>
        private void OnDebuggerRemoved(object sender, DebuggerChangedEventArgs e)
        {
            var debugger = e.Debugger;
            this.currentDebuggers.Remove(debugger);
            this.UnregisterDebuggerEvents(debugger);
        }

        private void OnDebuggerAdded(object sender, DebuggerChangedEventArgs e)
        {
            var debugger = e.Debugger;
            this.currentDebuggers.Add(debugger);
            this.RegisterDebuggerEvents(debugger);
        }

        private void RegisterDebuggerEvents(IDebugger debugger)
        {
            debugger.PositionChanged += this.OnDebuggerPositionChanged;
            debugger.ProgramChanged += this.OnDebuggerProgramChanged;
        }

        private void UnregisterDebuggerEvents(IDebugger debugger)
        {
            debugger.PositionChanged -= this.OnDebuggerPositionChanged;
            debugger.ProgramChanged -= this.OnDebuggerProgramChanged;
        }

        /// <summary>
        /// Forwards the event only when the debugger is attached, has a file store, and the changed
        /// program's local path equals the active editor's file path (ignoring case). In every
        /// other case nothing happens.
        /// </summary>
        private void OnDebuggerProgramChanged(object sender, DebuggerProgramChangedEventArgs e)
        {
            var debugger = e.Debugger;
            if (debugger == null || !debugger.IsAttached || debugger.FileStore == null)
            {
                return;
            }

            var editor = this.editorManager.ActiveEditor;
            if (editor != null && e.LocalPath.Equals(editor.FilePath, StringComparison.InvariantCultureIgnoreCase))
            {
                this.programChangedAction?.Invoke(e);
            }
        }

        private void OnDebuggerPositionChanged(object sender, EventArgs e)
        {
            // Only debuggers raise this event; any other sender is ignored.
            if (!(sender is IDebugger debugger))
            {
                return;
            }

            var options = debugger.Options;
            // With scrolling, activating and opening all disabled, there is nothing this handler
            // could do.
            if (!options.AllowScroll && !options.AllowActivateEditors && !options.AllowOpenEditors)
            {
                return;
            }

            // The advance pointer is followed only when the program run pointer is hidden and the
            // advance pointer is shown. For example, ShowProgramRunPointer false with
            // ShowAdvanceRunPointer true follows AdvancePosition, and every other combination
            // follows Position.
            var positionToFollow = !options.ShowProgramRunPointer && options.ShowAdvanceRunPointer
                    ? debugger.AdvancePosition
                    : debugger.Position;

            if (positionToFollow == null
                || positionToFollow.Equals(InterpreterPosition.None))
            {
                return;
            }

            // Failures while showing the position are written to the output window instead of
            // propagating back into the debugger that raised the event.
            try
            {
                this.ShowDebuggerPositionInEditor(positionToFollow, options);
            }
#pragma warning disable CA1031 // Do not catch general exception types
            catch (Exception exception)
#pragma warning restore CA1031 // Do not catch general exception types
            {
                this.logger.Error(exception.ToString());
            }
        }

        /// <summary>
        /// Steps in order: scroll a registered editor for the file, stopping there if it is already
        /// active. Otherwise activate it if allowed. Otherwise open the file if allowed. When an
        /// editor exists but activation is off, control still reaches the open step.
        /// </summary>
        private void ShowDebuggerPositionInEditor(
            InterpreterPosition positionToFollow,
            DebuggerOptions options)
        {
            var activeEditor = this.editorManager.ActiveEditor;
            var editorForCurrentPosition = this.GetEditor(positionToFollow.File.LocalPath);

            if (options.AllowScroll && editorForCurrentPosition != null)
            {
                // BeginInvoke queues the scroll on the control's own dispatcher, so it runs later
                // on that control's UI thread rather than inside this handler.
                editorForCurrentPosition.KrlEditor.Dispatcher.BeginInvoke(
                    new Action(() =>
                    {
                        ((TextEditor)editorForCurrentPosition.Editor.Control).ScrollTo(positionToFollow.Line, 1);
                    }));

                if (editorForCurrentPosition.Editor == activeEditor)
                {
                    return;
                }
            }

            if (options.AllowActivateEditors && editorForCurrentPosition != null)
            {
                editorForCurrentPosition.KrlEditor.Dispatcher.BeginInvoke(
                    new Action(() =>
                    {
                        ActivateEditor(editorForCurrentPosition.Editor, options.AllowScroll, positionToFollow.Line);
                    }));

                return;
            }

            if (options.AllowOpenEditors)
            {
                // No editor control exists yet for this file, so the application's dispatcher
                // queues the open.
                Application.Current.Dispatcher.BeginInvoke(
                    new Action(
                        () =>
                        {
                            this.OpenEditor(positionToFollow.File.LocalPath, options.AllowScroll, positionToFollow.Line);
                        }));
            }
        }

        /// <summary>
        /// Opens the path through the editor manager. The result is only scrolled when an editor
        /// came back and scrolling is allowed, and the cast requires its control to be a
        /// TextEditor.
        /// </summary>
        private void OpenEditor(string path, bool scrollTo, int line)
        {
            var editor = this.editorManager.Open(path);
            if (editor != null & scrollTo)
            {
                ((TextEditor)editor.Control).ScrollTo(line, 1);
            }
        }

        /// <summary>
        /// Returns the first registered editor whose path matches, ignoring case, or null when none
        /// does.
        /// </summary>
        private KrlDebuggableEditor GetEditor(string path)
        {
            return this.registeredEditors.FirstOrDefault(e => e.Path.Equals(path, StringComparison.InvariantCultureIgnoreCase));
        }

        /// <summary>
        /// Debuggers that currently have this manager's position and program handlers attached.
        /// </summary>
        private readonly List<IDebugger> currentDebuggers;

        private readonly IOutputWindow logger;

        private readonly Action<DebuggerProgramChangedEventArgs> programChangedAction;

        /// <summary>
        /// Wrappers for the KRL editors added so far, searched by editor instance on removal and by
        /// path when following a position.
        /// </summary>
        private readonly List<KrlDebuggableEditor> registeredEditors;

        private readonly IDebuggerManager debuggerManager;

        private readonly EditorManager editorManager;
    }
}
