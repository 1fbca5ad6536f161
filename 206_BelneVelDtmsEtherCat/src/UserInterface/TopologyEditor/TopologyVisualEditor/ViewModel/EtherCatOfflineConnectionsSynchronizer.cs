/*
 * Redraws the topology whenever the base synchronizer reports ports connected or disconnected, by
 * calling a refresh delegate handed in at construction; the handler is attached in the constructor
 * and detached on disposal.
 */
using System;
using BelneVel.Dtms.Base.UserInterface.TopologyEditor.Common.Infrastructure;
using BelneVel.Dtms.Base.UserInterface.TopologyEditor.Common.Interfaces;
using BelneVel.Dtms.Base.UserInterface.TopologyEditor.Common.ViewModel.Topology.ConnectionsSynchronizer;

namespace BelneVel.Dtms.EtherCat.UserInterface.TopologyEditor.TopologyVisualEditor.ViewModel
{
    /// <summary>
    /// Keeps the offline cable links of the EtherCAT devices in step with their ports and has the
    /// topology drawn again when ports are connected or disconnected.
    /// </summary>
    public class EtherCatOfflineConnectionsSynchronizer : OfflineConnectionsSynchronizer
    {
        /// <summary>
        /// May be null; then connection changes still reach the base synchronizer but cause no
        /// redraw.
        /// </summary>
        private readonly Action refreshTopology;

        public EtherCatOfflineConnectionsSynchronizer(ITopologyServices topologyServices, IDeviceViewModelsCatalog devicesCatalog, Action refreshTopology)
            : base(topologyServices, devicesCatalog)
        {
            this.refreshTopology = refreshTopology;
            // Both events share one handler because the event arguments are ignored: any change
            // simply redraws.
            PortsConnected += OnPortsConnectionChanged;
            PortsDisconnected += OnPortsConnectionChanged;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                // Handlers come off only when disposing is true, matching the two subscriptions
                // made in the constructor.
                PortsConnected -= OnPortsConnectionChanged;
                PortsDisconnected -= OnPortsConnectionChanged;
            }

            base.Dispose(disposing);
        }

        private void OnPortsConnectionChanged(object sender, PortsConnectionChangedEventArgs e)
        {
            refreshTopology?.Invoke();
        }
    }
}
