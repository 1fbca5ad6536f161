/*
 * Keeps a cached view of the open MULTIPROG project (data types, task names, a variables tree and
 * a segments tree) in step with the tool's events, and writes addresses, PDD flags and IO groups
 * back into it. The constructor subscribes to seven tool events and Dispose removes the same
 * seven. Variable insert, modify and delete events are applied to both MpConnectionData views
 * under a lock. Structure, group and data type events trigger refreshes, which are skipped while
 * the project compiles and caught up by a full Refresh when compilation completes.
 * SetIOConfigurationGroups visits every resource of every hardware configuration, deletes its
 * unowned NGIODRV groups and recreates groups from the given input and output configurations,
 * choosing each group's task name from the existing ones.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Runtime.InteropServices;
using SYRITIALib;
using Syritia.Components;
using Syritia.ObjectStore;
using Syritia.SignalConnection;
using JetBrains.Annotations;
using BelneVel.CoreUtil.Logging;
using BelneVel.SignalConnection.Common;
using BelneVel.SignalConnection.KrcIoAdapter.MpAdapter.Aif;
using BelneVel.SignalConnection.KrcIoAdapter.MpAdapter.Nodes;

namespace BelneVel.SignalConnection.KrcIoAdapter.MpAdapter.DataProvider {
    public class MpProjectData : IMpProjectData, IDisposable {
        /// <summary>
        /// Debug format whose {0} receives a description of the item whose refresh was skipped.
        /// </summary>
        private const string NotRefreshingMultiprogForItem = "Not refreshing MULTIPROG {0} because MULTIPROG project is compiling.";

        /// <summary>
        /// Held while a single variable change is applied to both connection views, so the two
        /// views take each change in turn.
        /// </summary>
        private readonly object synchVariablesData = new object();

        private readonly IMpTool mpTool;
        private readonly ICommonResourceService2 resourceService;

        private readonly MpConnectionData variablesData;
        private readonly MpConnectionData segmentsData;
        /// <summary>
        /// Keyed by data type name and maintained only by RefreshDataTypes; emptied when no project
        /// is open or a COM call fails.
        /// </summary>
        private readonly Dictionary<string, IMpDataType> dataTypes;
        private IOutputWindow logger;
        /// <summary>
        /// Null until RefreshTasks sees an open project, and null again once the project is closed;
        /// otherwise a read-only list replaced only when its contents change.
        /// </summary>
        private IList<string> taskNames;
        /// <summary>
        /// Opened when compilation starts and closed when it completes, so compile log output is
        /// grouped.
        /// </summary>
        private ILogBracket compilationLoggerBracket;

        private bool disposed;

        public MpProjectData(
            [NotNull] IMpTool mpTool,
            ICommonResourceService2 resourceService
        ) {
            if (mpTool == null) {
                throw new ArgumentNullException("mpTool");
            }

            this.mpTool = mpTool;
            this.resourceService = resourceService;
            // Every subscription here has a matching removal in Dispose(bool); a new handler needs
            // both.
            this.mpTool.ProjectStructureChanged += ToolProjectStructureChanged;
            this.mpTool.VariablesGroupsChanged += ToolVariablesGroupsChanged;
            this.mpTool.VariablesChanged += ToolVariablesChanged;
            this.mpTool.DataTypesChanged += ToolDataTypesChanged;
            this.mpTool.ProjectIOConfigurationsChanged += ToolProjectIOConfigurationsChanged;
            this.mpTool.CompileCompleted += MpToolOnCompileCompleted;
            this.mpTool.CompileStarted += MpToolOnCompileStarted;
            // Two views of the same project: the variables view feeds task names and data type
            // refreshes, the segments view is rebuilt when IO configurations change.
            variablesData = new MpConnectionData(this, MpConnectionMode.Variables);
            segmentsData = new MpConnectionData(this, MpConnectionMode.Segments);

            dataTypes = new Dictionary<string, IMpDataType>(50);
            taskNames = null;
            logger = MpMediator.GetLogger();
        }

        public event EventHandler TaskNamesChanged;

        public IMpConnectionData Variables {
            get { return variablesData; }
        }

        public IMpConnectionData Segments {
            get { return segmentsData; }
        }

        /// <summary>
        /// Built anew on each read; empty when there is no application or no open project.
        /// </summary>
        public IList<string> UsedLibraries {
            get {
                List<string> libs = new List<string>();
                Application app = (Application) mpTool.CurrentApplicationInstance;
                if ((app != null) && app.IsProjectOpen()) {
                    foreach (Library lib in app.ActiveProject.Libraries) {
                        libs.Add(lib.FullName);
                    }
                }

                return libs;
            }
        }

        public IDictionary<string, IMpDataType> DataTypes { get { return dataTypes; } }

        /// <summary>
        /// Can be null, before the first task refresh or after the project was closed.
        /// </summary>
        public IList<string> TaskNames { get { return taskNames; } }

        public IMpIOConfigurations IOConfiguration {
            get { return mpTool.ProjectIOConfigurations; }
        }

        public IMpTool Tool { get { return mpTool; } }

        public ICommonResourceService2 ResourceService { get { return resourceService; } }

        /// <summary>
        /// Tasks come last because RefreshTasks reads the task names of the ResourceNodes in the
        /// freshly refreshed variables tree.
        /// </summary>
        public void Refresh() {
            RefreshDataTypes();
            variablesData.RefreshNodes();
            segmentsData.RefreshNodes();
            RefreshTasks();
        }

        /// <summary>
        /// Addresses are matched by variable full name. A variable missing from the map has its
        /// address cleared unless it is empty or starts with %M (any case). Example: map {"A":
        /// "%IX1.0"}; B with "%QX0.1" is cleared, C with "%MX3.0" keeps it. At most one
        /// VariablesChanged is raised, after all updates.
        /// </summary>
        public void SetVariablesAddresses(IDictionary<string, string> variablesAddresses) {
            if (variablesAddresses == null) {
                return;
            }

            bool dataConnectionsHaveToBeUpdated = false;
            try {
                // surpass variables change due to performance reasons
                variablesData.SupressVariablesChange = true;
                segmentsData.SupressVariablesChange = true;

                foreach (IMpVariable variable in variablesData.AllVariables.Values) {
                    string newAddress;
                    if (variablesAddresses.TryGetValue(variable.FullName, out newAddress)) {
                        if (variable.Address != newAddress) {
                            variable.Address = newAddress;
                            dataConnectionsHaveToBeUpdated = true;
                        }
                    } else if (!String.IsNullOrEmpty(variable.Address)
                               && !variable.Address.StartsWith("%M", StringComparison.InvariantCultureIgnoreCase))
                    {
                        variable.Address = string.Empty;
                        dataConnectionsHaveToBeUpdated = true;
                    }
                }
            } finally {
                // Runs even if an update throws, so suppression never stays on; only the variables
                // view raises the change event.
                variablesData.SupressVariablesChange = false;
                segmentsData.SupressVariablesChange = false;
                if (dataConnectionsHaveToBeUpdated) {
                    variablesData.RaiseVariablesChanged();
                }
            }
        }

        /// <summary>
        /// Only sets flags, never clears them; names not found among the variables are ignored.
        /// </summary>
        public void SetPddFlag(IEnumerable<string> pddFlaggedVariables) {
            if (pddFlaggedVariables == null) {
                return;
            }

            foreach (string variableName in pddFlaggedVariables) {
                IMpVariable variable;
                if (variablesData.AllVariables.TryGetValue(variableName, out variable)) {
                    if (!variable.PddFlag) {
                        variable.PddFlag = true;
                    }
                }
            }
        }

        /// <summary>
        /// Needs an application with an open project, since the application instance is cast and
        /// used without checks.
        /// </summary>
        public void SetIOConfigurationGroups(
            IMpIOConfigurations currentIOConfig,
            IList<IMpIOConfiguration> inputIOConfigs,
            IList<IMpIOConfiguration> outputIOConfigs
        ) {
            foreach (SYRITIALib.Configuration cfg in ((Application) mpTool.CurrentApplicationInstance).ActiveProject.Hardware.Configurations) {
                foreach (Resource r in cfg.Resources) {
                    string resourceName = r.Name;
                    // A configuration with an empty ResourceName applies to every resource: with
                    // resources R1 and R2, it is created under both.
                    Func<IMpIOConfiguration, bool> isSameResource = i => string.IsNullOrEmpty(i.ResourceName) ||
                        string.Equals(i.ResourceName, resourceName);
                    // Existing configurations are copied to lists because they are searched
                    // repeatedly per new entry; the new ones are enumerated once.
                    SetIOConfigurationForResource(
                        r,
                        currentIOConfig.InputConfigurations.Where(isSameResource).ToList(),
                        inputIOConfigs.Where(isSameResource),
                        currentIOConfig.OutputConfigurations.Where(isSameResource).ToList(),
                        outputIOConfigs.Where(isSameResource)
                    );
                }
            }
        }

        public void Dispose() {
            Dispose(true);
        }

        /// <summary>
        /// Repeated calls do nothing once disposed is set.
        /// </summary>
        protected virtual void Dispose(bool disposing) {
            if (disposed) {
                return;
            }

            if (disposing) {
                mpTool.ProjectStructureChanged -= ToolProjectStructureChanged;
                mpTool.VariablesGroupsChanged -= ToolVariablesGroupsChanged;
                mpTool.VariablesChanged -= ToolVariablesChanged;
                mpTool.DataTypesChanged -= ToolDataTypesChanged;
                mpTool.ProjectIOConfigurationsChanged -= ToolProjectIOConfigurationsChanged;
                mpTool.CompileCompleted -= MpToolOnCompileCompleted;
                mpTool.CompileStarted -= MpToolOnCompileStarted;
                logger = null;
            }

            disposed = true;
        }

        protected void OnTaskNamesChanged(EventArgs e) {
            EventHandler handler = TaskNamesChanged;
            if (handler != null) {
                handler(this, e);
            }
        }

        private void MpToolOnCompileStarted(object sender, EventArgs eventArgs) {
            // Each compile start replaces the previous bracket.
            compilationLoggerBracket = logger.CreateBracket("MULTIPROG project compilation..");
        }

        /// <summary>
        /// Refreshes skipped during compilation are made up here with a full Refresh.
        /// </summary>
        private void MpToolOnCompileCompleted(object sender, EventArgs eventArgs) {
            if (compilationLoggerBracket != null) {
                compilationLoggerBracket.Close();
            }

            logger.Debug("Refreshing MULTIPROG project data.");
            Refresh();
        }

        private void ToolVariablesGroupsChanged(object sender, MpChangedEventArgs e) {
            // Deletions do not refresh anything; only the variables tree and tasks are refreshed
            // otherwise.
            if (e.ChangeType == MpChangeType.Delete) {
                return;
            }

            if (mpTool.IsCompiling) {
                logger.Debug(NotRefreshingMultiprogForItem,
                    string.Format("group structure (cause: {0})", e.ChangeType));
                return;
            }

            variablesData.RefreshNodes();
            RefreshTasks();
        }

        /// <summary>
        /// Unlike a group change, this refreshes both trees before the tasks.
        /// </summary>
        private void ToolProjectStructureChanged(object sender, MpChangedEventArgs e) {
            if (e.ChangeType == MpChangeType.Delete) {
                return;
            }

            if (mpTool.IsCompiling) {
                logger.Debug(NotRefreshingMultiprogForItem,
                    string.Format("project structure (cause: {0})", e.ChangeType));
                return;
            }

            variablesData.RefreshNodes();
            segmentsData.RefreshNodes();
            RefreshTasks();
        }

        private void ToolDataTypesChanged(object sender, EventArgs e) {
            if (mpTool.IsCompiling) {
                logger.Debug(NotRefreshingMultiprogForItem, "tool data types");
                return;
            }

            // Listeners are notified only when RefreshDataTypes reports an actual change.
            if (RefreshDataTypes()) {
                variablesData.RaiseVariablesChanged();
            }
        }

        private void ToolProjectIOConfigurationsChanged(object sender, EventArgs e) {
            // Refresh segments
            foreach (var node in segmentsData.AllNodes.OfType<MpSegmentsNode>()) {
                // Nodes are refreshed and the cache cleared before the event, so listeners read
                // the new segment data.
                node.Refresh();
            }
            segmentsData.ClearCachedData();
            segmentsData.RaiseVariablesChanged();
        }

        /// <summary>
        /// The same change goes to both views; e.Object and e.OriginalObject must be Variable
        /// instances for the casts to succeed.
        /// </summary>
        private void ToolVariablesChanged(object sender, MpChangedEventArgs e) {
            lock (synchVariablesData) {
                switch (e.ChangeType) {
                    case MpChangeType.Delete:
                        variablesData.RemoveVariable((Variable) e.Object);
                        segmentsData.RemoveVariable((Variable) e.Object);
                        break;
                    case MpChangeType.Modify:
                        variablesData.ChangeVariable((Variable) e.Object, (Variable) e.OriginalObject);
                        segmentsData.ChangeVariable((Variable) e.Object, (Variable) e.OriginalObject);
                        break;
                    case MpChangeType.Insert:
                        variablesData.AddVariable((Variable) e.Object);
                        segmentsData.AddVariable((Variable) e.Object);

                        break;
                    case MpChangeType.None:
                        break;
                }
            }
        }

        /// <summary>
        /// Concatenates the task names of all ResourceNodes in the variables tree. A change is a
        /// differing count or a new name missing from the old list, so order alone is no change:
        /// old [A,B] to new [B,A] is unchanged, old [A,A] to new [A,B] is changed, and old [A,B] to
        /// new [A,A] is unchanged.
        /// </summary>
        private void RefreshTasks() {
            bool taskNamesChanged = false;

            Application app = (Application) mpTool.CurrentApplicationInstance;
            if ((app == null) || !app.IsProjectOpen()) {
                // Cleared without raising TaskNamesChanged.
                taskNames = null;
                return;
            }

            List<string> newTaskNames = new List<string>();
            foreach (IList<string> tasknames in variablesData.AllNodes
                .OfType<ResourceNode>().Select(r => r.TaskNames)) {
                if (tasknames != null) {
                    newTaskNames.AddRange(tasknames);
                }
            }

            if (taskNames == null || taskNames.Count != newTaskNames.Count) {
                taskNamesChanged = true;
            } else {
                foreach (string newTaskName in newTaskNames) {
                    if (!taskNames.Contains(newTaskName)) {
                        taskNamesChanged = true;
                        break;
                    }
                }
            }

            if (taskNamesChanged) {
                taskNames = new ReadOnlyCollection<string>(newTaskNames);
            }

            if (taskNamesChanged) {
                OnTaskNamesChanged(EventArgs.Empty);
            }
        }

        /// <summary>
        /// Returns true when a type was added or removed or an existing type's values changed; a
        /// closed project or COM failure counts as a change only if the cache held entries.
        /// </summary>
        private bool RefreshDataTypes() {
            bool changed = false;
            try {
                Application app = (Application) mpTool.CurrentApplicationInstance;
                if ((app == null) || !app.IsProjectOpen()) {
                    if (dataTypes.Count != 0) {
                        changed = true;
                    }

                    dataTypes.Clear();
                } else {
                    HashSet<string> currentDataTypes = new HashSet<string>();
                    foreach (DataType dataType in app.ActiveProject.DataTypes) {
                        String name = dataType.Name;
                        currentDataTypes.Add(name);
                        IMpDataType mpDataType;
                        if (dataTypes.TryGetValue(name, out mpDataType)) {
                            // A true result means the wrapped type's values differ from the cached
                            // ones.
                            if (((MpDataType) mpDataType).RefrehValues())
                            {
                                changed = true;
                            }
                        } else {
                            changed = true;
                            mpDataType = new MpDataType(dataType);
                            dataTypes.Add(mpDataType.Name, mpDataType);
                        }
                    }

                    // Deleted names are collected first because the dictionary cannot be modified
                    // while its keys are enumerated.
                    List<string> deletedTypes = null;
                    foreach (string name in dataTypes.Keys) {
                        if (!currentDataTypes.Contains(name)) {
                            if (deletedTypes == null) {
                                deletedTypes = new List<string>();
                            }

                            deletedTypes.Add(name);
                        }
                    }
                    if (deletedTypes != null) {
                        changed = true;
                        foreach (string name in deletedTypes) {
                            dataTypes.Remove(name);
                        }
                    }

                    // Each variable's data type is re-resolved only when something changed,
                    // against the updated cache.
                    if (changed) {
                        foreach (var node in variablesData.AllNodes) {
                            foreach (var variable in node.Variables) {
                                ((MpVariable) variable).RefreshDataType();
                            }
                        }
                    }
                }
            } catch (COMException) {
                // A COM failure is treated like a closed project.
                if (dataTypes.Count != 0) {
                    changed = true;
                }

                dataTypes.Clear();
            }

            return changed;
        }

        /// <summary>
        /// Replaces the resource's unowned NGIODRV IO groups with groups built from the new inputs
        /// and outputs; task names come from the existing configurations of the same direction.
        /// </summary>
        private void SetIOConfigurationForResource(
            Resource resource,
            ICollection<IMpIOConfiguration> existingInputs,
            IEnumerable<IMpIOConfiguration> newInputs,
            ICollection<IMpIOConfiguration> existingOutputs,
            IEnumerable<IMpIOConfiguration> newOutputs
        ) {
            using (MpIoGroupsAccess ioGroups = new MpIoGroupsAccess(resource)) {
                // Indices run from Count down to 1, so deleting a group does not shift the indices
                // still to be visited.
                for (int i = ioGroups.Count; i > 0; i--) {
                    IoGroup iog = ioGroups.GetGroup(i);
                    if ((iog.DriverName == "NGIODRV") && String.IsNullOrEmpty(iog.Owner)) {
                        iog.Delete();
                    }

                    // Every fetched group's COM object is released, whether or not it was deleted.
                    Marshal.ReleaseComObject(iog);
                }

                // Computed once from the existing configurations, before any new group is created.
                string fallbackTaskName = GetDefaultTaskName(existingInputs, existingOutputs);
                foreach (IMpIOConfiguration newInput in newInputs) {
                    string taskName = GetTaskName(newInput, existingInputs, fallbackTaskName);
                    ioGroups.Create(
                        newInput.GroupName,
                        SyritiaIoGroupAccessType.ioDirectionInput,
                        newInput.Length,
                        taskName,
                        newInput.StartByte,
                        newInput.Comment,
                        newInput.SegmentId
                    );
                }

                foreach (IMpIOConfiguration newOutput in newOutputs) {
                    string taskName = GetTaskName(newOutput, existingOutputs, fallbackTaskName);
                    ioGroups.Create(
                        newOutput.GroupName,
                        SyritiaIoGroupAccessType.ioDirectionOutput,
                        newOutput.Length,
                        taskName,
                        newOutput.StartByte,
                        newOutput.Comment,
                        newOutput.SegmentId
                    );
                }
            }
        }

        /// <summary>
        /// Task name order: the configuration's own TaskName, then the TaskName of the first
        /// existing configuration with the same SegmentId, then the fallback. Example: new segment
        /// 3 without a task, existing segment 3 on "Fast" gives "Fast".
        /// </summary>
        private string GetTaskName(IMpIOConfiguration mpIOConfiguration,
            IEnumerable<IMpIOConfiguration> existingIOConfigs, string fallbackName) {
            string taskName = mpIOConfiguration.TaskName;

            if (taskName == null) {
                var alreadyExistingIoConfiguration =
                    existingIOConfigs.FirstOrDefault(e => e.SegmentId == mpIOConfiguration.SegmentId);
                if (alreadyExistingIoConfiguration != null) {
                    taskName = alreadyExistingIoConfiguration.TaskName;
                }
            }

            if (taskName == null) {
                taskName = fallbackName;
            }

            return taskName;
        }

        private string GetDefaultTaskName(IEnumerable<IMpIOConfiguration> existingInputs,
            IEnumerable<IMpIOConfiguration> existingOutputs) {
            // Inputs and outputs are counted together, null names included until filtered below.
            List<string> currentlyUsedTaskNames = existingInputs.Select(i => i.TaskName).ToList();
            currentlyUsedTaskNames.AddRange(existingOutputs.Select(i => i.TaskName));

            if (currentlyUsedTaskNames.Any(t => t != null)) {
                // Counting ignores case: ["Main","MAIN","Fast"] gives the key "Main" with 2 and
                // returns it.
                Dictionary<string, int> countingMap = new Dictionary<string, int>(StringComparer.InvariantCultureIgnoreCase);
                foreach (string taskName in currentlyUsedTaskNames) {
                    if (taskName != null) {
                        if (countingMap.ContainsKey(taskName)) {
                            countingMap[taskName]++;
                        } else {
                            countingMap.Add(taskName, 1);
                        }
                    }
                }

                // At least one existing TaskName is not null, so countingMap is not empty. Ties
                // are decided by dictionary order.
                return countingMap.OrderByDescending(p => p.Value).First().Key;
            }

            // Without existing task names, the first known task is used unless the list already
            // contains DEFAULT in any case; then, or with no tasks, "DEFAULT" is returned.
            if (taskNames != null && taskNames.Count > 0 &&
                !taskNames.Contains("DEFAULT", StringComparer.InvariantCultureIgnoreCase)) {
                return taskNames[0];
            }

            return "DEFAULT";
        }
    }
}
