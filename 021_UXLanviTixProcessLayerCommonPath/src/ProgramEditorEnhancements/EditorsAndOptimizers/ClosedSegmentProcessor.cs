/*
 * Records where the current snap lands on a closed segment, storing a start index and start
 * position as properties on the focused segment's original copy. Filter gives the focus's snap
 * result to the shared GetProjectedPositionHelper instance, then asks it for a projected position
 * and index on the original segment. For a closed segment with at least two positions, it then
 * creates or updates ClosedSegmentStartIndex and ClosedSegmentStartPos. Nothing is written when
 * the helper instance or the focus is missing, or when the projection fails.
 */
using TelveVo.UX.PathSnapper;
using TelveVo.Create3D;
using UX.LanviTix.ProcessLayer.Common.Path.ProgramEditorEnhancements.OriginalPathData;
using UX.LanviTix.ProcessLayer.Shared;
using UX.LanviTix.ProcessLayer.Shared.Extensions;
using UX.LanviTix.ProcessLayer.Shared.Extensions.SnapperSegment;
using UX.LanviTix.ProcessLayer.Shared.Utilities;

namespace UX.LanviTix.ProcessLayer.Common.Path.ProgramEditorEnhancements.EditorsAndOptimizers
{
    public class ClosedSegmentProcessor : IPathFilter, IPathSnapperStage
    {
        #region Methods

        #region IPathFilter

        public void Filter(ISnapperPath path, ISnapperFocus snapperFocus)
        {
            if (GetProjectedPositionHelper.Instance == null || snapperFocus == null)
            {
                return;
            }
            // Set before GetPosition so the helper projects against this call's snap result; the
            // helper instance is shared, so the value stays there until the next call.
            GetProjectedPositionHelper.Instance.CurrentSnapResult = snapperFocus.SnapResult;
            ISnapperSegment original = snapperFocus.OriginalFocusedSegment;
            if (original != null && path != null)
            {
                Vector3 pos;
                int index;
                bool stillSnapped;
                // The conditions short-circuit in order: fewer than two positions skips the
                // projection, and a failed projection skips the closed check; stillSnapped is not
                // read afterwards.
                if (original.Positions.Count >= 2 &&
                    GetProjectedPositionHelper.Instance.GetPosition(path, original, out pos, out index, out stillSnapped) &&
                    original.IsClosed())
                {
                    ISnapperProperty startIndex = original.GetProperty(SnapperPropertyNames.ClosedSegmentStartIndex);
                    ISnapperProperty startPos = original.GetProperty(SnapperPropertyNames.ClosedSegmentStartPos);
                    // Each property is added only when missing and overwritten on later calls, so
                    // the segment keeps a single copy of each name.
                    if (startIndex == null)
                    {
                        original.Properties.Add(new OriginalSnapperProperty
                        {
                            Name = SnapperPropertyNames.ClosedSegmentStartIndex,
                            Value = index
                        });
                    }
                    else
                    {
                        startIndex.Value = index;
                    }
                    if (startPos == null)
                    {
                        original.Properties.Add(new OriginalSnapperProperty
                        {
                            Name = SnapperPropertyNames.ClosedSegmentStartPos,
                            Value = pos
                        });
                    }
                    else
                    {
                        startPos.Value = pos;
                    }
                }
            }
        }

        #endregion

        #endregion
    }
}
