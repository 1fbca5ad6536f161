using System;
using System.Windows.Input;
using Syritia.Components;
using JetBrains.Annotations;

namespace BelneVel.UpdateManager.Commands
{
    /// <summary>
    /// WPF command to bind GUI-Actions to a command.
    /// WPF and SYRITIA-Framework have some different events, to execute with actions.
    /// This class could help you, when you try to use the CAG commands an a WPF context.
    /// </summary>
    /// <seealso cref="System.Windows.Input.ICommand" />
    public class WpfCommand : ICommand
    {
        private CommandStates prevState;
        private object windowContext;

        /// <summary>
        /// Initializes a new instance of the <see cref="WpfCommand"/> class.
        /// </summary>
        /// <param name="syritiaCommand">The SYRITIA (CAG) command.</param>
        /// <exception cref="System.ArgumentNullException">syritiaCommand</exception>
        public WpfCommand([NotNull] Command syritiaCommand)
        {
            if (syritiaCommand == null)
                throw new ArgumentNullException(nameof(syritiaCommand));

            SyritiaCommand = syritiaCommand;
            CommandParameters = new object[] { };
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="WpfCommand" /> class.
        /// </summary>
        /// <param name="syritiaCommand">The SYRITIA (CAG) command.</param>
        /// <param name="commandParameters">The command parameters.</param>
        /// <exception cref="System.ArgumentNullException">
        /// syritiaCommand
        /// or
        /// commandParameters
        /// </exception>
        public WpfCommand([NotNull] Command syritiaCommand, [NotNull] params object[] commandParameters)
        {
            if (syritiaCommand == null)
                throw new ArgumentNullException(nameof(syritiaCommand));
            if (commandParameters == null)
                throw new ArgumentNullException(nameof(commandParameters));

            SyritiaCommand = syritiaCommand;
            CommandParameters = commandParameters;
        }

        /// <summary>
        /// Gets or sets the command parameters.
        /// </summary>
        /// <value>
        /// The command parameters.
        /// </value>
        public object[] CommandParameters { get; set; }

        /// <summary>
        /// Gets or sets the window context.
        /// </summary>
        /// <value>
        /// The window context.
        /// </value>
        public object WindowContext
        {
            // Without a set window context the wrapper itself is passed to the command as context.
            get { return windowContext ?? this; }
            set
            {
                if (windowContext == value)
                    return;

                windowContext = value;
                RaiseCanExecuteChanged();
            }
        }

        /// <summary>
        /// Gets the CAG-SYRITIA command.
        /// </summary>
        /// <value>
        /// The syritia command.
        /// </value>
        public Command SyritiaCommand { get; }

        /// <summary>
        /// Occurs when changes occur that affect whether or not the command should execute.
        /// </summary>
        public event EventHandler CanExecuteChanged
        {
            // Tied to WPF's global requery event, so handlers are not held by this instance and
            // any invalidation rechecks every bound command.
            add { CommandManager.RequerySuggested += value; }
            remove { CommandManager.RequerySuggested -= value; }
        }

        /// <summary>
        /// Executes the command.
        /// </summary>
        /// <param name="parameter">Data used by the command.</param>
        public void Execute(object parameter)
        {
            SyritiaCommand.Execute(WindowContext, CommandParameters);
        }

        /// <summary>
        /// Determines whether this instance can execute..
        /// </summary>
        /// <param name="parameter">Data used by the command.</param>
        /// <returns>
        /// <c>true</c> if this instance can execute; otherwise, <c>false</c>.
        /// </returns>
        public bool CanExecute(object parameter)
        {
            // A state change seen here triggers a requery so other bound controls refresh too;
            // prevState makes this happen only once per change.
            var currentState = SyritiaCommand.GetCommandState(WindowContext, CommandParameters);
            if (prevState != currentState)
            {
                prevState = currentState;
                RaiseCanExecuteChanged();
            }
            // Both Active and Executable states enable the bound control.
            return currentState == CommandStates.Active || currentState == CommandStates.Executable;
        }

        private void RaiseCanExecuteChanged()
        {
            CommandManager.InvalidateRequerySuggested();
        }
    }
}
