/*
 * Keeps the list of group names shown in the watch window's group filter and decides which group
 * names pass it. Refresh reconciles the list with the current names, and each Group calls back
 * into OnIsSelectedChanged when its selection changes. Both paths recompute IsFilterActive and
 * raise SelectionChanged, so the grid can re-evaluate IsFiltered for its rows. Filtering is active
 * only while at least one group is selected.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;

namespace LanviTix.Programming.Debugging.WatchWindow.Grid.Filter
{
    public class GroupFilter : INotifyPropertyChanged
    {
        #region Fields

        private readonly ObservableCollection<Group> groups;

        /// <summary>
        /// Cached result of CalculateIsFilterActive; it starts false because there are no groups
        /// yet.
        /// </summary>
        private bool isFilterActive;

        #endregion

        #region Constructors

        public GroupFilter()
        {
            groups = new ObservableCollection<Group>();
            isFilterActive = false;
        }

        #endregion

        #region Events

        public event EventHandler SelectionChanged;

        public event PropertyChangedEventHandler PropertyChanged;

        #endregion

        #region Properties

        public bool IsFilterActive
        {
            get
            {
                return isFilterActive;
            }
            private set
            {
                if (isFilterActive == value)
                {
                    return;
                }

                isFilterActive = value;

                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(IsFilterActive)));
            }
        }

        public IReadOnlyList<Group> Groups => groups;

        #endregion

        #region Methods

        public override string ToString()
        {
            if (!IsFilterActive)
            {
                return "[No Filter]";
            }

            return "Filter: " + string.Join(", ", groups.Where(g => g.IsSelected).Select(g => g.Name));
        }

        /// <summary>
        /// Names are matched ignoring case, so the input "Axis", "axis" adds one group, and an
        /// existing "AXIS" is kept. New groups start selected only if the filter is already active,
        /// so a newly appearing group passes an active filter. A null argument is treated as empty,
        /// which removes all groups and deactivates the filter.
        /// </summary>
        public void Refresh(IEnumerable<string> newGroups)
        {
            var desiredGroups = newGroups?.ToArray() ?? Array.Empty<string>();

            // Add missing displayed groups
            foreach (var desiredGroup in desiredGroups)
            {
                if (groups.All(g => !g.Name.Equals(desiredGroup, StringComparison.InvariantCultureIgnoreCase)))
                {
                    groups.Add(new Group(desiredGroup, IsFilterActive, OnIsSelectedChanged));
                }
            }

            // Remove displayed groups that do not exist anymore
            for (var i = groups.Count - 1; i >= 0; i--)
            {
                // The loop runs backwards so that RemoveAt does not shift items that have not been
                // visited yet.
                var group = groups[i];
                if (desiredGroups.All(v => !v.Equals(group.Name, StringComparison.InvariantCultureIgnoreCase)))
                {
                    groups.RemoveAt(i);
                }
            }

            IsFilterActive = CalculateIsFilterActive();
            // Raised after every Refresh, even when nothing changed.
            SelectionChanged?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>
        /// Returns true when the group passes the filter. While the filter is inactive, every name
        /// passes; otherwise a name passes only if a selected group has the same name, ignoring
        /// case. Example: with only "Io" selected, "IO" gives true and "Motion" gives false.
        /// groupName must not be null while the filter is active, because Equals is called on it.
        /// </summary>
        public bool IsFiltered(string groupName)
        {
            if (!IsFilterActive)
            {
                return true;
            }

            return groups.Where(g => g.IsSelected).Any(g => groupName.Equals(g.Name, StringComparison.InvariantCultureIgnoreCase));
        }

        /// <summary>
        /// All groups selected still counts as active; only zero groups or zero selected groups
        /// deactivate the filter.
        /// </summary>
        private bool CalculateIsFilterActive()
        {
            if (groups.Count == 0)
            {
                return false;
            }

            var selectedGroupsCount = groups.Where(g => g.IsSelected).ToList().Count;
            if (selectedGroupsCount == 0)
            {
                return false;
            }

            // Do NOT check whether there ARE unselected nodes
            // Selecting a subset is a valid use case

            return true;
        }

        private void OnIsSelectedChanged()
        {
            IsFilterActive = CalculateIsFilterActive();

            SelectionChanged?.Invoke(this, EventArgs.Empty);
        }

        #endregion
    }
}
