/*
 * Base for expandable debug panel view models; each subclass supplies Header, whose content
 * depends on IsExpanded.
 */
using BelneVel.CoreUtil.Windows;

namespace BelneVel.Debugging
{
    public abstract class DebugControlViewModel : NotifyPropertyChanged
    {
        private bool isExpanded;

        public abstract HeaderModel Header { get; }

        public bool IsExpanded
        {
            get { return isExpanded; }
            set
            {
                if (isExpanded == value)
                    return;

                isExpanded = value;

                // Header is raised as well because the subclass Header getters read IsExpanded and
                // return a title-only header while expanded.
                FirePropertyChanged(() => Header);
                FirePropertyChanged(() => IsExpanded);
            }
        }
    }
}
