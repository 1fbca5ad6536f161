/*
 * Text box used in the variables grid to show and edit values. With EditableOnDoubleClick it stays
 * unfocusable, with an arrow cursor, until a double click or StartEdit; Return or losing focus
 * pushes the text to its binding source, Escape reloads it, and both then move focus to the
 * enclosing VariablesTreeGridItem, whose IsEditing flag follows the box's focus. With
 * ShowTextChanges it watches the variable or component in its DataContext and flashes the text red
 * on value changes, fading back to the row's TextColor. With LoadCodeCompletion it attaches a
 * completion popup fed by the watch window's view model.
 */
namespace BelneVel.Debugging.Grid
{
	using System;
	using System.Collections.Generic;
	using System.ComponentModel;
	using System.Windows;
	using System.Windows.Controls;
	using System.Windows.Data;
	using System.Windows.Input;
	using System.Windows.Media;
	using System.Windows.Media.Animation;
	using CoreUtil.Windows.Interactivity;
	using Controls.CodeCompletion;

	public class VariableTextBox : TextBox
	{
		/// <summary>
		/// Flash animations cached by the color they fade back to, so each color builds its
		/// storyboard once.
		/// </summary>
		private readonly IDictionary<Color, Storyboard> storyboards; 
		/// <summary>
		/// Listener handle on the current row's TextColor, kept so it can be removed when the
		/// visual parent changes.
		/// </summary>
		private DependencyPropertyDescriptor currentColorPropertyDescriptor;
		private Storyboard currentStoryboard;
		private VariableViewModel currentVariableViewModel;
		private ComponentViewModel currentComponentViewModel;
		private CodeCompletionBehavior editBehavior;
		private VariablesTreeGridItem variablesGridItem;

		static VariableTextBox()
		{
			DefaultStyleKeyProperty.OverrideMetadata(typeof(VariableTextBox), 
				new FrameworkPropertyMetadata(typeof(VariableTextBox)));
		}

		public VariableTextBox()
		{
			// On by default; OnTextBoxLoaded then makes the box unfocusable until editing starts.
			this.EditableOnDoubleClick = true;
			this.storyboards = new Dictionary<Color, Storyboard>(2);
			this.Loaded += this.OnTextBoxLoaded;
			this.DataContextChanged += this.OnDataContextChanged;
		}

		public bool EditableOnDoubleClick { get; set; }

		public bool LoadCodeCompletion { get; set; }

		public bool SelectAllOnFocused { get; set; }

		public bool ShowTextChanges { get; set; }

		public Color TextColor
		{
			get { return this.variablesGridItem != null ? this.variablesGridItem.TextColor : SystemColors.ControlTextColor; }
		}

		public void StartEdit()
		{
			if (this.IsReadOnly)
				return;

			this.Focusable = true;
			// Clears the arrow cursor that OnMouseEnter may have forced while the box was not
			// editable.
			Mouse.OverrideCursor = null;
			this.Focus();
			if (this.SelectAllOnFocused)
				this.SelectAll();
		}

		protected override void OnContextMenuOpening(ContextMenuEventArgs e)
		{
			// Before edit mode starts the context menu is suppressed.
			if (this.EditableOnDoubleClick && !this.Focusable && !this.IsFocused)
				return;

			base.OnContextMenuOpening(e);
		}

		protected override void OnGotKeyboardFocus(KeyboardFocusChangedEventArgs e)
		{
			base.OnGotKeyboardFocus(e);
			if (this.variablesGridItem != null)
				this.variablesGridItem.IsEditing = true;
		}

		protected override void OnKeyDown(KeyEventArgs e)
		{
			base.OnKeyDown(e);
			switch (e.Key)
			{
				case Key.Escape:
					RollbackChanges();
					break;
				case Key.Return:
					CommitChanges();
					break;
			}
		}

		protected override void OnLostKeyboardFocus(KeyboardFocusChangedEventArgs e)
		{
			base.OnLostKeyboardFocus(e);

			// Returns to the non-editable state, so the next edit again needs a double click or
			// StartEdit.
			if (this.EditableOnDoubleClick)
				this.Focusable = false;
			if (this.variablesGridItem != null)
				this.variablesGridItem.IsEditing = false;
			// Leaving the box confirms the edit, as Return does.
			if (!this.IsReadOnly)
				CommitChanges();
		}

