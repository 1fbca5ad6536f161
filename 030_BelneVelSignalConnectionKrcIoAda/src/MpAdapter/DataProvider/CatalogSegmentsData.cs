/*
 * Exposes a fixed, read-only tree of two root nodes: one built from the I/O configurations and a
 * CatalogPddVariablesNode. At construction the variables of every node that supports them are
 * collected into one dictionary. All lookups are then served from that dictionary. Because
 * everything is built up front, IsLoaded is always true and WaitForLoaded returns at once.
 */
using System.Collections.Generic;
using Syritia.SignalConnection;
using BelneVel.SignalConnection.Common;
using BelneVel.SignalConnection.KrcIoAdapter.MpAdapter.Nodes;

namespace BelneVel.SignalConnection.KrcIoAdapter.MpAdapter.DataProvider
{
    public class CatalogSegmentsData
        : ConnectionDataBase<CatalogProjectData>
    {
        private readonly IList<ITreeItem> nodes;
        private readonly Dictionary<string, IMpVariable> allVariables;

        public CatalogSegmentsData(CatalogProjectData project, IOConfigurations ioConfigurations)
            : base(project, MpConnectionMode.ReadOnly)
        {
            // Order matters: LoadAllVariables walks AllNodes, which reads nodes, so nodes must be
            // assigned first.
            nodes = LoadNodes(ioConfigurations);
            allVariables = LoadAllVariables();
        }

        public override IEnumerable<ITreeItem> Nodes
        {
            get { return nodes; }
        }

        public override IEnumerable<IMpNode> AllNodes
        {
            get
            {
                // Yields each root followed by all its descendants in the order GetAllChilds
                // returns them. The foreach cast requires every root to be an IMpNode.
                foreach (IMpNode node in nodes)
                {
                    yield return node;

                    foreach (IMpNode child in node.GetAllChilds())
                    {
                        yield return child;
                    }
                }
            }
        }

        public override IDictionary<string, IMpVariable> AllVariables
        {
            get { return allVariables; }
        }

        public override bool IsLoaded
        {
            get { return true; }
        }

        public override IMpVariable GetVariable(string fullName)
        {
            IMpVariable result;
            // On a missing name, TryGetValue leaves result null, so unknown names give null. A
            // null name makes the dictionary throw ArgumentNullException.
            AllVariables.TryGetValue(fullName, out result);
            return result;
        }

        public override IMpNode GetNode(string variableFullName)
        {
            var variable = GetVariable(variableFullName);
            // Resolves a node through its variable. For example, a known "Seg1.In1" returns the
            // node holding it, and an unknown name returns null.
            return variable == null ? null : variable.Parent;
        }

        /// <summary>
        /// Nothing is loaded lazily, so the progress reporter is never called.
        /// </summary>
        public override void WaitForLoaded(System.Action<double> progressPercentReporter)
        {
        }

        private IList<ITreeItem> LoadNodes(IOConfigurations ioConfigurations)
        {
            var loadedNodes = new List<ITreeItem>(1)
                              {
                                  new CatalogSegmentsNode(this, ioConfigurations),
                                  new CatalogPddVariablesNode(this),
                              };
            return loadedNodes;
        }

        private Dictionary<string, IMpVariable> LoadAllVariables()
        {
            // Keys ignore case, so "Seg1.In1" and "SEG1.IN1" map to the same entry.
            var loadedVariables = new Dictionary<string, IMpVariable>(System.StringComparer.InvariantCultureIgnoreCase);
            foreach (var node in AllNodes)
            {
                if (!node.SupportVariables) continue;

                foreach (var variable in node.Variables)
                {
                    // The first variable found for a name wins, and later duplicates in node order
                    // are skipped rather than throwing.
                    if (!loadedVariables.ContainsKey(variable.FullName))
                        loadedVariables.Add(variable.FullName, variable);
                }
            }

            return loadedVariables;
        }
    }
}
