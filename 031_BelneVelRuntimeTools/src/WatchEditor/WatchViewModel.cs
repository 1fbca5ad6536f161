/*
 * Supplies the tree control with its root items: one WatchTreeItem per name, object and type,
 * taken by position from three parallel lists.
 */
using System.Collections.Generic;
using BelneVel.Controls.TreeList;

namespace BelneVel.RuntimeTools.WatchEditor
{
    public class WatchViewModel : ITreeModel
    {
        private readonly List<WatchTreeItem> items;

        public WatchViewModel(string name, object o, System.Type type)
            : this(new List<string>() { name },
                   new List<object>() { o },
                   new List<System.Type>() { type })
        {
        }

        public WatchViewModel(List<string> names, List<object> objects, List<System.Type> types)
        {
            items = new List<WatchTreeItem>();
            // The names list sets the count; the objects and types lists need at least as many
            // entries.
            for (int i = 0; i < names.Count; i++)
            {
                items.Add(new WatchTreeItem(NodeType.Field, names[i], objects[i], types[i]));
            }
        }

        /// <summary>
        /// The root (no item as parent) gets the watched items; an item gets its own children.
        /// </summary>
        public System.Collections.IEnumerable GetChildren(object parent)
        {
            var item = parent as ATreeItem;
            return item != null ? item.GetChildren(parent) : items;
        }

        /// <summary>
        /// Always true, so the root and every item report children.
        /// </summary>
        public bool HasChildren(object parent)
        {
            return true;
        }
    }
}
