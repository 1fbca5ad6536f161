/*
 * Shows the actions the providers offer at the caret in a popup bulb over the text area,
 * refreshing them through Update on every caret move. Each Update resets the previous actions,
 * builds one EditorContext for all providers, sorts their actions by priority and then opens or
 * closes the popup. Disabling under any key hides the bulb and keeps it hidden until every such
 * key is enabled again; Dispose detaches from the caret.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Controls.Primitives;
using BelneVel.Editors.Common.ContextActions.Views;

namespace BelneVel.Editors.Common.ContextActions
{
    /// <summary>
    /// The editor's default context action display: after each caret move (and on request) it asks
    /// the providers for the actions available at the caret and shows them in the bulb menu beside the
    /// text; nothing is shown while it is disabled (for any key).
    /// </summary>
    public class ContextActionsRenderer : IContextActionsRenderer
    {
        /// <summary>
        /// Key used by the parameterless Enable and Disable; a null key is mapped to it as well.
        /// </summary>
        private const string DefaultKey = "";

        private readonly LandaliaTextEditor editor;

        private readonly List<IContextActionsProvider> providers;

        /// <summary>
        /// A set, so disabling one key twice still needs only one Enable with that key.
        /// </summary>
        private readonly HashSet<string> disabledKeys = new HashSet<string>();

        /// <summary>
        /// Created on the first Show and reused afterwards.
        /// </summary>
        private Popup popup;

        private ContextActionsBulbControl bulb;

        public ContextActionsRenderer(LandaliaTextEditor editor, IEnumerable<IContextActionsProvider> providers)
        {
            this.editor = editor ?? throw new ArgumentNullException(nameof(editor));
            // ToList copies the providers once, and null becomes an empty list.
            this.providers = (providers ?? Enumerable.Empty<IContextActionsProvider>()).ToList();
            this.editor.TextArea.Caret.PositionChanged += this.OnCaretPositionChanged;
        }

        /// <summary>
        /// The actions found by the last update.
        /// </summary>
        public IList<ContextActionViewModel> Actions { get; private set; } = new List<ContextActionViewModel>();

        public void Enable()
        {
            this.Enable(DefaultKey);
        }

        public void Enable(string key)
        {
            this.disabledKeys.Remove(key ?? DefaultKey);
        }

        public void Disable()
        {
            this.Disable(DefaultKey);
        }

        public void Disable(string key)
        {
            this.disabledKeys.Add(key ?? DefaultKey);
            // Enable does not reopen the bulb; it returns at the next Update.
            this.Hide();
        }

        /// <summary>
        /// Collects the actions available at the caret (highest priority first) and shows the bulb when
        /// there are any.
        /// </summary>
        public void Update()
        {
            foreach (ContextActionViewModel action in this.Actions)
            {
                // Reset runs before the old list is replaced, so each action can clear its state
                // before it is dropped.
                action.Action.Reset();
            }

            if (this.disabledKeys.Count > 0 || this.editor.Document == null)
            {
                this.Actions = new List<ContextActionViewModel>();
                this.Hide();
                return;
            }

            // One context per update, so all providers share the caches that GetCached creates for
            // it.
            var context = new EditorContext(this.editor);
            // OrderByDescending is stable, so actions with equal priority keep their provider
            // order.
            this.Actions = this.providers
                .SelectMany(provider => provider.GetAvailableActions(context) ?? Enumerable.Empty<IContextAction>())
                .OrderByDescending(action => action.Priority)
                .Select(action => new ContextActionViewModel(action, context))
                .ToList();
            if (this.Actions.Count == 0)
            {
                this.Hide();
                return;
            }

            this.Show();
        }

        public void Dispose()
        {
            this.editor.TextArea.Caret.PositionChanged -= this.OnCaretPositionChanged;
            this.Hide();
            this.popup = null;
            this.bulb = null;
        }

        private void Show()
        {
            if (this.popup == null)
            {
                this.bulb = new ContextActionsBulbControl();
                this.popup = new Popup { Child = this.bulb, PlacementTarget = this.editor.TextArea, Placement = PlacementMode.Relative, StaysOpen = true };
            }

            this.bulb.DataContext = this.Actions;
            this.popup.VerticalOffset = (this.editor.TextArea.Caret.Line - 1) * this.editor.TextArea.TextView.DefaultLineHeight - this.editor.TextArea.TextView.VerticalOffset;
            this.popup.IsOpen = true;
        }

        private void Hide()
        {
            this.bulb?.CloseActions();
            if (this.popup != null)
            {
                this.popup.IsOpen = false;
            }
        }

        private void OnCaretPositionChanged(object sender, EventArgs e)
        {
            this.Update();
        }
    }
}
