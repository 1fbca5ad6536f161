/*
 * Hands the shared machine-data base class a new MadaParameter83 instance, together with the
 * unchanged view model and MADA services factory.
 */
using BelneVel.MadaConfiguration.Interfaces;
using BelneVel.SafetyConfig.SafeGridParameters;
using BelneVel.SafetyConfig.ViewModel.Interfaces;

namespace BelneVel.SafetyConfig.ViewModel.MachineDataModel
{
    internal sealed class MachineData83 : MachineDataBase
    {
        #region Constructors

        internal MachineData83(ISafetyConfigBaseVM viewModel, IMadaServicesFactory madaServicesFactory)
            : base(viewModel, madaServicesFactory, new MadaParameter83()) { }

        #endregion
    }
}