		protected override void OnMouseDown(MouseButtonEventArgs e)
		{
			if (!this.SelectAllOnFocused)
			{
				base.OnMouseDown(e);
				return;
			}

			// Focus is recorded before the base handler so that only the click that first focuses
			// the box selects all of its text; that click is then marked handled.
			bool hasFocus = IsFocused;
			base.OnMouseDown(e);
			if (!hasFocus && IsFocused)
			{
				SelectAll();
				e.Handled = true;
			}
		}

		protected override void OnMouseEnter(MouseEventArgs e)
		{
			if (this.EditableOnDoubleClick && !this.IsFocused && !this.Focusable)
				Mouse.OverrideCursor = Cursors.Arrow;
			base.OnMouseEnter(e);
		}

		protected override void OnMouseLeave(MouseEventArgs e)
		{
			Mouse.OverrideCursor = null;
			base.OnMouseLeave(e);
		}

		protected override void OnPreviewMouseDoubleClick(MouseButtonEventArgs e)
		{
			base.OnPreviewMouseDoubleClick(e);
			if (this.EditableOnDoubleClick)
			{
				this.Focusable = true;
				Mouse.OverrideCursor = null;
			}
		}

		protected override void OnVisualParentChanged(DependencyObject oldParent)
		{
			base.OnVisualParentChanged(oldParent);

			// Unhooks the color listener from the previous row before finding the new parent, so a
			// moved box stops reacting to its old row.
			if (this.currentColorPropertyDescriptor != null && this.variablesGridItem != null)
			{
				this.currentColorPropertyDescriptor.RemoveValueChanged(this.variablesGridItem, this.OnTextColorChanged);
				this.currentColorPropertyDescriptor = null;
			}
			this.variablesGridItem = Utils.GetParent<VariablesTreeGridItem>(this);
			if (this.variablesGridItem != null)
			{
				this.currentColorPropertyDescriptor = DependencyPropertyDescriptor.FromProperty(
					VariablesTreeGridItem.TextColorProperty, typeof(VariablesTreeGridItem));
				this.currentColorPropertyDescriptor.AddValueChanged(this.variablesGridItem, this.OnTextColorChanged);
			}
		}

		private void CommitChanges()
		{
			var bindingExpression = GetBindingExpression(TextProperty);
			if (bindingExpression != null)
			{
				// UpdateSource writes the text to the bound property; UpdateTarget then reads it
				// back so the box shows the value as the source holds it.
				bindingExpression.UpdateSource();
				bindingExpression.UpdateTarget();
			}
			this.Unfocus();
		}

		private Storyboard GetStoryboard()
		{
			// Keyed by the current color, so a changed TextColor gets a new storyboard while
			// earlier ones stay cached.
			Color textColor = this.TextColor;

			Storyboard storyboard;
			if (this.storyboards.TryGetValue(textColor, out storyboard))
				return storyboard;

			storyboard = InitializeStoryboard(textColor);
			this.storyboards[textColor] = storyboard;
			return storyboard;
		}

		private Storyboard InitializeStoryboard(Color textColor)
		{
			// Gives the box its own solid brush in the text color, whose Color is what the
			// animation's property path targets.
			Foreground = new SolidColorBrush(textColor);
			var textColorAnimation = new ColorAnimationUsingKeyFrames();

			// Fades to red over the first 100 ms, then back to the text color by 3000 ms.
			textColorAnimation.KeyFrames.Add(new LinearColorKeyFrame(Colors.Red, KeyTime.FromTimeSpan(TimeSpan.FromMilliseconds(100))));
			textColorAnimation.KeyFrames.Add(new LinearColorKeyFrame(textColor, KeyTime.FromTimeSpan(TimeSpan.FromMilliseconds(3000))));

			var storyboard = new Storyboard();
			storyboard.Children.Add(textColorAnimation);
			Storyboard.SetTarget(textColorAnimation, this);
			Storyboard.SetTargetProperty(textColorAnimation, new PropertyPath("(TextElement.Foreground).(SolidColorBrush.Color)"));
			return storyboard;
		}

		private void OnCompletionClosed(object sender, CodeCompletionClosedEventArgs e)
		{
			// A cancelled popup leaves the box in edit mode; otherwise focus moves to the row,
			// which commits through OnLostKeyboardFocus.
			if (e.Cancelled)
				return;

			this.Unfocus();
		}

