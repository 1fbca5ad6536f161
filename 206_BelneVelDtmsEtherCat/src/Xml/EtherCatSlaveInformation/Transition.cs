/*
 * State transitions as bit flags, each on its own bit, so one value can hold a set of transitions
 * joined with bitwise OR.
 */
using System;

namespace BelneVel.Dtms.EtherCat.Xml.EtherCatSlaveInformation
{
    [Flags]
    internal enum Transition
    {
        /// <summary>
        /// Zero is the empty set; for example InitToPreoperational | PreoperationalToInit gives 1 +
        /// 8 = 9.
        /// </summary>
        Unknown = 0,
        InitToPreoperational = 1,
        SafeOperationalToPreoperational = 2,
        InitToBootstrap = 4,
        PreoperationalToInit = 8,
        BootstrapToInit = 16,
        SafeOperationalToInit = 32,
        OperationalToPreoperational = 64,
        OperationalToInit = 128,
        OperationalToSafeoperational = 256,
        InitToInit = 512,
        PreoperationalToSafeoperational = 1024,
        PreoperationalToPreoperational = 2048,
        SafeoperationalToOperational = 4096,
        SafeoperationalToSafeoperational = 8192,
    }
}
