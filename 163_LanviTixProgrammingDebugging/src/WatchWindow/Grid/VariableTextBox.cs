/*
 * WPF text box used for names and values in the watch grid. With EditableOnDoubleClick set, it
 * stays unfocusable until it is double-clicked. Enter pushes the text through the Text binding and
 * leaves edit mode, while Escape or losing focus restores the bound text; leaving edit mode moves
 * focus to the enclosing VariablesGridItem. The box follows its DataContext row and flashes its
 * text in HighlightValueChangeColor when the value changes, caching one storyboard per item text
 * color. It can also attach a variable completion popup, whose selection either replaces the row's
 * variable or adds a new watch variable.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;
using System.Windows.Interactivity;
using System.Windows.Media;
using System.Windows.Media.Animation;
using LanviTix.Programming.Debugging.VariableCompletion;
using LanviTix.Programming.Debugging.WatchWindow.Grid.Filter;
using LanviTix.Programming.Debugging.WatchWindow.Grid.Rows;
using LanviTix.ProgrammingCore.Debugging.VariableMonitoring;

namespace LanviTix.Programming.Debugging.WatchWindow.Grid
{
    public class VariableTextBox : TextBox
    {
        // Using a DependencyProperty as the backing store for HighlightValueChangeColor.  This enables animation, styling, binding, etc...
        public static readonly DependencyProperty HighlightValueChangeColorProperty = DependencyProperty.Register("HighlightValueChangeColor", typeof(Color), typeof(VariableTextBox), new PropertyMetadata(Colors.Red));

        /// <summary>
        /// Keyed by the item's text color, because each storyboard fades back to that color.
        /// </summary>
        private readonly IDictionary<Color, Storyboard> storyboards;
        /// <summary>
        /// Listener handle for the parent item's TextColorProperty, removed and re-added when the
        /// visual parent changes and on unload and load.
        /// </summary>
        private DependencyPropertyDescriptor itemForegroundBrushDescriptor;
        private Storyboard currentStoryboard;
        private VariableRow currentVariableRow;
        private ComponentRow currentComponentRow;
        private VariablesGridItem variablesGridItem;

        /// <summary>
        /// Points the default style key at this type, so a theme style for VariableTextBox is
        /// applied instead of the plain TextBox style.
        /// </summary>
        static VariableTextBox()
        {
            // ReSharper disable once PossibleNullReferenceException
            DefaultStyleKeyProperty.OverrideMetadata(typeof(VariableTextBox), new FrameworkPropertyMetadata(typeof(VariableTextBox)));
        }

        public VariableTextBox()
        {
            EditableOnDoubleClick = true;
            storyboards = new Dictionary<Color, Storyboard>(2);

            Loaded += OnTextBoxLoaded;
            Unloaded += OnTextBoxUnloaded;
            DataContextChanged += OnDataContextChanged;
        }

        public bool EditableOnDoubleClick { get; set; }

        public bool LoadCodeCompletion { get; set; }

        public bool SelectAllOnFocused { get; set; }

        public bool ShowTextChanges { get; set; }

        public Color HighlightValueChangeColor
        {
            get { return (Color)GetValue(HighlightValueChangeColorProperty); }
            set { SetValue(HighlightValueChangeColorProperty, value); }
        }

        /// <summary>
        /// Enters edit mode from code: does nothing when read-only, otherwise makes the box
        /// focusable, clears the arrow cursor set on hover and focuses the box.
        /// </summary>
        public void StartEdit()
        {
            if (IsReadOnly)
            {
                return;
            }

            Focusable = true;
            Mouse.OverrideCursor = null;
            Focus();

            if (SelectAllOnFocused)
            {
                SelectAll();
            }
        }

        protected override void OnContextMenuOpening(ContextMenuEventArgs e)
        {
            // No context menu is shown while the box is not in edit mode.
            if (EditableOnDoubleClick && !Focusable && !IsFocused)
            {
                return;
            }

            base.OnContextMenuOpening(e);
        }

        protected override void OnGotKeyboardFocus(KeyboardFocusChangedEventArgs e)
        {
            base.OnGotKeyboardFocus(e);

            // Inside a grid item, the item is flagged as editing; a box outside any item instead
            // clears the grid's selection.
            if (variablesGridItem != null)
            {
                variablesGridItem.IsEditing = true;
            }
            else
            {
                GetParent<VariablesGrid>(this)?.SelectedItems?.Clear();
            }
        }

        protected override void OnKeyDown(KeyEventArgs e)
        {
            base.OnKeyDown(e);

            switch (e.Key)
            {
                case Key.Return:
                    CommitChanges();
                    break;
                case Key.Escape:
                    RollbackChanges();
                    break;
            }
        }

        protected override void OnTextChanged(TextChangedEventArgs e)
        {
            base.OnTextChanged(e);

            var bindingExpression = GetBindingExpression(TextProperty);
            if (bindingExpression != null)
            {
                // Clears a validation error left by a failed commit as soon as the user types
                // again.
                System.Windows.Controls.Validation.ClearInvalid(bindingExpression);
            }
        }

        protected override void OnLostKeyboardFocus(KeyboardFocusChangedEventArgs e)
        {
            base.OnLostKeyboardFocus(e);

            if (EditableOnDoubleClick)
            {
                Focusable = false;
            }

            if (variablesGridItem != null)
            {
                variablesGridItem.IsEditing = false;
            }

            // An editable box losing focus discards any text that was not committed with Enter.
            if (!IsReadOnly)
            {
                RollbackChanges();
            }
        }

        protected override void OnMouseDown(MouseButtonEventArgs e)
        {
            if (!SelectAllOnFocused)
            {
                base.OnMouseDown(e);
                return;
            }

            // Focus is read before the base handler so the click that first focuses the box can be
            // recognised; that click selects all text and is marked handled.
            var focused = IsFocused;
            base.OnMouseDown(e);

            if (!focused && IsFocused)
            {
                SelectAll();
                e.Handled = true;
            }
        }

        protected override void OnMouseEnter(MouseEventArgs e)
        {
            // Shows an arrow instead of the text cursor while the box cannot yet be edited.
            if (EditableOnDoubleClick && !IsFocused && !Focusable)
            {
                Mouse.OverrideCursor = Cursors.Arrow;
            }

            base.OnMouseEnter(e);
        }

        protected override void OnMouseLeave(MouseEventArgs e)
        {
            // The override is always cleared, because Mouse.OverrideCursor applies to the whole
            // application.
            Mouse.OverrideCursor = null;

            base.OnMouseLeave(e);
        }

        protected override void OnPreviewMouseDoubleClick(MouseButtonEventArgs e)
        {
            base.OnPreviewMouseDoubleClick(e);

            // Enables focus so the double-click starts editing; OnLostKeyboardFocus turns focus
            // off again.
            if (EditableOnDoubleClick)
            {
                Focusable = true;
                Mouse.OverrideCursor = null;
            }
        }

        protected override void OnVisualParentChanged(DependencyObject oldParent)
        {
            base.OnVisualParentChanged(oldParent);

            // The listener on the old parent item is removed before the new item is looked up, so
            // a moved box no longer reacts to its former item's color.
            if (itemForegroundBrushDescriptor != null && variablesGridItem != null)
            {
                itemForegroundBrushDescriptor.RemoveValueChanged(variablesGridItem, OnItemForegroundBrushChanged);
                itemForegroundBrushDescriptor = null;
            }

            variablesGridItem = GetParent<VariablesGridItem>(this);
            if (variablesGridItem != null)
            {
                itemForegroundBrushDescriptor = DependencyPropertyDescriptor.FromProperty(VariablesGridItem.TextColorProperty, typeof(VariablesGridItem));
                itemForegroundBrushDescriptor.AddValueChanged(variablesGridItem, OnItemForegroundBrushChanged);
            }
        }

        /// <summary>
        /// Walks up the visual tree starting at the element's parent, so the element itself is
        /// never returned; returns null when no ancestor of type T exists.
        /// </summary>
        private static T GetParent<T>(DependencyObject element) where T : DependencyObject
        {
            while (true)
            {
                if (element == null)
                {
                    return null;
                }

                var parent = VisualTreeHelper.GetParent(element);
                if (parent is T item)
                {
                    return item;
                }

                element = parent;
            }
        }

        private void CommitChanges()
        {
            if (IsReadOnly)
            {
                return;
            }

            var bindingExpression = GetBindingExpression(TextProperty);
            if (bindingExpression != null)
            {
                bindingExpression.UpdateSource();

                // When the binding rejects the text, HasError is set and the box stays in edit
                // mode with the error shown.
                if (bindingExpression.HasError)
                {
                    return;
                }

                // Re-reads the source so the box shows the value as the row now formats it, rather
                // than the raw typed text.
                bindingExpression.UpdateTarget();
            }

            Unfocus();
        }

        private Storyboard GetStoryboard()
        {
            // Even a cached storyboard gets a fresh brush here, because the animation targets the
            // Color of this box's own Foreground brush.
            var color = ((SolidColorBrush)variablesGridItem.Foreground).Color;
            if (storyboards.TryGetValue(color, out var storyboard))
            {
                Foreground = new SolidColorBrush(color);
                return storyboard;
            }

            storyboard = InitializeStoryboard(color);
            storyboards[color] = storyboard;
            return storyboard;
        }

        private Storyboard InitializeStoryboard(Color textColor)
        {
            Foreground = new SolidColorBrush(textColor);

            var animation = new ColorAnimationUsingKeyFrames();
            // Two keyframes: the color moves to HighlightValueChangeColor over the first 200 ms,
            // then back to the item's text color by 2200 ms, which makes a 2 second fade.
            animation.KeyFrames.Add(new LinearColorKeyFrame(HighlightValueChangeColor, KeyTime.FromTimeSpan(TimeSpan.FromMilliseconds(200))));
            animation.KeyFrames.Add(new LinearColorKeyFrame(textColor, KeyTime.FromTimeSpan(TimeSpan.FromMilliseconds(2_200))));

            var storyboard = new Storyboard();
            storyboard.Children.Add(animation);

            Storyboard.SetTarget(animation, this);
            // The property path animates the Color of the box's own Foreground brush.
            Storyboard.SetTargetProperty(animation, new PropertyPath("(TextElement.Foreground).(SolidColorBrush.Color)"));

            return storyboard;
        }

        private void OnCompletionClosed(object sender, VariableCompletionClosedEventArgs e)
        {
            if (e.SelectedItem == null)
            {
                return;
            }

            // A selection made in a row's box swaps that row's variable; anywhere else it adds a
            // new variable to the grid's monitoring service in the selected group.
            if (DataContext is VariableRow variableRow)
            {
                variableRow.ChangeVariable(e.SelectedItem.Name, e.SelectedItem.Module?.Name ?? string.Empty);
            }
            else if (GetParent<VariablesGrid>(this)?.VariableMonitoring is { } variableMonitoring)
            {
                variableMonitoring.AddVariable(e.SelectedItem.Name, e.SelectedItem.Module?.Name ?? string.Empty, GetGroup());
            }

            // Restores the bound text and leaves edit mode, because the selection was applied
            // directly rather than through the binding.
            RollbackChanges();
        }

        private string GetGroup()
        {
            var group = GetParent<VariablesGrid>(this)?.Filter?.Groups.FirstOrDefault(g => g.IsSelected);
            // Uses the first selected filter group, or the default group name resource when no
            // group is selected or there is no filter.
            return group?.Name ?? Properties.Resources.DefaultVariableGroup;
        }

        private void OnDataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            // Handlers on the previous row are removed first, so a box that gets a new row stops
            // reacting to the one it no longer shows.
            if (currentVariableRow != null)
            {
                currentVariableRow.VariableReference.ValueChanged -= OnVariableValueChanged;
                currentVariableRow.VariableReference.StateChanged -= OnVariableStateChanged;
            }

            if (currentComponentRow != null)
            {
                currentComponentRow.PropertyChanged -= OnComponentPropertyChanged;
            }

            // A DataContext of neither row type leaves both fields null, with no handlers
            // attached.
            currentVariableRow = DataContext as VariableRow;
            if (currentVariableRow != null)
            {
                currentVariableRow.VariableReference.ValueChanged += OnVariableValueChanged;
                currentVariableRow.VariableReference.StateChanged += OnVariableStateChanged;
            }

            currentComponentRow = DataContext as ComponentRow;
            if (currentComponentRow != null)
            {
                currentComponentRow.PropertyChanged += OnComponentPropertyChanged;
            }
        }

        private void OnTextBoxUnloaded(object sender, RoutedEventArgs e)
        {
            // Detaches on unload so the descriptor's handler no longer ties this box to the grid
            // item.
            if (itemForegroundBrushDescriptor != null && variablesGridItem != null)
            {
                itemForegroundBrushDescriptor.RemoveValueChanged(variablesGridItem, OnItemForegroundBrushChanged);
            }
        }

        private void OnTextBoxLoaded(object sender, RoutedEventArgs e)
        {
            if (itemForegroundBrushDescriptor != null && variablesGridItem != null)
            {
                // The handler is removed before it is added, so a repeated Loaded event does not
                // register it twice.
                itemForegroundBrushDescriptor.RemoveValueChanged(variablesGridItem, OnItemForegroundBrushChanged);
                itemForegroundBrushDescriptor.AddValueChanged(variablesGridItem, OnItemForegroundBrushChanged);
            }

            if (EditableOnDoubleClick)
            {
                Focusable = false;
            }

            // Skips when completion is off or a completion behavior is already attached, since
            // Loaded can fire more than once.
            if (!LoadCodeCompletion || Interaction.GetBehaviors(this).OfType<VariableCompletionBehavior>().Any())
            {
                return;
            }

            try
            {
                var variablesGrid = GetParent<VariablesGrid>(this);
                if (variablesGrid == null)
                {
                    return;
                }

                var behavior = new VariableCompletionBehavior()
                {
                    MinWidth = 300
                };

                // The behavior's CompletionProvider is bound to the grid's CompletionProvider
                // property, so it follows later changes on the grid.
                BindingOperations.SetBinding(behavior, VariableCompletionBehavior.CompletionProviderProperty, new Binding("CompletionProvider")
                {
                    Source = variablesGrid
                });

                Interaction.GetBehaviors(this).Add(behavior);
                behavior.Closed += OnCompletionClosed;
            }
            catch (Exception ex)
            {
                // Failures while attaching completion are only traced, and the box stays usable
                // without completion.
                Trace.WriteLine(ex);
            }
        }

        private void OnItemForegroundBrushChanged(object sender, EventArgs e)
        {
            if (!ShowTextChanges)
            {
                return;
            }

            // A new item text color stops any flash and clears the local Foreground, so the next
            // flash is built from the new color.
            CancelAnimation();
        }

        private void OnVariableStateChanged(object sender, EventArgs e)
        {
            if (!ShowTextChanges)
            {
                return;
            }

            if (currentVariableRow == null)
            {
                return;
            }

            CancelAnimation();
        }

        private void OnVariableValueChanged(object sender, ValueChangedEventArgs e)
        {
            if (!ShowTextChanges)
            {
                return;
            }

            if (currentVariableRow == null)
            {
                return;
            }

            // Only a valid variable flashes; a value change in any other state stops a running
            // flash.
            if (currentVariableRow.VariableReference.State == VariableState.Valid)
            {
                StartAnimation();
                return;
            }

            CancelAnimation();
        }

        private void OnComponentPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (!ShowTextChanges)
            {
                return;
            }

            // Only changes to a component row's Value flash; changes to its name or flags do not.
            if (e.PropertyName == nameof(ComponentRow.Value))
            {
                StartAnimation();
            }
        }

        private void RollbackChanges()
        {
            var bindingExpression = GetBindingExpression(TextProperty);
            bindingExpression?.UpdateTarget();

            Unfocus();
        }

        private void StartAnimation()
        {
            // Dispatcher.Invoke runs this synchronously on the box's UI thread, whichever thread
            // raised the event, and any running storyboard is stopped before the next one begins.
            Dispatcher.Invoke((Action)(() =>
            {
                currentStoryboard?.Stop(this);
                currentStoryboard = GetStoryboard();
                currentStoryboard.Begin(this);
            }));
        }

        private void CancelAnimation()
        {
            Dispatcher.Invoke((Action)(() =>
            {
                if (currentStoryboard == null)
                {
                    return;
                }

                currentStoryboard.Stop(this);
                // Removing the local Foreground lets the styled or inherited color show again.
                this.ClearValue(ForegroundProperty);
            }));
        }

        private void Unfocus()
        {
            // Moving focus to the grid item ends edit mode through OnLostKeyboardFocus; outside an
            // item nothing happens.
            variablesGridItem?.Focus();
        }
    }
}
