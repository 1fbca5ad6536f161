/*
 * Defines fixed native memory layouts for data blocks passed through interop. Each block named
 * Input begins with the 20-byte RcsHeaderInput, followed by operation-specific fields packed
 * without padding. The output blocks hold a length and a status in their first eight bytes. Frames
 * are carried as RcsFrameData, and names and identifiers as inline 80-character text buffers, so
 * every block has a fixed size.
 */
using System;
using System.Runtime.InteropServices;

// Suppress 'Missing XML comment for publicly visible type or member'.
#pragma warning disable CS1591

namespace LanviTix.ProgrammingCore.Execution.Planning.RcsMarshalling
{
    #pragma warning disable CS1591
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    struct GetStopTypeRangeInput
    {
        /// <summary>
        /// Only the header is carried, so this block is exactly 20 bytes.
        /// </summary>
        public RcsHeaderInput Header;
    }

    #pragma warning disable CS1591
    /// <summary>
    /// The explicit offsets give a 16-byte block whose first eight bytes match StatusOutputData, so
    /// Length and Status are read the same way in both.
    /// </summary>
    [StructLayout(LayoutKind.Explicit)]
    struct GetStopTypeRangeOutputData
    {
        [FieldOffset(0)]
        public Int32 Length;

        [FieldOffset(4)]
        public Int32 Status;

        [FieldOffset(8)]
        public Int32 MinStopType;

        [FieldOffset(12)]
        public Int32 MaxStopType;
    }

    #pragma warning disable CS1591
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    struct ModifyCellFrameInput
    {
        public RcsHeaderInput Header;

        public Int32 Storage;

        public Int32 FrameNameOffset;

        /// <summary>
        /// With Pack = 1, FrameData starts at byte 28 (20 header + 4 + 4), and FrameName starts at
        /// byte 124, so the block is 204 bytes.
        /// </summary>
        public RcsFrameData FrameData;

        /// <summary>
        /// With ByValTStr and the default ANSI character set, an 80-byte buffer is embedded in the
        /// struct, and longer strings are truncated to fit.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 80)]
        public string FrameName;
    }

    #pragma warning disable CS1591
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    struct ModifyLinkedObjectFrameInput
    {
        public RcsHeaderInput Header;

        public Int32 ObjectIdOffset;

        public RcsFrameData RootFrame;

        /// <summary>
        /// RcsAddress sits between the two frames at byte 120, so OffsetFrame starts at byte 128
        /// and ObjectId at byte 224, for 304 bytes in all.
        /// </summary>
        public BitString2 RcsAddress;

        public RcsFrameData OffsetFrame;

        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 80)]
        public string ObjectId;
    }

    #pragma warning disable CS1591
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    struct ModifyRcsDataInput
    {
        public RcsHeaderInput Header;

        public Int32 Storage;

        public Int32 ParameterIdOffset;

        public Int32 ParameterValueOffset;

        /// <summary>
        /// ParameterId takes bytes 32 to 111 and ParameterValue takes bytes 112 to 191, so the
        /// parameter value travels as text.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 80)]
        public string ParameterId;

        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 80)]
        public string ParameterValue;
    }

    #pragma warning disable CS1591
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    struct RcsFrameData
    {
        /// <summary>
        /// The twelve doubles (96 bytes) follow the n, o, a, p naming: three rotation axis vectors
        /// and then the position, each as x, y, z.
        /// </summary>
        public double nx;

        public double ny;

        public double nz;

        public double ox;

        public double oy;

        public double oz;

        public double ax;

        public double ay;

        public double az;

        public double px;

        public double py;

        public double pz;
    }

    #pragma warning disable CS1591
    [StructLayout(LayoutKind.Explicit)]
    struct RcsHeaderInput
    {
        /// <summary>
        /// Three Int32 fields at offsets 0, 4 and 8, plus the 8-byte BitString2 at offset 12, make
        /// the header 20 bytes.
        /// </summary>
        [FieldOffset(0)]
        public Int32 InputDataLength;

        [FieldOffset(4)]
        public Int32 OutputBlockSize;

        [FieldOffset(8)]
        public Int32 OperationCode;

        [FieldOffset(12)]
        public BitString2 rcsAddress;
    }

    #pragma warning disable CS1591
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    struct SelectStopTypeDataInput
    {
        public RcsHeaderInput Header;

        public int StopType;
    }

    #pragma warning disable CS1591
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    struct SelectWorkFramesInput
    {
        public RcsHeaderInput Header;

        public Int32 toolIdOffset;

        public Int32 objectIdOffset;

        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 80)]
        public string ToolId;

        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 80)]
        public string ObjectId;
    }

    #pragma warning disable CS1591
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    struct SetApplicationOverrideInput
    {
        public RcsHeaderInput Header;

        /// <summary>
        /// Pack = 1 places this double at byte 20 with no alignment padding, which gives a 28-byte
        /// block.
        /// </summary>
        public double OverrideValue;
    }

    #pragma warning disable CS1591
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    struct SetApplicationSpeedInput
    {
        public RcsHeaderInput Header;

        public Int32 Mode;

        /// <summary>
        /// Value lands at byte 24, after Mode, which makes the block 32 bytes.
        /// </summary>
        public double Value;
    }

    #pragma warning disable CS1591
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    struct SetOverrideSpeedInput
    {
        public RcsHeaderInput Header;

        public double CorrectionValue;

        public int CorrectionType;
    }

    #pragma warning disable CS1591
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    struct SetWeavingGroupParameterDataInput
    {
        public RcsHeaderInput Header;

        public Int32 GroupNo;

        public Int32 ParamNo;

        /// <summary>
        /// ParamValue starts at byte 28, so the block is 36 bytes.
        /// </summary>
        public double ParamValue;
    }

    #pragma warning disable CS1591
    [StructLayout(LayoutKind.Explicit)]
    struct StatusOutputData
    {
        [FieldOffset(0)]
        public Int32 Length;

        [FieldOffset(4)]
        public Int32 Status;
    }

    #pragma warning disable CS1591
    /// <summary>
    /// No StructLayout is given, so the default sequential layout applies: Upper at byte 0 and
    /// Lower at byte 4, 8 bytes in all.
    /// </summary>
    struct BitString2
    {
        public UInt32 Upper;

        public UInt32 Lower;
    }
}
