/*
 * Base for menu root view models: it exposes a menu root's title and resources, keeps a short
 * history of chosen items, and runs their commands. Derived classes decide what activating an
 * element or a history entry means, and they call MenuItemAction to record and execute an item.
 * The history holds at most four entries. History updates never remove or move pinned entries, and
 * new or reused items go to the first unpinned position.
 */
using System.Collections.ObjectModel;
using System.Linq;

using BelneVel.Common.ApplicationServices.Commands;
using BelneVel.Common.ApplicationServices.ViewManager;
using BelneVel.Common.Attributes;
using BelneVel.Common.Configuration;
using BelneVel.Common.ResourceAccess;
using BelneVel.Common.Tracing;
using BelneVel.Common.ViewModel;

namespace BelneVel.Common.ApplicationServices.Menu.Implementation
{
    public abstract class MenuRootViewModelBase : PropertyChangedNotifier
    {

        protected const int defaultMenuHistoryLimit = 4;


        private readonly MenuViewModel owner;
        private readonly IMenuRoot menuRoot;
        private readonly ObservableCollection<HistoryItem> itemHistory =
            new ObservableCollection<HistoryItem>();

        private readonly PrettyTraceSource operationalTrace =
            TraceSourceFactory.GetSource(PredefinedTraceSource.Operational);

        private const int menuHistoryLimit = defaultMenuHistoryLimit;


        protected MenuRootViewModelBase(MenuViewModel owner, IMenuRoot menuRoot)
        {
            this.owner = owner;
            this.menuRoot = menuRoot;

            // Reset is virtual and runs here, before any derived constructor body.
            Reset();
        }


        public ObservableCollection<HistoryItem> ItemHistory
        {
            get { return itemHistory; }
        }


        public void ClearHistory()
        {
            itemHistory.Clear();
        }


        public string Title
        {
            get { return menuRoot.DisplayName; }
        }

        public bool IsContextMenu
        {
            get { return menuRoot.IsContextMenu; }
        }


        public IIndexedResourceAccessor Resources
        {
            get { return owner.Resources; }
        }


        public MenuViewModel Owner
        {
            get { return owner; }
        }


        public IMenuRoot MenuRoot
        {
            get { return menuRoot; }
        }


        public void UpdateState()
        {
            menuRoot.UpdateState();
            foreach (HistoryItem item in itemHistory)
            {
                item.UpdateState();
            }
        }


        protected void MenuItemAction(IMenuItem menuItem)
        {
            // The item enters the history even when it has no command.
            AddItemToHistory(menuItem);

            CommandCall commandCall = menuItem.CommandCall;
            if (commandCall is null) {
                return;
            }

            // The element id path goes to the operational trace before the command runs with a
            // null parameter.
            operationalTrace.TraceInformation(menuItem.FullElementIdPath);
            commandCall.SafeExecute(null);

        }


        private void AddItemToHistory(IMenuItem menuItem)
        {
            // Defaults to the end of the list; e.g. with [a pinned, b, c] it becomes 1, the index
            // of b.
            int indexOfFirstUnpinnedPosition = itemHistory.Count;
            if (itemHistory.Any()) {
                // Stays at the end when the history is empty or every entry is pinned.
                HistoryItem? firstUnpinned = itemHistory.FirstOrDefault(i => !i.IsPinned);
                if (firstUnpinned != null) {
                    indexOfFirstUnpinnedPosition = IndexInHistory(firstUnpinned.Item);
                }
            }

            int index = IndexInHistory(menuItem);
            if (index >= 0)
            {
                // Pinned entries keep their place; an unpinned one moves to the front of the
                // unpinned part, e.g. reusing c in [a pinned, b, c] gives [a, c, b].
                if (itemHistory[index].IsPinned) {
                    return;

                } else {
                    itemHistory.Move(index, indexOfFirstUnpinnedPosition);
                }
                return;
            }

            // At the limit of four, the last unpinned entry is dropped; if all four are pinned,
            // the item is not recorded. E.g. adding e to [a pinned, b, c, d] removes d, then
            // inserts e at 1, giving [a, e, b, c].
            if (itemHistory.Count >= menuHistoryLimit) {
                if (itemHistory.All(i => i.IsPinned)) {
                    return;
                }
                itemHistory.Remove(itemHistory.Last(i => !i.IsPinned));
            }

            HistoryItem newItem = new HistoryItem(menuItem);
            itemHistory.Insert(indexOfFirstUnpinnedPosition, newItem);
        }


        /// <summary>
        /// Inserts without the limit, duplicate or pin checks that AddItemToHistory applies.
        /// </summary>
        protected HistoryItem InsertItemInHistory(IMenuItem menuItem, int index)
        {
            HistoryItem item = new HistoryItem(menuItem);
            itemHistory.Insert(index, item);
            return item;
        }


        /// <summary>
        /// Matches by reference and returns -1 when the item is absent.
        /// </summary>
        protected int IndexInHistory(IMenuItem menuItem)
        {
            for (int i = 0; i < itemHistory.Count; i++)
            {
                if (itemHistory[i].Item == menuItem) {
                    return i;
                }
            }
            return -1;
        }


        public abstract void MenuElementAction(IMenuElement menuElement);
        public abstract void HistoryItemAction(HistoryItem item);
        public abstract void Reset();

    }

}
