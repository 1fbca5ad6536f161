/*
 * Wraps a single settable reference to a system machine data view model.
 */
using BelneVel.Diff.ViewModels.Adapter;

namespace BelneVel.MadaConfiguration.WorkVisual.Merge.ViewModels
{
    public class SystemMachineDataMergeViewModel
    {
        public SystemMachineDataViewModel ModelData { get; set; }
    }
}
