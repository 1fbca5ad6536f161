/*
 * Plain data holder for one side of a home position merge node. It holds a display name and
 * tolerance adapters, plus the model, which only the actual side receives.
 */
using System.Collections.ObjectModel;

using BelneVel.Diff.ViewModels.Adapter;
using BelneVel.MadaConfiguration.WorkVisual.Merge.Adapers;

namespace BelneVel.MadaConfiguration.WorkVisual.Merge.ViewModels
{
    public class HomePositionsMergeViewModel
    {
        public HomePositionsMergeViewModel()
        {
            AxisPositionTolerances = new ObservableCollection<AxisPositionToleranceAdapter>();
        }

        public ObservableCollection<AxisPositionToleranceAdapter> AxisPositionTolerances { get; }
        public string DisplayName { get; set; }
        public HomePositionViewModel HomePositionViewModel { get; set; }
    }
}
