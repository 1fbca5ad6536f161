using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

/// <summary>
/// Native message record of the kernel: number, state number, short text and parameters.
/// </summary>
[StructLayout(LayoutKind.Sequential, Size = 556), NativeCppClass, UnsafeValueType]
public struct CKrcMessage
{
    public unsafe CKrcMessage()
    {
        fixed (CKrcMessage* p = &this)
        {
            Module1.sa(p);
        }
    }

    public unsafe int getKrcMsgNo()
    {
        fixed (CKrcMessage* p = &this)
        {
            return Module1.rx(p);
        }
    }

    public unsafe ushort getInternalStateMsgNo()
    {
        fixed (CKrcMessage* p = &this)
        {
            return Module1.sb(p);
        }
    }

    public unsafe sbyte* getKrcMsgShortTxt()
    {
        fixed (CKrcMessage* p = &this)
        {
            return Module1.ry(p);
        }
    }

    /// <summary>
    /// The parameter text by index (0 to 2).
    /// </summary>
    public unsafe sbyte* getParameter(int index)
    {
        fixed (CKrcMessage* p = &this)
        {
            return Module1.KrcMessage_GetParameter(p, index);
        }
    }
}
