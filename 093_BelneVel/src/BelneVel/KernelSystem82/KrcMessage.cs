/*
 * Holds a native message record of 264 bytes in unmanaged memory, constructed in place by the
 * constructor and freed by Dispose. The number, text and parameter properties read the record's
 * fields on each access and turn native strings into new managed strings every time. The static
 * constructor sets fixed limits: three parameters, 40 for the message text and 160 for each
 * parameter string, plus parameter type codes 0, 1 and 2. GetUnmanaged hands out the raw pointer,
 * which stays valid only until Dispose.
 */
using System;
using System.Runtime.InteropServices;
using BelneVel.KernelSystemWrapper.Mada;

namespace BelneVel.KernelSystem82
{

    namespace Mada
    {

        public class KrcMessage : IKrcMessage, IDisposable
        {
            public KrcMessage()
            {
                unsafe 
                {
                    // If the native constructor throws, constructed stays false and the finally
                    // block frees the 264-byte block, so a failed construction leaks nothing.
                    CKrcMessage* memory = (CKrcMessage*)NativeMethods.New(264u);
                    bool constructed = false;
                    try
                    {
                        this.message = memory != null ? NativeMethods.ConstructKrcMessage(memory) : null;
                        constructed = true;
                    }
                    finally
                    {
                        if (!constructed)
                        {
                            NativeMethods.Delete(memory);
                        }
                    }
                }
            }

            public virtual int KrcMsgNo
            {   
                get{
                    unsafe 
                    {
                        return message->get_KrcMsgNo(); 
                    }
                }
            }

            public virtual ushort InternalStateMsgNo
            {
                get{ 
                    unsafe 
                    {
                        return message->get_InternalStateMsgNo();
                    }
                } 
            }

            public virtual string KrcMsgShortTxt
            {
                get{ 
                    unsafe 
                    {
                        // new String copies the native characters up to the terminating zero;
                        // ToString on a string returns that same instance.
                        return new String(message->get_KrcMsgShortTxt()).ToString(); 
                    }
                }
            }

            /// <summary>
            /// Parameter slots are zero-based, so Parameter1 to Parameter3 read slots 0, 1 and 2,
            /// matching the three slots in MAX_PARAM_CNT.
            /// </summary>
            public virtual unsafe string Parameter1 => new String(message->get_Parameter(0));

            public virtual unsafe string Parameter2 => new String(message->get_Parameter(1));

            public virtual unsafe string Parameter3 => new String(message->get_Parameter(2));

            private static int MAX_MESSAGE_STR_LEN;
            private static int MAX_PARAM_CNT;
            private static int MAX_PARAM_STR_LEN;
            private static int PARAM_TYPE_UNDEFINED;
            private static int PARAM_TYPE_INT;
            private static int PARAM_TYPE_STRING;
            static KrcMessage()
            {
                PARAM_TYPE_STRING = 2;
                PARAM_TYPE_INT = 1;
                PARAM_TYPE_UNDEFINED = 0;
                MAX_PARAM_STR_LEN = 160;
                MAX_PARAM_CNT = 3;
                MAX_MESSAGE_STR_LEN = 40;
            }

            internal unsafe CKrcMessage* GetUnmanaged()
            {
                return message;
            }

            internal unsafe CKrcMessage* GetUnmanagedPtr()
            {
                return message;
            }

            private unsafe void CppFinalize()
            {
                unsafe 
                {
                    NativeMethods.Delete(message);
                    message = null;
                }
            }

            /// <summary>
            /// Both branches free the native record and set the pointer to null.
            /// </summary>
            protected virtual void Dispose([MarshalAsAttribute(UnmanagedType.U1)] bool disposing)
            {
                if (disposing)
                {
                    unsafe 
                    {
                        NativeMethods.Delete(message);
                        message = null;
                    }
                }
                else
                {
                    CppFinalize();
                }
            }

            /// <summary>
            /// Frees the record now and suppresses finalization for this instance.
            /// </summary>
            public void Dispose()
            {
                Dispose(true);
                GC.SuppressFinalize(this);
            }

            /// <summary>
            /// Owned native record, null after Dispose; every property dereferences it, so none may
            /// be read once disposed.
            /// </summary>
            unsafe CKrcMessage* message;
        }
    }
}
