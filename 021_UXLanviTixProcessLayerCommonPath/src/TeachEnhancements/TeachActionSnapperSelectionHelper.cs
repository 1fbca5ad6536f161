/*
 * Keeps a teach action's snapper in step with its settings. A fixed table maps snapper names to
 * handlers, and each handler holds a snapper and an update method. HotSwapSnapperIfNecessary looks
 * up TeachProperties.Instance.ActiveSnapper in that table. When the table's snapper differs from
 * the current one, it moves the old snapper's path, pipeline stages, creator and processors onto
 * the new snapper and empties the old pipeline. The Update methods first confirm the snapper's
 * kind through the Check methods, then copy typed values from the action's property list into it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Caliburn.Micro;
using UX.LanviTix.ProcessLayer.Common.Path.Properties;
using UX.LanviTix.ProcessLayer.Shared.Utilities;
using TelveVo.Create3D;
using TelveVo.UX.PathSnapper;

namespace UX.LanviTix.ProcessLayer.Common.Path.TeachEnhancements
{
    public static class TeachActionSnapperSelectionHelper
    {
        /// <summary>
        /// Returns the snapper cast to a primitive snapper. A snapper that fails
        /// IsNotNullAndIsValid, or is of another kind, throws ArgumentException instead of
        /// returning null.
        /// </summary>
        public static IPrimitiveSnapper CheckPrimitiveSnapperReference([ValidatedNotNull] IPathSnapper pathSnapper)
        {
            IPrimitiveSnapper primitiveSnapper;
            
            if (pathSnapper.IsNotNullAndIsValid())
            {
                primitiveSnapper = pathSnapper as IPrimitiveSnapper;
                if (primitiveSnapper != null)
                {
                    return primitiveSnapper;
                }
            }

            throw new ArgumentException(Resources.TeachAction_InvalidPrimitiveSnapperReference);
        }

        /// <summary>
        /// Same check as above for the raycast curve kind, with its own error message.
        /// </summary>
        public static IRaycastCurveSnapper CheckRaycastCurveSnapperReference([ValidatedNotNull] IPathSnapper pathSnapper)
        {
            IRaycastCurveSnapper raycastCurveSnapper;

            if (pathSnapper.IsNotNullAndIsValid())
            {
                raycastCurveSnapper = pathSnapper as IRaycastCurveSnapper;
                if (raycastCurveSnapper != null)
                {
                    return raycastCurveSnapper;
                }
            }

            throw new ArgumentException(Resources.TeachAction_InvalidRayCastCurveSnapperReference);
        }

        /// <summary>
        /// Does nothing if either path is null. Otherwise the new path's original segments and
        /// properties are replaced by those of the original path, so both paths end up holding the
        /// same segment and property objects.
        /// </summary>
        public static void FillNewPathWithOriginalPath(ISnapperPath originalPath, ISnapperPath newPath)
        {
            if (originalPath == null || newPath == null)
            {
                return;
            }

            newPath.OriginalSegments.Clear();

            foreach (var segment in originalPath.OriginalSegments)
            {
                newPath.OriginalSegments.Add(segment);

                // This Property (path) is set to null in the snapper pipeline, but this is privately set.
                // For consistency within the snapper, it should be provided to this original segment.
                // Hence, reflection to set this value.
                if (segment != null)
                {
                    TelveVo.UX.Shared.Reflection.ReflectionHelper.SetValue(segment, "Path", newPath);
                }
            }

            // Restore runs only after every segment has been added and pointed at the new path,
            // and before the properties are copied.
            newPath.Restore();

            newPath.Properties.Clear();
            foreach (var property in originalPath.Properties)
            {
                newPath.Properties.Add(property);
            }
        }

        /// <summary>
        /// Returns true only after a swap, and newSnapper then holds the table's snapper for the
        /// active name. A false result leaves newSnapper null.
        /// </summary>
        public static bool HotSwapSnapperIfNecessary(IPathSnapper oldSnapper, out IPathSnapper newSnapper)
        {
            newSnapper = null;

            if (HasActiveSnapperChanged(oldSnapper, out newSnapper))
            {
                HotSwapSnapper(oldSnapper, newSnapper);
                return true;
            }

            return false;
        }

        /// <summary>
        /// Each setting is found by name with First, so a missing property throws
        /// InvalidOperationException. Each unboxing cast throws InvalidCastException unless the
        /// value is boxed as exactly that type; a step size stored as an int, for example, fails
        /// the double cast.
        /// </summary>
        public static void UpdatePrimitiveSnapper(IList<IProperty> actionProperties, IPathSnapper pathSnapper)
        {
            var primitiveSnapper = CheckPrimitiveSnapperReference(pathSnapper);

            primitiveSnapper.AppendMode = (AppendMode)actionProperties.First(p => p.Name == TeachProperties.SnapperAppendMode).Value;
            primitiveSnapper.StepSize = (double)actionProperties.First(p => p.Name == TeachProperties.EdgeStepSizeName).Value;
            primitiveSnapper.IsFocusHighlightEnabled = (bool)actionProperties.First(p => p.Name == TeachProperties.PrimitiveSnapIsFocusHighlightEnabled).Value;
            primitiveSnapper.SnapOnEdges = (bool)actionProperties.First(p => p.Name == TeachProperties.PrimitiveSnapOnEdges).Value;
            primitiveSnapper.SnapOnFaces = (bool)actionProperties.First(p => p.Name == TeachProperties.PrimitiveSnapOnFaces).Value;
            primitiveSnapper.SnapOnFrames = (bool)actionProperties.First(p => p.Name == TeachProperties.PrimitiveSnapOnFrames).Value;
            primitiveSnapper.AngleThreshold = (double)actionProperties.First(p => p.Name == TeachProperties.EdgeAngleThresholdName).Value;
        }

        /// <summary>
        /// Follows the same lookup and cast rules as UpdatePrimitiveSnapper. It reads the raycast
        /// step size, search distance, inner and outer edge switches, and both detection
        /// tolerances.
        /// </summary>
        public static void UpdateRaycastCurveSnapper(IList<IProperty> actionProperties, IPathSnapper pathSnapper)
        {
            var raycastCurveSnapper = CheckRaycastCurveSnapperReference(pathSnapper);

            raycastCurveSnapper.AppendMode = (AppendMode)actionProperties.First(p => p.Name == TeachProperties.SnapperAppendMode).Value;
            raycastCurveSnapper.StepSize = (double)actionProperties.First(p => p.Name == TeachProperties.RayCastStepSizeName).Value;
            raycastCurveSnapper.SearchDistance = (double)actionProperties.First(p => p.Name == TeachProperties.RayCastSearchDistanceSizeName).Value;
            raycastCurveSnapper.AllowInnerEdge = (bool)actionProperties.First(p => p.Name == TeachProperties.RayCastAllowInnerEdgeName).Value;
            raycastCurveSnapper.AllowOuterEdge = (bool)actionProperties.First(p => p.Name == TeachProperties.RayCastAllowOuterEdgeName).Value;
            raycastCurveSnapper.InnerEdgeDetectionTolerance = (double)actionProperties.First(p => p.Name == TeachProperties.RayCastInnerEdgeDetectionToleranceName).Value;
            raycastCurveSnapper.OuterEdgeDetectionTolerance = (double)actionProperties.First(p => p.Name == TeachProperties.RayCastOuterEdgeDetectionToleranceName).Value;
        }

        /// <summary>
        /// Compares snappers by reference. The edge and manual entries share one primitive snapper,
        /// so switching between those two names reports no change, while switching to or from the
        /// raycast name does. A name with no entry yields a null handler, which counts as a change
        /// whenever oldSnapper is not null.
        /// </summary>
        private static bool HasActiveSnapperChanged(IPathSnapper oldSnapper, out IPathSnapper newSnapper)
        {
            var activeSnapper = TeachProperties.Instance.ActiveSnapper;
            newSnapper = null;

            var handler = TeachSnappers.FirstOrDefault(x => x.SnapperName == activeSnapper);
            if (handler?.Snapper != oldSnapper)
            {
                newSnapper = handler?.Snapper;
                return true;
            }
            else
            {
                newSnapper = null;
                return false;
            }
        }

        private static void HotSwapSnapper(IPathSnapper oldSnapper, IPathSnapper newSnapper)
        {
            // The path moves first, then the stages in order, then the creator, then each
            // processor under its own key. The old pipeline is cleared only at the end, after
            // everything has been read from it.
            FillNewPathWithOriginalPath(oldSnapper.Path, newSnapper.Path);

            newSnapper.Pipeline.Clear();
            foreach (var stage in oldSnapper.Pipeline.Stages)
            {
                newSnapper.Pipeline.Stages.Add(stage);
            }

            newSnapper.Pipeline.Creator = oldSnapper.Pipeline.Creator;
            foreach (var processor in oldSnapper.Pipeline.Processors)
            {
                newSnapper.Pipeline.Processors.Add(processor.Key, processor.Value);
            }

            oldSnapper.Pipeline.Clear();
        }

        /// <summary>
        /// The list is built when the class is initialised, and each entry resolves SnapperAccess
        /// from the IoC container, so the container must be ready before this class is first used.
        /// Both primitive entries reuse UpdatePrimitiveSnapper.
        /// </summary>
        public static readonly IList<ITeachActionSnapperHandler> TeachSnappers = new List<ITeachActionSnapperHandler>
        {
            new TeachActionSnapperHandler(UpdateRaycastCurveSnapper)
            {
                SnapperName = TeachProperties.RayCastCurveSnapper,
                Snapper = IoC.Get<SnapperAccess>().RaycastSnapper,
                DisplayName = Resources.TeachActionView_RayCastCurveSnapper
            },
            new TeachActionSnapperHandler(UpdatePrimitiveSnapper)
            {
                SnapperName = TeachProperties.PrimitiveEdgeSnapper,
                Snapper = IoC.Get<SnapperAccess>().PrimitiveSnapper,
                DisplayName = Resources.TeachActionView_EdgeSnapper
            },
            new TeachActionSnapperHandler(UpdatePrimitiveSnapper)
            {
                SnapperName = TeachProperties.PrimitiveManualSnapper,
                Snapper = IoC.Get<SnapperAccess>().PrimitiveSnapper,
                DisplayName = Resources.TeachActionView_ManualSnapper
            }
        };
    }
}
