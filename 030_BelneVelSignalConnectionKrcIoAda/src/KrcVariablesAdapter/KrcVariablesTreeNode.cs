/*
 * Holds one node of a signal tree: a display name, an icon name, a signal direction, child nodes
 * and the signals that belong to it. Both lists are mutable, so their contents can be cleared and
 * refilled without building a new node.
 */
using System.Collections.Generic;
using Syritia.SignalConnection;

namespace BelneVel.SignalConnection.KrcIoAdapter.KrcVariablesAdapter
{
    public class KrcVariablesTreeNode : ITreeItem
    {
        /// <summary>
        /// Gives the node its own new empty lists, so it starts with no children and no signals.
        /// </summary>
        public KrcVariablesTreeNode(string displayName, string iconName, IOType signalTypes) :
            this(displayName, iconName, signalTypes, new List<ITreeItem>(), new List<IIOSignal>())
        { }

        public KrcVariablesTreeNode(string displayName, string iconName, IOType signalTypes, IList<ITreeItem> subItems, IList<IIOSignal> variables)
        {
            DisplayName = displayName;
            IconName = iconName;
            SignalTypes = signalTypes;
            SubItems = subItems;
            // The passed lists are kept by reference, not copied, so later changes by the caller
            // show in this node.
            Variables = variables;
        }


        public string DisplayName { get; private set; }

        public string IconName { get; private set; }

        public IOType SignalTypes { get; private set; }

        public object Tag { get; set; }

        /// <summary>
        /// The interface sees the same list as the public property, typed only as an enumerable.
        /// </summary>
        IEnumerable<ITreeItem> ITreeItem.SubItems => SubItems;

        /// <summary>
        /// The sub items though as <see cref="IList{ITreeItem}"/>.
        /// </summary>
        public IList<ITreeItem> SubItems { get; private set; } 

        /// <summary>
        /// Alle aus dem Controller gelesenen Variablen (Signals)
        /// </summary>
        public IList<IIOSignal> Variables { get; private set; }
    }
}
