/*
 * Lets XAML attach an ICommand to a CheckBox through the attached property Command, so that
 * toggling the box runs that command. Assigning the property fires the change callback, which
 * hooks one shared static handler to both Checked and Unchecked. On each toggle that handler reads
 * the command back from the box and runs it with a null parameter if CanExecute allows.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;


namespace BelneVel.WorkVisual.Trace.Config.View.Behaviour
{
    class CheckBoxChangedBehaviour
    {
        /// <summary>
        /// Registered with a change callback, so each assignment, from XAML or code, leads to the
        /// event wiring in PropertyChangedCallback.
        /// </summary>
        public static readonly DependencyProperty Command =
            DependencyProperty.RegisterAttached("Command", typeof(ICommand), typeof(CheckBoxChangedBehaviour), new PropertyMetadata(PropertyChangedCallback));

        public static ICommand GetCommand(UIElement element)
        {
            return (ICommand)element.GetValue(Command);
        }

        public static void PropertyChangedCallback(DependencyObject dependencyObject, DependencyPropertyChangedEventArgs args)
        {
            CheckBox checkBox = (CheckBox)dependencyObject;

            if (checkBox == null)
            {
                return;
            }

            // Any earlier handlers are removed first, so a reassignment still runs the command once
            // per toggle.
            checkBox.Checked -= StateChanged;
            checkBox.Unchecked -= StateChanged;
            checkBox.Checked += StateChanged;
            checkBox.Unchecked += StateChanged;
        }

        public static void SetCommand(UIElement element, ICommand command)
        {
            element.SetValue(Command, command);
        }


        private static void StateChanged(object sender, RoutedEventArgs routedEventArgs)
        {
            CheckBox checkBox = (CheckBox)sender;
            
            if (checkBox == null)
            {
                return;
            }

            // The command is looked up at toggle time rather than kept from the callback, so the
            // most recently assigned value is the one that runs.
            var command = checkBox.GetValue(Command) as ICommand;
            if (command != null && command.CanExecute(null))
            {
                command.Execute(null);
            }
        }
    }
}
