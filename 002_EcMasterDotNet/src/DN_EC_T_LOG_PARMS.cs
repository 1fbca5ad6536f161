/*
 * Holds a single log level value, which defaults to zero.
 */
using System;

namespace EcMasterDotNet
{
    public class DN_EC_T_LOG_PARMS
    {
        public UInt32 dwLogLevel;

        public DN_EC_T_LOG_PARMS() { }
    }
}
