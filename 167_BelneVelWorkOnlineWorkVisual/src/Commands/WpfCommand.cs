namespace BelneVel.WorkOnlineWorkVisual.Commands
{
    using System;
    using System.Windows.Input;
    using Syritia.Components;

    /// <summary>
    /// Class representing SYRITIA/ATOMS command
    /// </summary>
    public class WpfCommand : ICommand
    {
        /// <summary>
        /// Starts as Hidden, so the first CanExecute that finds another state raises
        /// CanExecuteChanged.
        /// </summary>
        private CommandStates prevState = CommandStates.Hidden;
        private object windowContext = null;

        /// <summary>
        /// Constructor - creates WPF command object wrapping given SYRITIA command
        /// </summary>
        /// <param name="syritiaCommand">SYRITIA command to be encapsulated</param>
        public WpfCommand([JetBrains.Annotations.NotNull] Syritia.Components.Command syritiaCommand)
        {
            if (syritiaCommand == null)
            {
                throw new ArgumentNullException("syritiaCommand");
            }
            this.SyritiaCommand = syritiaCommand;
            // Defaults to an empty array, so the wrapped command receives an empty array rather
            // than null unless a caller sets null.
            this.CommandParameters = new object[0];
        }

        /// <summary>
        /// Defines the method to be called when the command is invoked.
        /// </summary>
        /// <param name="parameter">Data used by the command.  If the command does not require data to be passed, this object can be set to null.</param>
        public void Execute(object parameter)
        {
            // The WPF parameter is ignored. Only WindowContext and CommandParameters reach the
            // wrapped command.
            this.SyritiaCommand.Execute(this.WindowContext, this.CommandParameters);
        }

        /// <summary>
        /// Defines the method that determines whether the command can execute in its current state.
        /// </summary>
        /// <returns>
        /// true if this command can be executed; otherwise, false.
        /// </returns>
        /// <param name="parameter">Data used by the command.  If the command does not require data to be passed, this object can be set to null.</param>
        public bool CanExecute(object parameter)
        {
            // CanExecuteChanged is raised only when the state differs from the last query. The
            // re-query that WPF triggers then sees the same state and stops.
            CommandStates newState = this.SyritiaCommand.GetCommandState(this.WindowContext, this.CommandParameters);
            if (this.prevState != newState)
            {
                this.prevState = newState;
                this.RaiseCanExecuteChanged();
            }
            // Visible counts as executable just like Enabled. Every other state disables the
            // command.
            return newState == CommandStates.Enabled || newState == CommandStates.Visible;
        }

        /// <summary>
        /// Gets wrapped SYRITIA command
        /// </summary>
        public Syritia.Components.Command SyritiaCommand { get; private set; }

        /// <summary>
        /// Gets or sets array of parameters to be use as <see cref="Syritia.Components.Command">SYRITIA command</see>'s OnExecute() <see cref="object[]">object[] parameters</see>
        /// </summary>
        public object[] CommandParameters { get; set; }

        /// <summary>
        /// Gets or sets context with which <see cref="Syritia.Components.Command">SYRITIA command</see> is being executed (the first OnExecute's <see cref="object">object parameter</see>)
        /// </summary>
        public object WindowContext
        {
            get
            {
                // Without an explicit context, the wrapper itself is passed as the context.
                return this.windowContext == null? this : this.windowContext;
            }
            set
            {
                // Reference comparison: assigning the same object raises nothing.
                if (this.windowContext != value)
                {
                    this.windowContext = value;
                    this.RaiseCanExecuteChanged();
                }
            }
        }

        private void RaiseCanExecuteChanged()
        {
            if (this.CanExecuteChanged != null)
            {
                this.CanExecuteChanged(this, EventArgs.Empty);
            }
        }
        /// <summary>
        /// Occurs when changes occur that affect whether the command should execute.
        /// </summary>
        public event EventHandler CanExecuteChanged;
    }

}
