/*
 * Exposes a device's parameter values from its configured-device view model. Address, alias, ports
 * and the disconnectable flag come from the view model itself, so they reflect edits not yet
 * saved. The clock, previous port and SystemTag come from the view model's DeviceDtm. Values are
 * read on every access.
 */
using System.Collections.Generic;
using BelneVel.Dtms.Base.UserInterface.TopologyEditor.Common.Interfaces;
using BelneVel.Dtms.Common.Xml;
using BelneVel.Dtms.Common.Xml.FDTEtherCATParameterSchema;
using BelneVel.Dtms.EtherCat.UserInterface.TopologyEditor.TopologyVisualEditor.Interfaces;

namespace BelneVel.Dtms.EtherCat.UserInterface.TopologyEditor.TopologyVisualEditor.ViewModel.Diagnosis
{
    public class EtherCatVmParameterProvider : IEtherCatParameterProvider
    {
        private readonly IEtherCatConfiguredDeviceViewModel deviceViewModel;

        public EtherCatVmParameterProvider(IEtherCatConfiguredDeviceViewModel deviceViewModel)
        {
            this.deviceViewModel = deviceViewModel;
        }

        public DistributedClock DistributedClock => deviceViewModel.DeviceDtm.GetEtherCatParameters()?.DistributedClock;

        /// <summary>
        /// The address is the view model's DisplayStationNameAsAddress value.
        /// </summary>
        public ushort EtherCatAddress => deviceViewModel.DisplayStationNameAsAddress;

        public ushort Alias => deviceViewModel.Alias;

        public bool IsReferenceClock => deviceViewModel.DeviceDtm.IsReferenceClock();

        public PreviousPort PreviousPort => deviceViewModel.DeviceDtm.GetEtherCatIdentityPreviousPort();

        public string SystemTag => deviceViewModel.DeviceDtm.SystemTag;

        /// <summary>
        /// Returns the view model's port collection as it is.
        /// </summary>
        public IEnumerable<IConfiguredPortViewModel> AvailablePorts => deviceViewModel.AvailablePorts;

        public bool Disconnectable => deviceViewModel.Disconnectable;
    }
}
