/*
 * Binds the machine data view model to the MadaParameter83 parameter mapping and passes the view
 * model and services factory through to MachineDataBase unchanged.
 */
using BelneVel.MadaConfiguration.Interfaces;
using BelneVel.SafetyConfig.SafeGridParameters;
using BelneVel.SafetyConfig.ViewModel.Interfaces;

namespace BelneVel.SafetyConfig.ViewModel.MachineDataModel
{
    internal sealed class MachineData : MachineDataBase
    {
        internal MachineData(ISafetyConfigBaseVM viewModel, IMadaServicesFactory madaServicesFactory)
            : base(viewModel, madaServicesFactory, new MadaParameter83())
        {
        }
    }
}
