using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

/// <summary>
/// Native message record of the kernel: number, state number, short text and parameters.
/// </summary>
[StructLayout(LayoutKind.Sequential, Size = 556), NativeCppClass, UnsafeValueType]
public struct CKrcMessage
{
    public unsafe int get_KrcMsgNo()
    {
        fixed (CKrcMessage* p = &this)
        {
            return NativeMethods.KrcMessage_GetKrcMsgNo(p);
        }
    }

    public unsafe ushort get_InternalStateMsgNo()
    {
        fixed (CKrcMessage* p = &this)
        {
            return NativeMethods.KrcMessage_GetInternalStateMsgNo(p);
        }
    }

    public unsafe sbyte* get_KrcMsgShortTxt()
    {
        fixed (CKrcMessage* p = &this)
        {
            return NativeMethods.KrcMessage_GetKrcMsgShortTxt(p);
        }
    }

    /// <summary>
    /// The parameter text by index (0 to 2).
    /// </summary>
    public unsafe sbyte* get_Parameter(int index)
    {
        fixed (CKrcMessage* p = &this)
        {
            return NativeMethods.KrcMessage_GetParameter(p, index);
        }
    }
}
