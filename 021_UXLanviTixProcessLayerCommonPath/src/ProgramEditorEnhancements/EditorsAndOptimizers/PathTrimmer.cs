/*
 * Trims or extends a snapped path's filtered segments by the lengths in the path's trim-start and
 * trim-end properties, after publishing the untrimmed length. Filter measures the path by summing
 * each position's distance-to-next. Trim then checks that there are at least two positions and
 * that the lengths fit, and trims the start before the end. A positive length removes positions
 * until the removed spans reach it, then adds one or two positions on a line or circle so the cut
 * lands at that length. A negative length adds a clone moved outward along the end tangent.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Caliburn.Micro;

using TelveVo.Create3D;
using TelveVo.UX.PathSnapper;
using TelveVo.UX.Shared;

using UX.LanviTix.ProcessLayer.Common.Path.Properties;
using UX.LanviTix.ProcessLayer.Common.Path.ViewModels;
using UX.LanviTix.ProcessLayer.Shared;
using UX.LanviTix.ProcessLayer.Shared.Enums;
using UX.LanviTix.ProcessLayer.Shared.Extensions;
using UX.LanviTix.ProcessLayer.Shared.Utilities;

namespace UX.LanviTix.ProcessLayer.Common.Path.ProgramEditorEnhancements.EditorsAndOptimizers
{
    public class PathTrimmer : IPathFilter, IPathSnapperStage
    {
        #region Fields

        /// <summary>
        /// An overshoot smaller than this is accepted without adding a position. An overshoot
        /// between this and twice this value makes a non-circular cut fall back to a straight
        /// insert.
        /// </summary>
        public static readonly double minPositionDistance = 0.1;

        /// <summary>
        /// Resolved once here. The circle-failure branches resolve the message service again
        /// through IoC.
        /// </summary>
        private readonly IMessageService _console;

        /// <summary>
        /// May be null, in which case Filter skips updating and publishing the untrimmed length.
        /// </summary>
        private readonly IProperty _pathLengthProperty;

        /// <summary>
        /// Set by Filter just before Trim. Start trimming runs before end trimming, so the end pass
        /// reads this call's start value.
        /// </summary>
        private double _startTrimLength;

        #endregion Fields

        #region Constructors

        public PathTrimmer(IProperty pathLengthProperty)
        {
            // Comes from Caliburn.Micro's IoC container, so the service must be registered before
            // a trimmer is constructed.
            _console = IoC.Get<IMessageService>();
            _pathLengthProperty = pathLengthProperty;
        }

        #endregion Constructors

        #region Methods

        public void Filter(ISnapperPath path, ISnapperFocus snapperFocus)
        {
            if (!path.IsNotNullAndIsValid() ||
                !path.FilteredSegments.IsNotNullAndIsValid()) return;

            if (_pathLengthProperty != null)
            {
                var pathLength = GetLength(path.FilteredSegments);
                // The 0.001 tolerance avoids republishing for tiny float differences. For example,
                // a stored 12.0 against a measured 12.0004 changes neither the property nor the
                // event.
                if (Math.Abs((double)_pathLengthProperty.Value - pathLength) > 0.001)
                {
                    // Measured before any trimming, so the property always holds the untrimmed
                    // length.
                    _pathLengthProperty.Value = pathLength;
                    IoC.Get<IEventAggregator>()?.Publish(new ActionPropertyChangedMessage { Name = SnapperPropertyNames.UntrimmedPathLength });
                }
            }

            // When both trim values are zero the segments stay untouched; only the length update
            // above runs.
            if (!IsTrimmerActivated(path)) return;

            // A missing trim property reads as 0.0.
            _startTrimLength = path.GetPropertyValueOrDefaultValue(SnapperPropertyNames.TRIMSTART, 0.0);
            Trim(path.FilteredSegments, _startTrimLength, path.GetPropertyValueOrDefaultValue(SnapperPropertyNames.TRIMEND, 0.0));
        }

        private static void RestoreDeletedPoints(IList<ISnapperSegment> segmentList, IList<ISnapperPosition> removedPositions)
        {
            // Each kept position goes back in at its recorded segment and index. In both removal
            // directions the list holds the lower original index first, so each insert lands at
            // its old slot.
            foreach (var removedPos in removedPositions)
            {
                // The -1 default is not a valid index, so every position passed here must carry
                // both properties written by the removal methods.
                var segmentIndex = removedPos.GetPropertyValueOrDefaultValue("RemovedFromSegment", -1);
                var posIndex = removedPos.GetPropertyValueOrDefaultValue("RemovedFromPosition", -1);
                segmentList[segmentIndex].Positions.Insert(posIndex, removedPos);
            }
        }

        private void AddNewPositionsToEnd(IList<ISnapperSegment> segmentList, double trimLength, DetectedSegmentType lastDetectedSegmentType,
                                          IList<ISnapperPosition> removedPositions, bool circEndRemoved)
        {
            // Example: removed spans 3 then 4 for a trim of 5 leave trimLength -2. The new end
            // then lies 2 units from the remaining last position, toward the nearest removed one.
            if (lastDetectedSegmentType == DetectedSegmentType.Linear)
            {
                var newPos = AddPositionHelper.GetNewPositionOnLinear(segmentList.GetPositionAtIndexFromEnd(0), removedPositions[0], Math.Abs(trimLength));
                if (newPos != null)
                {
                    newPos.SetPropertyValue(SnapperPropertyNames.DETECTED_SEGMENT_TYPE, DetectedSegmentType.Linear);
                    segmentList.Last().Positions.Add(newPos);
                }
            }
            else
            {
                // Taken when an odd number of circular positions was removed and the overshoot
                // exceeds minPositionDistance. The arc runs through the two remaining end
                // positions and the nearest removed one.
                if (circEndRemoved && trimLength < -minPositionDistance)
                {
                    var secondVia = segmentList.GetPositionAtIndexFromEnd(0);
                    var firstVia = segmentList.GetPositionAtIndexFromEnd(1);
                    // Distance along the arc from the second-to-last position. For example, a last
                    // span of 4 and an overshoot of -1.5 give 5.5.
                    var lengthBeforeEnd = secondVia.GetPropertyValueOrDefaultValue(SnapperPropertyNames.DistanceToPreviousPropertyName, 0.0) + Math.Abs(trimLength);
                    var newPos = AddPositionHelper.GetNewPositionOnCircle(firstVia, secondVia, removedPositions.First(), lengthBeforeEnd);
                    if (newPos == null)
                    {
                        IoC.Get<IMessageService>().AppendMessage(Resources.ErrorUnableToTrimOnCircle, MessageLevel.Error);
                        // Only the up to two positions still held in removedPositions are
                        // reinserted before giving up.
                        RestoreDeletedPoints(segmentList, removedPositions);
                        return;
                    }
                    newPos.SetPropertyValue(SnapperPropertyNames.DETECTED_SEGMENT_TYPE, DetectedSegmentType.Circ);
                    segmentList.Last().Positions.Add(newPos);
                }
                else
                {
                    // The arc goes through the current end, the nearest removed position and the
                    // farther kept one. newVia sits |trimLength| along it.
                    var firstVia = removedPositions.First();
                    var secondVia = segmentList.GetPositionAtIndexFromEnd(0);
                    var newEndPos = secondVia;
                    var oldEndPos = removedPositions.Last();
                    var newVia = AddPositionHelper.GetNewPositionOnCircle(secondVia, firstVia, oldEndPos, Math.Abs(trimLength));
                    if (newVia == null)
                    {
                        IoC.Get<IMessageService>().AppendMessage(Resources.ErrorUnableToTrimOnCircle, MessageLevel.Error);
                        RestoreDeletedPoints(segmentList, removedPositions);
                        return;
                    }
                    newVia.SetPropertyValue(SnapperPropertyNames.DETECTED_SEGMENT_TYPE, DetectedSegmentType.Circ);
                    // A via between the old end and newVia is added before newVia, so newVia
                    // becomes the path's last position.
                    var circEndVia = AddPositionHelper.GetNewViaPositionOnCircle(secondVia, firstVia, oldEndPos, newEndPos, newVia);
                    circEndVia.SetPropertyValue(SnapperPropertyNames.DETECTED_SEGMENT_TYPE, DetectedSegmentType.Circ);
                    segmentList.Last().Positions.Add(circEndVia);
                    segmentList.Last().Positions.Add(newVia);
                }
            }
        }

        private void AddNewPositionsToStart(IList<ISnapperSegment> segmentList, double trimLength, DetectedSegmentType firstDetectedSegmentType,
            IList<ISnapperPosition> removedPositions, IPosition firstSnapperPosition, bool circStartRemoved)
        {
            if (firstDetectedSegmentType == DetectedSegmentType.Linear)
            {
                // The last kept removed position is the one next to the new first position.
                var removedFirst = removedPositions.Last();
                // trimLength is a non-positive overshoot here. For example, a span of 5 and an
                // overshoot of -2 place the new start 3 from the removed point, which is 2 before
                // the current first position.
                var lengthAfterStart = removedFirst.GetPropertyValueOrDefaultValue(SnapperPropertyNames.DistanceToNextPropertyName, 0.0) + trimLength;
                var newFirst = AddPositionHelper.GetNewPositionOnLinear(removedFirst, firstSnapperPosition, lengthAfterStart);
                segmentList[0].Positions.Insert(0, newFirst);
                newFirst.SetPropertyValue(SnapperPropertyNames.DETECTED_SEGMENT_TYPE, DetectedSegmentType.Linear);
            }
            else
            {
                if (circStartRemoved && trimLength < -minPositionDistance)
                {
                    // This is the second remaining position, not a removed one.
                    var removedFirst = segmentList.GetPositionAtIndexFromStart(1);
                    var lengthAfterStart = removedPositions.Last().GetPropertyValueOrDefaultValue(SnapperPropertyNames.DistanceToNextPropertyName, 0.0) + trimLength;
                    // The arc runs through the nearest removed position and the first two
                    // remaining ones.
                    var newFirst = AddPositionHelper.GetNewPositionOnCircle(removedPositions.Last(), firstSnapperPosition, removedFirst, lengthAfterStart);
                    if (newFirst == null)
                    {
                        IoC.Get<IMessageService>().AppendMessage(Resources.ErrorUnableToTrimOnCircle, MessageLevel.Error);
                        RestoreDeletedPoints(segmentList, removedPositions);
                        return;
                    }
                    newFirst.SetPropertyValue(SnapperPropertyNames.DETECTED_SEGMENT_TYPE, DetectedSegmentType.Linear);
                    segmentList[0].Positions.Insert(0, newFirst);
                }
                else
                {
                    // Distance from the farther kept removed position, for example spans 3 and 4
                    // with an overshoot of -2 give 5.
                    var lengthAfterStartVia = removedPositions.First().GetPropertyValueOrDefaultValue(SnapperPropertyNames.DistanceToNextPropertyName, 0.0) + removedPositions.Last().GetPropertyValueOrDefaultValue(SnapperPropertyNames.DistanceToNextPropertyName, 0.0) + trimLength;
                    var newFirstVia = AddPositionHelper.GetNewPositionOnCircle(removedPositions.First(), removedPositions.Last(), firstSnapperPosition, lengthAfterStartVia);
                    if (newFirstVia == null)
                    {
                        IoC.Get<IMessageService>().AppendMessage(Resources.ErrorUnableToTrimOnCircle, MessageLevel.Error);
                        RestoreDeletedPoints(segmentList, removedPositions);
                        return;
                    }
                    var newFirstTargetPos = AddPositionHelper.GetNewViaPositionOnCircle(removedPositions.First(), removedPositions.Last(), firstSnapperPosition, newFirstVia, firstSnapperPosition);
                    newFirstVia.SetPropertyValue(SnapperPropertyNames.DETECTED_SEGMENT_TYPE, DetectedSegmentType.Linear);
                    // Inserting the target and then the via, both at index 0, leaves the order
                    // via, target, old first position.
                    segmentList[0].Positions.Insert(0, newFirstTargetPos);
                    segmentList[0].Positions.Insert(0, newFirstVia);
                }
            }
        }

        private bool AreTrimLengthsValid(IList<ISnapperSegment> segmentList, double trimStart, double trimEnd)
        {
            // Validation uses the full length before any trimming.
            var length = GetLength(segmentList);
            var trimEndStartIsEqualOrGreaterThanLength = trimStart >= length;
            var trimEndEndIsEqualOrGreaterThanLength = trimEnd >= length;
            var trimEndIsPositiveAndInRange = trimStart + trimEnd >= length;
            // Each trim alone must be shorter than the path. These three branches report which
            // one, or both, failed.
            if (trimEndStartIsEqualOrGreaterThanLength && !trimEndEndIsEqualOrGreaterThanLength)
            {
                var errorMessage = Resources.PathTrimmerTrimStartIsOutOfRange;
                _console.AppendMessage(errorMessage, MessageLevel.Error);
                return false;
            }
            if (!trimEndStartIsEqualOrGreaterThanLength && trimEndEndIsEqualOrGreaterThanLength)
            {
                var errorMessage = Resources.PathTrimmerTrimEndIsOutOfRange;
                _console.AppendMessage(errorMessage, MessageLevel.Error);
                return false;
            }
            if (trimEndStartIsEqualOrGreaterThanLength && trimEndEndIsEqualOrGreaterThanLength)
            {
                var errorMessage = Resources.PathTrimmerTrimStartAndEndIsOutOfRange;
                _console.AppendMessage(errorMessage, MessageLevel.Error);
                return false;
            }
            // Both may be individually shorter yet still consume the whole path. For example,
            // length 10 with start 4 and end 6 fails. A negative trim lowers the sum.
            if (trimEndIsPositiveAndInRange)
            {
                var errorMessage = Resources.PathTrimmerSumOfTrimStartAndEndIsOutOfRange;
                _console.AppendMessage(errorMessage, MessageLevel.Error);
                return false;
            }
            return true;
        }

        private double GetLength(IList<ISnapperSegment> segmentList)
        {
            var totalPathLength = 0.0;
            foreach (var segment in segmentList)
            {
                foreach (var position in segment.Positions)
                {
                    var segmentlength = position.GetPropertyValueOrDefaultValue(SnapperPropertyNames.DistanceToNextPropertyName, 0.0);

                    // NaN spans are skipped so one invalid distance cannot turn the whole sum into
                    // NaN.
                    if (!double.IsNaN(segmentlength))
                    {
                        totalPathLength += segmentlength;
                    }
                }
            }
            return totalPathLength;
        }

        private bool IsTrimmerActivated(ISnapperPropertyContainer path)
        {
            // Negative values count as active too; they extend the path instead of cutting it.
            var trimStartIsActivated = Math.Abs(path.GetPropertyValueOrDefaultValue(SnapperPropertyNames.TRIMSTART, 0.0)) > 0.0;
            var trimeEndIsActivated = Math.Abs(path.GetPropertyValueOrDefaultValue(SnapperPropertyNames.TRIMEND, 0.0)) > 0.0;
            return trimStartIsActivated || trimeEndIsActivated;
        }

        // trimlenght input is positive value
        private bool RemovePositionsFromEnd(IList<ISnapperSegment> segmentList, ref double trimLength, out IList<ISnapperPosition> removedPositions)
        {
            // Flips for each removed position tagged Circ, so it ends true only when an odd number
            // of them was removed.
            var circEndRemoved = false;
            removedPositions = new List<ISnapperPosition>();
            // trimLength leaves at zero or below, holding the overshoot past the requested cut. It
            // stays positive only if every position was removed first.
            for (var segmentIndex = segmentList.Count - 1; segmentIndex >= 0 && trimLength > 0; segmentIndex--)
            {
                while (segmentList[segmentIndex].Positions.Count > 0 && trimLength > 0)
                {
                    var posIndex = segmentList[segmentIndex].Positions.Count - 1;
                    var position = segmentList[segmentIndex].Positions[posIndex];
                    // Recorded before removal so RestoreDeletedPoints can put the position back.
                    position.CreateProperty("RemovedFromSegment", segmentIndex);
                    position.CreateProperty("RemovedFromPosition", posIndex);
                    // A removed position's distance-to-previous is the span that disappears with
                    // it.
                    trimLength -= position.GetPropertyValueOrDefaultValue(SnapperPropertyNames.DistanceToPreviousPropertyName, 0.0);
                    segmentList[segmentIndex].Positions.RemoveAt(posIndex);
                    // Inserting at the front and dropping index 2 keeps only the two most recently
                    // removed, with the one nearest the new end at index 0.
                    removedPositions.Insert(0, position);
                    circEndRemoved ^= position.GetPropertyValueOrDefaultValue(SnapperPropertyNames.DETECTED_SEGMENT_TYPE, DetectedSegmentType.Linear) ==
                                      DetectedSegmentType.Circ;
                    if (removedPositions.Count > 2)
                        removedPositions.RemoveAt(2);
                }
            }
            return circEndRemoved;
        }

        private bool RemovePositionsFromStart(IList<ISnapperSegment> segmentList, ref double trimLength, out IList<ISnapperPosition> removedPositions)
        {
            removedPositions = new List<ISnapperPosition>();
            var circStartRemoved = false;
            // Mirrors end removal, but walks forward and subtracts each removed position's
            // distance-to-next.
            for (var segmentIndex = 0; segmentIndex < segmentList.Count && trimLength > 0; segmentIndex++)
            {
                var posIndex = 0;
                while (segmentList[segmentIndex].Positions.Count > 0 && trimLength > 0)
                {
                    var position = segmentList[segmentIndex].Positions[0];
                    trimLength -= position.GetPropertyValueOrDefaultValue(SnapperPropertyNames.DistanceToNextPropertyName, 0.0);
                    segmentList[segmentIndex].Positions.RemoveAt(0);
                    position.CreateProperty("RemovedFromSegment", segmentIndex);
                    // Each removal takes index 0, so the running counter equals the position's
                    // original index in its segment.
                    position.CreateProperty("RemovedFromPosition", posIndex);
                    posIndex++;
                    removedPositions.Add(position);
                    // Unlike end removal, the parity here follows the type of the position now
                    // first in the path, not the removed one.
                    circStartRemoved ^= segmentList.GetPositionAtIndexFromStart(0).GetPropertyValueOrDefaultValue(SnapperPropertyNames.DETECTED_SEGMENT_TYPE, DetectedSegmentType.Linear) ==
                                        DetectedSegmentType.Circ;
                    // Keeps only the two most recent removals, with the one nearest the new start
                    // last.
                    if (removedPositions.Count > 2)
                    {
                        var droppedSegment = removedPositions[0].GetPropertyValueOrDefaultValue("RemovedFromSegment", -1);
                        removedPositions.RemoveAt(0);
                        // Points removed after the dropped one from the same segment move up one index.
                        foreach (var kept in removedPositions.Where(p => p.GetPropertyValueOrDefaultValue("RemovedFromSegment", -1) == droppedSegment))
                            kept.SetPropertyValue("RemovedFromPosition", kept.GetPropertyValueOrDefaultValue("RemovedFromPosition", -1) - 1);
                        // The decrement keeps the next recorded index consistent with the shift
                        // applied just above.
                        if (droppedSegment == segmentIndex)
                            posIndex--;
                    }
                }
            }
            return circStartRemoved;
        }

        private void Trim(IList<ISnapperSegment> segmentList, double trimStart, double trimEnd)
        {
            var count = 0;
            // The empty-bodied loop sums position counts segment by segment and stops as soon as
            // two are found.
            for (var segmentIndex = 0; segmentIndex < segmentList.Count && count < 2; count += segmentList[segmentIndex].Positions.Count, segmentIndex++)
            {
                //mind. 2 Positonen im Pfad
            }

            if (count < 2)
            {
                var message = Resources.PathTrimmerToFewPathPositions;
                _console.AppendMessage(message, MessageLevel.Error);
                return;
            }
            if (!AreTrimLengthsValid(segmentList, trimStart, trimEnd))
                return;
            // Start runs before end because the end pass uses _startTrimLength when only one
            // position remains.
            TrimHelper(segmentList, trimStart);
            TrimHelper(segmentList, trimEnd, true);
        }

        private void TrimEndForLengthGreaterZero(IList<ISnapperSegment> segmentList, double trimLength)
        {
            var circEndRemoved = RemovePositionsFromEnd(segmentList, ref trimLength, out var removedPositions);
            // An overshoot under minPositionDistance, such as -0.05, leaves the remaining last
            // position as the new end and adds nothing.
            if (trimLength < 0 && trimLength > -minPositionDistance && !circEndRemoved)
                return;
            // The type of the removed position nearest the new end chooses between a line and an
            // arc.
            var lastDetectedType = removedPositions[0].GetPropertyValueOrDefaultValue(SnapperPropertyNames.DETECTED_SEGMENT_TYPE, DetectedSegmentType.Linear);
            if (trimLength < -minPositionDistance && trimLength > -2 * minPositionDistance && !circEndRemoved)
            {
                lastDetectedType = DetectedSegmentType.Linear;
            }
            if (segmentList.Count == 1 && segmentList[0].Positions.Count == 1)
            {
                // Applies when only a single position remains; the start trim length is added to
                // the overshoot before the new end is placed.
                trimLength += _startTrimLength;
            }
            AddNewPositionsToEnd(segmentList, trimLength, lastDetectedType, removedPositions, circEndRemoved);
        }

        private void TrimForLengthLessZero(IList<ISnapperSegment> segmentList, double trimLength, bool trimFromEnd = false)
        {
            // Extending works on the last position for the end and the first position for the
            // start.
            var checkedPositionWithTangents = trimFromEnd ? segmentList.GetPositionAtIndexFromEnd(0) : segmentList.GetPositionAtIndexFromStart(0);
            if (checkedPositionWithTangents == null)
                return;
            // The NaN default makes a missing tangent end the call without any change.
            var tangent = trimFromEnd ? checkedPositionWithTangents.GetPropertyValueOrDefaultValue(SnapperPropertyNames.TangentFromPreviousPropertyName, new Vector3(double.NaN, double.NaN, double.NaN)) :
                                        checkedPositionWithTangents.GetPropertyValueOrDefaultValue(SnapperPropertyNames.TangentToNextPropertyName, new Vector3(double.NaN, double.NaN, double.NaN));
            if (double.IsNaN(tangent.Length))
                return;
            tangent.Normalize();
            var cloned = ((ICloneable<ISnapperPosition>)checkedPositionWithTangents).Clone();

            if (cloned != null)
            {
                cloned.SetPropertyValue(SnapperPropertyNames.DETECTED_SEGMENT_TYPE, DetectedSegmentType.Linear);
                if (trimFromEnd)
                {
                    var pos = cloned.Position;
                    // trimLength is negative, so this moves forward. For example, an end at
                    // (10,0,0) with tangent (1,0,0) and trimLength -3 moves to (13,0,0).
                    pos.SetP(pos.GetP() - trimLength * tangent);
                    cloned.Position = pos;
                    segmentList.Last().Positions.Add(cloned);
                }
                else
                {
                    var pos = cloned.Position;
                    // This moves backward against the outgoing tangent. With trimLength -3, a
                    // start at (0,0,0) with tangent (1,0,0) moves to (-3,0,0).
                    pos.SetP(pos.GetP() + trimLength * tangent);
                    cloned.Position = pos;
                    segmentList[0].Positions.Insert(0, cloned);
                }
            }
        }

        private void TrimHelper(IList<ISnapperSegment> segmentList, double trimLength, bool trimFromEnd = false)
        {
            // A zero length does nothing for that end.
            if (trimLength > 0)
            {
                if (!trimFromEnd)
                    TrimStartForLengthGreaterZero(segmentList, trimLength);
                else
                    TrimEndForLengthGreaterZero(segmentList, trimLength);
            }
            else if (trimLength < 0)
            {
                TrimForLengthLessZero(segmentList, trimLength, trimFromEnd);
            }
        }

        private void TrimStartForLengthGreaterZero(IList<ISnapperSegment> segmentList, double trimLength)
        {
            var circStartRemoved = RemovePositionsFromStart(segmentList, ref trimLength, out var removedPositions);
            // Same tolerance as the end trim. Here the surviving first position is also retagged
            // Linear.
            if (trimLength < 0 && trimLength > -minPositionDistance && !circStartRemoved)
            {
                segmentList.GetPositionAtIndexFromStart(0).SetPropertyValue(SnapperPropertyNames.DETECTED_SEGMENT_TYPE, DetectedSegmentType.Linear);
                return;
            }
            var firstSnapperPosition = segmentList.GetPositionAtIndexFromStart(0);
            var firstDetectedType = firstSnapperPosition.GetPropertyValueOrDefaultValue(SnapperPropertyNames.DETECTED_SEGMENT_TYPE, DetectedSegmentType.Linear);
            // Only retags when the first position is not already linear, and writes the change
            // onto the position itself.
            if (trimLength < -minPositionDistance && trimLength > -2 * minPositionDistance && !circStartRemoved && (firstDetectedType != DetectedSegmentType.Linear))
            {
                firstDetectedType = DetectedSegmentType.Linear;
                firstSnapperPosition.SetPropertyValue(SnapperPropertyNames.DETECTED_SEGMENT_TYPE, DetectedSegmentType.Linear);
            }
            AddNewPositionsToStart(segmentList, trimLength, firstDetectedType, removedPositions, firstSnapperPosition, circStartRemoved);
        }

        #endregion Methods
    }
}
