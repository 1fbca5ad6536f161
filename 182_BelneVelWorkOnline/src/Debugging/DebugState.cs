/*
 * Holds one item's debug status as change-notifying properties for data binding: whether a
 * debugger is attached, whether the item is linked and selected, and which interpreter selected
 * it. Each setter stores the new value and raises a property-changed notification through the base
 * class.
 */
using BelneVel.CoreUtil.Windows;
using BelneVel.Debugging;
using BelneVel.WorkOnline.Contracts;

namespace BelneVel.WorkOnline.Debugging
{
    public class DebugState : NotifyPropertyChanged
    {
        private bool isDebuggerAttached;
        private bool isLinked;
        private bool isSelected;

        private IInterpreter selectedByInterpreter;

        public DebugState()
        {

        }
        /// <summary>
        /// Writes the fields directly, so no change notifications are raised for the initial
        /// values.
        /// </summary>
        public DebugState(bool isDebuggerAttached, bool isLinked, bool isSelected)
        {
            this.isDebuggerAttached = isDebuggerAttached;
            this.isLinked = isLinked;
            this.isSelected = isSelected;
        }

        public bool IsDebuggerAttached
        {
            get { return isDebuggerAttached; }
            set
            {
                // Returning early on an unchanged value keeps bound views from getting redundant
                // notifications; the other boolean setters use the same guard.
                if (isDebuggerAttached == value)
                    return;

                isDebuggerAttached = value;
                FirePropertyChanged(() => IsDebuggerAttached);
            }
        }

        public bool IsLinked
        {
            get { return isLinked; }
            set
            {
                if (isLinked == value)
                    return;

                isLinked = value;
                FirePropertyChanged(() => IsLinked);
            }
        }

        public bool IsSelected
        {
            get { return isSelected; }
            set
            {
                if (isSelected == value)
                    return;

                isSelected = value;
                FirePropertyChanged(() => IsSelected);
            }
        }

        public IInterpreter SelectedByInterpreter
        {
            get { return selectedByInterpreter; }
            set
            {
                // Unlike the boolean properties there is no equality check, so assigning the same
                // interpreter again still raises a notification.
                selectedByInterpreter = value;
                FirePropertyChanged(() => SelectedByInterpreter);
            }
        }

        public override string ToString()
        {
            return
                $"IsDebuggerAttached: {IsDebuggerAttached}, IsLinked: {IsLinked}, IsSelected: {IsSelected}, SelectedByInterpreter: {SelectedByInterpreter}";
        }
    }
}
