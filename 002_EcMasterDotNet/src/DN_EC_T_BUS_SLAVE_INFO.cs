/*
 * Describes one slave as found on the bus. The fields cover identity, addresses, port and AL
 * state, controller type and revision, and delay and reference clock flags. The class only stores
 * values and checks none of them. Numbers start at zero and flags start false.
 */
using System;

namespace EcMasterDotNet
{
    public class DN_EC_T_BUS_SLAVE_INFO
    {
        public UInt32 dwSlaveId;
        /// <summary>
        /// The constructor leaves this null, so its length is whatever array the filling code
        /// assigns.
        /// </summary>
        public UInt32[] adwPortSlaveIds;
        public UInt16 wPortState;
        public UInt16 wAutoIncAddress;
        public bool bDcSupport;
        public bool bDc64Support;
        public UInt32 dwVendorId;
        public UInt32 dwProductCode;
        public UInt32 dwRevisionNumber;
        public UInt32 dwSerialNumber;
        public Byte byESCType;
        public Byte byESCRevision;
        public UInt16 wESCBuild;
        public Byte byPortDescriptor;
        public UInt16 wFeaturesSupported;
        public UInt16 wStationAddress;
        public UInt16 wAliasAddress;
        public UInt16 wAlStatus;
        public UInt16 wAlStatusCode;
        public UInt32 dwSystemTimeDifference;
        public UInt16 wMbxSupportedProtocols;
        public UInt16 wDlStatus;
        public UInt16 wPrevPort;
        public UInt16 wIdentifyData;
        public bool bLineCrossed;
        public UInt32 dwSlaveDelay;
        public UInt32 dwPropagDelay;
        public bool bIsRefClock;
        public bool bIsDeviceEmulation;
        public UInt16 wLineCrossedFlags;

        public DN_EC_T_BUS_SLAVE_INFO() { }
    }
}
