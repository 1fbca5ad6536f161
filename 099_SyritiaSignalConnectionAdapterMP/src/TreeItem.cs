/*
 * A simple mutable tree node for ITreeItem, holding a display name, an icon name, an arbitrary
 * Tag, and children added through AddSubItem. The constructors chain down to the parameterless
 * one, so every overload creates the child list and sets SignalTypes to Input | Output, which has
 * no setter and never changes afterwards. SubItems wraps the live child list read-only, so later
 * AddSubItem calls show through wrappers that already exist.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using Syritia.SignalConnection;

namespace Syritia.SignalConnection.Adapter.MP
{
    class TreeItem : ITreeItem
    {
        public TreeItem()
        {
            subItems = new List<ITreeItem>();
            signalTypes = IOType.Input | IOType.Output;
        }

        public TreeItem(string displayName) : this()
        {
            this.displayName = displayName;
        }

        public TreeItem(string displayName, string iconName) : this(displayName)
        {
            this.iconName = iconName;
        }

        /// <summary>
        /// SignalProvider.FindTreeItem finds a node only when its Tag is a string equal to a
        /// collection's logical name.
        /// </summary>
        public TreeItem(string displayName, string iconName, Object tag) : this(displayName, iconName)
        {
            this.tag = tag;
        }

        internal void AddSubItem(ITreeItem item)
        {
            subItems.Add(item);
        }

        #region ITreeItem Member
        
        public string DisplayName
        { 
            get
            {
                return displayName;
            }
            set
            {
                displayName = value;
            }
        }

        public string IconName
        { 
            get
            {
                return iconName;
            }
            set
            {
                iconName = value;
            }
        }

        public Object Tag
        {
            get
            {
                return tag;
            }
            set
            {
                tag = value;
            }
        }

        public IEnumerable<ITreeItem> SubItems
        { 
            get
            {
                return new ReadOnlyCollection<ITreeItem>(subItems);
            }
        }
        
        public IOType SignalTypes
        { 
            get
            {
                return signalTypes;
            }
        }

        #endregion
        
        private string displayName;
        private IList<ITreeItem> subItems;
        private IOType signalTypes;
        private string iconName;
        private Object tag;
    }
}
