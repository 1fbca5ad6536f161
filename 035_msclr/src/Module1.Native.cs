/*
 * Gathers the memory helpers and the P/Invoke entry points that the managed wrappers use to drive
 * the native VRC library. Native objects live in unmanaged memory from @new: a construct function
 * builds the object in that storage and returns it, and teardown runs the matching destruct
 * function, then delete. Manager calls hand out VrcManager and VrcInstance pointers. The vrc_vrc
 * functions act on an instance: they register callbacks, boot, connect, run time slices, exchange
 * signals and joint values, and edit cell objects by handle.
 */
using System;
using System.Runtime.InteropServices;
using std;
using TelveVo.Rrs2;

/// <summary>
/// The functions the wrappers call. Memory is managed here; everything else belongs to the
/// native VRC library of the controller (LibraryName, installed beside this assembly), which is
/// called through its C interface. Strings go in as UTF-16.
/// </summary>
internal static unsafe partial class Module1
{
    /// <summary>
    /// Shared by every DllImport below, so the library file name is set in one place.
    /// </summary>
    public const string LibraryName = "TelveVo.Rrs2.Vrc.dll";

    public static void* @new(ulong size)
    {
        // Requires the size to fit in the int range because of the cast.
        byte* p = (byte*)Marshal.AllocHGlobal((int)size).ToPointer();
        // Zeroes the block byte by byte, because AllocHGlobal does not clear memory, before native
        // construct functions see it. For example, @new(16) returns 16 zero bytes.
        for (ulong i = 0; i < size; i++)
        {
            p[i] = 0;
        }

        return p;
    }

    public static void delete(void* p, ulong size)
    {
        if (p != null)
        {
            Marshal.FreeHGlobal(new IntPtr(p));
        }
    }

    /// <summary>
    /// Frees through delete with size 0, which delete does not use.
    /// </summary>
    public static void MarshalByManagedPointer(void* p) => delete(p, 0);

    [DllImport(LibraryName, EntryPoint = "cdObjectConstruct")]
    public static extern CdObject* Create(CdObject* storage);

    [DllImport(LibraryName, EntryPoint = "cdObjectDestruct")]
    public static extern void CdObjectDestruct(CdObject* value);

    [DllImport(LibraryName, EntryPoint = "rrs2ManagerConstruct")]
    public static extern Rrs2Manager* Ctor(Rrs2Manager* storage);

    [DllImport(LibraryName, EntryPoint = "rrs2ManagerDestruct")]
    public static extern void Rrs2ManagerDestruct(Rrs2Manager* value);

    /// <summary>
    /// Takes the three strings as UTF-16 pointers, because a C# char is two bytes and raw pointers
    /// get no charset marshaling.
    /// </summary>
    [DllImport(LibraryName, EntryPoint = "rrs2CreateManager")]
    public static extern VrcManager* CreateManager(Rrs2Manager* manager, char* clientName, char* hostName, int programId, int programVersion, char* targetName);

    [DllImport(LibraryName, EntryPoint = "vrcManagerRelease")]
    public static extern void ReleaseManager(VrcManager* manager);

    [DllImport(LibraryName, EntryPoint = "vrcManagerProgramVersion")]
    public static extern int ProgramVersion(VrcManager* manager);

    /// <summary>
    /// Returns a UTF-16 string pointer; callers copy the text with Marshal.PtrToStringUni.
    /// </summary>
    [DllImport(LibraryName, EntryPoint = "vrcManagerHostName")]
    public static extern char* HostName(VrcManager* manager);

    [DllImport(LibraryName, EntryPoint = "vrcManagerSoftwareVersionCount")]
    public static extern int SoftwareVersionCount(VrcManager* manager);

    [DllImport(LibraryName, EntryPoint = "vrcManagerSoftwareVersion")]
    public static extern char* SoftwareVersion(VrcManager* manager, int index);

    [DllImport(LibraryName, EntryPoint = "vrcManagerInstanceCount")]
    public static extern int InstanceCount(VrcManager* manager);

    [DllImport(LibraryName, EntryPoint = "vrcManagerInstanceName")]
    public static extern char* InstanceName(VrcManager* manager, int index);

    /// <summary>
    /// Takes the position of a name in the InstanceName list, passed as a 64-bit value.
    /// </summary>
    [DllImport(LibraryName, EntryPoint = "vrcManagerGetInstanceFromList")]
    public static extern VrcInstance* GetInstanceFromList(VrcManager* manager, ulong index);

    [DllImport(LibraryName, EntryPoint = "vrcManagerCreateInstance")]
    public static extern VrcInstance* CreateInstance(VrcManager* manager, char* softwareVersion, char* hostName);

    [DllImport(LibraryName, EntryPoint = "vectorCopyConstruct")]
    public static extern void NativeCopyValueCopyConstruct(NativeCopyValue* destination, NativeCopyValue* source);

