/*
 * WPF command that copies each group's KrcStartIndex back into KrcStartIndexNew. It can always
 * execute.
 */
using System;
using System.Collections.Generic;
using BelneVel.CoreUtil.ExtensionMethods;
using BelneVel.PartialProjectHandler.IoOffset.KrcGroup;

namespace BelneVel.PartialProjectHandler.IoOffset.Command
{
    public class ResetKrcStartIndexCommand : System.Windows.Input.ICommand
    {
        private readonly IEnumerable<IKrcGroup> krcGroups;
        
        public ResetKrcStartIndexCommand(IEnumerable<IKrcGroup> krcGroups)
        {
            this.krcGroups = krcGroups;
        }

        public event EventHandler CanExecuteChanged;
        
        public bool CanExecute(object parameter) => true;

        public void Execute(object parameter)
        {
            // Undoes any accumulated shifts; for example, a new index of 16 returns to its
            // original 0.
            krcGroups.ForEach(x => {x.KrcStartIndexNew = x.KrcStartIndex;});
        }
    }
}
