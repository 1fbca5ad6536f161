/*
 * Computes per-position geometry for the path's filtered segments and for a focused segment
 * outside them. AddPositionHelper supplies distances, directions and tangents, and CalculateAngle
 * then stores the angle between each position's incoming and outgoing tangents.
 * CalculateLengthsAnglesAndDirections walks the positions as a sliding triple that runs across
 * segment boundaries. All filtered segments therefore form one chain, while a separately handled
 * focused segment starts a new one. CalculateAngle reads the tangents already stored on a position
 * and writes NaN when either tangent is missing.
 */
using System;

namespace UX.LanviTix.ProcessLayer.Common.Path.ProgramEditorEnhancements.EditorsAndOptimizers
{
    using System.Collections.Generic;
    using TelveVo.Create3D;
    using TelveVo.UX.PathSnapper;

    using Shared;
    using Shared.Extensions;
    using Shared.Utilities;

    public class PathGeometryInformationExtractor : IPathFilter, IPathSnapperStage
    {

        /// <inheritdoc />
        public void Filter(ISnapperPath path, ISnapperFocus snapperFocus)
        {
            if (path != null)
            {
                this.CalculateLengthsAnglesAndDirections(path.FilteredSegments);
            }

            if (snapperFocus?.FilteredFocusedSegment != null)
            {
                // A null path, or a focused segment outside the path, gets its own pass; a focused
                // segment already in the path was handled above.
                if (path == null || !path.FilteredSegments.Contains(snapperFocus.FilteredFocusedSegment))
                {
                    this.CalculateLengthsAnglesAndDirections(snapperFocus.FilteredFocusedSegment);
                }
            }
        }

        /// <summary>
        /// Angles above π are folded to 2π − angle, keeping the result between 0 and π before any
        /// conversion; for example, 3π/2 becomes π/2, which converts to 90.
        /// </summary>
        private double AngleBetween(Vector3 vectorU, Vector3 vectorV, bool returnInDegrees = true)
        {
            double angle = Vector3.AngleBetween(vectorU, vectorV);

            // max angle we need is 180°. Flip if necessary
            if (angle > Math.PI)
            {
                angle = (2.0 * Math.PI) - angle;
            }

            // convert to degrees if requested
            if (returnInDegrees)
            {
                angle = (360.0 / (2.0 * Math.PI)) * angle;
            }

            return angle;
        }

        private void CalculateAngle(ISnapperPropertyContainer position)
        {
            Vector3 TangentFromPrevious = position.GetPropertyValueOrDefaultValue(SnapperPropertyNames.TangentFromPreviousPropertyName, new Vector3(double.NaN, double.NaN, double.NaN));
            Vector3 TangentToNext = position.GetPropertyValueOrDefaultValue(SnapperPropertyNames.TangentToNextPropertyName, new Vector3(double.NaN, double.NaN, double.NaN));

            double angle = double.NaN;
            // Any NaN component, including the NaN defaults for missing tangents, leaves the angle
            // NaN, and that NaN is still written.
            if (!(double.IsNaN(TangentFromPrevious.X) || double.IsNaN(TangentFromPrevious.Y) || double.IsNaN(TangentFromPrevious.Z) || double.IsNaN(TangentToNext.X) || double.IsNaN(TangentToNext.Y) || double.IsNaN(TangentToNext.Z)))
            {

                // The incoming tangent is negated first, so equal incoming and outgoing tangents
                // give π, stored as 180.
                TangentFromPrevious = TangentFromPrevious * (-1);
                angle = this.AngleBetween(TangentFromPrevious, TangentToNext);
            }

            position.SetPropertyValue(SnapperPropertyNames.AnglePropertyName, angle);
        }

        private void CalculateLengthsAnglesAndDirections(ISnapperSegment segment)
        {
            List<ISnapperSegment> segments = new List<ISnapperSegment>();
            segments.Add(segment);
            this.CalculateLengthsAnglesAndDirections(segments);
        }

        private void CalculateLengthsAnglesAndDirections(IEnumerable<ISnapperSegment> segments)
        {
            ISnapperPosition previousPos = null;
            ISnapperPosition currentPos = null;
            ISnapperPosition nextPos = null;

            bool lastPositionIsArc = false;

            foreach (ISnapperSegment segment in segments)
            {
                foreach (ISnapperPosition pos in segment.Positions)
                {
                    // After the shift, previousPos has been passed to the helper as next, as
                    // current and now as previous, so its angle is computed from completed data.
                    previousPos = currentPos;
                    currentPos = nextPos;
                    nextPos = pos;

                    // The arc flag returned by the helper is fed back into the next call.
                    lastPositionIsArc = AddPositionHelper.CalculateDistancesAndDirections(previousPos, currentPos, nextPos, lastPositionIsArc);

                    if (previousPos != null)
                    {
                        this.CalculateAngle(previousPos);
                    }
                }
            }

            // The last two positions never reach the previousPos slot, so their angles are
            // computed here.
            if (currentPos != null)
            {
                this.CalculateAngle(currentPos);
            }

            if (nextPos != null)
            {
                // The final position has no successor; clearing its outgoing tangent and distance
                // makes its stored angle NaN.
                nextPos.SetPropertyValue(SnapperPropertyNames.TangentToNextPropertyName, new Vector3(double.NaN, double.NaN, double.NaN));
                nextPos.SetPropertyValue(SnapperPropertyNames.DistanceToNextPropertyName, double.NaN);
                this.CalculateAngle(nextPos);
            }
        }
    }
}
