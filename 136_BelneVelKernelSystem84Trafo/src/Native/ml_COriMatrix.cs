using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

/// <summary>
/// Native 3-by-3 orientation matrix of nine doubles, row by row.
/// </summary>
[StructLayout(LayoutKind.Sequential, Size = 72), NativeCppClass, UnsafeValueType]
public struct ml_COriMatrix
{
    /// <summary>
    /// The identity matrix.
    /// </summary>
    public unsafe ml_COriMatrix()
    {
        fixed (ml_COriMatrix* p = &this)
        {
            Module1.wz(p);
        }
    }

    public unsafe ml_COriMatrix(ml_COriMatrix* source)
    {
        fixed (ml_COriMatrix* p = &this)
        {
            Module1.wz(p, source);
        }
    }

    /// <summary>
    /// The matrix of the ZYX Euler angles.
    /// </summary>
    public unsafe ml_COriMatrix(ml_CEulerZYX* euler)
    {
        fixed (ml_COriMatrix* p = &this)
        {
            Module1.wz(p, euler);
        }
    }

    /// <summary>
    /// Inverts the rotation in place.
    /// </summary>
    public unsafe void invERT()
    {
        fixed (ml_COriMatrix* p = &this)
        {
            Module1.xa(p);
        }
    }
}
