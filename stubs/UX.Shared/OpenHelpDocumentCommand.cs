// Stand-in for the 3D host shared UI API (the host program is not available here): only the members this code calls.
using System;
using System.Windows.Input;

namespace TelveVo.UX.Shared
{
    /// <summary>The host's command that opens a help document; its CommandHandler is the host's plain delegate command.</summary>
    public class OpenHelpDocumentCommand
    {
        /// <summary>A command that runs an action; it can execute when created so.</summary>
        public class CommandHandler : ICommand
        {
            private readonly Action<object> action;
            private readonly bool canExecute;

            public CommandHandler(Action<object> action, bool canExecute)
            {
                this.action = action;
                this.canExecute = canExecute;
            }

            public event EventHandler CanExecuteChanged
            {
                add => CommandManager.RequerySuggested += value;
                remove => CommandManager.RequerySuggested -= value;
            }

            public bool CanExecute(object parameter) => this.canExecute;

            public void Execute(object parameter) => this.action?.Invoke(parameter);
        }
    }
}
