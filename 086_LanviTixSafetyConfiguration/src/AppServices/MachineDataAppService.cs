/*
 * Exposes machine-data information for a controller through an MEF-exported service. The shown
 * member reads the last-modified time stamp from the project metadata provider. The machine-data
 * model provider is injected and stored alongside it, and the class declares a MachineDataChanged
 * event.
 */
using System;
using System.ComponentModel.Composition;

using LanviTix.SafetyConfiguration.Contracts;
using LanviTix.SafetyConfiguration.Contracts.MachineData;
using LanviTix.SafetyConfiguration.Contracts.SafetyConfigMetaData;
using LanviTix.SafetyConfiguration.DTOs;

namespace LanviTix.SafetyConfiguration.AppServices
{
    [Export(typeof(IMachineDataAppService))]
    public class MachineDataAppService : IMachineDataAppService
    {
        private readonly ISafetyConfigMetaDataProv madaMetaDataProvider;

        private readonly ISafetyMachineDataProv madaModelProvider;

        [ImportingConstructor]
        public MachineDataAppService([Import(typeof(ISafetyMachineDataProv))]
                                     ISafetyMachineDataProv madaModelProvider,
                                     [Import] ISafetyConfigMetaDataProv madaMetaDataProvider)
        {
            this.madaModelProvider = madaModelProvider;
            this.madaMetaDataProvider = madaMetaDataProvider;
        }

        public event EventHandler<MachineDataEventArgs> MachineDataChanged;

        public DateTime GetLastModifiedTimeStamp(string controllerId)
        {
            // Looks up the project metadata for this controller on each call and returns its
            // MachineDataLastModified value unchanged.
            return this.madaMetaDataProvider.GetProjectMetaData(controllerId).MachineDataLastModified;
        }
    }
}
