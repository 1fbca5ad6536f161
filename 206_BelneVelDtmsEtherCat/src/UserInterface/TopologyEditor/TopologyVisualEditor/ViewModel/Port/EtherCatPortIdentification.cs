/*
 * Holds the identity of one EtherCAT port, made up of its port data, owning station name, system
 * tag and saved partner connections. FullName is recomputed on every read from the station and the
 * port label. Because of that, UpdateFullName only has to replace the station name and raise a
 * change notification for FullName.
 */
using BelneVel.CoreUtil.Windows;
namespace BelneVel.Dtms.EtherCat.UserInterface.TopologyEditor.TopologyVisualEditor.ViewModel.Port
{
    using System.Collections.Generic;
    using Base.UserInterface.ModuleEditor.ViewModel;
    using Base.UserInterface.TopologyEditor.Common.Interfaces;
    using Common.Xml.FDTProfinetIOParameterSchema;
    using Interfaces;

    public class EtherCatPortIdentification : NotifyPropertyChanged, IEtherCatPortIdentification
    {
        internal EtherCatPortIdentification(
            IPortData portData,
            string stationName,
            string systemTag,
            List<PartnerConnection> partnerConnections)
        {
            this.PortData = portData;
            StationName = stationName;
            SystemTag = systemTag;
            PartnerConnections = partnerConnections;
        }

        public List<PartnerConnection> PartnerConnections { get; set; }

        public string FullName
        {
            // Station "S1" with label "A" gives "S1:A", which has no brackets, unlike the "[S1]:A"
            // form built from saved connections.
            get { return StationName + ":" + PortName; }
        }

        public string PortName
        {
            get { return this.PortData.Label; }
        }

        public void UpdateFullName(ITopologyServices topologyServices, ITopologyNameOfStation stationName)
        {
            // Only the display name of the given station is used here.
            StationName = stationName.DisplayName;
            FirePropertyChanged(() => FullName);
        }

        public IPortData PortData { get; }

        public string SystemTag { get; }

        public string StationName { get; private set; }
    }
}
