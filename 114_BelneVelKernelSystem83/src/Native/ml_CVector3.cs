using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

/// <summary>
/// Native vector of three doubles x, y, z.
/// </summary>
[StructLayout(LayoutKind.Sequential, Size = 24), NativeCppClass, UnsafeValueType]
public struct ml_CVector3
{
    /// <summary>
    /// The zero vector.
    /// </summary>
    public unsafe ml_CVector3()
    {
        fixed (ml_CVector3* p = &this)
        {
            Module1.tu(p);
        }
    }

    public unsafe double getX()
    {
        fixed (ml_CVector3* p = &this)
        {
            return *Module1.vf(p);
        }
    }

    public unsafe double getY()
    {
        fixed (ml_CVector3* p = &this)
        {
            return *Module1.vg(p);
        }
    }

    public unsafe double getZ()
    {
        fixed (ml_CVector3* p = &this)
        {
            return *Module1.vh(p);
        }
    }

    /// <summary>
    /// The component by index: 0 x, 1 y, 2 z.
    /// </summary>
    public unsafe double this[int index]
    {
        get
        {
            fixed (ml_CVector3* p = &this)
            {
                return *Module1.xd((dk*)p, index);
            }
        }

        set
        {
            fixed (ml_CVector3* p = &this)
            {
                *Module1.xd((dk*)p, index) = value;
            }
        }
    }
}
