/*
 * Event data naming the kind of change and the sidebar elements it affected.
 */
using System;
using System.Collections.Generic;

namespace BelneVel.Editors.Common.Sidebars.IconBar
{
    /// <summary>
    /// Which sidebar elements were added, removed or changed.
    /// </summary>
    public class SidebarElementsChangedEventArgs : EventArgs
    {
        public SidebarElementsChangedEventArgs(ElementsChangeType changeType, IList<ISidebarElement> changedElements)
        {
            this.ChangeType = changeType;
            // A null list is replaced by an empty one, so handlers can always enumerate
            // ChangedElements.
            this.ChangedElements = changedElements ?? new List<ISidebarElement>();
        }

        public ElementsChangeType ChangeType { get; }

        public IList<ISidebarElement> ChangedElements { get; }
    }
}
