using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace TelveVo.Rrs2
{
    /// <summary>
    /// Native Realistic Robot Simulation manager; only its address is handed on.
    /// </summary>
    [NativeCppClass]
    [StructLayout(LayoutKind.Sequential, Size = 16)]
    internal struct Rrs2Manager
    {
        private long _data;
    }

    /// <summary>
    /// Native manager of the VRC instances of one host; only its address is handed on.
    /// </summary>
    [NativeCppClass]
    [StructLayout(LayoutKind.Sequential, Size = 8)]
    public struct VrcManager
    {
        private long _data;
    }

    /// <summary>
    /// Native VRC instance; only its address is handed on.
    /// </summary>
    [NativeCppClass]
    [StructLayout(LayoutKind.Sequential, Size = 8)]
    public struct VrcInstance
    {
        private long _data;
    }

    /// <summary>
    /// Native cell-description object (frames and motion targets), 320 bytes as CdObjectWrapper.Create allocates.
    /// </summary>
    [NativeCppClass]
    [StructLayout(LayoutKind.Sequential, Size = 320)]
    public struct CdObject
    {
        private long _data;
    }

    /// <summary>
    /// Kind of a controller I/O signal; the value of OuputChangedEventArgs has the matching type.
    /// </summary>
    public enum SignalType
    {
        Binary,
        Integer,
        Real
    }

    /// <summary>
    /// The program that opens a manager.
    /// </summary>
    public enum ProgramID
    {
        LanviTix
    }
}

namespace std
{
    /// <summary>
    /// Native narrow string as the VRC passes it to callbacks: the text is read through Module1.
    /// </summary>
    [NativeCppClass]
    [StructLayout(LayoutKind.Sequential, Size = 32)]
    internal struct NativeString
    {
        private long _data;
    }
}
