/*
 * Stores a running total and a last value, both starting at zero.
 */
using System;

namespace EcMasterDotNet
{
    public class DN_EC_T_STATISTIC
    {
        public UInt32 dwTotal;
        public UInt32 dwLast;

        public DN_EC_T_STATISTIC() { }
    }
}
