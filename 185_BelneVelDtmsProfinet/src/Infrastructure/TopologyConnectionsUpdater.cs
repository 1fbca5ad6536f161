/*
 * Keeps the partner connections stored on PROFINET device DTMs consistent when a device is added,
 * removed, deactivated, loses a port or has its station renamed. The constructor subscribes at
 * once if the communication DTM has a container and at least one communication channel. Otherwise
 * it only watches ContainerChanged and subscribes once that condition holds, and unsubscribes if
 * the condition is lost while subscribed. Each handler finds the other devices that refer to the
 * affected device, by system tag or by old station name, and asks them to remove or rewrite those
 * partner connections. The initialized flag is the shared state that keeps handlers from being
 * attached twice.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BelneVel.Dtms.Common.Xml.FDTProfinetIOParameterSchema;
using BelneVel.Dtms.Profinet.Interfaces;
using BelneVel.Dtms.Base.UserInterface.TopologyEditor.Common.Infrastructure;
using BelneVel.Dtms.Base.UserInterface.TopologyEditor.Common.Interfaces;

namespace BelneVel.Dtms.Profinet.Infrastructure
{
    internal class TopologyConnectionsUpdater
    {
        private readonly IProfinetCommunicationDtm profinetCommDtm;

        /// <summary>
        /// True between Initialize and Terminate; OnContainerChanged checks it so a repeated
        /// operable container change does not subscribe the same handlers again.
        /// </summary>
        private bool initialized;

        public TopologyConnectionsUpdater(IProfinetCommunicationDtm profinetCommDtm)
        {
            this.profinetCommDtm = profinetCommDtm;
            // When not yet operable, subscription is deferred to OnContainerChanged, which calls
            // Initialize once the container and channels exist.
            if (CommunicationDtmIsOperable())
            {
                Initialize();
            }
            else
            {
                ObserveContainerChanges();
            }
        }

        /// <summary>
        /// Detaches the handlers on the communication DTM, on its communication channel and on
        /// every device DTM currently among that channel's children.
        /// </summary>
        public void UnsubscribeFromEvents()
        {
            profinetCommDtm.StationNameChanged -= OnProfinetDtmStationNameChanged;
            profinetCommDtm.ContainerChanged -= OnContainerChanged;
            if (profinetCommDtm.CommunicationChannels != null &&
                profinetCommDtm.CommunicationChannels.Any())
            {
                profinetCommDtm.CommunicationChannel.ChildRemoved -= OnChildRemoved;
                profinetCommDtm.CommunicationChannel.ChildAdded -= OnChildAdded;
                foreach (var profinetDeviceDtm in GetAllProfinetDeviceDtms())
                {
                    UnsubscribeFromProfinetDeviceDtmEvents(profinetDeviceDtm);
                }
            }
        }

        /// <summary>
        /// Operable means a container is set and the channel list is non-null and non-empty; both
        /// the constructor and OnContainerChanged decide with this test.
        /// </summary>
        private bool CommunicationDtmIsOperable()
        {
            return profinetCommDtm.Container != null &&
                   profinetCommDtm.CommunicationChannels != null &&
                   profinetCommDtm.CommunicationChannels.Any();
        }

        private IEnumerable<IProfinetDeviceDtm> GetAllProfinetDeviceDtms()
        {
            return profinetCommDtm.CommunicationChannel.Children.OfType<IProfinetDeviceDtm>();
        }

        /// <summary>
        /// Collects the distinct partner system tags from the device's own connections, then keeps
        /// the channel children carrying one of those tags. Example: A has two connections to B and
        /// one to C, giving tags {B, C} and the DTMs B and C.
        /// </summary>
        private List<IProfinetDeviceDtm> GetConnectedProfinetDeviceDtms(IProfinetDeviceDtm profinetDeviceDtm)
        {
            var profinetDeviceDtms = GetAllProfinetDeviceDtms();
            var connectedDevices = profinetDeviceDtm.GetAllPartnerConnections();
            var systemTagsOfConnectedDevices = connectedDevices.Select(p => p.PartnerSystemTag).Distinct();
            return profinetDeviceDtms.Where(d => systemTagsOfConnectedDevices.Contains(d.SystemTag)).ToList();
        }

        /// <summary>
        /// After a rename, partners are matched by the old display name rather than by system tag;
        /// a device qualifies if any one of its connections names the old station.
        /// </summary>
        private List<IProfinetDeviceDtm> GetConnectedProfinetDeviceDtms(ITopologyNameOfStation oldStationName)
        {
            return GetAllProfinetDeviceDtms().Where(d => d.GetAllPartnerConnections().Any(pc => pc.PartnerStationName == oldStationName.DisplayName)).ToList();
        }

        private void Initialize()
        {
            SubscribeToEvents();
            initialized = true;
        }

        private void ObserveContainerChanges()
        {
            profinetCommDtm.ContainerChanged += OnContainerChanged;
        }

        private void OnChildAdded(object sender, Base.EventArgs.DtmEventArgs dtmEventArgs)
        {
            // Assumes every child of the channel is a device DTM; a child of another type would
            // make this cast throw.
            var newProfinetDeviceDtm = (IProfinetDeviceDtm)dtmEventArgs.Dtm;
            SubscribeToProfinetDeviceDtmEvents(newProfinetDeviceDtm);
        }

        private void OnChildRemoved(object sender, Base.EventArgs.DtmEventArgs dtmEventArgs)
        {
            var removedProfinetDeviceDtm = (IProfinetDeviceDtm)dtmEventArgs.Dtm;
            UnsubscribeFromProfinetDeviceDtmEvents(removedProfinetDeviceDtm);
            // Uses the removed device's own partner list to find the devices that still point at
            // it, so that device must still answer GetAllPartnerConnections here.
            RemovePartnerConnectionsWithDevice(removedProfinetDeviceDtm);
        }

        private void OnContainerChanged(object sender, EventArgs eventArgs)
        {
            if (CommunicationDtmIsOperable())
            {
                if (!initialized)
                {
                    Initialize();
                }
            }
            else if (initialized)
            {
                Terminate();
            }
        }

        /// <summary>
        /// On deactivation, the other devices drop their connections to this one. In either
        /// direction of the change, the device clears its own connections.
        /// </summary>
        private void OnProfinetDtmIsActiveChanged(object sender, bool isActive)
        {
            var deviceDtm = (IProfinetDeviceDtm)sender;
            if (!isActive)
            {
                RemovePartnerConnectionsWithDevice(deviceDtm);
            }
            deviceDtm.RemoveAllPartnerConnections();
        }

        private void OnProfinetDtmPortsChanged(object sender, PortsChangedEventArgs eventArgs)
        {
            // Only removed ports matter, because connections to a port that still exists stay
            // valid.
            if (eventArgs.ArtOfChange == PortsChangedEventArgs.PortChange.Removed)
            {
                RemovePartnerConnectionsWithDevicePort((IProfinetDeviceDtm)sender, eventArgs.PortName);
            }
        }

        /// <summary>
        /// Attached both to the communication DTM and to each device DTM, so renames from either
        /// source arrive here.
        /// </summary>
        private void OnProfinetDtmStationNameChanged(object sender, StationNameChangedEventArgs eventArgs)
        {
            UpdatePartnerConnectionsWithDevice(eventArgs.NewStationName, eventArgs.OldStationName);
        }

        private void RemovePartnerConnectionsWithDevice(IProfinetDeviceDtm profinetDeviceDtm)
        {
            GetConnectedProfinetDeviceDtms(profinetDeviceDtm).ForEach(d => d.RemovePartnerConnections(profinetDeviceDtm.SystemTag));
        }

        private void RemovePartnerConnectionsWithDevicePort(IProfinetDeviceDtm profinetDeviceDtm, string portName)
        {
            // Skips the device itself by comparing system tags, so only the connections other
            // devices hold toward the removed port are cleared.
            foreach (var otherProfinetDeviceDtm in GetAllProfinetDeviceDtms().Where(p => p.SystemTag != profinetDeviceDtm.SystemTag))
            {
                otherProfinetDeviceDtm.RemovePartnerConnections(profinetDeviceDtm.SystemTag, portName);
            }
        }

        private void SubscribeToEvents()
        {
            profinetCommDtm.StationNameChanged += OnProfinetDtmStationNameChanged;
            if (profinetCommDtm.CommunicationChannels != null &&
                profinetCommDtm.CommunicationChannels.Any())
            {
                profinetCommDtm.CommunicationChannel.ChildRemoved += OnChildRemoved;
                profinetCommDtm.CommunicationChannel.ChildAdded += OnChildAdded;
                foreach (var profinetDeviceDtm in GetAllProfinetDeviceDtms())
                {
                    SubscribeToProfinetDeviceDtmEvents(profinetDeviceDtm);
                }
            }
        }

        private void SubscribeToProfinetDeviceDtmEvents(IProfinetDeviceDtm profinetDeviceDtm)
        {
            profinetDeviceDtm.StationNameChanged += OnProfinetDtmStationNameChanged;
            profinetDeviceDtm.PortsChanged += OnProfinetDtmPortsChanged;
            profinetDeviceDtm.IsActiveChanged += OnProfinetDtmIsActiveChanged;
        }

        private void Terminate()
        {
            UnsubscribeFromEvents();
            initialized = false;
        }

        private void UnsubscribeFromProfinetDeviceDtmEvents(IProfinetDeviceDtm profinetDeviceDtm)
        {
            profinetDeviceDtm.StationNameChanged -= OnProfinetDtmStationNameChanged;
            profinetDeviceDtm.PortsChanged -= OnProfinetDtmPortsChanged;
            profinetDeviceDtm.IsActiveChanged -= OnProfinetDtmIsActiveChanged;
        }

        /// <summary>
        /// Example: renaming station io-1 to io-2 makes every device with a connection naming io-1
        /// call UpdatePartnerConnections(io-1, io-2).
        /// </summary>
        private void UpdatePartnerConnectionsWithDevice(ITopologyNameOfStation newStationName, ITopologyNameOfStation oldStationName)
        {
            GetConnectedProfinetDeviceDtms(oldStationName).ForEach(d => d.UpdatePartnerConnections(oldStationName, newStationName));
        }
    }
}
