/*
 * Builds merge-tree nodes for axis workspace ranges. Each node pairs a compare-side and an
 * actual-side view model for one workspace and maps its diff change type to a merge action.
 * PrepareMerge makes sure every kinematic node of both machines has the workspace-range property
 * node. SetupRootViewModel sets the root icon. ApplySelectionToModel later walks the root's
 * children and flags the compare object on the model wherever the user chose the source side.
 */
using System;
using System.ComponentModel;
using System.Linq;

using Syritia.Components;

using JetBrains.Annotations;

using BelneVel.Atoms;
using BelneVel.Atoms.KinematicMachine;
using BelneVel.AtomsServices;
using BelneVel.Diff.DataContracts;
using BelneVel.Diff.ViewModels.Adapter;
using BelneVel.MadaConfiguration.WorkVisual.Merge.Adapers;
using BelneVel.MadaConfiguration.WorkVisual.Merge.ViewModels;
using BelneVel.MadaConfiguration.WorkVisual.Properties;
using BelneVel.Merge;

using ChangeType = BelneVel.Diff.DataContracts.ChangeType;

namespace BelneVel.MadaConfiguration.WorkVisual.Merge.Managers
{
    public class AxisWorkspacesMergeManager : MadaMergeManagerBase<AxisWorkspacesMergeViewModel,
        AxisWorkspaceGroupViewModel, AxisWorkspaceViewModel>
    {
        /// <summary>
        /// The resource service supplies the format strings for node display names. A null service
        /// is rejected at once.
        /// </summary>
        public AxisWorkspacesMergeManager([NotNull] ICommonResourceService2 commonResourceService)
        {
            if (commonResourceService == null)
            {
                throw new ArgumentNullException(nameof(commonResourceService));
            }

            this.commonResourceService = commonResourceService;
        }

        /// <summary>
        /// Copies the user's choices back to the model. For each child node, it sets
        /// IsCompareObjectSelected on the target side's AxisWorkspaceViewModel, which is the only
        /// side that carries the model.
        /// </summary>
        public override void ApplySelectionToModel([NotNull] MadaMergeNodeViewModel<AxisWorkspacesMergeViewModel> data)
        {
            if (data == null)
            {
                throw new ArgumentNullException(nameof(data));
            }

            foreach (var axisWorkspaceMergeViewModel in data.Children.OfType<MadaMergeNodeViewModel<AxisWorkspacesMergeViewModel>>())
            {
                if (axisWorkspaceMergeViewModel == null)
                {
                    throw new ArgumentNullException("mergeNode");
                }

                // A null selection means undecided, so the model is left as it is.
                var sourceSelected = axisWorkspaceMergeViewModel.SourceSelected;
                if (sourceSelected == null)
                {
                    continue;
                }

                // The flag is only ever set to true. Unselected nodes and Ignore nodes keep
                // whatever value the model already had.
                if (sourceSelected.Value && axisWorkspaceMergeViewModel.MergeAction != MergeAction.Ignore)
                {
                    axisWorkspaceMergeViewModel.TargetViewModel.AxisWorkspaceViewModel.IsCompareObjectSelected = true;
                }
            }
        }

        /// <summary>
        /// Creates one merge node for a workspace. The compare side gets adapters for workspaces
        /// that have compare bounds, and the actual side gets adapters for workspaces that have
        /// actual bounds.
        /// </summary>
        public override MadaMergeNodeViewModel<AxisWorkspacesMergeViewModel> CreateChildViewModel(
            [NotNull] AxisWorkspaceViewModel childModelData)
        {
            if (childModelData == null)
            {
                throw new ArgumentNullException(nameof(childModelData));
            }

            // This is a side effect on the input: a changed workspace has its actual object
            // preselected in the model.
            if (childModelData.HasChanges)
            {
                childModelData.IsActualObjectSelected = true;
            }

            // The resource string for DisplayNameKey is used as a format, with DisplayName as {0},
            // and the negative/positive suffix is appended after a space. For example, with the
            // format "Axis {0}" and the name "A1", the result is "Axis A1 " followed by the
            // suffix.
            var displayName = string.Format(commonResourceService.GetString(childModelData.DisplayNameKey), childModelData.DisplayName) + " " +
                              Resources.AxisWorkspaceNegativePositive;

            // The compare side gets no AxisWorkspaceViewModel, so selection can reach the model
            // only through TargetViewModel.
            var compareControl = new AxisWorkspacesMergeViewModel
            {
                DisplayName = displayName
            };

            var actualControl = new AxisWorkspacesMergeViewModel
            {
                DisplayName = displayName,
                AxisWorkspaceViewModel = childModelData
            };

            // A workspace appears on a side only if that side has at least one bound. For example,
            // CompareMax 10 with CompareMin null is listed on the compare side, while ActualMax
            // and ActualMin both null leave it off the actual side.
            foreach (var axisWorkspace in childModelData.AxisWorkspaces)
            {
                if (axisWorkspace.CompareMax.HasValue || axisWorkspace.CompareMin.HasValue)
                {
                    compareControl.AxisWorkspaces.Add(new AxisWorkspaceAdapter(axisWorkspace, false));
                }

                if (!axisWorkspace.ActualMax.HasValue && !axisWorkspace.ActualMin.HasValue)
                {
                    continue;
                }

                actualControl.AxisWorkspaces.Add(new AxisWorkspaceAdapter(axisWorkspace, true));
            }

            // SourceSelected starts as false, so the actual (target) values stand until the user
            // picks the source.
            var result = new MadaMergeNodeViewModel<AxisWorkspacesMergeViewModel>
            {
                SourceSelected = false,
                MergeAction = Convert(childModelData.HasChanges, childModelData.ChangeType),
                SourceViewModel = compareControl,
                TargetViewModel = actualControl
            };

            return result;
        }

        /// <summary>
        /// Both machines get the property node, whichever one ends up receiving merged values.
        /// </summary>
        public override void PrepareMerge(IKinematicMachine targetRobot, IKinematicMachine sourceRobot)
        {
            CreateWorkspaceRangeNode(targetRobot);
            CreateWorkspaceRangeNode(sourceRobot);
        }

        /// <summary>
        /// Only the icon is set, and the same instance is returned.
        /// </summary>
        public override MadaMergeNodeViewModel<AxisWorkspacesMergeViewModel> SetupRootViewModel(
            [NotNull] MadaMergeNodeViewModel<AxisWorkspacesMergeViewModel> viewModel,
            [CanBeNull] AxisWorkspaceGroupViewModel parentModelData)
        {
            if (viewModel == null)
            {
                throw new ArgumentNullException(nameof(viewModel));
            }

            viewModel.Icon = Resources.Workspace;
            return viewModel;
        }

        /// <summary>
        /// This property path is looked up, and created when missing, under each kinematic node's
        /// PropertiesRoot.
        /// </summary>
        private const string WorkspaceRangeNodeName = "Mada/WorkspaceRanges";

        private readonly ICommonResourceService2 commonResourceService;

        /// <summary>
        /// Added, Deleted and Modified map directly to Add, Remove and Merge, whatever hasChanges
        /// is. Unchanged depends on hasChanges: (true, Unchanged) gives Merge and (false,
        /// Unchanged) gives Ignore. Any other enum value throws InvalidEnumArgumentException.
        /// </summary>
        private static MergeAction Convert(bool hasChanges, ChangeType changeType)
        {
            switch (changeType)
            {
                case ChangeType.Added:
                    return MergeAction.Add;

                case ChangeType.Deleted:
                    return MergeAction.Remove;

                case ChangeType.Modified:
                    return MergeAction.Merge;

                case ChangeType.Unchanged:
                    if (!hasChanges)
                    {
                        return MergeAction.Ignore;
                    }

                    return MergeAction.Merge;

                default:
                    throw new InvalidEnumArgumentException(nameof(changeType), (int)changeType, typeof(ChangeType));
            }
        }

        /// <summary>
        /// Only nodes that do not yet have the path are touched. Each creation runs in its own
        /// OsTrans on that node, and EndUpdate is called before the using block disposes it.
        /// </summary>
        private static void CreateWorkspaceRangeNode(IKinematicMachine kinematicMachine)
        {
            foreach (var kinematicNode in kinematicMachine.KinematicNodes.Where(node => node.PropertiesRoot.GetNode(WorkspaceRangeNodeName) == null))
            {
                using (var osTrans = new OsTrans(kinematicNode))
                {
                    kinematicNode.PropertiesRoot.CreateNode(WorkspaceRangeNodeName);
                    osTrans.EndUpdate();
                }
            }
        }
    }
}
