/*
 * Extends the online connections synchronizer so that every device-port property change, after the
 * base handling, also makes the com device ports validator recompute which ports are enabled. The
 * validator and the communication DTM come from the constructor and are kept for the object's
 * lifetime.
 */
using System.ComponentModel;
using BelneVel.Dtms.Base.UserInterface.TopologyEditor.Common.Interfaces;
using BelneVel.Dtms.Base.UserInterface.TopologyEditor.Common.ViewModel.Topology.ConnectionsSynchronizer;
using BelneVel.Dtms.Profinet.Interfaces;
using BelneVel.Dtms.Profinet.UserInterface.TopologyEditor.Common.ViewModel.Topology.Device.OptionToEnablePortLogic;

namespace BelneVel.Dtms.Profinet.UserInterface.TopologyEditor.Common.ViewModel.Topology.ConnectionsSynchronizer
{
    internal class ProfinetOnlineConnectionsSynchronizer : OnlineConnectionsSynchronizer
    {
        /// <summary>
        /// May be null; the property-change handler then skips the enable recompute.
        /// </summary>
        private readonly ComDevicePortsValidator comDeviceComDevicePortsValidator;
        private readonly IProfinetCommunicationDtm comDtm;

        public ProfinetOnlineConnectionsSynchronizer(ITopologyServices topologyServices,
            IDeviceViewModelsCatalog devicesCatalog,
            IProfinetCommunicationDtm comDtm,
            ComDevicePortsValidator comDeviceComDevicePortsValidator)
            : base(topologyServices, devicesCatalog)
        {
            this.comDtm = comDtm;
            this.comDeviceComDevicePortsValidator = comDeviceComDevicePortsValidator;
        }

        protected override void OnDevicePortPropertyChanged(object sender, PropertyChangedEventArgs eventArgs)
        {
            // Base handling runs first, so the recompute happens only after the base has processed
            // the change.
            base.OnDevicePortPropertyChanged(sender, eventArgs);

            // With no validator supplied the call is skipped, leaving only the base behaviour.
            comDeviceComDevicePortsValidator?.UpdatePortsIsEnabled();
        }
    }
}
