/*
 * Carries the item the completion popup closed with to Closed handlers; SelectedItem is null when
 * Escape or lost focus closed it.
 */
using System;

namespace LanviTix.Programming.Debugging.VariableCompletion
{
    public class VariableCompletionClosedEventArgs : EventArgs
    {
        public VariableCompletionClosedEventArgs(IVariableCompletionItem selectedItem)
        {
            SelectedItem = selectedItem;
        }

        public IVariableCompletionItem SelectedItem { get; }

        public override string ToString()
        {
            return $"{nameof(SelectedItem)}: {SelectedItem}";
        }
    }
}
