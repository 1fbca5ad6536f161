/*
 * Plain data holder for one axis's lower and upper software bounds, with settable flags marking
 * which bound differs.
 */
using BelneVel.Diff.ViewModels.Adapter;

namespace BelneVel.MadaConfiguration.WorkVisual.Merge.ViewModels
{
    public class SoftwareBoundsMergeViewModel
    {
        public string AxisName { get; set; }
        public double LowerBound { get; set; }
        public bool LowerBoundDifferent { get; set; }
        public SoftwareBoundViewModel SoftwareBoundViewModel { get; set; }
        public double UpperBound { get; set; }
        public bool UpperBoundDifferent { get; set; }
    }
}
