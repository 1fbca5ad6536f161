/*
 * Tracks FoE progress through transferred and requested bytes, busy done and entire counts, a
 * comment that starts null, and a file size.
 */
using System;

namespace EcMasterDotNet
{
    public class DN_EC_T_MBX_DATA_FOE
    {
        public UInt32 dwTransferredBytes;
        public UInt32 dwRequestedBytes;
        public UInt32 dwBusyDone;
        public UInt32 dwBusyEntire;
        public string szBusyComment;
        public UInt32 dwFileSize;

        public DN_EC_T_MBX_DATA_FOE() { }
    }
}
