/*
 * Wraps one byte array named b for an Ethernet address. It starts null.
 */
using System;

namespace EcMasterDotNet
{
    public class DN_ETHERNET_ADDRESS
    {
        public Byte[] b;
        public DN_ETHERNET_ADDRESS() { }
    }
}
