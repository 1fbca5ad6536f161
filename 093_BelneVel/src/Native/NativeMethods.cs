using System.Runtime.InteropServices;
using BelneVel.KernelSystem82;
using BelneVel.KernelSystem82.Math;

/// <summary>
/// The functions the 8.2 wrappers call. Memory and the math library (vectors, orientation
/// matrices, ZYX Euler angles in degrees, frames) are done here in managed code on the native
/// blocks' layouts; messages belong to the native kernel of the controller (LibraryName,
/// installed beside this assembly), which is called for them.
/// </summary>
internal static unsafe class NativeMethods
{
    public const string LibraryName = "BelneVel.KernelSystem8.2.dll";

    public static void* New(uint size)
    {
        byte* p = (byte*)Marshal.AllocHGlobal((int)size).ToPointer();
        for (uint i = 0; i < size; i++)
        {
            p[i] = 0;
        }

        return p;
    }

    public static void Delete(void* p)
    {
        if (p != null)
        {
            Marshal.FreeHGlobal(new System.IntPtr(p));
        }
    }

    public static ml_CVector3* ConstructVector3(ml_CVector3* p) => NativeMath.Vector(p, 0, 0, 0);

    public static ml_CVector3* ConstructVector3(ml_CVector3* p, ml_CVector3* source)
    {
        *p = *source;
        return p;
    }

    public static ml_COriMatrix* ConstructOriMatrix(ml_COriMatrix* p) => NativeMath.Rotation(p, 0, 0, 0);

    public static ml_COriMatrix* ConstructOriMatrix(ml_COriMatrix* p, ml_COriMatrix* source)
    {
        *p = *source;
        return p;
    }

    public static ml_COriMatrix* ConstructOriMatrix(ml_COriMatrix* p, ml_CEulerZYX* euler)
    {
        double* e = (double*)euler;
        return NativeMath.Rotation(p, e[0], e[1], e[2]);
    }

    public static ml_CEulerZYX* ConstructEulerZYX(ml_CEulerZYX* p) => p;

    public static ml_CEulerZYX* ConstructEulerZYX(ml_CEulerZYX* p, ml_COriMatrix* ori, bool radians)
    {
        NativeMath.Angles((double*)ori, (double*)p);
        return p;
    }

    public static ml_CFrame* ConstructFrame(ml_CFrame* p)
    {
        NativeMath.Vector((ml_CVector3*)p, 0, 0, 0);
        NativeMath.Rotation((ml_COriMatrix*)((byte*)p + 24), 0, 0, 0);
        return p;
    }

    public static ml_CFrame* ConstructFrame(ml_CFrame* p, ml_CFrame* source)
    {
        *p = *source;
        return p;
    }

    public static ml_CFrame* ConstructFrame(ml_CFrame* p, ml_COriMatrix* ori, ml_CVector3* position)
    {
        *(ml_CVector3*)p = *position;
        *(ml_COriMatrix*)((byte*)p + 24) = *ori;
        return p;
    }

    public static void AssignNativeCopyOne(std.NativeCopyOne* target, std.NativeCopyOne* source) => *target = *source;

    public static void AssignNativeCopyTwo(std.NativeCopyTwo* target, std.NativeCopyTwo* source) => *target = *source;

    /// <summary>
    /// Marker of a value not set.
    /// </summary>
    public static double DInvalid() => double.MaxValue;

    public static int IInvalid() => int.MaxValue;

    /// <summary>
    /// A Cartesian position record: x, y, z, a, b, c, status, turn, then the external axes E1 to E6.
    /// </summary>
    public static CCartesianPosition* ConstructCartesianPosition(
        CCartesianPosition* p, double x, double y, double z, double a, double b, double c, int status, int turn,
        double e1, double e2, double e3, double e4, double e5, double e6)
    {
        double* v = (double*)p;
        v[0] = x;
        v[1] = y;
        v[2] = z;
        v[3] = a;
        v[4] = b;
        v[5] = c;
        ((int*)(v + 6))[0] = status;
        ((int*)(v + 6))[1] = turn;
        v[7] = e1;
        v[8] = e2;
        v[9] = e3;
        v[10] = e4;
        v[11] = e5;
        v[12] = e6;
        return p;
    }

    // Native kernel: messages.
    [DllImport(LibraryName, EntryPoint = "sa")]
    public static extern CKrcMessage* ConstructKrcMessage(CKrcMessage* message);

    [DllImport(LibraryName, EntryPoint = "rx")]
    public static extern int KrcMessage_GetKrcMsgNo(CKrcMessage* message);

    [DllImport(LibraryName, EntryPoint = "sb")]
    public static extern ushort KrcMessage_GetInternalStateMsgNo(CKrcMessage* message);

    [DllImport(LibraryName, EntryPoint = "ry")]
    public static extern sbyte* KrcMessage_GetKrcMsgShortTxt(CKrcMessage* message);

    [DllImport(LibraryName)]
    public static extern sbyte* KrcMessage_GetParameter(CKrcMessage* message, int index);
}
