/*
 * Plugs the tool and base data of robot controllers into a generic merge workflow. IsAvailable
 * decides whether two controllers can be merged at all. PrepareMerge parses both sides, runs a
 * back-to-model command on the source, compares them into ToolBaseMergeNode lists and picks a
 * default side. GetView wraps those lists in a two-group tree for display, and CompleteMerge
 * writes every source-selected node into the target inside one transaction. Tools, Bases, Target
 * and Source carry state between these steps, so PrepareMerge must run before GetView and
 * CompleteMerge, while DiscardMerge and Dispose release the tree and lists.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Windows;
using JetBrains.Annotations;
using Syritia.Components;
using Syritia.ObjectStore.DomainObjects;
using Syritia.UIFramework;
using BelneVel.Atoms.Device;
using BelneVel.Atoms.KinematicMachine;
using BelneVel.Atoms.PhysicalObject;
using BelneVel.AtomsServices.ExtensionMethods;
using BelneVel.AtomsServices.Interfaces.ToolBaseManagement;
using BelneVel.CoreUtil.Logging;
using BelneVel.CoreUtil.Misc;
using BelneVel.CoreUtil.Windows;
using BelneVel.Merge;
using BelneVel.Merge.UI;
using BelneVel.ToolBaseManagement.Merge.Compare;
using BelneVel.ToolBaseManagement.Merge.View;
using BelneVel.ToolBaseManagement.Merge.ViewModel;
using BelneVel.ToolBaseManagement.Properties;

namespace BelneVel.ToolBaseManagement.Merge
{
    using AtomsServices;
    using AtomsServices.ExtensionMethods;
    using CoreUtil.ExtensionMethods;
    using BelneVel.CoreUtil;

    /// <summary>
    /// One instance can serve repeated sessions: each PrepareMerge refills the node lists and
    /// DiscardMerge drops them.
    /// </summary>
    internal class ToolBaseMergeContext : NotifyPropertyChanged, IMergeContext, IViewProvider, IDisposable
    {
        #region Fields

        /// <summary>
        /// Backing list for Bases; created empty on first read and set to null by DiscardMerge.
        /// </summary>
        private IList<ToolBaseMergeNode> bases;
        /// <summary>
        /// Root of the tree built by the latest GetView call, kept so DiscardMerge can dispose it.
        /// </summary>
        private GroupMergeNode currentMergeTree;
        /// <summary>
        /// Set by Dispose(bool) so later calls skip the release work.
        /// </summary>
        private bool disposed;
        /// <summary>
        /// Created on first read of IconProvider.
        /// </summary>
        private IToolBaseIconProvider iconProvider;
        /// <summary>
        /// Backing list for Tools, handled the same way as the bases list.
        /// </summary>
        private IList<ToolBaseMergeNode> tools;
        /// <summary>
        /// Obtained on first read of TraceLogger.
        /// </summary>
        private ITraceLogger traceLogger;

        #endregion

        #region Constructors

        /// <summary>
        /// All three services are required; any null argument throws ArgumentNullException before
        /// any state is set.
        /// </summary>
        public ToolBaseMergeContext(
            [NotNull] IToolBaseManagement toolBaseManagement,
            [NotNull] ISyritiaCommandManager commandManager,
            [NotNull] ICommonResourceService2 resourceService)
        {
            if (toolBaseManagement == null)
            {
                throw new ArgumentNullException(nameof(toolBaseManagement));
            }

            if (commandManager == null)
            {
                throw new ArgumentNullException(nameof(commandManager));
            }

            if (resourceService == null)
            {
                throw new ArgumentNullException(nameof(resourceService));
            }

            this.CommandManager = commandManager;
            this.ResourceService = resourceService;
            this.ToolBaseManagement = toolBaseManagement;

            // The same icon object is shared by every group node built in GetView and is disposed
            // in Dispose(bool) if it is disposable.
            this.Icon = Resources.toolbasemanagement;
        }

        #endregion

        #region Destructors

        public void Dispose()
        {
            this.Dispose(true);
            // prevent finalizer from running.
            GC.SuppressFinalize(this);
        }

        #endregion

        #region Public Properties

        public string Description
        {
            get
            {
                return Resources.ToolBaseMergeDescription;
            }
        }

        public string DisplayName
        {
            get
            {
                return Resources.ToolsAndBases;
            }
        }

        public object Icon { get; }

        #endregion

        #region Public Methods and Operators

        /// <summary>
        /// False until PrepareMerge has set Target, and false when the target has no active
        /// kinematic machine flagged as a robot.
        /// </summary>
        public bool CanCompleteMerge()
        {
            return this.Target != null && this.Target.ActiveDevices.OfType<IKinematicMachine>().Any(k => k.IsRobot);
        }

        /// <summary>
        /// Checks run in a fixed order and the first failure is returned: both arguments must be
        /// device controllers, both need a non-empty firmware version, both versions must pass the
        /// same range check, both must hold a robot, and neither may have duplicate tool or base
        /// indices. If either argument is not a controller, the result is unavailable with no
        /// reason text.
        /// </summary>
        public AvailabilityData IsAvailable(object target, object source)
        {
            var targetDeviceController = target as IDeviceController;
            var sourceDeviceController = source as IDeviceController;
            if (targetDeviceController != null && sourceDeviceController != null)
            {
                if (string.IsNullOrEmpty(targetDeviceController.FirmwareVersion)
                    || string.IsNullOrEmpty(sourceDeviceController.FirmwareVersion))
                {
                    return
                        new AvailabilityData
                        {
                            Available = false,
                            NotAvailableReason = Resources.FirmwareversionRequired,
                        };
                }

                // One parser checks both firmware versions against the same range string; either
                // failing gives the same reason.
                var parser = new VersionRangeParser();
                if (!parser.IsInRange(targetDeviceController.FirmwareVersion, "[8.3;")
                    || !parser.IsInRange(sourceDeviceController.FirmwareVersion, "[8.3;"))
                {
                    return
                        new AvailabilityData
                        {
                            Available = false,
                            NotAvailableReason = Resources.MinimumVersionIs83,
                        };
                }

                var targetFound =
                    targetDeviceController.GetKinematicMachines().Any(km => km.IsRobot);
                var sourceFound =
                    sourceDeviceController.GetKinematicMachines().Any(km => km.IsRobot);
                this.WriteDebugIf(!targetFound, "Merge target does not contain any IKinematicMachine that is a robot");
                this.WriteDebugIf(!sourceFound, "Merge source does not contain any IKinematicMachine that is a robot");

                if (!targetFound || !sourceFound)
                {
                    return new AvailabilityData { Available = false, NotAvailableReason = Resources.NoRobotInController };
                }

                // VerifyToolsAndBases returns null when it finds no problem, so this chain yields
                // the target's error first, then the source's, and otherwise an available result.
                return this.VerifyToolsAndBases(targetDeviceController)
                       ?? this.VerifyToolsAndBases(sourceDeviceController)
                       ?? new AvailabilityData { Available = true };
            }

            this.WriteDebugIf(targetDeviceController == null, "Merge target does not contain a IDeviceController");
            this.WriteDebugIf(sourceDeviceController == null, "Merge source does not contain a IDeviceController");

            return new AvailabilityData { Available = false };
        }

        /// <summary>
        /// Returns the first failure, tools before bases, or null. Only the first duplicated index
        /// goes into the message: tool indices 3, 3, 7, 7 give a text naming 3.
        /// </summary>
        private AvailabilityData VerifyToolsAndBases(IDeviceController controller)
        {
            var tools = this.ToolBaseManagement.GetTools(controller).ToList();
            if (!this.AreReferencesValid(tools, out int[] tmp))
            {
                return new AvailabilityData
                           {
                               Available = false,
                               NotAvailableReason = string.Format(Resources.DuplicateToolIndex, string.Join(", ", tmp.First())),
                           };
            }

            var bases = this.ToolBaseManagement.GetBases(controller).ToList();
            if (!this.AreReferencesValid(bases, out int[] tmp2))
            {
                return new AvailabilityData
                           {
                               Available = false,
                               NotAvailableReason = string.Format(Resources.DuplicateBaseIndex, string.Join(", ", tmp2.First())),
                           };
            }

            return null;
        }

        /// <summary>
        /// Relies on Target and the node lists set by PrepareMerge. Only nodes whose SourceSelected
        /// is true are written; a null selection counts as false.
        /// </summary>
        public void CompleteMerge()
        {
            // Persistence is tied to the target's first robot kinematic machine; FirstOrDefault
            // yields null if there is none.
            var kinematicMachine = this.Target.GetKinematicMachines().FirstOrDefault(d => d.IsRobot);
            var projectPersistence = new ProjectMergeDataPersistence(this.ToolBaseManagement, kinematicMachine);
            using (var transaction = new OsTrans(this.Target))
            {
                var resultTools = this.Tools.Where(t => t.SourceSelected.GetValueOrDefault()).ToList();
                var resultBases = this.Bases.Where(t => t.SourceSelected.GetValueOrDefault()).ToList();

                using (var bracket = this.TraceLogger.CreateBracket(TraceEventType.Information, "Adjust tool & base size"))
                {
                    // The target's tool table is grown before saving so every selected index has a
                    // slot, and it is never shrunk. Example: the target holds 16 tools and a
                    // selected tool has index 20, so the count is raised to the highest index
                    // among all tool nodes, which is at least 20.
                    if (resultTools.Any())
                    {
                        var toolMax = resultTools.Max(b => b.GetIndex());
                        if (this.ToolBaseManagement.GetToolsCount(this.Target) < toolMax)
                        {
                            this.ToolBaseManagement.SetToolsCount(this.Target, this.Tools.Max(t => t.GetIndex()));
                        }
                    }

                    // Same growth rule for the base table.
                    if (resultBases.Any())
                    {
                        var toolMax = resultBases.Max(b => b.GetIndex());
                        if (this.ToolBaseManagement.GetBasesCount(this.Target) < toolMax)
                        {
                            this.ToolBaseManagement.SetBasesCount(this.Target, this.Bases.Max(b => b.GetIndex()));
                        }
                    }
                }

                // All saves run inside the transaction; EndUpdate is reached only after every tool
                // and base has been saved without throwing.
                using (this.TraceLogger.CreateBracket(TraceEventType.Information, "Persist merge results for tools."))
                {
                    foreach (var tool in resultTools)
                    {
                        projectPersistence.Save(tool);
                    }
                }

                using (this.TraceLogger.CreateBracket(TraceEventType.Information, "Persist merge results for bases."))
                {
                    foreach (var resultBase in resultBases)
                    {
                        projectPersistence.Save(resultBase);
                    }
                }

                transaction.EndUpdate();
            }
        }

        /// <summary>
        /// Runs the same parse, back-to-model and compare steps as PrepareMerge but only counts
        /// differing nodes and sets no fields of this context. Example: 2 differing tools and 1
        /// differing base give Changed with text built from 3; no differences give Unchanged.
        /// </summary>
        public PreviewData ComputePreview(object target, object source)
        {
            var targetController = Parse(target);
            var sourceController = this.ExecuteBackToModel(Parse(source));

            using (var toolBaseComparer =
                new ToolBaseComparer(
                    new ToolBaseMergeDataFactory(this.ToolBaseManagement, this.IconProvider),
                    this.ToolBaseManagement))
            {
                var tools = toolBaseComparer.CompareTools(targetController, sourceController).Count(t => !t.IsEqual);
                var bases = toolBaseComparer.CompareBases(targetController, sourceController).Count(t => !t.IsEqual);
                var type = tools > 0 || bases > 0 ? MergeChangeType.Changed : MergeChangeType.Unchanged;
                return new PreviewData { ChangeType = type, Text = PreviewData.GetText(tools + bases) };
            }
        }

        /// <summary>
        /// Groups references by Index and keeps the groups with more than one member. Example:
        /// indices 1, 2, 2, 5 give indices [2] and false; an empty or duplicate-free sequence gives
        /// an empty array and true.
        /// </summary>
        private bool AreReferencesValid(IEnumerable<IFrameTcpBaseReference> references, out int[] indices)
        {
            var groups = references
                         .GroupBy(t => t.Index)
                         .Where(group => group.Count() > 1).ToList(); // duplicates

            indices = groups.Select(group => group.Key).ToArray();

            return !groups.Any();
        }

        /// <inheritdoc />
        public void PrepareMerge([NotNull] object target, [NotNull] object source)
        {
            // Parse throws for a null or non-controller argument before any list is touched.
            var targetController = Parse(target);
            var sourceController = this.ExecuteBackToModel(Parse(source));

            using (var toolBaseComparer =
                new ToolBaseComparer(
                    new ToolBaseMergeDataFactory(this.ToolBaseManagement, this.IconProvider),
                    this.ToolBaseManagement))
            {
                // Clearing and refilling keeps the existing list instances, so no Tools or Bases
                // property change is raised here.
                this.Tools.Clear();
                foreach (var tool in toolBaseComparer.CompareTools(targetController, sourceController))
                {
                    this.Tools.Add(tool);
                }

                this.Bases.Clear();
                foreach (var @base in toolBaseComparer.CompareBases(targetController, sourceController))
                {
                    this.Bases.Add(@base);
                }
            }

            // Default selection needs the filled lists; Target and Source are assigned only
            // afterwards, so a comparison that throws leaves their previous values in place.
            this.ApplyDefaultSelection();

            this.Target = targetController;
            this.Source = sourceController;
        }

        /// <inheritdoc />
        public void DiscardMerge()
        {
            // Setting the lists to null raises property changes; the next read of Tools or Bases
            // creates fresh empty lists.
            this.currentMergeTree?.Dispose();
            this.currentMergeTree = null;

            this.Tools = null;
            this.Bases = null;
        }

        /// <inheritdoc />
        public FrameworkElement GetView()
        {
            // Builds a fresh tree on each call: a root named after DisplayName with a Tools group
            // and a Bases group, all using the context icon.
            this.currentMergeTree = new GroupMergeNode(null, this.DisplayName, this.Icon);
            var toolNode = new GroupMergeNode(this.currentMergeTree, Resources.Tools, this.Icon);
            this.currentMergeTree.AddChildren(toolNode);
            foreach (var tool in this.Tools)
            {
                // Parent is set on each node before it is added, so the node points at its group.
                tool.Parent = toolNode;
                toolNode.AddChildren(tool);
            }

            var baseNode = new GroupMergeNode(this.currentMergeTree, Resources.Bases, this.Icon);
            this.currentMergeTree.AddChildren(baseNode);
            foreach (var baseItem in this.Bases)
            {
                baseItem.Parent = baseNode;
                baseNode.AddChildren(baseItem);
            }

            return new ToolBaseMergeView
                       {
                           DataContext =
                               new ToolBaseMergeViewModel(this.currentMergeTree),
                       };
        }

        #endregion

        #region Properties

        /// <summary>
        /// Gets or sets the bases.
        /// </summary>
        /// <value>
        /// The bases.
        /// </value>
        public IList<ToolBaseMergeNode> Bases
        {
            // Creates an empty list on demand, so reads never return null, even after
            // DiscardMerge.
            get => this.bases ?? (this.bases = new List<ToolBaseMergeNode>());

            private set
            {
                // Assigning the current list again is ignored and raises no change notification.
                if (object.Equals(value, this.bases))
                {
                    return;
                }

                this.bases = value;
                this.FirePropertyChanged(() => this.Bases);
            }
        }

        /// <summary>
        /// The icon provider
        /// </summary>
        public IToolBaseIconProvider IconProvider
            => this.iconProvider ?? (this.iconProvider = new ProjectToolBaseIconProvider(this.ResourceService));

        public ICommonResourceService2 ResourceService { get; }

        /// <summary>
        /// Gets the source controller.
        /// </summary>
        /// <value>
        /// The source controller.
        /// </value>
        public IDeviceController Source { get; private set; }

        /// <summary>
        /// Gets or sets the tools.
        /// </summary>
        /// <value>
        /// The tools.
        /// </value>
        public IList<ToolBaseMergeNode> Tools
        {
            // Same on-demand creation as Bases.
            get => this.tools ?? (this.tools = new List<ToolBaseMergeNode>());

            private set
            {
                if (object.Equals(value, this.tools))
                {
                    return;
                }

                this.tools = value;
                this.FirePropertyChanged(() => this.Tools);
            }
        }

        /// <summary>
        /// Gets the trace logger.
        /// </summary>
        /// <value>
        /// The trace logger.
        /// </value>
        public ITraceLogger TraceLogger
            => this.traceLogger ?? (this.traceLogger = LoggerFactory.GetLogger("BelneVel.ToolBaseManagement"));


        protected ISyritiaCommandManager CommandManager { get; }

        /// <summary>
        /// Gets the target controller.
        /// </summary>
        /// <value>
        /// The target controller.
        /// </value>
        protected IDeviceController Target { get; private set; }

        /// <summary>
        /// Gets the tool base management.
        /// </summary>
        /// <value>
        /// The tool base management.
        /// </value>
        protected IToolBaseManagement ToolBaseManagement { get; }

        /// <summary>
        /// Releases the merge state and a disposable icon only on the first call with disposing
        /// true; a call with disposing false marks the context disposed without releasing anything.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (!this.disposed)
            {
                if (disposing)
                {
                    // Free managed resources
                    this.DiscardMerge();
                    if (this.Icon is IDisposable disposable)
                    {
                        disposable.Dispose();
                    }
                }
            }

            this.disposed = true;
        }

        /// <summary>
        /// Null throws ArgumentNullException, any other object that is not an IDeviceController
        /// throws ArgumentException, and otherwise the same object is returned as the controller.
        /// </summary>
        private static IDeviceController Parse(object candidate)
        {
            if (candidate == null)
            {
                throw new ArgumentNullException(nameof(candidate));
            }

            var typedDevceController = candidate as IDeviceController;

            if (!(candidate is IDeviceController))
            {
                throw new ArgumentException("Invalid target type provided. Context can only handle IDeviceController implementations.");
            }

            return typedDevceController;
        }

        /// <summary>
        /// All is true on an empty list, so when both comparisons yield no nodes the first branch
        /// runs. If every target side is an EmptyMergeElement, the source is chosen for every node;
        /// one real target element anywhere makes the target the default for all nodes.
        /// </summary>
        private void ApplyDefaultSelection()
        {
            // currently this decides on only a small dataset. Litte more sophisticated
            // heuristic might lead to more appropriate results.
            if (this.Tools.All(t => t.Target is EmptyMergeElement) && this.Bases.All(b => b.Target is EmptyMergeElement))
            {
                this.TraceLogger.Debug("Target project does not contain any data => initially select all from the source");
                this.Tools.ForEach(t => t.SourceSelected = true);
                this.Bases.ForEach(t => t.SourceSelected = true);
            }
            else
            {
                this.TraceLogger.Debug("Target project contains data => initially select all from the target");
                this.Tools.ForEach(t => t.SourceSelected = false);
                this.Bases.ForEach(t => t.SourceSelected = false);
            }
        }

        /// <summary>
        /// Executes the back-to-model command on the given controller with no extra arguments and
        /// returns that same instance, so callers compare the controller as it is after the
        /// command.
        /// </summary>
        private IDeviceController ExecuteBackToModel(IDeviceController deviceController)
        {
            this.CommandManager
                .GetCommandInfo("ToolBaseManagement.BackToModel")
                .Execute(null, null, deviceController, false);
            return deviceController;
        }

        /// <summary>
        /// Logs only when the condition holds; parameters are passed through to the logger's
        /// formatting.
        /// </summary>
        private void WriteDebugIf(bool condition, string message, params object[] parameters)
        {
            if (condition)
            {
                this.TraceLogger.Debug(message, parameters);
            }
        }
        #endregion
    }
}
