/*
 * Presents the variables or segments of the currently open project as a tree of nodes with cached
 * lookups. RefreshNodes reads the active application and then either clears the tree, refreshes
 * the existing project node, or replaces it with a new one. It finishes by raising NodesChanged.
 * Two caches map full names to variables and logical names to nodes. Any change to the tree marks
 * them stale, and the next read rebuilds them. AddVariable, RemoveVariable and ChangeVariable
 * update nodes and caches in place where they can, and fall back to a full refresh otherwise. A
 * ManualResetEvent makes a cache rebuild and a refresh wait for each other for up to three
 * seconds.
 */
namespace BelneVel.SignalConnection.KrcIoAdapter.MpAdapter.DataProvider
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Threading;
    using Syritia.Components;
    using Syritia.SignalConnection;
    using BelneVel.SignalConnection.Common;
    using BelneVel.SignalConnection.KrcIoAdapter.MpAdapter.Nodes;
    using SYRITIALib;

    /// <inheritdoc />
    public class MpConnectionData : ConnectionDataBase<MpProjectData>
    {
        /// <summary>
        /// Format string for the debug log; {0} receives the variable name.
        /// </summary>
        private const string doNotRefreshNodesBecauseItIsAPoe = "Do not refresh nodes because variable {0} is an element of POEs.";
        private readonly MpConnectionMode connectionMode;
        private readonly List<ITreeItem> nodes;
        /// <summary>
        /// Signaled while no refresh or cache rebuild is running; it is reset for the length of one
        /// and set again in a finally block.
        /// </summary>
        private readonly ManualResetEvent refreshingSyncObj;

        /// <summary>Cached dictionary of nodes by their logical name</summary>
        private readonly Dictionary<string, IMpNode> allNodesByLogicalNameCache;

        /// <summary>Cached dictionary of variable by their full name</summary>
        private readonly Dictionary<string, IMpVariable> allVariablesByFullNameCache;

        /// <summary>
        /// When true, the two caches are treated as stale: the next read rebuilds them, and
        /// incremental cache updates are skipped.
        /// </summary>
        private bool shouldCachedDataBeRefreshed;

        /// <summary>
        /// Initializes a new instance of the MpConnectionData class
        /// </summary>
        /// <param name="project">The source project</param>
        /// <param name="connectionMode">The connection mode</param>
        public MpConnectionData(MpProjectData project, MpConnectionMode connectionMode) : base(project, connectionMode)
        {
            this.connectionMode = connectionMode;
            // Created signaled, so that the first RefreshNodes in the constructor does not wait.
            this.refreshingSyncObj = new ManualResetEvent(true);
            this.nodes = new List<ITreeItem>(1);

            allNodesByLogicalNameCache = new Dictionary<string, IMpNode>();
            allVariablesByFullNameCache = new Dictionary<string, IMpVariable>();
            this.shouldCachedDataBeRefreshed = true;

            // Runs last, because it calls ClearCachedData, which needs both dictionaries to exist
            // already.
            RefreshNodes();
        }

        /// <inheritdoc />
        public override IEnumerable<ITreeItem> Nodes { get { return this.nodes; } }

        /// <inheritdoc />
        public override IEnumerable<IMpNode> AllNodes
        {
            get
            {
                foreach (var node in this.nodes.Cast<IMpNode>())
                {
                    yield return node;
                    foreach (var childNode in node.GetAllChilds())
                    {
                        yield return childNode;
                    }
                }
            }
        }

        /// <inheritdoc />
        public override IDictionary<string, IMpVariable> AllVariables
        {
            get
            {
                if (this.shouldCachedDataBeRefreshed)
                {
                    RefreshCacheData();
                }

                return this.allVariablesByFullNameCache;
            }
        }

        /// <inheritdoc />
        public override bool IsLoaded
        {
            get
            {
                // With no progress-reporting nodes both sums are 0, and 0 >= 0 reports the data as
                // loaded.
                var nodes = AllNodes.OfType<IProgressableLoading>().ToList();

                var loadedCount = 0;
                var totalCount = 0;
                foreach (var node in nodes)
                {
                    loadedCount += node.CountLoaded;
                    totalCount += node.CountToLoad;
                }

                return loadedCount >= totalCount;
            }
        }

        /// <summary>
        /// While true, AddVariable, RemoveVariable and ChangeVariable return at once, leaving the
        /// nodes and caches as they are.
        /// </summary>
        public bool SupressVariablesChange { get; set; }

        /// <summary>Gets the variable tool</summary>
        public IMpTool Tool { get { return Project.Tool; } }

        /// <summary>Gets the common resource service</summary>
        public ICommonResourceService2 ResourceService { get { return Project.ResourceService; } }

        /// <summary>
        /// Null unless the first root is a ProjectNode; RefreshNodes adds at most one root, a
        /// ProjectNode.
        /// </summary>
        private ProjectNode CurrentProjectNode
        {
            get
            {
                return this.nodes.Count == 0 || !(this.nodes[0] is ProjectNode)
                    ? null
                    : (ProjectNode)this.nodes[0];
            }
        }

        private IDictionary<string, IMpNode> AllNodesByLogicalNameCache
        {
            get
            {
                if (this.shouldCachedDataBeRefreshed)
                {
                    RefreshCacheData();
                }

                return this.allNodesByLogicalNameCache;
            }
        }

        /// <inheritdoc />
        public override IMpVariable GetVariable(string fullName)
        {
            IMpVariable result;
            AllVariables.TryGetValue(fullName, out result);
            return result;
        }

        /// <inheritdoc />
        public override IMpNode GetNode(string variableFullName)
        {
            var variable = GetVariable(variableFullName);
            if (variable != null)
            {
                return variable.Parent;
            }

            return null;
        }

        /// <inheritdoc />
        public override void WaitForLoaded(Action<double> progressPercentReporter)
        {
            var nodes = AllNodes.OfType<IProgressableLoading>().ToList();

            var loadedCount = 0;
            var totalCount = 0;
            foreach (var node in nodes)
            {
                loadedCount += node.CountLoaded;
                totalCount += node.CountToLoad;
            }

            if (loadedCount >= totalCount)
            {
                // We are already loaded
                return;
            }

            // totalCount is fixed from the first pass, and only the loaded counts are polled every
            // 50 ms; the loop ends once their sum reaches that total.
            var startLoadingCount = loadedCount;
            while (loadedCount < totalCount)
            {
                loadedCount = nodes.Sum(node => node.CountLoaded);
                Thread.Sleep(50);
                if (progressPercentReporter != null)
                {
                    // Reports the share of the remaining work done since the wait began, as a
                    // fraction. Example: 10 of 50 loaded at the start and 30 now gives
                    // (30-10)/(50-10) = 0.5. The denominator is positive, because the loop only
                    // starts when startLoadingCount < totalCount.
                    progressPercentReporter(1.0 * (loadedCount - startLoadingCount) / (totalCount - startLoadingCount));
                }
            }
        }

        /// <summary>
        /// Refreshes the variables nodes
        /// </summary>
        public void RefreshNodes()
        {
            using (MpMediator.GetLogger().CreateBracket("RefreshNodes()"))
            {
                // Waits up to 3 s for a running refresh or cache rebuild; on timeout the tree is
                // left as it is and no event is raised.
                if (!this.refreshingSyncObj.WaitOne(3000))
                {
                    MpMediator.GetLogger().Debug("Skipping RefreshNodes() because refresh is still in progress...");
                    return;
                }

                try
                {
                    this.refreshingSyncObj.Reset();

                    // Marks the caches stale before the tree changes; any rebuild will wait until
                    // the event is set again.
                    ClearCachedData();

                    // retrieve current project
                    SYRITIALib.Application app = (SYRITIALib.Application)Tool.CurrentApplicationInstance;

                    // No application instance: the tree is emptied.
                    if (app == null)
                    {
                        ClearNodes();
                    }
                    else if (!app.IsProjectOpen())
                    {
                        // With the project closed, the old project node stops loading before it is
                        // disposed in ClearNodes.
                        if (CurrentProjectNode != null)
                        {
                            CurrentProjectNode.CancelLoading();
                        }

                        ClearNodes();
                    }

                    else if (CurrentProjectNode != null &&
                        CurrentProjectNode.ProjectPath.Equals(app.ActiveProject.FullName))
                    {
                        // If the same project file is still active, the existing node refreshes in
                        // place rather than being rebuilt.
                        CurrentProjectNode.Refresh();
                    }
                    else
                    {
                        // A different project is active, so the old root is disposed and a new
                        // ProjectNode for it becomes the only root.
                        ClearNodes();
                        this.nodes.Add(
                            new ProjectNode(this, app.ActiveProject));
                    }
                }
                finally
                {
                    // Set in finally so that an exception cannot leave later refreshes and cache
                    // rebuilds waiting.
                    this.refreshingSyncObj.Set();
                }

                MpMediator.GetLogger().Debug("RefreshNodes invoking ProviderContentNodesChanged..");
                // Raised only after a refresh that ran, including the cases that cleared the
                // nodes. The skipped case returned before reaching this line.
                RaiseNodesChanged();
            }
        }

        /// <summary>Clears the cached data</summary>
        public void ClearCachedData()
        {
            // Only invalidates; the dictionaries are filled again on the next read of AllVariables
            // or AllNodesByLogicalNameCache.
            this.shouldCachedDataBeRefreshed = true;
            this.allVariablesByFullNameCache.Clear();
            this.allNodesByLogicalNameCache.Clear();
        }

        /// <summary>Removes the variable</summary>
        /// <param name="variable">The variable.</param>
        public void RemoveVariable(Variable variable)
        {
            if (SupressVariablesChange)
            {
                return;
            }

            // In Variables mode the variable lives in a group node; in any other mode it is looked
            // up in the PDD node of its resource.
            if (this.connectionMode == MpConnectionMode.Variables)
            {
                VariablesGroupNode nodeForVariable = GetNodeForVariable(variable);
                if (nodeForVariable != null)
                {
                    RemoveVariableFromCache(nodeForVariable.RemoveVariable(variable));
                }
            }
            else
            {
                PddVariablesNode nodeForVariable = GetNodeForPddVariable(variable);
                if (nodeForVariable != null)
                {
                    RemoveVariableFromCache(nodeForVariable.RemoveVariable(variable));
                }
            }

            // Raised even when no node held the variable.
            RaiseVariablesChanged();
        }

        /// <summary>Changes a variable</summary>
        /// <param name="newVariable">The new variable</param>
        /// <param name="originalVariable">The variable before it has been changed, can be null</param>
        public void ChangeVariable(Variable newVariable, Variable originalVariable)
        {
            if (SupressVariablesChange)
            {
                return;
            }

            // In any mode other than Variables, only the PDD flag matters: the PDD nodes are
            // refreshed when the flag flips, or when a PDD variable's Disabled state flips.
            // Without an original variable nothing happens.
            if (connectionMode == MpConnectionMode.Variables)
            {
                ChangeVariableInVariablesConnectionMode(newVariable, originalVariable);
            }
            else if (originalVariable != null && (newVariable.PDD != originalVariable.PDD ||
                                                  newVariable.PDD && newVariable.Disabled != originalVariable.Disabled))
            {
                RefreshSegmentPddVariables();
            }
        }

        private void ChangeVariableInVariablesConnectionMode(Variable newVariable, Variable originalVariable)
        {
            // Variables whose parent logical name starts with "pous" are ignored here, so they
            // never trigger a full refresh.
            if (this.IsPoesVariable(newVariable))
            {
                MpMediator.GetLogger()
                    .Debug(doNotRefreshNodesBecauseItIsAPoe, newVariable.Name);
                return;
            }

            var nodeForVariable = GetNodeForVariable(newVariable);

            // No group node matches the variable, so the whole tree is rebuilt; that path raises
            // NodesChanged, not VariablesChanged.
            if (nodeForVariable == null)
            {
                RefreshNodes();
            }
            else
            {
                // A change in Disabled is handled as a remove or an add, so that disabled
                // variables do not appear in the node or in the cache.
                if (originalVariable != null
                    && originalVariable.Disabled != newVariable.Disabled)
                {
                    if (newVariable.Disabled)
                    {
                        RemoveVariableFromCache(nodeForVariable.RemoveVariable(newVariable));
                    }
                    else
                    {
                        AddVariableToCache(nodeForVariable.AddVariable(newVariable));
                    }
                }
                else
                {
                    IMpVariable foundVar = nodeForVariable.GetVariable(newVariable);
                    if (foundVar != null)
                    {
                        bool mustResetCache;
                        // The old names are read before UpdateVariable, because foundVar itself is
                        // passed on as the renamed variable after the update.
                        string oldFullName = foundVar.FullName;
                        string oldName = foundVar.Name;
                        nodeForVariable.UpdateVariable(newVariable, out mustResetCache);
                        // When the update says the cache must be reset (a rename), the whole cache
                        // is dropped, since its keys are full names.
                        if (mustResetCache)
                        {
                            ClearCachedData();
                            RaiseVariableRenamed(new MpVariableRenamedEventArgs(oldFullName, oldName, foundVar));
                        }
                    }
                }

                RaiseVariablesChanged();
            }
        }

        /// <summary>Adds a variable</summary>
        /// <param name="variable">The variable</param>
        public void AddVariable(Variable variable)
        {
            if (SupressVariablesChange)
            {
                return;
            }

            // In Variables mode VariablesChanged is raised on every path, including after a full
            // refresh and for skipped POE variables. In other modes only PDD variables cause a
            // refresh.
            if (connectionMode == MpConnectionMode.Variables)
            {
                VariablesGroupNode nodeForVariable = GetNodeForVariable(variable);
                if (nodeForVariable != null)
                {
                    AddVariableToCache(nodeForVariable.AddVariable(variable));
                }
                else if (this.IsPoesVariable(variable))
                {
                    MpMediator.GetLogger().Debug(doNotRefreshNodesBecauseItIsAPoe, variable.Name);
                }
                else
                {
                    RefreshNodes();
                }

                RaiseVariablesChanged();
            }
            else if (variable.PDD)
            {
                RefreshSegmentPddVariables();
            }
        }

        private bool IsPoesVariable(Variable variable)
        {
            // Leading and trailing slashes of either kind are trimmed first, so "/Pous/X" and
            // "Pous\X" both match the case-insensitive "pous" prefix.
            var charsToTrimAtEnds = new []{'/', '\\'};
            if (variable.Parent.LogicalName.Trim(charsToTrimAtEnds).StartsWith("pous", StringComparison.OrdinalIgnoreCase))
            {
                return true;
            }

            return false;
        }

        /// <summary>Gets the active mp object by the full name</summary>
        /// <param name="fullName">The full name.</param>
        /// <returns>The mp object or null if no project is opened</returns>
        public object GetMpObjectByFullName(string fullName)
        {
            SYRITIALib.Application app = (SYRITIALib.Application)Tool.CurrentApplicationInstance;
            if (app == null || !app.IsProjectOpen())
            {
                return null;
            }

            // The POU root itself is returned as the project's Pous collection; every other name
            // goes through the logical-name lookup.
            if (fullName.Equals("/Pous", StringComparison.InvariantCultureIgnoreCase))
            {
                return app.ActiveProject.Pous;
            }

            // The lookup fills this object type by reference; its value is not used.
            SyritiaObjectType temp = default(SyritiaObjectType);
            return app.ActiveProject.GetObjectByLogicalName(fullName, ref temp);
        }

        /// <summary>Gets the variables node for the specified variable</summary>
        /// <param name="v">The variable.</param>
        /// <returns>Node or null</returns>
        private VariablesGroupNode GetNodeForVariable(Variable v)
        {
            // Null when the variable has no parent or no group, because the lookup key is built
            // from both.
            if (v == null || v.Parent == null || v.Group == null)
            {
                return null;
            }

            IMpNode result;
            // The key is the parent's logical name, a backslash and the group name. Example: a
            // parent "P" with group "G" gives "P\G". It must match the LogicalName of the group
            // node in the node cache.
            if (!AllNodesByLogicalNameCache.TryGetValue(
                    v.Parent.LogicalName + "\\" + v.Group.Name,
                    out result))
            {
                return null;
            }

            return result as VariablesGroupNode;
        }

        /// <summary>Gets the PDD variables node for the specified variable</summary>
        /// <param name="v">The variable.</param>
        /// <returns>Node or null</returns>
        private PddVariablesNode GetNodeForPddVariable(Variable v)
        {
            if (v == null || v.Parent == null || v.Parent.Parent == null)
            {
                return null;
            }

            // Only variables whose grandparent is a Resource can have a PDD node; for any other
            // variable the result is null.
            var resource = v.Parent.Parent as Resource;
            if (resource == null)
            {
                return null;
            }

            IMpNode result;
            if (!AllNodesByLogicalNameCache.TryGetValue(
                    PddVariablesNode.GetLogicalNameForResource(resource),
                    out result))
            {
                return null;
            }

            return result as PddVariablesNode;
        }

        private void RefreshSegmentPddVariables()
        {
            // Every PDD node in the tree is refreshed, not only the one holding the changed
            // variable.
            foreach (var node in AllNodes)
            {
                var pddNode = node as PddVariablesNode;

                if (pddNode != null)
                {
                    pddNode.Refresh();
                }
            }

            // The cache is marked stale after the nodes change, so the next read rebuilds it from
            // the refreshed nodes.
            ClearCachedData();

            RaiseVariablesChanged();
        }

        /// <summary>
        /// On timeout the method returns and the refresh flag stays set, so the caches are rebuilt
        /// on a later read.
        /// </summary>
        private void RefreshCacheData()
        {
            if (!this.refreshingSyncObj.WaitOne(3000))
            {
                return;
            }

            try
            {
                // Reset blocks RefreshNodes while the dictionaries are rebuilt.
                this.refreshingSyncObj.Reset();

                this.allVariablesByFullNameCache.Clear();
                this.allNodesByLogicalNameCache.Clear();

                foreach (var node in this.AllNodes)
                {
                    if (node.SupportVariables)
                    {
                        // ToList takes a snapshot of the node's variables before they are added.
                        // For duplicate full names the first variable found wins.
                        foreach (var variable in node.Variables.ToList())
                        {
                            if (!this.allVariablesByFullNameCache.ContainsKey(variable.FullName))
                            {
                                this.allVariablesByFullNameCache.Add(variable.FullName, variable);
                            }
                        }
                    }
                    
                    // Every node is indexed, including nodes without variables. For duplicate
                    // logical names the first node in depth-first order is kept.
                    if (!this.allNodesByLogicalNameCache.ContainsKey(node.LogicalName))
                    {
                        this.allNodesByLogicalNameCache.Add(node.LogicalName, node);
                    }
                }
            }
            finally
            {
                // Cleared even if the rebuild threw, so a failed rebuild is not retried on every
                // read until the next invalidation.
                this.shouldCachedDataBeRefreshed = false;
                this.refreshingSyncObj.Set();
            }
        }


        private void AddVariableToCache(IMpVariable variable)
        {
            // While the cache is stale, the full rebuild on the next read will pick up the change
            // anyway, so the incremental update is skipped.
            if (this.shouldCachedDataBeRefreshed || variable == null)
            {
                return;
            }
            
            if (!this.allVariablesByFullNameCache.ContainsKey(variable.FullName))
            {
                this.allVariablesByFullNameCache.Add(variable.FullName, variable);
            }
        }

        private void RemoveVariableFromCache(IMpVariable variable)
        {
            if (this.shouldCachedDataBeRefreshed || variable == null)
            {
                return;
            }
            
            if (this.allVariablesByFullNameCache.ContainsKey(variable.FullName))
            {
                this.allVariablesByFullNameCache.Remove(variable.FullName);
            }
        }

        /// <summary>Clears the nodes.</summary>
        private void ClearNodes()
        {
            // Nodes that implement IDisposable are disposed before the list is cleared.
            foreach (var node in this.nodes.OfType<IDisposable>())
            {
                node.Dispose();
            }

            nodes.Clear();
        }
    }
}
