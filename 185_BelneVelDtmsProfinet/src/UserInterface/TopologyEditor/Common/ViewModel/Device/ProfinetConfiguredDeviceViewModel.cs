using System;
using System.Linq;
using System.Windows.Input;
using BelneVel.Dtms.Base.UserInterface.ModuleEditor.ViewModel;
using BelneVel.Dtms.Base.UserInterface.TopologyEditor.Common.Infrastructure;
using BelneVel.Dtms.Base.UserInterface.TopologyEditor.Common.Interfaces;
using BelneVel.Dtms.Base.UserInterface.TopologyEditor.Common.ViewModel.Device;
using BelneVel.Dtms.Base.UserInterface.TopologyEditor.Common.ViewModel.Port;
using BelneVel.Dtms.Common.Interfaces.Common;
using BelneVel.Dtms.Common.Xml.FDTProfinetIOParameterSchema;
using BelneVel.Dtms.Profinet.Interfaces;
using BelneVel.Dtms.Profinet.UserInterface.TopologyEditor.Common.Infrastructure;
using BelneVel.Dtms.Profinet.UserInterface.TopologyEditor.Common.Interfaces;
using BelneVel.Dtms.Profinet.UserInterface.TopologyEditor.Common.ViewModel.Port;
using BelneVel.Dtms.Profinet.Xml.Gsdml;

namespace BelneVel.Dtms.Profinet.UserInterface.TopologyEditor.Common.ViewModel.Device
{
    /// <summary>
    ///     Device view model with profinet topology properties.
    /// </summary>
    public class ProfinetConfiguredDeviceViewModel : ConfiguredDeviceViewModel
    {
        private ICommand openDeviceWebServerCommand;
        private IProfinetDeviceDtm ProfinetDevice => DeviceDtm as IProfinetDeviceDtm;
        /// <summary>
        /// Defaults to true until the constructor applies the device's active state.
        /// </summary>
        private bool deviceIsAlwaysAvailable = true;

        /// <summary>
        ///     Constructor.
        /// </summary>
        /// <param name="profinetDevice">Super ctor parameter.</param>
        /// <param name="topologyEditorViewModel">Super ctor parameter.</param>
        public ProfinetConfiguredDeviceViewModel( IProfinetDeviceDtm profinetDevice, ITopologyEditorViewModel topologyEditorViewModel ) : base( new ProfinetTopologyServices(), profinetDevice, topologyEditorViewModel )
        {
            // Subscribes before ports are built so insert and remove events from the device are
            // handled.
            SubscribeToConfiguredDeviceDtmEvents();
            // Must be set before InitializeAvailablePorts, because GetPortName chooses its naming
            // scheme from it.
            PortsOnlyInDap = profinetDevice.GsdmlProxy.DeviceHasPortsOnlyInDap;
            SetIsAlwaysAvailable(profinetDevice.IsActive);
            InitializeAvailablePorts();
        }

        /// <inheritdoc />
        public override bool IsAlwaysAvailable => deviceIsAlwaysAvailable;
        
        public override bool IsRemoveableDevice => false;

        /// <summary>
        ///     Gets the command for opening the web interface for this device
        /// </summary>
        public ICommand OpenDeviceWebServerCommand
        {
            // Created lazily and cached so bindings always get the same command instance.
            get { return openDeviceWebServerCommand ?? ( openDeviceWebServerCommand = new RelayCommand( OnOpenDeviceWebServerExecute ) ); }
        }

        /// <summary>
        ///     Gets a value indicating whether all ports exist only in the DAP with one interface submodul.
        /// </summary>
        /// <remarks>
        ///     This is especially the case for all safety devices like PSDI and the PROFIsafe port of IW PHS, where every port is a
        ///     port submodule, but has only one interface submodule.
        /// </remarks>
        public bool PortsOnlyInDap { get; }

        /// <inheritdoc />
        protected override void Dispose( bool disposing )
        {
            // Detaches from the device events before the base disposes, so the handlers stop
            // touching ports being torn down.
            UnsubscribeFromConfiguredDeviceDtmEvents();
            base.Dispose( disposing );
        }

        /// <inheritdoc />
        protected override void OnAvailablePortPropertyChanged( object sender, System.ComponentModel.PropertyChangedEventArgs eventArgs )
        {
            base.OnAvailablePortPropertyChanged( sender, eventArgs );

            // Passes a port's Modified change on as the device's own Modified change.
            if ( eventArgs.PropertyName == nameof( Modified ) )
            {
                FirePropertyChanged( () => Modified );
            }
        }

