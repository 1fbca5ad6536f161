/*
 * Holds one CoE emergency: an error code, an error register byte, a data byte array that starts
 * null, and the sending slave's station address.
 */
using System;

namespace EcMasterDotNet
{
    public class DN_EC_T_COE_EMERGENCY
    {
        public UInt16 wErrorCode;
        public Byte byErrorRegister;
        public Byte[] abyData;
        public UInt16 wStationAddress;

        public DN_EC_T_COE_EMERGENCY() { }
    }
}
