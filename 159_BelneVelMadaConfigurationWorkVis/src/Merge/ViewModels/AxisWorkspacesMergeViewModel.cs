/*
 * Plain data holder for one side of an axis workspace merge node. It holds a display name and
 * workspace adapters, plus the model, which only the actual side receives.
 */
using System.Collections.ObjectModel;

using BelneVel.Diff.ViewModels.Adapter;
using BelneVel.MadaConfiguration.WorkVisual.Merge.Adapers;

namespace BelneVel.MadaConfiguration.WorkVisual.Merge.ViewModels
{
    public class AxisWorkspacesMergeViewModel
    {
        public AxisWorkspacesMergeViewModel()
        {
            AxisWorkspaces = new ObservableCollection<AxisWorkspaceAdapter>();
        }

        public ObservableCollection<AxisWorkspaceAdapter> AxisWorkspaces { get; }
        public AxisWorkspaceViewModel AxisWorkspaceViewModel { get; set; }
        public string DisplayName { get; set; }
    }
}