        /// <summary>
        ///     Gets the profinet communication port view model with help of the given Submodule object.
        /// </summary>
        /// <param name="dtmPortSubmodule">Submodule from the profinet device dtm.</param>
        /// <param name="slotNumber">Gets the slot number.</param>
        /// <returns>The submodule of the port.</returns>
        private ConfiguredPortViewModel GetConfiguredPortViewModel( SubModule dtmPortSubmodule, UInt16 slotNumber )
        {
            // Naming depends on PortsOnlyInDap, which must already be set.
            string portName = GetPortName( slotNumber, dtmPortSubmodule.subSlotNumber );
            string subslotName = GetSubslotName( dtmPortSubmodule.subSlotNumber );
            // The wrapper gives the port access to the submodule's slot, subslot, name and saved
            // partner connections.
            var portSubmoduleWrapper = new PortSubmoduleWrapper( dtmPortSubmodule, slotNumber, subslotName );
            return new ProfinetConfiguredPortViewModel( TopologyServices, this, portName, portSubmoduleWrapper );
        }

        /// <summary>
        ///     Get the port name of the given port submodul. Expectation: the sub-slotnumber is equals the port number.
        /// </summary>
        /// <param name="slotNumber">Gets the slot number of the port.</param>
        /// <param name="subslotNumber">Gets the proper sub-slot number of a subslot.</param>
        /// <returns>Port name and portname to interface port mapping.</returns>
        private string GetPortName( UInt16 slotNumber, UInt16 subslotNumber )
        {
            // The interface subslot number comes from the GSDML and is part of every port name.
            ushort interfaceSubslotNumber = ProfinetDevice.GsdmlProxy.GetInterfaceSubslotNumber();

            // With ports outside the DAP the slot number is included in the name, so ports in
            // different slots stay distinct.
            if ( !PortsOnlyInDap )
            {
                return ( (IProfinetPortNameTransformer)(object)TopologyServices.PortNameTransformer ).ToPortNameMultipleInterface( slotNumber, subslotNumber, interfaceSubslotNumber );
            }

            return ( (IProfinetPortNameTransformer)(object)TopologyServices.PortNameTransformer ).ToPortName( subslotNumber, interfaceSubslotNumber );
        }
        
        /// <summary>
        ///     Gets the proper name of the subslot of the device.
        /// </summary>
        /// <param name="subslotNumber">The sub-slot-nummer of the submodule/port.</param>
        /// <returns>The proper sub-slot-name.</returns>
        private string GetSubslotName( ushort subslotNumber )
        {
            // Wrapped in a leading space and parentheses for appending to a display name, e.g. "
            // (Port 1)".
            return " (" + ProfinetDevice.GsdmlProxy.GetSubSlotName( subslotNumber ) + ")";
        }

        /// <summary>
        ///     Get the port view model (that represents a port) by the numbers.
        /// </summary>
        /// <param name="slotNumber">Gets the slot-nummer of the port.</param>
        /// <param name="subslotNumber">Gets the sub-slot-number of th port.</param>
        /// <returns>The communincation port view model.</returns>
        private ConfiguredPortViewModel GetConfiguredPortViewModel( UInt16 slotNumber, UInt16 subslotNumber )
        {
            SubModule subModule = GetDtmPortSubmodule( slotNumber, subslotNumber );
            return GetConfiguredPortViewModel( subModule, slotNumber );
        }

        /// <summary>
        ///     Gets the submodule with help of the given slot and sub-slot number.
        /// </summary>
        /// <param name="slotNumber">Gets the slot-nummer of the port.</param>
        /// <param name="subslotNumber">Gets the sub-slot-number of th port.</param>
        /// <returns>The submodule object.</returns>
        private SubModule GetDtmPortSubmodule( UInt16 slotNumber, UInt16 subslotNumber )
        {
            // Throws KeyNotFoundException for an unknown slot; returns null when no submodule in
            // the slot matches the subslot.
            return ProfinetDevice.GetDtmSubmodulesBySlotNumber<PortSubmoduleItemBase>()[ slotNumber ].FirstOrDefault(sm => sm.subSlotNumber == subslotNumber);
        }

        /// <summary>
        ///     Initialize all port view models (create for every available port a port model).
        /// </summary>
        private void InitializeAvailablePorts()
        {
            var availableSubModules = ProfinetDevice.GetDtmSubmodulesBySlotNumber<PortSubmoduleItemBase>();
            foreach ( var kvpSubmodule in availableSubModules )
            {
                ushort slotNumber = kvpSubmodule.Key;
                // Slot number is copied to a local so the deferred Select uses this entry's slot.
                var portViewModels = kvpSubmodule.Value.Select( subModule => GetConfiguredPortViewModel( subModule, slotNumber ) );
                foreach ( var portViewModel in portViewModels )
                {
                    AddPort( portViewModel );
                }
            }
        }
        
