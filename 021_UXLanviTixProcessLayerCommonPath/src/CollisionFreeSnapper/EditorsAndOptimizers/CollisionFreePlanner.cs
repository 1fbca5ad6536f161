/*
 * Plans a collision-free route for a snapped path. It turns every filtered position into robot
 * joint values, passes them to the planner as vias, and appends the planner's results to the
 * filtered segments. Each planning result is saved as a numbered attempt in the shared
 * collision-free properties, and the selected attempt is copied onto a property of the first
 * original segment so it is stored with the path. Planning runs only when the shared DoPlanning
 * flag is set, and that flag is cleared at once, so later passes restore segments from the
 * selected attempt instead of planning again. A change handler on the attempts property keeps the
 * copy on segment 0 in step, and it is detached whenever this code writes either side.
 */
using Caliburn.Micro;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using UX.LanviTix.ProcessLayer.Common.Path.CollisionFreeSnapper.Providers;
using UX.LanviTix.ProcessLayer.Common.Path.ProgramEditorEnhancements.OriginalPathData;
using UX.LanviTix.ProcessLayer.kLibModules.Extensions;
using UX.LanviTix.ProcessLayer.kLibModules.Planner;
using UX.LanviTix.ProcessLayer.kLibModules.Planner.SettingsUi;
using UX.LanviTix.ProcessLayer.Shared;
using UX.LanviTix.ProcessLayer.Shared.Enums;
using UX.LanviTix.ProcessLayer.Shared.Extensions;
using UX.LanviTix.ProcessLayer.Shared.Extensions.List;
using TelveVo.Create3D;
using TelveVo.UX.PathSnapper;
using TelveVo.UX.Shared;

namespace UX.LanviTix.ProcessLayer.Common.Path.CollisionFreeSnapper.EditorsAndOptimizers
{
    /// <summary>
    /// Keeps the tracked attempt property and its segment between calls, which links a path's
    /// stored attempt to the shared attempts selector.
    /// </summary>
    public class CollisionFreePlanner : IPathFilter, IPathSnapperStage
    {
        /// <summary>
        /// Name of the property on the first original segment that holds the current attempt cache.
        /// </summary>
        public static readonly string CollisionFreeAttemptsPropertyName = "CollisionFreeAttempts";

        /// <summary>
        /// Marks positions built from planner output rather than snapped from the original path.
        /// </summary>
        public static readonly string IsCreatedViaPropertyName = "IsCreatedVia";

        /// <summary>
        /// Metadata key on each via joint carrying its filtered segment index, read back in the
        /// planning callback to pick the segment that receives the result.
        /// </summary>
        private const string SegmentIndexPropertyName = "SegmentIndex";

        /// <summary>
        /// Attempt property on segment 0 that Attempts_PropertyChanged writes to; while null, that
        /// handler does nothing.
        /// </summary>
        private ISnapperProperty collisionFreeAttemptsProperty;

        /// <summary>
        /// Segment holding collisionFreeAttemptsProperty, kept so the property can be removed when
        /// the attempt selection is cleared.
        /// </summary>
        private ISnapperSegment originalSegments;

