/*
 * Groups bus diagnosis counters in public unsigned fields, with no logic. These cover slave
 * counts, transmitted, received and lost frames, and cyclic and acyclic frame and datagram totals.
 * Every counter starts at zero.
 */
using System;

namespace EcMasterDotNet
{
    public class DN_EC_T_BUS_DIAGNOSIS_INFO
    {
        public UInt32 dwCRC32ConfigCheckSum;
        public UInt32 dwNumSlavesFound;
        public UInt32 dwNumDCSlavesFound;
        public UInt32 dwNumCfgSlaves;
        public UInt32 dwNumMbxSlaves;
        public UInt32 dwTXFrames;
        public UInt32 dwRXFrames;
        public UInt32 dwLostFrames;
        public UInt32 dwCyclicFrames;
        public UInt32 dwCyclicDatagrams;
        public UInt32 dwAcyclicFrames;
        public UInt32 dwAcyclicDatagrams;
        public UInt32 dwClearCounters;
        /// <summary>
        /// The constructor sizes no array here, so dwRes stays null until a caller assigns one.
        /// </summary>
        public UInt32[] dwRes;

        public DN_EC_T_BUS_DIAGNOSIS_INFO() { }
    }
}
