/*
 * Removes circle auxiliary points that lie too close to a neighbouring circle point, so the arc is
 * no longer marked as a circle. Filter covers the path's filtered segments and, separately, the
 * focused segment when it is not among them. FilterPositions uses the same alternating CIRC window
 * as the maximum-angle stage. CheckCirc flags any triple in which either neighbour distance is
 * below EPS_DIS. After each segment is scanned, the flagged auxiliary points are removed from
 * every segment in the list.
 */
using System.Collections.Generic;
using UX.LanviTix.ProcessLayer.Shared;
using UX.LanviTix.ProcessLayer.Shared.Enums;
using UX.LanviTix.ProcessLayer.Shared.Extensions;
using TelveVo.Create3D;
using TelveVo.UX.PathSnapper;

namespace UX.LanviTix.ProcessLayer.Common.Path.ProgramEditorEnhancements.EditorsAndOptimizers
{
    public class EnforceCircMin : IPathFilter, IPathSnapperStage
    {
        #region Data

        /// <summary>
        /// Minimum distance, in position coordinates, that an auxiliary point must keep from both
        /// its start and end point.
        /// </summary>
        private readonly double EPS_DIS = 0.1;

        #endregion

        #region Methods

        #region IPathFilter

		public void Filter(ISnapperPath path, ISnapperFocus snapperFocus)
        {
            if (path != null)
            {
                Filter(path.FilteredSegments);
            }

            ISnapperSegment focusedSegment = snapperFocus?.FilteredFocusedSegment;

            if (focusedSegment != null)
            {
                // Handled separately only when absent from the filtered list, so the focused
                // segment is never processed twice; its window starts fresh.
                if (path == null || !path.FilteredSegments.Contains(focusedSegment))
                {
                    IList<ISnapperSegment> focusedSegmentList = new List<ISnapperSegment>();
                    focusedSegmentList.Add(focusedSegment);
                    Filter(focusedSegmentList);
                }
            }
        }

        private void CheckCirc(ISnapperPosition pos1, ISnapperPosition pos2, ISnapperPosition pos3,
                               ICollection<ISnapperPosition> positionsToBeRemoved)
        {
            Vector3 p1 = pos1.Position.GetP();
            Vector3 p2 = pos2.Position.GetP();
            Vector3 p3 = pos3.Position.GetP();

            double relDis1 = (p2 - p1).Length;
            double relDis2 = (p3 - p2).Length;

            // For example p1=(0,0,0), p2=(0.05,0,0) gives relDis1 = 0.05 < 0.1, so pos2 is queued
            // for removal and pos3 loses its CIRC mark.
            if (relDis1 < EPS_DIS || relDis2 < EPS_DIS)
            {
                positionsToBeRemoved.Add(pos2);
                pos3.SetPropertyValue(SnapperPropertyNames.DETECTED_SEGMENT_TYPE, DetectedSegmentType.NONE);
            }
        }

        /// <summary>
        /// The window carries over between segments, so a short arc can span a segment boundary;
        /// removals wait until the segment has been enumerated.
        /// </summary>
        private void Filter(IList<ISnapperSegment> segments)
        {
            ISnapperPosition pos1 = null;
            ISnapperPosition pos2 = null;
            bool pos2IsCircAux = false;
            foreach (ISnapperSegment seg in segments)
            {
                IList<ISnapperPosition> positionsToBeRemoved = new List<ISnapperPosition>();
                foreach (ISnapperPosition pos in seg.Positions)
                {
                    FilterPositions(ref pos1, ref pos2, pos, ref pos2IsCircAux, positionsToBeRemoved);
                }

                foreach (ISnapperPosition element in positionsToBeRemoved)
                {
                    foreach (ISnapperSegment other in segments)
                    {
                        // Removes the point from every segment in the list, including seg itself.
                        other.Positions.Remove(element);
                    }
                }
            }
        }

        private void FilterPositions(ref ISnapperPosition pos1, ref ISnapperPosition pos2, ISnapperPosition pos3,
                                     ref bool pos2IsCircAux, ICollection<ISnapperPosition> positionsToBeRemoved)
        {
            ISnapperProperty detSegmentTypeProp = pos3.GetProperty(SnapperPropertyNames.DETECTED_SEGMENT_TYPE);
            // A missing property counts as NONE, which clears pos2IsCircAux in FilterPositions.
            DetectedSegmentType detectedSegmentType = detSegmentTypeProp != null ? (DetectedSegmentType)detSegmentTypeProp.Value : DetectedSegmentType.NONE;
            if (detectedSegmentType == DetectedSegmentType.CIRC)
            {
                if (pos2IsCircAux && pos1 != null)
                {
                    CheckCirc(pos1, pos2, pos3, positionsToBeRemoved);
                }
                pos2IsCircAux = !pos2IsCircAux;
            }
            else
            {
                pos2IsCircAux = false;
            }
            pos1 = pos2;
            pos2 = pos3;
        }

        #endregion

        #endregion
    }
}
