/*
 * Exposes a device's parameter values by reading them from its DTM each time a property is
 * accessed, with nothing cached. Most values come through the NamedDeviceDtmExtension helpers.
 */
using System.Collections.Generic;
using System.Xml.Serialization;
using BelneVel.Dtms.Base.UserInterface.TopologyEditor.Common.Interfaces;
using BelneVel.Dtms.Common.Xml;

namespace BelneVel.Dtms.EtherCat.UserInterface.TopologyEditor.TopologyVisualEditor.ViewModel.Diagnosis
{
    using FDTEtherCATParameterSchema;

    public class EtherCatDtmParameterProvider : IEtherCatParameterProvider
    {
        private readonly INamedDeviceDtm dtm;

        public EtherCatDtmParameterProvider(
            INamedDeviceDtm dtm)
        {
            this.dtm = dtm;
        }

        public DistributedClock DistributedClock => dtm.GetEtherCatParameters()?.DistributedClock;

        public ushort EtherCatAddress => dtm.GetEtherCatParameters().GetEtherCatAddress();

        /// <summary>
        /// Alias reads through GetParametersSync, not the plain parameter accessor, and falls back
        /// to 0 when there are no EtherCAT parameters.
        /// </summary>
        public ushort Alias =>
            dtm
                .GetParametersSync()
                .GetEtherCatParameters()
                ?.EtherCATDeviceIdentity
                .alias ??
            0;

        public bool IsReferenceClock => dtm.IsReferenceClock();

        public PreviousPort PreviousPort => dtm.GetEtherCatIdentityPreviousPort();

        public string SystemTag => dtm.SystemTag;

        /// <summary>
        /// Each access returns a new empty list. Port-based lookups on this provider therefore
        /// always find nothing.
        /// </summary>
        public IEnumerable<IConfiguredPortViewModel> AvailablePorts => new List<IConfiguredPortViewModel>();

        public bool Disconnectable => dtm.GetEtherCatParameters().EtherCATDeviceIdentity.disconnectable;
    }
}
