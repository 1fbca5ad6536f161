/*
 * Adds EtherCAT bus identification and controller-bus connection settings to a communication DTM
 * wrapper. BusType is decided by comparing the proxy's original name with three fixed names.
 * SelectedConfig, ActivatePreferredConnectionConfig, ResetPreferredConnectionConfig and
 * RebuildTopology all check that BusType is ControllerBus before touching the encapsulated
 * EtherCatCommunicationDtm.
 */
using System;
using Syritia.Fdt.Container;
using BelneVel.CoreUtil;
using BelneVel.Dtms.EtherCat;
using BelneVel.Dtms.EtherCat.DeviceModel;
using System.Linq;

namespace Landalia.WorkVisual.Scripting.FieldbusConfiguration.Implementation
{
    internal class ScriptingEtherCatCommunicationDtm : ScriptingCommunicationDtm, IScriptingEtherCatCommunicationDtm
    {
        private const string LandaliaControllerBusName = "LANDALIA Controller Bus (KCB)";
        private const string LandaliaExtensionBusName = "LANDALIA Extension Bus (SYS-X44)";
        private const string LandaliaSystemBusName = "LANDALIA System Bus (SYS-X48)";

        internal ScriptingEtherCatCommunicationDtm(IDtmProxy internalDtmProxy) 
            : base(internalDtmProxy)
        {
        }

        public BusTypes BusType
        {
            get
            {
                // This is an exact, case-sensitive match on the original name. Renaming the
                // display name does not change the result, and any other original name gives None.
                switch (InternalDtmProxy.OriginalName)
                {
                    case LandaliaControllerBusName:
                        return BusTypes.ControllerBus;
                    case LandaliaExtensionBusName:
                        return BusTypes.ExtensionBus;
                    case LandaliaSystemBusName:
                        return BusTypes.SystemBus;
                    default:
                        return BusTypes.None;
                }
            }
        }

        public string SelectedConfig
        {
            get
            {
                // Non-controller buses report null here instead of throwing, unlike the methods
                // below.
                if (BusType != BusTypes.ControllerBus)
                {
                    return null;
                }

                var device = InternalDtmProxy.EncapsulatedObject as EtherCatCommunicationDtm;

                if (device != null)
                {
                    return device.UserPreferredConnectionsConfig;
                }

                return null;
            }
        }

        /// <summary>
        /// Stores the given string unchecked as the user preferred connections config. It returns
        /// false when the encapsulated object is not an EtherCatCommunicationDtm and throws
        /// WrongContextException on other bus types.
        /// </summary>
        public bool ActivatePreferredConnectionConfig(string config)
        {
            if (BusType != BusTypes.ControllerBus)
            {
                throw new WrongContextException("Wrong Bus Type! PreferredConnection available only for ControllerBus");
            }

            var device = InternalDtmProxy.EncapsulatedObject as EtherCatCommunicationDtm;
            if (device != null)
            {
                device.UserPreferredConnectionsConfig = config;
                return true;
            }

            return false;
        }

        public bool RebuildTopology()
        {
            if (BusType != BusTypes.ControllerBus)
            {
                throw new WrongContextException("Wrong Bus Type! PreferredConnection available only for ControllerBus");
            }

            var communicationDtm = InternalDtmProxy?.EncapsulatedObject as EtherCatCommunicationDtm;
            // Only the first communication channel is used. A missing DTM, no channels, or a
            // channel of another type makes the method return false.
            var device = communicationDtm?.CommunicationChannels?.FirstOrDefault() as EtherCatCommunicationChannel;

            if (device == null)
            {
                return false;
            }

            // Rebuilds the device list from the channel and returns whether InitializeDevices
            // judged the resulting topology valid.
            var devices = EtherCatDevice.Create(device);
            bool isValidTopology = EtherCatDevice.InitializeDevices(device, devices);
            return isValidTopology;
        }


        public bool ResetPreferredConnectionConfig()
        {
            if (BusType != BusTypes.ControllerBus)
            {
                throw new WrongContextException("Wrong Bus Type! PreferredConnection available only for ControllerBus");
            }

            var device = InternalDtmProxy.EncapsulatedObject as EtherCatCommunicationDtm;

            if (device != null)
            {
                // Resetting stores an empty string, not null, so SelectedConfig then reads as
                // empty.
                device.UserPreferredConnectionsConfig = string.Empty;
                return true;
            }

            return false;
        }
    }
}
