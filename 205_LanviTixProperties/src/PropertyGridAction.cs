/*
 * Wraps a delegate as a WPF ICommand that the property grid can bind to, paired with an
 * identifier, a display name and an optional icon. The constructors reject a blank identifier or
 * display name and a null action, so Execute can invoke the action without checks. CanExecute
 * always returns true, and Execute ignores its parameter.
 */
using System;
using System.Windows.Input;

namespace LanviTix.Properties
{
    public class PropertyGridAction : ICommand
    {
        public PropertyGridAction(string identifier, string displayName, Action action)
            : this(identifier, displayName, action, null)
        {
        }

        /// <summary>
        /// The shorter constructor chains here with a null icon; Icon is the only value that is not
        /// checked.
        /// </summary>
        public PropertyGridAction(string identifier, string displayName, Action action, string icon)
        {
            if (string.IsNullOrWhiteSpace(identifier))
            {
                throw new ArgumentException("Value cannot be null or whitespace.", "identifier");
            }

            if (string.IsNullOrWhiteSpace(displayName))
            {
                throw new ArgumentException("Value cannot be null or whitespace.", "displayName");
            }

            Identifier = identifier;
            Icon = icon;
            DisplayName = displayName;
            Action = action ?? throw new ArgumentNullException("action");
        }

        /// <exclude />
        public event EventHandler CanExecuteChanged;

        /// <exclude />
        bool ICommand.CanExecute(object parameter)
        {
            return true;
        }

        /// <exclude />
        void ICommand.Execute(object parameter)
        {
            Action();
        }

        public string Identifier { get; }

        public string Icon { get; }

        public string DisplayName { get; }

        public Action Action { get; }

        /// <exclude />
        public override string ToString()
        {
            return $"Identifier: {Identifier}, DisplayName: {DisplayName}, Icon: {Icon}";
        }
    }
}
