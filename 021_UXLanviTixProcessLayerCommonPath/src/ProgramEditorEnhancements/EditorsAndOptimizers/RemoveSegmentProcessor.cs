/*
 * Deletes the focused segment from the path's original and filtered segment lists, checking each
 * list separately.
 */
using System.ComponentModel.Composition;
using UX.LanviTix.ProcessLayer.Shared;
using TelveVo.UX.PathSnapper;

namespace UX.LanviTix.ProcessLayer.Common.Path.ProgramEditorEnhancements.EditorsAndOptimizers
{
    public class RemoveSegmentProcessor : IPathFilter
    {
        public void Filter(ISnapperPath path, ISnapperFocus snapperFocus)
        {
            // A null path makes the chain yield null, so the == true test skips removal; a null
            // focus makes the lookup search for null.
            if(path?.OriginalSegments.Contains(snapperFocus?.OriginalFocusedSegment) == true)
            {
                path.OriginalSegments.Remove(snapperFocus?.OriginalFocusedSegment);
            }

            if(path?.FilteredSegments.Contains(snapperFocus?.FilteredFocusedSegment) == true)
            {
                path.FilteredSegments.Remove(snapperFocus?.FilteredFocusedSegment);
            }
        }
    }
}
