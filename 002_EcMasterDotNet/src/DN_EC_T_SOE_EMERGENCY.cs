/*
 * Holds an SoE emergency header, a data array that starts null, and a station address.
 */
using System;

namespace EcMasterDotNet
{
    public class DN_EC_T_SOE_EMERGENCY
    {
        public UInt16 wHeader;
        public Byte[] abyData;
        public UInt16 wStationAddress;

        public DN_EC_T_SOE_EMERGENCY() { }
    }
}
