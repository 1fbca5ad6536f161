/*
 * Attaches an ICommand to any Selector, such as a ListBox or ComboBox, through the attached
 * property Command and runs it when the selection changes. Assigning the property hooks a single
 * static SelectionChanged handler. That handler fetches the current command from the selector and
 * passes the selected item to both CanExecute and Execute.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;


namespace BelneVel.WorkVisual.Trace.Config.View.Behaviour
{
	public class SelectionChangedBehaviour
	{
		public static readonly DependencyProperty Command =
			DependencyProperty.RegisterAttached("Command", typeof(ICommand), typeof(SelectionChangedBehaviour), new PropertyMetadata(PropertyChangedCallback));

		public static void PropertyChangedCallback(DependencyObject dependencyObject, DependencyPropertyChangedEventArgs args)
		{
			var selector = (Selector)dependencyObject;

			if (selector != null)
			{
				// Any earlier handler is removed first, so a reassigned command runs once per
				// selection.
				selector.SelectionChanged -= SelectionChanged;
				selector.SelectionChanged += SelectionChanged;
			}
		}

		public static ICommand GetCommand(UIElement element)
		{
			return (ICommand)element.GetValue(Command);
		}

		public static void SetCommand(UIElement element, ICommand command)
		{
			element.SetValue(Command, command);
		}

		private static void SelectionChanged(object sender, SelectionChangedEventArgs selectionChangedEventArgs)
		{
			var selector = (Selector)sender;

			if (selector == null)
			{
				return;
			}

			var command = selector.GetValue(Command) as ICommand;

			// SelectedItem is null when the selection is cleared, and that null is passed to the
			// command unchanged.
			if (command != null && command.CanExecute(selector.SelectedItem))
			{
				command.Execute(selector.SelectedItem);
			}
		}
	}
}
