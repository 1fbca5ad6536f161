// Stand-in for the 3D host input API (the host program is not available here): only the members this code calls.
using System;
using System.Windows.Input;
using TelveVo.UX.Shared;

namespace TelveVo.UX.Input
{
    /// <summary>The command of a host key binding: it runs its action item.</summary>
    public class InputBindingTriggerEx : ICommand
    {
        public InputBindingTriggerEx(IActionItem action)
        {
            this.Action = action ?? throw new ArgumentNullException(nameof(action));
        }

        public IActionItem Action { get; }

        public event EventHandler CanExecuteChanged
        {
            add { CommandManager.RequerySuggested += value; }
            remove { CommandManager.RequerySuggested -= value; }
        }

        public bool CanExecute(object parameter) => true;

        public void Execute(object parameter) => this.Action.Execute();
    }
}
