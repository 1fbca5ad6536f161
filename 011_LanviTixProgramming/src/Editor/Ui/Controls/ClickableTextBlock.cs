/*
 * Makes a TextBlock act as a command source: whenever Command changes, OnCommandChanged moves the
 * CanExecuteChanged subscription to the new command, and a left mouse press runs it if it can
 * execute. The cursor follows CanExecute, showing the hand while the command can run and falling
 * back to the cleared local value otherwise.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace LanviTix.Programming.Editor.Ui.Controls
{
    public class ClickableTextBlock : TextBlock
    {
        public static readonly DependencyProperty CommandProperty = DependencyProperty.Register("Command",
            typeof(ICommand), typeof(ClickableTextBlock), new PropertyMetadata(null, (d, e) => ((ClickableTextBlock)d).OnCommandChanged()));

        /// <summary>
        /// The command the handler is subscribed to, kept apart from the property so the old
        /// command can still be unhooked once the property already holds the new one.
        /// </summary>
        private ICommand registeredCommand;

        public ICommand Command
        {
            get => (ICommand)GetValue(CommandProperty);
            set => SetValue(CommandProperty, value);
        }

        protected override void OnMouseLeftButtonDown(MouseButtonEventArgs e)
        {
            base.OnMouseLeftButtonDown(e);
            // The command is checked and run with a null parameter, after the base class has
            // handled the press.
            if (registeredCommand != null && registeredCommand.CanExecute(null))
            {
                registeredCommand.Execute(null);
            }
        }

        private void OnCommandChanged()
        {
            // unregister old command
            if (registeredCommand != null)
            {
                registeredCommand.CanExecuteChanged -= OnCanExecuteChanged;
            }

            // register new command
            registeredCommand = Command;
            if (registeredCommand != null)
            {
                registeredCommand.CanExecuteChanged += OnCanExecuteChanged;
            }

            RefreshCanExecute();
        }

        private void OnCanExecuteChanged(object sender, EventArgs e)
        {
            RefreshCanExecute();
        }

        private void RefreshCanExecute()
        {
            if (registeredCommand == null || !registeredCommand.CanExecute(null))
            {
                ClearValue(CursorProperty);
                return;
            }

            Cursor = Cursors.Hand;
        }
    }
}
