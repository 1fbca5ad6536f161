/*
 * Shared, MEF-exported state for the editor the user is currently teaching in: its program, robot
 * controller, KRL module, read-only flag, and whether the editor text matches a module that has no
 * errors. SetActiveEditor swaps that state, disposes the old editor's Rx subscriptions and builds
 * new ones. Sampled selection, caret and text changes, sync-state changes and focus changes are
 * handled on the dispatcher, where they clear the shared cache, refresh the sync flag and raise
 * Changed, Activated or Deactivated. Cache holds values derived from the current state and is
 * emptied on each of these changes.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Linq;
using System.Reactive.Linq;
using System.Windows.Input;
using BelneVel.Editors.Krl;
using BelneVel.Krl2.Contracts;
using LanviTix.ProgrammingCore.Programs;
using TelveVo.Create3D;

namespace LanviTix.ProgrammingCore
{
    [Export(typeof(IKrlTeachContext))]
    [PartCreationPolicy(CreationPolicy.Shared)]
    public class KrlTeachContext : IKrlTeachContext
    {
        #region Fields

        /// <summary>
        /// Keys ignore case under the invariant culture; entries last only until the next change of
        /// editor, text, selection or sync state.
        /// </summary>
        private readonly Dictionary<string, object> cache;

        /// <summary>
        /// Each of these subscriptions belongs to the current editor; disposing one detaches its
        /// handlers from that editor.
        /// </summary>
        private IDisposable editorTextAndSelectionChangeSubscription;
        private IDisposable editorTextIsSyncedWithModuleSubscription;
        private IDisposable keyboardFocusSubscription;

        #endregion

        #region Constructor

        public KrlTeachContext()
        {
            this.cache = new Dictionary<string, object>(StringComparer.InvariantCultureIgnoreCase);
        }

        #endregion

        #region Events

        /// <summary>
        ///     Gets raised as soon as the context has changed in any way.
        /// </summary>
        public event EventHandler Changed;

        /// <summary>
        ///     Gets raised whenever an editor gets activated.
        /// </summary>
        public event EventHandler Activated;

        /// <summary>
        ///     Gets raised whenever the current editor gets deactivated.
        /// </summary>
        public event EventHandler Deactivated;

        #endregion

        #region Properties

        public IRobotController RobotController { get; private set; }

        public IManagedProgram ActiveProgram { get; private set; }

        public KrlEditor ActiveEditor { get; private set; }

        public bool IsSynchronizedWithKrlModule { get; private set; }

        public IKrlModule KrlModule { get; private set; }

        public bool IsKrlReadOnly { get; private set; }

        public IDictionary<string, object> Cache => this.cache;

        #endregion

        #region methods

        public void SetActiveEditor(KrlEditor editor, IManagedProgram program)
        {
            // The old subscriptions are disposed first so the previous editor stops feeding
            // changes into this context.
            this.editorTextAndSelectionChangeSubscription?.Dispose();
            this.editorTextIsSyncedWithModuleSubscription?.Dispose();
            this.keyboardFocusSubscription?.Dispose();

            // With no program the controller becomes null.
            RobotController = program?.Manager.Component.GetRobot()
                                      .RobotController;
            ActiveProgram = program;
            ActiveEditor = editor;


            if (ActiveEditor != null)
            {
                // The new editor's module is taken first, so the check below sees it and not the
                // previous one.
                KrlModule = editor.GetModule();
                IsSynchronizedWithKrlModule = DetermineIsSynchronizedWithKrlModule();
                CreateEditorEventsSubscription(editor);
                // Without a program the editor is treated as read-only.
                IsKrlReadOnly = program?.IsReadOnly ?? true;
            }
            else
            {
                // With no editor the context reports no module, not synchronized and read-only.
                IsSynchronizedWithKrlModule = false;
                KrlModule = null;
                this.editorTextAndSelectionChangeSubscription = null;
                IsKrlReadOnly = true;
            }

            // The cache is cleared only after every property is set, so nothing cached for the old
            // editor survives, and Changed fires last so handlers see the new state.
            this.cache.Clear();

            Changed?.Invoke(this, EventArgs.Empty);
        }

        private void CreateEditorEventsSubscription(KrlEditor editor)
        {
            // FromEventPattern attaches its handler only on subscribe and removes it when the
            // subscription is disposed.
            var editorSelectionStream = Observable
                                        .FromEventPattern(v => editor.TextArea.SelectionChanged += v,
                                                          v => editor.TextArea.SelectionChanged -= v);

            var editorCaretStream = Observable
                                    .FromEventPattern(v => editor.TextArea.Caret.PositionChanged += v,
                                                      v => editor.TextArea.Caret.PositionChanged -= v);

            // Sample below passes on at most the latest event of each 100 ms window, and
            // ObserveOnDispatcher moves the handler from the timer thread back to the dispatcher,
            // so the context and its handlers run on the UI thread.
            var editorTextChangedStream = Observable
                                          .FromEventPattern(v => editor.Document.TextChanged += v,
                                                            v => editor.Document.TextChanged -= v);


            // Prevent multiple events from being called since changes in the selection will often also cause changes to the caret and text.
            this.editorTextAndSelectionChangeSubscription = Observable.Merge(
                                                                             Observable.Merge(editorSelectionStream, editorCaretStream),
                                                                             editorTextChangedStream)
                                                                      .Sample(
                                                                              TimeSpan
                                                                                  .FromMilliseconds(
                                                                                                    100))
                                                                      .ObserveOnDispatcher()
                                                                      .Subscribe(e => OnEditorTextOrSelectionChanged());


            // Sync-state changes are not sampled, so each one reaches
            // OnEditorIsSynchronizedWithKrlModuleChanged.
            var editorSyncedWithModuleStream = Observable
                                               .FromEventPattern(v => editor.IsSynchronizedWithKrlModuleChanged += v,
                                                                 v => editor.IsSynchronizedWithKrlModuleChanged -= v);

            this.editorTextIsSyncedWithModuleSubscription = editorSyncedWithModuleStream
                                                            .ObserveOnDispatcher()
                                                            .Subscribe(e => OnEditorIsSynchronizedWithKrlModuleChanged());


            var editorGotFocusStream = Observable
                                      .FromEventPattern<KeyboardFocusChangedEventHandler,
                                           KeyboardFocusChangedEventArgs>(v => editor.GotKeyboardFocus += v,
                                                                          v => editor.GotKeyboardFocus -= v);
            var editorLostFocusStream = Observable
                                       .FromEventPattern<KeyboardFocusChangedEventHandler,
                                            KeyboardFocusChangedEventArgs>(v => editor.LostKeyboardFocus += v,
                                                                           v => editor.LostKeyboardFocus -= v);
            // Got and lost focus share one sampled stream, so losing and regaining focus within
            // 100 ms gives one event; the handler then reads the editor's current focus rather
            // than which event fired.
            this.keyboardFocusSubscription = Observable.Merge(editorGotFocusStream, editorLostFocusStream)
                                                        .Sample(TimeSpan.FromMilliseconds(100))
                                                        .ObserveOnDispatcher()
                                                        .Subscribe(e => OnKeyboardFocusChanged(
                                                                                               (KrlEditor)e.Sender));
        }

        private void OnKeyboardFocusChanged(KrlEditor editor)
        {
            // IsKeyboardFocusWithin is also true when a child element of the editor has focus.
            if (editor.IsKeyboardFocusWithin)
                Activated?.Invoke(this, EventArgs.Empty);
            else
                Deactivated?.Invoke(this, EventArgs.Empty);
        }

        private void OnEditorTextOrSelectionChanged()
        {
            // Any text or selection change makes the cached values stale.
            this.cache.Clear();
            // Once the flag is true it is not recomputed here; only an editor sync-state event or
            // a new SetActiveEditor call can turn it off again.
            if (!IsSynchronizedWithKrlModule)
                IsSynchronizedWithKrlModule = DetermineIsSynchronizedWithKrlModule();

            Changed?.Invoke(this, EventArgs.Empty);
        }

        private void OnEditorIsSynchronizedWithKrlModuleChanged()
        {
            this.cache.Clear();
            // The flag is always recomputed here, so this path can turn it off as well as on.
            IsSynchronizedWithKrlModule = DetermineIsSynchronizedWithKrlModule();

            Changed?.Invoke(this, EventArgs.Empty);
        }

        private bool DetermineIsSynchronizedWithKrlModule()
        {
            // All four must hold: an editor, a module, the editor's own sync flag, and no error
            // messages for the module's source or dat file.
            if (ActiveEditor == null || KrlModule == null)
                return false;

            if (!ActiveEditor.IsSynchronizedWithKrlModule)
                return false;

            // GetErrors yields nothing when the model's error strategy is not an ErrorStrategy, so
            // the module then counts as error-free.
            if (KrlModule.GetErrors()
                         .Any())
                return false;

            return true;
        }

        #endregion
    }
}