        /// <summary>
        /// Sets whether the device is always available.
        /// </summary>
        /// <param name="value">true if the device is active, otherwise false</param>
        private void SetIsAlwaysAvailable(bool value)
        {
            // Raises the change even when the value is unchanged.
            deviceIsAlwaysAvailable = value;
            FirePropertyChanged( () => IsAlwaysAvailable );
        }

        /// <summary>
        ///     Subscribe to device dtm events.
        /// </summary>
        protected sealed override void SubscribeToConfiguredDeviceDtmEvents()
        {
            ProfinetDevice.PortsChanged += OnProfinetDevicePortsChanged;
            ProfinetDevice.IsActiveChanged += OnProfinetDeviceIsActiveChanged;
        }

        /// <summary>
        ///     Called when the device details changed.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="deviceIsActive">true if the device is active, otherwise false</param>
        private void OnProfinetDeviceIsActiveChanged( object sender, bool deviceIsActive )
        {
            // A change of active state discards every port's offline partner name.
            foreach ( var port in AvailablePorts )
            {
                port.PartnerPortOfflineFullName = null;
            }
            
            SetIsAlwaysAvailable(deviceIsActive);
        }

        /// <summary>
        ///     Called when the Ports of the device changed.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="eventArgs">The event args.</param>
        private void OnProfinetDevicePortsChanged( object sender, PortsChangedEventArgs eventArgs )
        {
            switch ( eventArgs.ArtOfChange )
            {
                case PortsChangedEventArgs.PortChange.Removed:
                    OnPortRemoved( eventArgs );
                break;
                case PortsChangedEventArgs.PortChange.Inserted:
                    OnPortInserted( eventArgs );
                break;
                default:
                    // Only removal and insertion are handled; any other change kind throws.
                    throw new System.NotSupportedException( "enum value is not implemented" );
            }
        }

        /// <summary>
        ///     Called when a port is inserted.
        /// </summary>
        /// <param name="eventArgs">The event args.</param>
        private void OnPortInserted( PortsChangedEventArgs eventArgs )
        {
            // Duplicates are detected by subslot number alone, regardless of slot.
            bool isAlreadyAdded = AvailablePorts.Any( ap => ( (IProfinetPortIdentification)ap.PortIdentification ).SubslotNumber == eventArgs.SubslotNumber );
            if ( isAlreadyAdded )
            {
                // Nothing to do
                return;
            }

            // A null submodule for these numbers passes through to GetConfiguredPortViewModel,
            // which dereferences it.
            ConfiguredPortViewModel portViewModel = GetConfiguredPortViewModel( eventArgs.SlotNumber, eventArgs.SubslotNumber );

            AddPort( portViewModel );
            // Re-sorted after adding because the new port is appended at the end.
            SortPortsBySubslotNumber();
        }

        /// <summary>
        ///     Called when a port is removed.
        /// </summary>
        /// <param name="eventArgs">The event args.</param>
        private void OnPortRemoved( PortsChangedEventArgs eventArgs )
        {
            // Unlike insertion, removal matches slot and subslot number together; no match is
            // ignored.
            var portToRemove = AvailablePorts.FirstOrDefault( p => ( (IProfinetPortIdentification)p.PortIdentification ).SlotNumber == eventArgs.SlotNumber && ( (IProfinetPortIdentification)p.PortIdentification ).SubslotNumber == eventArgs.SubslotNumber );
            if ( portToRemove == null )
            {
                // Nothing to do
                return;
            }

            RemovePort( portToRemove );
        }

        /// <summary>
        ///     Unsubscribe from device dtm events.
        /// </summary>
        protected override void UnsubscribeFromConfiguredDeviceDtmEvents()
        {
            ProfinetDevice.PortsChanged -= OnProfinetDevicePortsChanged;
            ProfinetDevice.IsActiveChanged -= OnProfinetDeviceIsActiveChanged;
        }

        /// <summary>
        ///     Called when the open device web server command is executed.
        /// </summary>
        /// <param name="obj">The object.</param>
        private void OnOpenDeviceWebServerExecute( object obj )
        {
            // A new request is created on every execution; the command parameter is not used.
            var request = new DeviceWebServerRequest();
            request.Execute( ProfinetDevice );
        }
    }
}
