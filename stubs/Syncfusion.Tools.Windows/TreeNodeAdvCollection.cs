// Stand-in for the Syncfusion WinForms tree control (commercial, not served here): only the members this code calls.
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;

namespace Syncfusion.Windows.Forms.Tools
{
    /// <summary>The child nodes of a node; adding a node makes this collection's owner its parent.</summary>
    public class TreeNodeAdvCollection : IEnumerable
    {
        private readonly List<TreeNodeAdv> nodes = new List<TreeNodeAdv>();
        private readonly TreeNodeAdv owner;

        internal TreeNodeAdvCollection(TreeNodeAdv owner) { this.owner = owner; }

        public event CollectionChangeEventHandler CollectionChanged;

        public int Count => nodes.Count;

        public TreeNodeAdv this[int index] => nodes[index];

        public void Add(TreeNodeAdv node) => Insert(nodes.Count, node);

        public void Insert(int index, TreeNodeAdv node)
        {
            node.Parent?.Nodes.Remove(node);
            node.Parent = owner;
            nodes.Insert(index, node);
            CollectionChanged?.Invoke(this, new CollectionChangeEventArgs(CollectionChangeAction.Add, node));
        }

        public void Remove(TreeNodeAdv node)
        {
            if (nodes.Remove(node))
            {
                node.Parent = null;
                CollectionChanged?.Invoke(this, new CollectionChangeEventArgs(CollectionChangeAction.Remove, node));
            }
        }

        public void RemoveAt(int index) => Remove(nodes[index]);

        public void Clear()
        {
            foreach (var node in nodes)
            {
                node.Parent = null;
            }

            nodes.Clear();
        }

        public bool Contains(TreeNodeAdv node) => nodes.Contains(node);

        /// <summary>Moves count nodes starting at oldIndex so that the first of them ends up at newIndex.</summary>
        public void Move(int oldIndex, int newIndex, int count)
        {
            var moved = nodes.GetRange(oldIndex, count);
            nodes.RemoveRange(oldIndex, count);
            nodes.InsertRange(newIndex, moved);
        }

        public IEnumerator GetEnumerator() => nodes.GetEnumerator();
    }
}
