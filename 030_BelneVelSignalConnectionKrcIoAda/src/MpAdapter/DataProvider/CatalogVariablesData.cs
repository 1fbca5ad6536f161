/*
 * Builds a fixed tree of signal nodes from a catalog option and indexes its variables by full
 * name. The constructor creates one root group node per signal group of the catalog. It then walks
 * every node once to fill a case-insensitive variable dictionary. Lookups go through that
 * dictionary, and a node is found through the parent of its variable. The data is complete as soon
 * as construction ends, so there is nothing to wait for.
 */
using BelneVel.SignalConnection.KrcIoAdapter.MpAdapter.Nodes;
using System;

namespace BelneVel.SignalConnection.KrcIoAdapter.MpAdapter.DataProvider
{
    using System.Collections.Generic;
    using Syritia.SignalConnection;
    using BelneVel.Atoms.Device;
    using BelneVel.SignalConnection.Common;
    using BelneVel.SignalConnection.KrcIoAdapter.MpAdapter.Nodes;

    /// <summary>
    /// Variables data model to support catalogs
    /// </summary>
    public sealed class CatalogVariablesData : ConnectionDataBase<CatalogProjectData>
    {
        /// <summary>
        /// Holds only the root group nodes; deeper nodes are reached through GetAllChilds on each
        /// root.
        /// </summary>
        private readonly IList<ITreeItem> nodes;
        private readonly Dictionary<string, IMpVariable> allVariables;

        public CatalogVariablesData(CatalogProjectData project, IOptionDescription catalog)
            : base(project, MpConnectionMode.Variables)
        {
            // The nodes must be loaded first, because LoadAllVariables enumerates AllNodes, which
            // reads this field.
            this.nodes = LoadNodesFromCatalog(catalog);
            this.allVariables = LoadAllVariables();
        }

        public override IEnumerable<ITreeItem> Nodes { get { return nodes; } }
        /// <summary>
        /// Depth-first by root: each root is yielded, then all of its descendants, before the next
        /// root is visited.
        /// </summary>
        public override IEnumerable<IMpNode> AllNodes
        {
            get
            {
                foreach (IMpNode node in nodes)
                {
                    yield return node;
                    foreach (IMpNode childNode in node.GetAllChilds())
                    {
                        yield return childNode;
                    }
                }
            }
        }

        public override IDictionary<string, IMpVariable> AllVariables { get { return allVariables; } }

        /// <summary>
        /// Always true, because the constructor has already read the whole tree from the catalog.
        /// </summary>
        public override bool IsLoaded { get { return true; } }

        public override IMpVariable GetVariable(string fullName)
        {
            IMpVariable result;
            AllVariables.TryGetValue(fullName, out result);
            return result;
        }

        /// <summary>
        /// Returns null when no variable has that name, whatever its case.
        /// </summary>
        public override IMpNode GetNode(string variableFullName)
        {
            var variable = GetVariable(variableFullName);
            if (variable != null)
            {
                return variable.Parent;
            }

            return null;
        }

        public override void WaitForLoaded(Action<double> progressPercentReporter)
        {
            // We do not need to wait
        }

        private IList<ITreeItem> LoadNodesFromCatalog(IOptionDescription catalogOption)
        {
            var result = new List<ITreeItem>(2);
            foreach (ISignalsGroup signalsGroup in catalogOption.Signals)
            {
                // Passing null as the parent makes each group a root node of this tree.
                result.Add(new CatalogGroupNode(this, null, signalsGroup));
            }

            return result;
        }

        private Dictionary<string, IMpVariable> LoadAllVariables()
        {
            // Keys ignore case, so "A.x" and "a.X" are one entry, and the first variable seen
            // under a name wins.
            var result = new Dictionary<string, IMpVariable>(StringComparer.InvariantCultureIgnoreCase);
            foreach (var node in AllNodes)
            {
                if (!node.SupportVariables)
                {
                    continue;
                }

                foreach (var variable in node.Variables)
                {
                    if (!result.ContainsKey(variable.FullName))
                    {
                        result.Add(variable.FullName, variable);
                    }
                }
            }

            return result;
        }
    }
}
