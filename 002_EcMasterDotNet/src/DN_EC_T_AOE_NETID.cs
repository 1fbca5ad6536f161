/*
 * Wraps one byte array for a net ID. The constructor allocates nothing, so aby stays null until it
 * is assigned.
 */
using System;

namespace EcMasterDotNet
{
    public class DN_EC_T_AOE_NETID
    {
        public Byte[] aby;

        public DN_EC_T_AOE_NETID() { }
    }
}
