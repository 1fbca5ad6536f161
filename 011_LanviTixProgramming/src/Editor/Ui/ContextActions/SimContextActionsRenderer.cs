/*
 * Decides when to show a context actions bulb popup for the caret position of a text editor and
 * keeps it in step with the editor. Caret, scroll, focus, visibility and visual-line events, plus
 * window activation, all route to Refresh. Refresh closes the popup when the position will change
 * and restarts a short timer. When the timer fires, RefreshActions asks the providers for actions
 * and opens or closes the popup. String-keyed locks let several callers disable it independently,
 * and Dispose detaches every handler registered here.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Threading;
using ICSharpCode.AvalonEdit;
using BelneVel.Editors.Common;
using BelneVel.Editors.Common.ContextActions;
using BelneVel.Editors.Common.Folding;
using BelneVel.Editors.Common.ContextActions.Views;

namespace LanviTix.Programming.Editor.Ui.ContextActions
{
    internal sealed class SimContextActionsRenderer : IContextActionsRenderer, IDisposable
    {
        /// <summary>
        /// Debounce in milliseconds: each Refresh restarts the timer, so a burst of caret moves
        /// less than 50 ms apart resolves actions once, 50 ms after the last move.
        /// </summary>
        private const int CaretMoveDelay = 50;
        /// <summary>
        /// Ctrl+Enter opens the popup dropdown; OnTextEditorKeyDown also accepts Alt+Enter.
        /// </summary>
        public static readonly Key ExpandKey = Key.Enter;
        public static readonly ModifierKeys ExpandModifier = ModifierKeys.Control;

        private readonly ContextActionsBulbViewModel actions;
        private readonly DispatcherTimer actionsResolutionDelayTimer;
        /// <summary>
        /// Keys of current disable requests; because this is a set, disabling twice with one key
        /// needs only one Enable with that key.
        /// </summary>
        private readonly HashSet<string> disableLocks;
        private readonly SimContextActionsBulbPopup popup;

        private readonly LandaliaTextEditor textEditor;
        /// <summary>
        /// Null while the editor has no Window ancestor; looked up again on construction and on
        /// every Loaded event.
        /// </summary>
        private Window mainWindow;
        private LandaliaFoldingManager foldingManager;
        private bool windowIsDeactivated;

        public SimContextActionsRenderer(LandaliaTextEditor textEditor, IEnumerable<IContextActionsProvider> contextActionsProviders)
        {
            if (contextActionsProviders == null) throw new ArgumentNullException(nameof(contextActionsProviders));

            this.textEditor = textEditor ?? throw new ArgumentNullException(nameof(textEditor));

            actions = new ContextActionsBulbViewModel(contextActionsProviders.ToArray());
            popup = new SimContextActionsBulbPopup(textEditor, actions);
            disableLocks = new HashSet<string>();
            actionsResolutionDelayTimer = new DispatcherTimer
            {
                Interval = TimeSpan.FromMilliseconds(CaretMoveDelay), IsEnabled = false
            };
            actionsResolutionDelayTimer.Tick += OnActionsResolutionDelayTimerTick;

            RegisterTextEditorEvents();
            // The editor may not be in a window yet at this point, in which case mainWindow stays
            // null until OnEditorLoaded retries.
            RefreshMainWindow();
        }

        /// <summary>
        /// Resolved lazily from the editor's services and cached once non-null; a null result is
        /// looked up again on the next access.
        /// </summary>
        internal LandaliaFoldingManager FoldingManager =>
            foldingManager ?? (foldingManager = (LandaliaFoldingManager) textEditor.GetService(typeof(LandaliaFoldingManager)));

        private static Window GetWindow(UIElement element)
        {
            // Walks up the visual parents to the first Window, or returns null if the element is
            // not hosted in one.
            for (var parent = VisualTreeHelper.GetParent(element); parent != null; parent = VisualTreeHelper.GetParent(parent))
                if (parent is Window real) return real;
            return null;
        }

        private void RefreshMainWindow()
        {
            // Detaching first keeps handlers from staying on an old window or being added twice to
            // the same one.
            DetachWindowEvents();
            mainWindow = GetWindow(textEditor);
            RegisterWindowEvents();
        }

        private void HandleKey()
        {
            textEditor.CloseToolTips();
            // Opens the dropdown only if the bulb itself is already open.
            if (popup.IsOpen) popup.IsDropdownOpen = true;
        }

        private bool IsPopupAllowed()
        {
            // All conditions must hold; this is checked both before starting the timer and again
            // when it fires, since state can change in between.
            if (!IsEnabled) return false;
            if (!IsTextEditorCaretVisible()) return false;
            if (!textEditor.IsVisible || textEditor.IsReadOnly || !textEditor.IsKeyboardFocusWithin) return false;
            if (windowIsDeactivated) return false;
            return true;
        }

        private bool IsTextEditorCaretVisible()
        {
            var textArea = textEditor.TextArea;
            var textView = textArea.TextView;

            // Without valid visual lines visibility cannot be checked, so the caret counts as
            // visible.
            if (!textView.VisualLinesValid) return true;

            // The caret is visible when its line starts some visual line on screen.
            if (textView.VisualLines.Select(v => v.FirstDocumentLine.LineNumber).ToList().Contains(textArea.Caret.Line))
                return true;

            // Otherwise the caret may sit in a collapsed folding; it counts as visible only at
            // that folding's end offset, so a folding ending at 120 gives true with the caret at
            // 120 and false at 100.
            var activeFolding = FoldingManager
                ?.GetFoldingsContaining(textEditor.CaretOffset)
                ?.LastOrDefault();

            if (activeFolding == null) return false;

            return activeFolding.EndOffset == textArea.Caret.Offset;
        }

        #region Events

        private void OnActionsResolutionDelayTimerTick(object sender, EventArgs e)
        {
            // Stopping first makes the timer fire once per Refresh.
            actionsResolutionDelayTimer.Stop();
            RefreshActions();
        }

        private void OnMainWindowActivated(object sender, EventArgs e)
        {
            windowIsDeactivated = false;
            Refresh(true);
        }

        private void OnMainWindowDeactivated(object sender, EventArgs e)
        {
            windowIsDeactivated = true;
            popup.Close();
        }

        private void OnTextEditorCaretPositionChanged(object sender, EventArgs e) => Refresh(true);

        /// <summary>
        /// Uses the "default" lock key, the same one as the parameterless Disable and Enable, so a
        /// read-only change can lift a lock set by those.
        /// </summary>
        private void OnTextEditorIsReadonlyChanged(object sender, EventArgs e)
        {
            if (textEditor.IsReadOnly)
                Disable();
            else
                Enable();
        }

        private void OnTextEditorIsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            if (!textEditor.IsVisible)
            {
                popup.Close();
                return;
            }

            Refresh(true);
        }

        private void OnTextEditorKeyDown(object sender, KeyEventArgs e)
        {
            if (!popup.IsOpen) return;

            // Alt combinations arrive as Key.System with the real key in SystemKey, so Alt+Enter
            // needs its own test; the event is marked handled so ordinary handlers further along
            // the route skip it.
            var isExpand = e.Key == ExpandKey && Keyboard.Modifiers == ExpandModifier ||
                           (e.Key == Key.System && Keyboard.Modifiers == ModifierKeys.Alt && e.SystemKey == Key.Return);
            if (isExpand)
            {
                HandleKey();
                e.Handled = true;
            }
        }

        private void OnIsKeyboardFocusWithinChanged(object sender, DependencyPropertyChangedEventArgs e) => Refresh(true);

        private void OnTextEditorScrollChanged(object sender, EventArgs e) => Refresh(true);

        private void OnTextViewVisualLinesChanged(object sender, EventArgs e)
        {
            // A layout change does not move the caret, so the popup is kept unless its line has
            // left the screen.
            if (!IsTextEditorCaretVisible()) popup.Close();
            Refresh(false);
        }

        #endregion

        #region Internal Logic

        private void Refresh(bool positionWillChange)
        {
            actionsResolutionDelayTimer.Stop();
            // With true the popup closes at once; with false it stays open until RefreshActions
            // decides.
            if (positionWillChange) popup.Close();
            // If the popup is not allowed, the stop above just cancels any pending resolution.
            if (IsPopupAllowed()) actionsResolutionDelayTimer.Start();
        }

        private void RefreshActions()
        {
            // Recomputes the actions from the current editor state on each timer tick.
            actions.Refresh(new EditorContext(textEditor));

            if (IsPopupAllowed() && actions.Actions.Count > 0)
            {
                if (!popup.IsOpen) popup.Open();
            }
            else if (popup.IsOpen)
            {
                popup.Close();
            }
        }

        #region Event Handling

        private void RegisterWindowEvents()
        {
            if (mainWindow == null) return;
            mainWindow.Activated += OnMainWindowActivated;
            mainWindow.Deactivated += OnMainWindowDeactivated;
        }

        private void RegisterTextEditorEvents()
        {
            // IsReadOnly has no CLR change event, so a value-changed handler is attached through
            // the property descriptor; DetachTextEditorEvents removes it with RemoveValueChanged.
            var desc = DependencyPropertyDescriptor.FromProperty(TextEditor.IsReadOnlyProperty, typeof(TextEditor));
            desc?.AddValueChanged(textEditor, OnTextEditorIsReadonlyChanged);

            textEditor.TextArea.Caret.PositionChanged += OnTextEditorCaretPositionChanged;
            textEditor.KeyDown += OnTextEditorKeyDown;
            textEditor.IsVisibleChanged += OnTextEditorIsVisibleChanged;
            textEditor.TextArea.TextView.ScrollOffsetChanged += OnTextEditorScrollChanged;
            textEditor.TextArea.TextView.VisualLinesChanged += OnTextViewVisualLinesChanged;
            textEditor.Loaded += OnEditorLoaded;
            textEditor.IsKeyboardFocusWithinChanged += OnIsKeyboardFocusWithinChanged;
        }

        private void OnEditorLoaded(object sender, RoutedEventArgs e)
        {
            RefreshMainWindow();
        }

        private void DetachWindowEvents()
        {
            if (mainWindow == null) return;
            mainWindow.Activated -= OnMainWindowActivated;
            mainWindow.Deactivated -= OnMainWindowDeactivated;
        }

        private void DetachTextEditorEvents()
        {
            var desc = DependencyPropertyDescriptor.FromProperty(TextEditor.IsReadOnlyProperty, typeof(TextEditor));
            desc?.RemoveValueChanged(textEditor, OnTextEditorIsReadonlyChanged);

            textEditor.TextArea.Caret.PositionChanged -= OnTextEditorCaretPositionChanged;
            textEditor.KeyDown -= OnTextEditorKeyDown;
            textEditor.IsVisibleChanged -= OnTextEditorIsVisibleChanged;
            textEditor.TextArea.TextView.ScrollOffsetChanged -= OnTextEditorScrollChanged;
            textEditor.TextArea.TextView.VisualLinesChanged -= OnTextViewVisualLinesChanged;
            textEditor.Loaded -= OnEditorLoaded;
            textEditor.IsKeyboardFocusWithinChanged -= OnIsKeyboardFocusWithinChanged;
        }

        #endregion

        #endregion

        #region IDisposable Implementation

        public void Dispose()
        {
            // Closes the popup before removing handlers, so no editor or window event registered
            // here reaches this instance afterwards.
            popup.Close();
            DetachTextEditorEvents();
            DetachWindowEvents();
        }

        #endregion

        #region IContextActionsRenderer Implementation

        public void Disable() => Disable("default");

        public void Disable(string key)
        {
            // Closes any open popup and stops a pending resolution, so nothing reopens the popup
            // while it is locked.
            popup.Close();
            disableLocks.Add(key);
            IsEnabled = false;
            actionsResolutionDelayTimer.Stop();
        }

        public void Enable() => Enable("default");

        public void Enable(string key)
        {
            // Removing a key that was never added is harmless; the renderer re-enables only once
            // no key remains, so after Disable("a"), Disable("b") and Enable("a") it stays
            // disabled until Enable("b").
            disableLocks.Remove(key);
            if (disableLocks.Count > 0) return;
            IsEnabled = true;
            Refresh(true);
        }

        /// <summary>
        /// Re-evaluates the actions without closing the popup first.
        /// </summary>
        public void Update() => Refresh(false);

        /// <summary>
        /// Starts enabled with no locks.
        /// </summary>
        public bool IsEnabled { get; private set; } = true;

        #endregion
    }
}