    [DllImport(LibraryName, EntryPoint = "vectorDestruct")]
    public static extern void NativeCopyValueDestruct(NativeCopyValue* value);

    [DllImport(LibraryName, EntryPoint = "signalCopyConstruct")]
    public static extern void SignalCopyConstruct(Signal* destination, Signal* source);

    [DllImport(LibraryName, EntryPoint = "signalDestruct")]
    public static extern void SignalDestruct(Signal* value);

    [DllImport(LibraryName, EntryPoint = "signalTimeStamp")]
    public static extern int SignalTimeStamp(Signal* value);

    [DllImport(LibraryName, EntryPoint = "signalIndex")]
    public static extern int SignalIndex(Signal* value);

    [DllImport(LibraryName, EntryPoint = "signalType")]
    public static extern SignalType SignalType(Signal* value);

    [DllImport(LibraryName, EntryPoint = "signalValue")]
    public static extern double SignalValue(Signal* value);

    /// <summary>
    /// Returns a byte string, unlike the UTF-16 pointers of the manager functions.
    /// </summary>
    [DllImport(LibraryName, EntryPoint = "stringText")]
    public static extern sbyte* StringText(NativeString* value);

    /// <summary>
    /// Registers function pointers made from delegates. The caller must keep those delegates
    /// referenced for as long as the instance may call them.
    /// </summary>
    [DllImport(LibraryName)]
    public static extern void vrc_vrcRegisterCallbacks(VrcInstance* instance, IntPtr[] callbacks, int count);

    [DllImport(LibraryName)]
    public static extern void vrc_vrcRelease(VrcInstance* instance);

    [DllImport(LibraryName)]
    public static extern void vrc_vrcSetJointReportInterval(VrcInstance* instance, int value);

    [DllImport(LibraryName)]
    public static extern void vrc_vrcBoot(VrcInstance* instance);

    [DllImport(LibraryName)]
    public static extern void vrc_vrcConnect(VrcInstance* instance);

    [DllImport(LibraryName)]
    public static extern void vrc_vrcDisconnect(VrcInstance* instance);

    [DllImport(LibraryName)]
    public static extern void vrc_vrcDeleteInstance(VrcInstance* instance);

    [DllImport(LibraryName)]
    [return: MarshalAs(UnmanagedType.U1)]
    public static extern bool vrc_vrcIsVirtualTimeSupported(VrcInstance* instance);

    [DllImport(LibraryName)]
    [return: MarshalAs(UnmanagedType.U1)]
    public static extern bool vrc_vrcEnterSimulationMode(VrcInstance* instance);

    [DllImport(LibraryName)]
    public static extern void vrc_vrcLeaveSimulationMode(VrcInstance* instance);

    [DllImport(LibraryName)]
    public static extern void vrc_vrcStartProgram(VrcInstance* instance);

    [DllImport(LibraryName)]
    public static extern void vrc_vrcStopProgram(VrcInstance* instance);

    [DllImport(LibraryName)]
    public static extern void vrc_vrcRun(VrcInstance* instance, int timeSlice);

    [DllImport(LibraryName)]
    public static extern void vrc_vrcSetControllerConfig(VrcInstance* instance, char* config, [MarshalAs(UnmanagedType.U1)] bool apply);

    /// <summary>
    /// Carries every signal value as a double; the wrapper sends boolean inputs as 1.0 or 0.0.
    /// </summary>
    [DllImport(LibraryName)]
    public static extern void vrc_vrcSetInputValue(VrcInstance* instance, int timeStamp, SignalType signalType, int signalIndex, double value);

    [DllImport(LibraryName)]
    public static extern void vrc_vrcGetJointsPositions(VrcInstance* instance, NativeCopyValue* values);

    [DllImport(LibraryName)]
    public static extern void vrc_vrcPutCellModel(VrcInstance* instance);

    [DllImport(LibraryName)]
    public static extern void vrc_vrcInformVrc(VrcInstance* instance);

    [DllImport(LibraryName)]
    public static extern void vrc_vrcDeleteObject(VrcInstance* instance, int objectHandle);

    /// <summary>
    /// Returns the handle that the get, modify, delete and accept functions take.
    /// </summary>
    [DllImport(LibraryName)]
    public static extern int vrc_vrcCreateObject(VrcInstance* instance, CdObject* cdObject);

    [DllImport(LibraryName)]
    public static extern CdObject* vrc_vrcGetObject(VrcInstance* instance, int objectHandle);

    [DllImport(LibraryName)]
    public static extern void vrc_vrcModifyObject(VrcInstance* instance, CdObject* cdObject);

    [DllImport(LibraryName)]
    public static extern void vrc_vrcAcceptChange(VrcInstance* instance, int objectHandle);

    [DllImport(LibraryName)]
    public static extern void vrc_vrcAcceptRejection(VrcInstance* instance, int objectHandle);

    [DllImport(LibraryName)]
    public static extern InstanceState vrc_vrcGetState(VrcInstance* instance);
}
