/*
 * Builds a connection tree from the signal groups stored under one name on a device controller,
 * with one root node per group, and treats it as always loaded. AllNodes flattens each root and
 * its descendants in order, and AllVariables turns that walk into a case-insensitive lookup by
 * full name that is built on first use. GetVariable and GetNode answer through that lookup and
 * return null for unknown names. The connection mode passed to the base is always Multiprog.
 */
using System.Collections.Generic;
using Syritia.Atom;
using BelneVel.Atoms.Device;
using BelneVel.SignalConnection.Common;
using BelneVel.SignalConnection.KrcIoAdapter.MpAdapter.Nodes;

namespace BelneVel.SignalConnection.KrcIoAdapter.MpAdapter.DataProvider
{
    /// <summary>
    /// A project that supports only the Connections UI, platform & connections independent.
    /// </summary>
    public class StoredConnectionData : ConnectionDataBase<StoredProjectData>
    {
        /// <summary>
        /// Filled once by the constructor; it is an empty list, never null, when the storage name
        /// is unknown.
        /// </summary>
        private IList<Syritia.SignalConnection.ITreeItem> nodes;
        private Dictionary<string, IMpVariable> allVariables;

        public StoredConnectionData(StoredProjectData project, IDeviceController controller, string storageName)
            : base(project, MpConnectionMode.Multiprog)
        {
            LoadNodesFromController(controller, storageName);
        }

        /// <summary>
        /// Root nodes.
        /// </summary>
        public override IEnumerable<Syritia.SignalConnection.ITreeItem> Nodes
        {
            get
            {
                return nodes;
            }
        }

        /// <summary>
        ///  For a generic tree id to variable resolution.
        /// </summary>
        public override IEnumerable<IMpNode> AllNodes
        {
            get
            {
                // The foreach casts each tree item to IMpNode; every root added here is a
                // SignalGroupNode.
                foreach (IMpNode root in nodes)
                {
                    yield return root;

                    foreach (var child in root.GetAllChilds())
                    {
                        yield return child;
                    }
                }
            }
        }

        /// <summary>
        /// For a generic tree id to variable resolution.
        /// </summary>
        public override IDictionary<string, IMpVariable> AllVariables
        {
            get
            {
                if (allVariables == null)
                {
                    // Keys compare without case, so "Out.A" and "out.a" count as the same
                    // variable.
                    allVariables = new Dictionary<string, IMpVariable>(System.StringComparer.InvariantCultureIgnoreCase);

                    foreach (var node in AllNodes)
                    {
                        if (!node.SupportVariables)
                        {
                            continue;
                        }

                        foreach (var variable in node.Variables)
                        {
                            // When two variables share a name, the first one in AllNodes order is
                            // kept and later ones are skipped.
                            if (!allVariables.ContainsKey(variable.FullName))
                            {
                                allVariables.Add(variable.FullName, variable);
                            }
                        }
                    }
                }
                // The dictionary is never rebuilt, so it holds the variables that existed on first
                // access.
                return allVariables;
            }
        }

        public override bool IsLoaded
        {
            get
            {
                return true;
            }
        }

        public override IMpVariable GetVariable(string fullName)
        {
            IMpVariable result;
            // A missing name leaves result null; a null name makes the dictionary throw
            // ArgumentNullException.
            AllVariables.TryGetValue(fullName, out result);

            return result;
        }

        public override IMpNode GetNode(string variableFullName)
        {
            var variable = GetVariable(variableFullName);
            if (variable != null)
            {
                // A variable's owning node is its parent, so an unknown name gives null.
                return variable.Parent;
            }
            return null;
        }

        public override void WaitForLoaded(System.Action<double> progressPercentReporter)
        {
            // The StoredProject is always loaded, so nothing to do here
        }

        private void LoadNodesFromController(IDeviceController deviceController, string storageName)
        {
            // The capacity of 2 is only a start size; the list grows to hold any number of groups.
            nodes = new List<Syritia.SignalConnection.ITreeItem>(2);

            if(!deviceController.SignalGroups.Contains(storageName))
            {
                return; // Cannot create controller view
            }

            // Daten kommen vom Controller
            foreach (var group in deviceController.SignalGroups[storageName].SignalGroups)
            {
                // A null parent marks each group as a root of the tree.
                nodes.Add(new SignalGroupNode(this, parent: null, signalGroup: group));
            }
        }
    }
}
