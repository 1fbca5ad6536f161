/*
 * Adapts an IStatementCommand to a leaf menu item that has no children. It exposes the command's
 * name, description and icon, wraps Execute and CanExecute in a RelayCommand for binding, and
 * keeps IsEnabled in step with the command by listening to CanExecuteChanged. A keyboard shortcut
 * is computed once, at construction, for commands that also implement IShortcut.
 */
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Windows.Input;
using JetBrains.Annotations;
using LanviTix.Programming.Grouping.Interfaces;
using LanviTix.Programming.Icons;
using LanviTix.Programming.Ui;
using LanviTix.Programming.Ui.Input;
using LanviTix.ProgrammingCore;
using GroupDescription = LanviTix.ProgrammingCore.GroupDescription;

namespace LanviTix.Programming.Grouping
{
    public class StatementMenuItemViewModel : IStatementMenuItem, INotifyPropertyChanged
    {
        private bool isEnabled;

        public StatementMenuItemViewModel([NotNull] IStatementCommand statementCommand,
                                          [NotNull] GroupDescription groupDescription)
        {
            StatementCommand = statementCommand ?? throw new ArgumentNullException(nameof(statementCommand));
            GroupDescription = groupDescription;

            // The RelayCommand ignores its parameter and forwards to the statement command, so
            // both execution and the enabled check are decided by the statement command alone.
            RelayCommand command = new RelayCommand(o => statementCommand.Execute(),
                                                    o => statementCommand.CanExecute());
            // Read once before subscribing, so IsEnabled is correct even if CanExecuteChanged
            // never fires.
            IsEnabled = StatementCommand.CanExecute();
            // On each change, listeners of the RelayCommand are told to requery and IsEnabled is
            // recomputed. The handler captures this view model, so the statement command's event
            // holds a reference to it.
            StatementCommand.CanExecuteChanged += (sender, args) =>
            {
                command.RaiseCanExecuteChanged();
                IsEnabled = StatementCommand.CanExecute();
            };
            // Stored after the handler is wired, but the handler reads the local variable, so
            // events raised earlier still reach the RelayCommand.
            Command = command;

            Shortcut = GetShortcut(StatementCommand);
        }

        public event PropertyChangedEventHandler PropertyChanged;

        public string Header => StatementCommand.DisplayName;
        public bool IsSeparator => false;
        public ICommand Command { get; }
        public ObservableCollection<IStatementMenuItem> SubStatements => null;
        public string ToolTip => StatementCommand.Description;
        public string IconName => StatementCommand.IconName;

        public bool IsEnabled
        {
            get { return isEnabled; }
            // Only the constructor and the CanExecuteChanged handler set this value.
            private set
            {
                // Returning on an unchanged value keeps repeated CanExecuteChanged events from
                // raising PropertyChanged when the enabled state stays the same.
                if (isEnabled == value)
                {
                    return;
                }

                isEnabled = value;
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(IsEnabled)));
            }
        }

        [NotNull]
        public IStatementCommand StatementCommand { get; }

        [NotNull]
        public GroupDescription GroupDescription { get; }

        public InputGesture Shortcut { get; }
        public string AutomationId => "Statement" + StatementCommand?.Identifier;

        public override string ToString()
        {
            return "Statement: " + Header;
        }

        /// <summary>
        /// Returns null for commands that do not implement IShortcut, leaving Shortcut null.
        /// Otherwise the shortcut's own ConvertToInputGesture builds the gesture.
        /// </summary>
        private static InputGesture GetShortcut(IStatementCommand command)
        {
            IShortcut shortcut = command as IShortcut;
            if (!(command is IShortcut))
            {
                return null;
            }

            return shortcut.ConvertToInputGesture();
        }
    }
}
