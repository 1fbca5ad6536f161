using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

/// <summary>
/// Native vector of three doubles x, y, z.
/// </summary>
[StructLayout(LayoutKind.Sequential, Size = 24), NativeCppClass, UnsafeValueType]
public struct ml_CVector3
{
    public unsafe double* x()
    {
        fixed (ml_CVector3* p = &this)
        {
            return (double*)p;
        }
    }

    public unsafe double* y()
    {
        fixed (ml_CVector3* p = &this)
        {
            return (double*)p + 1;
        }
    }

    public unsafe double* z()
    {
        fixed (ml_CVector3* p = &this)
        {
            return (double*)p + 2;
        }
    }

    /// <summary>
    /// The component by index: 0 x, 1 y, 2 z.
    /// </summary>
    public unsafe double* operator_index(int index)
    {
        fixed (ml_CVector3* p = &this)
        {
            return (double*)p + index;
        }
    }
}
