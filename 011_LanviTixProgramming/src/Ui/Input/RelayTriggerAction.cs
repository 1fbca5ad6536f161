using System;
using System.Windows;
using System.Windows.Interactivity;

namespace LanviTix.Programming.Ui.Input
{
    /// <summary>
    /// An action that invokes an action.
    /// </summary>
    public class RelayTriggerAction : TriggerAction<DependencyObject>
    {
        public static readonly DependencyProperty ExecuteProperty =
            DependencyProperty.Register("Execute", typeof(Action), typeof(RelayTriggerAction), new PropertyMetadata(null));

        /// <summary>
        /// Gets or sets the command to invoke when the action is invoked.
        /// </summary>
        public Action Execute
        {
            get => (Action)GetValue(ExecuteProperty);
            set => SetValue(ExecuteProperty, value);
        }

        public static readonly DependencyProperty CanExecuteProperty =
            DependencyProperty.Register("CanExecute", typeof(Func<bool>), typeof(RelayTriggerAction), new PropertyMetadata(null));

        /// <summary>
        /// Gets or sets the command to specify whether the action can be invoked.
        /// </summary>
        public Func<bool> CanExecute
        {
            get => (Func<bool>)GetValue(CanExecuteProperty);
            set => SetValue(CanExecuteProperty, value);
        }

        protected override void Invoke(object parameter)
        {
            // Execute runs when CanExecute is left null or returns true. The trigger parameter is
            // ignored.
            if ((this.CanExecute == null || this.CanExecute.Invoke()) && this.Execute != null)
            {
                this.Execute();
            }
        }
    }
}