        /// <inheritdoc />
        public void Filter(ISnapperPath path, ISnapperFocus snapperFocus)
        {
            if (path == null)
            {
                return;
            }

            var freeSnapperProperties = IoC.Get<ICollisionFreeSnapperProperties>();

            // Without a planning request this pass only restores: the stored attempt may be added
            // to the selector, then the selected attempt cache rewrites the filtered segments; the
            // ?. skips that when Attempts holds no SnapperSegmentCache.
            if (freeSnapperProperties.DoPlanning == false)
            {
                RestoreAttemptDataIfNeeded(path, freeSnapperProperties);
                (freeSnapperProperties.Attempts.Value as SnapperSegmentCache)?.RestoreSegments(path.FilteredSegments);
                return;
            }
            else
            {
                // Clearing the flag before planning makes one request give one planning run, even
                // when the early return below follows.
                freeSnapperProperties.DoPlanning = false;
            }

            if (path.OriginalSegments.Count < 2)
            {
                return;
            }

            var selection = IoC.Get<IRobotSelectionService>();
            var controller = selection.ActiveController;
            // Saved so the robot can be put back after positioning it for each via and for each
            // planned result.
            var currentJointPositoins = controller.Joints.Select(x => x.Value).ToList();

            var planner = IoC.Get<IKLibPlanner>();

            foreach (var segment in path.FilteredSegments)
            {
                foreach (var position in segment.Positions)
                {
                    var joints = new List<IKLibPlannerJoint>();
                    position.SetPropertyValue("IsVia", true);
                    // The world position is moved into the robot base frame with the inverse of
                    // base-in-world; setting the tool center point there solves the joints read
                    // back next.
                    controller.SetToolCenterPoint(controller.CurrentBaseInWorld.Inverse() * position.Position, true, true, true);

                    var currentJoints = controller.Joints.Select(x => x.Value).ToList();
                    // One planner joint per axis: a six-axis controller gives six entries,
                    // JointIndex 0 to 5, all tagged with the same segment index.
                    for (var i = 0; i < currentJoints.Count; i++)
                    {
                        joints.Add(new KLibPlannerJoint
                        {
                            JointComponentID = controller.RootNode.ToGNodeID(),
                            JointIndex = i,
                            JointValue = currentJoints[i],
                            MetaData = new List<IProperty>
                            {
                                new UxProperty<int> {Name=SegmentIndexPropertyName, Value=path.FilteredSegments.IndexOf(segment) }
                            }
                        });
                    }

                    planner.AddViaPositionJoints(joints);
                }
            }

            var settings = IoC.Get<IKLibPlannerSettings>();

            planner.StartPlanning(settings, (plannedPosition) =>
            {
                // The index from the first joint's metadata is used on both FilteredSegments and
                // OriginalSegments, so it must be valid in both lists.
                var index = (int)plannedPosition.First().MetaData.First(x => x.Name == SegmentIndexPropertyName).Value;

                // The point is wherever the controller stands when the callback runs, in world
                // coordinates.
                var snapperPosition = new SnapperPosition()
                {
                    Position = controller.CurrentBaseInWorld * controller.ToolCenterPoint,
                };

                snapperPosition.SetPropertyValue(IsCreatedViaPropertyName, true);
                snapperPosition.SetPropertyValue(SnapperPropertyNames.DETECTED_SEGMENT_TYPE, DetectedSegmentType.None, true);
                // Node and surface normals come from the first original position of that segment;
                // with no such position the node stays null and no normals are copied.
                snapperPosition.Node = path.OriginalSegments[index].Positions.FirstOrDefault()?.Node;

                var originalSnapperPosition = path.OriginalSegments[index].Positions.FirstOrDefault();
                if (originalSnapperPosition != null)
                {
                    originalSnapperPosition.SurfaceNormals.ForEach(x => snapperPosition.SurfaceNormals.Add(x));
                }

                path.FilteredSegments[index].Positions.Add(snapperPosition);

                // Store the results so the path can be restored if needed
                path.FilteredSegments[index].SetPropertyValue(CollisionFreePropertyProvider.PlannedPathDataPropertyName, plannedPosition);

                // Runs after the new point is appended, so the attempt snapshot includes it.
                StorePlanedSegmentResults(path, freeSnapperProperties, planner.PlannedPositions, controller);

                StoreAttemptData(path, index, freeSnapperProperties);
            });

            // Reset CC to original state after we are done finding the path
            controller.SetJointValues(currentJointPositoins);
        }

        /// <summary>
        /// Saves the filtered segments as a new attempt, adds one child cache per distinct
        /// SolutionIndex holding a segment rebuilt from the planned joints, then selects the
        /// attempt. It moves the controller; Filter resets the joints afterwards.
        /// </summary>
        private static void StorePlanedSegmentResults(ISnapperPath path, ICollisionFreeSnapperProperties freeSnapperProperties, IList<IKLibPlannerJoint> plannerJoints, IRobotController controller)
        {
            var addedSegmentsData = new SnapperSegmentCache();
            addedSegmentsData.SetSegments(path.FilteredSegments);
            // The label uses the count before adding: with two attempts listed the new one is
            // "Attempt 2", so numbering starts at 0.
            freeSnapperProperties.Attempts.AllowedValues.Add(new PropertyAllowedValue(addedSegmentsData, $"Attempt {freeSnapperProperties.Attempts.AllowedValues.Count}", string.Format(UX.LanviTix.ProcessLayer.Common.Path.Properties.Resources.CollisionFreeAttempt, freeSnapperProperties.Attempts.AllowedValues.Count)));

            foreach (var solutionIndex in plannerJoints.Select(x => x.SolutionIndex).ToHashSet().ToList())
            {
                var plannedLineAsJoints = plannerJoints.Where(x => x.SolutionIndex == solutionIndex).ToList();

                var positionIndexes = plannedLineAsJoints.Select(x => x.PositionIndex).ToHashSet().ToList();

                var toStore = new List<ISnapperSegment>();
                var addedSegments = new SnapperSegment(new SnapperPath());
                foreach (var positionIndex in positionIndexes)
                {
                    // Joint values of one position are gathered in list order; twelve joints of a
                    // six-axis robot with PositionIndex 0 and 1 give two positions of six values
                    // each.
                    var correspondingPositionJoints = plannedLineAsJoints.Where(x => x.PositionIndex == positionIndex).Select(x => x.JointValue).ToList();
                    // Driving the controller to those joints lets base-in-world times tool center
                    // point give the world position.
                    controller.SetJointValues(correspondingPositionJoints);

                    var snapperPosition = new SnapperPosition()
                    {
                        Position = controller.CurrentBaseInWorld * controller.ToolCenterPoint,
                    };

                    snapperPosition.SetPropertyValue(IsCreatedViaPropertyName, true);

                    addedSegments.Positions.Add(snapperPosition);
                }

                toStore.Add(addedSegments);
                // The raw joints are kept on the segment so the planned line can be restored
                // later.
                addedSegments.SetPropertyValue(CollisionFreePropertyProvider.PlannedPathDataPropertyName, plannedLineAsJoints);

                var segmentCache = new SnapperSegmentCache();
                segmentCache.SetSegments(toStore);
                addedSegmentsData.SnapperSegmentCacheChildren.Add(segmentCache);
            }

            // If Attempts_PropertyChanged is attached and this raises PropertyChanged, the tracked
            // segment property receives the new cache too.
            freeSnapperProperties.Attempts.Value = addedSegmentsData;
        }

