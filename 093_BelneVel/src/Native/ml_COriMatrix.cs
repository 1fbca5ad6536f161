using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

/// <summary>
/// Native rotation matrix of nine doubles, row by row.
/// </summary>
[StructLayout(LayoutKind.Sequential, Size = 72), NativeCppClass, UnsafeValueType]
public struct ml_COriMatrix
{
    /// <summary>
    /// Inverts the rotation in place.
    /// </summary>
    public unsafe void Invert()
    {
        fixed (ml_COriMatrix* p = &this)
        {
            BelneVel.KernelSystem82.Math.NativeMath.Transpose((double*)p);
        }
    }
}
