/*
 * Attaches an ICommand to a TextBox through the attached property Command, so that every text
 * change runs it. Assigning the property subscribes one static TextChanged handler, which reads
 * the command off the box and hands it the full current Text rather than just the changed part.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;


namespace BelneVel.WorkVisual.Trace.Config.View.Behaviour
{
	class TextBoxChangedBehaviour
	{
		public static readonly DependencyProperty Command =
			DependencyProperty.RegisterAttached("Command", typeof(ICommand), typeof(TextBoxChangedBehaviour), new PropertyMetadata(PropertyChangedCallback));

		public static ICommand GetCommand(UIElement element)
		{
			return (ICommand)element.GetValue(Command);
		}

		public static void PropertyChangedCallback(DependencyObject dependencyObject, DependencyPropertyChangedEventArgs args)
		{
			var textBox = (TextBox)dependencyObject;

			if (textBox != null)
			{
				// Any earlier handler is removed first, so the command runs once per text change.
				textBox.TextChanged -= TextChanged;
				textBox.TextChanged += TextChanged;
			}
		}

		public static void SetCommand(UIElement element, ICommand command)
		{
			element.SetValue(Command, command);
		}

		private static void TextChanged(object sender, TextChangedEventArgs e)
		{
			var textBox = (TextBox)sender;

			if (textBox == null)
			{
				return;
			}

			var command = textBox.GetValue(Command) as ICommand;
			// TextChanged fires on every keystroke or programmatic change, so the command sees
			// each intermediate text, including an empty string after the box is cleared.
			if (command != null && command.CanExecute(textBox.Text))
			{
				command.Execute(textBox.Text);
			}
		}
	}
}
