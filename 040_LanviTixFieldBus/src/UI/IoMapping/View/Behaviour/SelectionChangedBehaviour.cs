/*
 * Attached properties let XAML attach a command and an extra parameter to a Selector. Setting
 * Command hooks the element's SelectionChanged event. Each selection change then runs the command
 * with the selected item and the UserParam value. UserParam has no change callback and is read
 * only when the selection changes, so it can be set before or after Command.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;


namespace LanviTix.FieldBus.UI.IoMapping.View.Behaviour
{
    public static class SelectionChangedBehaviour
    {
        /// <summary>
        /// Only this property registers a change callback, so the event is wired when Command is
        /// set and never when only UserParam is set.
        /// </summary>
        public static readonly DependencyProperty CommandProperty =
            DependencyProperty.RegisterAttached("Command",
            typeof(ICommand),
                typeof(SelectionChangedBehaviour),
                new PropertyMetadata(PropertyChangedCallback));

        
        public static readonly DependencyProperty UserParamProperty =
            DependencyProperty.RegisterAttached("UserParam",
                typeof(object),
                typeof(SelectionChangedBehaviour));

        public static ICommand GetCommand(UIElement element)
        {
            return (ICommand)element.GetValue(CommandProperty);
        }

        public static object GetUserParam(UIElement element)
        {
            return element.GetValue(UserParamProperty);
        }

        /// <summary>
        /// Subscribes on every change of Command, even to null, removing any earlier subscription
        /// first, so the handler runs once per selection change however often the command is set.
        /// Attaching to an element that is not a Selector throws InvalidCastException.
        /// </summary>
        private static void PropertyChangedCallback(
            DependencyObject depObj,
            DependencyPropertyChangedEventArgs args)
        {
            var uiElem = (Selector)depObj;
            if ( uiElem != null )
            {
                uiElem.SelectionChanged -= SelectionChanged;
                uiElem.SelectionChanged += SelectionChanged;
            }
        }

        public static void SetCommand(UIElement element, ICommand command)
        {
            element.SetValue(CommandProperty, command);
        }

        public static void SetUserParam(UIElement element, object userParam)
        {
            element.SetValue(UserParamProperty, userParam);
        }

        /// <summary>
        /// Reads both attached values from the sender at event time, so a command or parameter
        /// replaced later is picked up on the next selection change.
        /// </summary>
        private static void SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            var uiElem = (Selector)sender;
            var command = uiElem?.GetValue(CommandProperty) as ICommand;
            var userParam = uiElem?.GetValue(UserParamProperty);

            // The parameter is a two-element array: selecting item X with UserParam "left"
            // executes Execute(new object[] { X, "left" }). SelectedItem is null when the
            // selection is cleared. CanExecute is not consulted, and nothing runs when no command
            // is set.
            command?.Execute(new object[] { uiElem.SelectedItem, userParam });
        }
    }
}