		private void OnDataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
		{
			// Handlers on the previous context are removed first, so the box stops animating for a
			// variable it no longer shows.
			if (this.currentVariableViewModel != null)
			{
				this.currentVariableViewModel.VariableReference.ValueChanged -= this.OnVariableValueChanged;
				this.currentVariableViewModel.VariableReference.StateChanged -= this.OnVariableStateChanged;
			}

			if (this.currentComponentViewModel != null)
			{
				this.currentComponentViewModel.PropertyChanged -= this.OnComponentPropertyChanged;
			}

			this.currentVariableViewModel = this.DataContext as VariableViewModel;
			if (this.currentVariableViewModel != null)
			{
				this.currentVariableViewModel.VariableReference.ValueChanged += this.OnVariableValueChanged;
				this.currentVariableViewModel.VariableReference.StateChanged += this.OnVariableStateChanged;
			}

			// A context of neither type leaves both fields null and nothing subscribed.
			this.currentComponentViewModel = this.DataContext as ComponentViewModel;
			if (this.currentComponentViewModel != null)
			{
				this.currentComponentViewModel.PropertyChanged += this.OnComponentPropertyChanged;
			}
		}

		private void OnTextBoxLoaded(object sender, RoutedEventArgs e)
		{
			if (this.EditableOnDoubleClick)
				this.Focusable = false;

			if (!this.LoadCodeCompletion || this.editBehavior != null)
				return;

			try
			{
				// Only variable rows and the add-variable row get completion; its items come from
				// CompletionSource of the WatchWindowViewModel held by the enclosing grid.
				if (DataContext is VariableViewModel || DataContext is AddVariableViewModelDummy)
				{
					var grid = Utils.GetParent<VariablesTreeGrid>(this);
					if (grid == null)
						return;

					var viewModel = grid.DataContext as WatchWindowViewModel;
					if (viewModel == null)
						return;

					this.editBehavior = new CodeCompletionBehavior
					{
						MinWidth = 300,
						Mode = CompletionMode.Exhaustive,
					};

					BindingOperations.SetBinding(this.editBehavior, CodeCompletionBehavior.CompletionSourceProperty,
						new Binding("CompletionSource") { Source = viewModel });

					Interaction.GetBehaviorCollection(this).Add(this.editBehavior);
					this.editBehavior.Closed += this.OnCompletionClosed;
				}
			}
			catch (Exception ex)
			{
				// A failure here is written to trace output and the box then works without
				// completion.
				System.Diagnostics.Trace.WriteLine(ex);
			}
		}

		private void OnTextColorChanged(object sender, EventArgs e)
		{
			if (!this.ShowTextChanges)
				return;

			CancelAnimation();
		}

		private void OnVariableStateChanged(object sender, EventArgs e)
		{
			if (!this.ShowTextChanges || this.currentVariableViewModel == null)
				return;

			CancelAnimation();
		}

		private void OnVariableValueChanged(object sender, Debugging.Watch.ValueChangedEventArgs e)
		{
			if (!this.ShowTextChanges || this.currentVariableViewModel == null)
				return;
			// Only a change while the variable is in the Read state flashes the text; any other
			// state stops a running flash.
			if (this.currentVariableViewModel.VariableReference.State == global::BelneVel.Debugging.Watch.VariableState.Read)
				StartAnimation();
			else
			{
				this.CancelAnimation();
			}
		}

		private void OnComponentPropertyChanged(object sender, PropertyChangedEventArgs e)
		{
			if (this.ShowTextChanges && e.PropertyName == "Value")
			{
				this.StartAnimation();
			}
		}

		private void RollbackChanges()
		{
			var bindingExpression = GetBindingExpression(TextProperty);
			if (bindingExpression != null)
			{
				bindingExpression.UpdateTarget();
			}
			this.Unfocus();
		}

		private void StartAnimation()
		{
			// Value events may arrive on another thread, so the call is re-run synchronously on
			// the box's dispatcher.
			if (!this.Dispatcher.CheckAccess())
			{
				this.Dispatcher.Invoke(new Action(this.StartAnimation));
				return;
			}

			if (this.currentStoryboard != null)
			{
				this.currentStoryboard.Stop(this);
			}

			this.currentStoryboard = GetStoryboard();
			this.currentStoryboard.Begin(this);
		}

		private void CancelAnimation()
		{
			if (!this.Dispatcher.CheckAccess())
			{
				this.Dispatcher.Invoke(new Action(this.CancelAnimation));
				return;
			}

			if (this.currentStoryboard == null)
				return;

			this.currentStoryboard.Stop(this);
			// Stopping drops the animated value; the foreground is reset to the current TextColor,
			// which may differ from the color the storyboard was built for.
			this.Foreground = new SolidColorBrush(this.TextColor);
		}

		private void Unfocus()
		{
			// Moving focus to the row ends editing through OnLostKeyboardFocus; with no parent row
			// the box keeps focus.
			if (this.variablesGridItem != null)
				this.variablesGridItem.Focus();
		}
	}
}
