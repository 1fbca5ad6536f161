/*
 * Reads the three angles of a native ZYX Euler block as its first, second and third doubles. These
 * are the same slots Module1.wu, wv and ww read, reached here by pinning this.
 */
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

/// <summary>
/// Native ZYX Euler angles A, B, C in degrees.
/// </summary>
[StructLayout(LayoutKind.Sequential, Size = 24), NativeCppClass, UnsafeValueType]
public struct ml_CEulerZYX
{
    public unsafe double get_A()
    {
        fixed (ml_CEulerZYX* p = &this)
        {
            return ((double*)p)[0];
        }
    }

    public unsafe double get_B()
    {
        fixed (ml_CEulerZYX* p = &this)
        {
            return ((double*)p)[1];
        }
    }

    public unsafe double get_C()
    {
        fixed (ml_CEulerZYX* p = &this)
        {
            return ((double*)p)[2];
        }
    }
}
