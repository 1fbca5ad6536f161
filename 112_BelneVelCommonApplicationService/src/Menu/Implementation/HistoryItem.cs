/*
 * One entry in a menu's history: the chosen item, the chain of elements leading to it, and whether
 * that chain is currently usable. The root model refreshes IsPathEnabled through UpdateState, and
 * IsPinned marks entries that the history keeps in place.
 */
using System.Collections.ObjectModel;

using BelneVel.Common.ApplicationServices.ViewManager;
using BelneVel.Common.Attributes;
using BelneVel.Common.Configuration;
using BelneVel.Common.ResourceAccess;
using BelneVel.Common.Tracing;
using BelneVel.Common.ViewModel;

namespace BelneVel.Common.ApplicationServices.Menu.Implementation
{
    public class HistoryItem : PropertyChangedNotifier
    {

        private readonly IMenuItem item;
        private readonly ObservableCollection<IMenuElement> path =
            new ObservableCollection<IMenuElement>();
        private bool isPathEnabled;
        private bool isPinned;


        internal HistoryItem(IMenuItem item)
        {
            this.item = item;

            // Walks up the Parent links, inserting at the front, so Path runs from the outermost
            // element down to the item; the walk stops at the first parent that is not an
            // IMenuElement.
            IMenuElement? parent = item;
            while (parent is not null) {
                path.Insert(0, parent);
                parent = parent.Parent as IMenuElement;
            }

            UpdateState();
        }


        public IMenuItem Item
        {
            get { return item; }
        }


        public ObservableCollection<IMenuElement> Path
        {
            get { return path; }
        }


        public bool IsPathEnabled
        {
            get { return isPathEnabled; }
            private set
            {
                if (value != isPathEnabled)
                {
                    isPathEnabled = value;
                    FirePropertyChanged("IsPathEnabled");
                }
            }
        }


        public bool IsPinned
        {
            get { return isPinned; }
            // Unlike IsPathEnabled, this raises PropertyChanged even when the value is unchanged.
            set
            {
                isPinned = value;
                FirePropertyChanged("IsPinned");
            }
        }


        internal void UpdateState()
        {
            // The path counts as enabled only when every element on it is enabled, e.g. a disabled
            // submenu disables all entries below it.
            bool isPathEnabled = true;
            foreach (IMenuElement menuElement in path)
            {
                if (!menuElement.IsEnabled)
                {
                    isPathEnabled = false;
                    break;
                }
            }

            IsPathEnabled = isPathEnabled;
        }

    }

}
