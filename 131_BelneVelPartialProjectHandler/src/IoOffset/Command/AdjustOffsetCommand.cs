/*
 * WPF command that shifts each given group's KrcStartIndexNew by a fixed offset. It can always
 * execute and never raises CanExecuteChanged.
 */
using System;
using System.Collections.Generic;
using BelneVel.CoreUtil.ExtensionMethods;
using BelneVel.PartialProjectHandler.IoOffset.KrcGroup;

namespace BelneVel.PartialProjectHandler.IoOffset.Command
{
    public class AdjustOffsetCommand : System.Windows.Input.ICommand
    {
        
        public event EventHandler CanExecuteChanged;
        
        public bool CanExecute(object parameter) => true;

        public void Execute(object parameter)
        {
            // The shift is cumulative: running twice with an offset of 8 moves a new index from 0
            // to 16. The group sequence is enumerated again on each run.
            KrcGroups.ForEach(x => { x.KrcStartIndexNew += Offset;});
        }

        private IEnumerable<IKrcGroup> KrcGroups { get; }
        private int Offset { get; }

        public AdjustOffsetCommand(IEnumerable<IKrcGroup> krcGroups, int offset)
        {
            KrcGroups = krcGroups;
            Offset = offset;
        }
    }
}
