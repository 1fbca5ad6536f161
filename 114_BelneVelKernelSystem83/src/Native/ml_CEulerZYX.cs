/*
 * Holds ZYX Euler angles in a 24-byte native block; every constructor and getter pins the struct
 * with fixed and hands its address, plus any arguments, to a Module1 routine, so the struct has no
 * managed fields of its own.
 */
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

/// <summary>
/// Native ZYX Euler angles A, B, C in degrees.
/// </summary>
[StructLayout(LayoutKind.Sequential, Size = 24), NativeCppClass, UnsafeValueType]
public struct ml_CEulerZYX
{
    public unsafe ml_CEulerZYX()
    {
        // Pinning keeps this in place while the native routine holds its address.
        fixed (ml_CEulerZYX* p = &this)
        {
            Module1.wt(p);
        }
    }

    /// <summary>
    /// The angles of the orientation matrix.
    /// </summary>
    public unsafe ml_CEulerZYX(ml_COriMatrix* ori, bool radians)
    {
        fixed (ml_CEulerZYX* p = &this)
        {
            Module1.wt(p, ori, radians);
        }
    }

    public unsafe double getA()
    {
        fixed (ml_CEulerZYX* p = &this)
        {
            return Module1.wu(p);
        }
    }

    public unsafe double getB()
    {
        fixed (ml_CEulerZYX* p = &this)
        {
            return Module1.wv(p);
        }
    }

    public unsafe double getC()
    {
        fixed (ml_CEulerZYX* p = &this)
        {
            return Module1.ww(p);
        }
    }
}
