/*
 * Pairs a display name with a command for binding caption and action together; a null command is
 * rejected at construction, and the command cannot be replaced afterwards.
 */
using BelneVel.KrcOnline.CellsTree.ViewModel;
using System;
using System.Windows.Input;

namespace BelneVel.KrcOnline.ViewModel
{
    public sealed class CommandViewModel : ViewModelBase
    {
        public CommandViewModel(string displayName, ICommand command, IViewModel parent)
            : base(parent)
        {
            if (command == null)
            {
                throw new ArgumentNullException("command");
            }
            DisplayName = (displayName);
            Command = (command);
        }

        public ICommand Command
        {
            get;
            private set;
        }
    }
}