        /// <summary>
        /// Mirrors the selected attempt onto the tracked segment property; a non-null selection is
        /// copied, a null one removes the property.
        /// </summary>
        private void Attempts_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (collisionFreeAttemptsProperty == null)
            {
                return;
            }

            if (sender is UxProperty<SnapperSegmentCache> uxProperty)
            {
                // Detaching before and attaching after leaves exactly one subscription on the
                // sender.
                uxProperty.PropertyChanged -= Attempts_PropertyChanged;
                if (uxProperty.Value != null)
                {
                    collisionFreeAttemptsProperty.Value = uxProperty.Value;
                }
                else
                {
                    // After clearing, later selection changes are ignored until restoring or
                    // storing tracks a property again.
                    originalSegments?.Properties.Remove(collisionFreeAttemptsProperty);
                    collisionFreeAttemptsProperty = null;
                    originalSegments = null;
                }

                uxProperty.PropertyChanged += Attempts_PropertyChanged;
            }
        }

        /// <summary>
        /// Tracks segment 0 and its stored attempt; when DoRestore is true and that cache is not
        /// yet an allowed value, it is added and selected. With no original segments nothing is
        /// tracked.
        /// </summary>
        private void RestoreAttemptDataIfNeeded(ISnapperPath targetPath, ICollisionFreeSnapperProperties freeSnapperProperties)
        {
            if (targetPath.OriginalSegments.Count > 0)
            {
                originalSegments = targetPath.OriginalSegments[0];
                collisionFreeAttemptsProperty = targetPath.OriginalSegments[0].Properties.FirstOrDefault(x => x.Name == CollisionFreeAttemptsPropertyName);

                var doRestore = false;
                // A missing or non-bool DoRestore value counts as false.
                var doAttemptsProperty = freeSnapperProperties.AllProperties.FirstOrDefault(x => x.Name == CollisionFreePropertyProvider.DoRestorePropertyName)?.Value;
                if (doAttemptsProperty is bool doRestorePropertyValue)
                {
                    doRestore = doRestorePropertyValue;
                }

                // The allowed-values check keeps the same stored cache from being listed twice
                // across passes.
                if (collisionFreeAttemptsProperty != null
                    && !freeSnapperProperties.Attempts.AllowedValues.Select(c => c.Value == collisionFreeAttemptsProperty.Value).Contains(true)
                    && doRestore)
                {
                    freeSnapperProperties.Attempts.AllowedValues.Add(new PropertyAllowedValue(collisionFreeAttemptsProperty.Value,
                        $"Attempt {freeSnapperProperties.Attempts.AllowedValues.Count}",
                        string.Format(UX.LanviTix.ProcessLayer.Common.Path.Properties.Resources.CollisionFreeAttempt, freeSnapperProperties.Attempts.AllowedValues.Count)));

                    // Detached so selecting the restored cache does not write back onto the
                    // segment property it came from.
                    freeSnapperProperties.Attempts.PropertyChanged -= Attempts_PropertyChanged;
                    freeSnapperProperties.Attempts.Value = collisionFreeAttemptsProperty.Value;
                    freeSnapperProperties.Attempts.PropertyChanged += Attempts_PropertyChanged;

                    // Reset the restore flag
                    freeSnapperProperties.AllProperties.SetOrAddProperty(CollisionFreePropertyProvider.DoRestorePropertyName, false);
                }
            }
        }

        /// <summary>
        /// Finds or creates the attempt property on segment 0 and copies the selected attempt into
        /// it; runs in each planning callback after the newest attempt was selected.
        /// </summary>
        private void StoreAttemptData(ISnapperPath path, int i, ICollisionFreeSnapperProperties freeSnapperProperties)
        {
            // The attempt property is stored on segment 0, which is where restoring reads it and
            // whose property a null attempt removes in Attempts_PropertyChanged.
            collisionFreeAttemptsProperty = path.OriginalSegments[0].Properties.FirstOrDefault(x => x.Name == CollisionFreeAttemptsPropertyName);

            if (collisionFreeAttemptsProperty == null)
            {
                collisionFreeAttemptsProperty = new OriginalSnapperProperty
                {
                    Name = CollisionFreeAttemptsPropertyName,
                    Value = freeSnapperProperties.Attempts.Value
                };

                path.OriginalSegments[0].Properties.Add(collisionFreeAttemptsProperty);
            }

            originalSegments = path.OriginalSegments[0];
            // Removing before adding keeps a single subscription however many callbacks run.
            freeSnapperProperties.Attempts.PropertyChanged -= Attempts_PropertyChanged;
            collisionFreeAttemptsProperty.Value = freeSnapperProperties.Attempts.Value;
            freeSnapperProperties.Attempts.PropertyChanged += Attempts_PropertyChanged;
        }
    }
}
