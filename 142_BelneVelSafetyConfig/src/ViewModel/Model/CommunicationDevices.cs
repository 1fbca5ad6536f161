/*
 * A Flags enum where None is zero and every other member is a distinct single bit, so devices
 * combine by bitwise OR. For example, ProfiSafe | FSoE is 0x41.
 */
using System;

namespace BelneVel.SafetyConfig.ViewModel.Model
{
    [Flags]
    public enum CommunicationDevices
    {
        None = 0x0,
        ProfiSafe = 0x1,
        CIPSafety = 0x2,
        SionCIB = 0x4,
        SionCIBSr = 0x8,
        SionSIBStd = 0x10,
        SionSIBExt = 0x20,
        FSoE = 0x40,
        KSP300 = 0x80,
        SionIFBSafe = 0x100,
        SionIFBSafeExt = 0x0200,
        IFBSafe = 0x400,
        IFBSafeExt = 0x0800,
        KSP600 = 0x1000,
        IFBStd = 0x2000
    }
}
