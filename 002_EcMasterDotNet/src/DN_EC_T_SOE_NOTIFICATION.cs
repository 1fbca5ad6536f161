/*
 * Holds an SoE notification's header, IDN, data array and station address. The data array starts
 * null.
 */
using System;

namespace EcMasterDotNet
{
    public class DN_EC_T_SOE_NOTIFICATION
    {
        public UInt16 wHeader;
        public UInt16 wIdn;
        public Byte[] abyData;
        public UInt16 wStationAddress;

        public DN_EC_T_SOE_NOTIFICATION() { }
    }
}
