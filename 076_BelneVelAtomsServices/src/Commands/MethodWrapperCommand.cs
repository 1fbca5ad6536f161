namespace BelneVel.AtomsServices.Commands
{
    using System;
    using System.Windows.Input;

    /// <summary>
    /// Wraps an action and an optional condition as a command.
    /// </summary>
    public class MethodWrapperCommand : ICommand
    {
        /// <summary>
        /// A null condition means the command can always execute.
        /// </summary>
        private readonly Func<bool> candoFunction;
        private readonly Action dofunction;

        /// <summary>
        /// Initializes a new instance of the <see cref="MethodWrapperCommand"/> class.
        /// </summary>
        /// <param name="dofunction">The dofunction.</param>
        /// <param name="candoFunction">The cando function.</param>
        public MethodWrapperCommand(Action dofunction, Func<bool> candoFunction)
        {
            this.dofunction = dofunction;
            this.candoFunction = candoFunction;
        }

        public event EventHandler CanExecuteChanged;

        /// <summary>
        /// Raises CanExecuteChanged so WPF bindings query CanExecute again. Call this when the
        /// condition's inputs change.
        /// </summary>
        public void UpdateCanExecute()
        {
            if (this.CanExecuteChanged != null)
            {
                this.CanExecuteChanged(this, EventArgs.Empty);
            }
        }

        #region ICommand Members

        public bool CanExecute(object parameter)
        {
            return this.candoFunction == null ? true : this.candoFunction();
        }

        /// <summary>
        /// Both ICommand members ignore the parameter.
        /// </summary>
        public void Execute(object parameter)
        {
            this.dofunction();
        }

        #endregion
    }
}
