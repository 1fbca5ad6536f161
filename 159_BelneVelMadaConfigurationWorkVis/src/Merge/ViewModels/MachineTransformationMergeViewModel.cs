/*
 * Wraps a single settable reference to a machine transformation view model.
 */
using BelneVel.Diff.ViewModels.Adapter;

namespace BelneVel.MadaConfiguration.WorkVisual.Merge.ViewModels
{
    public class MachineTransformationMergeViewModel
    {
        public MachineTransformationViewModel ModelData { get; set; }
    }
}
