/*
 * Holds an ECScanBus result code together with an unsigned slave count.
 */
using System;

namespace EcMasterDotNet
{
    public class SB_STATUS_NTFY_DESC
    {
        public ECScanBus eResultCode;

        public UInt32 dwSlaveCount;
    }
}
