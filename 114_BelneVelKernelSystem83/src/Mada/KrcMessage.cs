using System;
using BelneVel.KernelSystemWrapper.Mada;
using System.Runtime.InteropServices;

namespace BelneVel.KernelSystem83.Mada
{
    /// <summary>
    /// Represents an Landalia specific KrcMessage
    /// </summary>
    public class KrcMessage : IKrcMessage, IDisposable
    {
        /// <summary>
        /// Points to a native CKrcMessage in unmanaged heap memory; it is freed only by Dispose or
        /// the finalizer, and a second Dispose frees nothing.
        /// </summary>
        private unsafe CKrcMessage* message;



        const int PARAM_TYPE_STRING = 2;
        const int PARAM_TYPE_INT = 1;
        const int PARAM_TYPE_UNDEFINED = 0;
        const int MAX_PARAM_STR_LEN = 160;
        const int MAX_PARAM_CNT = 3;
        const int MAX_MESSAGE_STR_LEN = 40;

        /// <summary>
        /// Constructor - Create a new KrcMessage
        /// </summary>
        public unsafe KrcMessage()
        {
            // The block is allocated first and then filled by assigning a newly constructed
            // CKrcMessage into it, because AllocHGlobal returns raw uninitialised memory.
            message = (CKrcMessage*)Marshal.AllocHGlobal(sizeof(CKrcMessage));
            *message = new CKrcMessage();
        }

        /// <summary>
        /// Finalizer - releases the unmanaged message
        /// </summary>
        ~KrcMessage()
        {
            // Called with false so that only native memory is released; other managed objects may
            // already be finalized at this point.
            Dispose(false);
        }

        /// <summary>
        /// KRC message number
        /// </summary>
        public virtual unsafe int KrcMsgNo
        {
            get
            {
                return message->getKrcMsgNo();
            }
        }

        /// <summary>
        /// internal state message number
        /// </summary>
        public virtual unsafe ushort InternalStateMsgNo
        {
            get
            {
                return message->getInternalStateMsgNo();
            }
        }

        /// <summary>
        /// message string of krc message
        /// </summary>
        public virtual unsafe string KrcMsgShortTxt
        {
            // Builds a managed string from the native character pointer, which is read until its
            // terminating null.
            get { return new string(message->getKrcMsgShortTxt()).ToString(); }
        }

        /// <summary>
        /// Returns the internal CKrcMessage*-pointer to access the MADA
        /// </summary>
        /// <returns></returns>
        public virtual unsafe string Parameter1
        {
            get { return new string(message->getParameter(0)); }
        }

        public virtual unsafe string Parameter2
        {
            get { return new string(message->getParameter(1)); }
        }

        public virtual unsafe string Parameter3
        {
            get { return new string(message->getParameter(2)); }
        }

        internal unsafe CKrcMessage* GetUnmanaged()
        {
            return message;
        }

        /// <summary>
        /// Return unmanaged krc message object. Use with caution.
        /// </summary>
        /// <returns></returns>
        internal unsafe CKrcMessage* GetUnmanagedPtr()
        {
            return message;
        }

        /// <summary>
        /// Releases the unmanaged message
        /// </summary>
        /// <param name="disposing">true when called from Dispose</param>
        protected virtual unsafe void Dispose(bool disposing)
        {
            // Frees the block and clears the pointer, so a second call to Dispose frees nothing.
            Marshal.FreeHGlobal((IntPtr)message);
            message = null;
        }

        /// <summary>
        /// Releases the unmanaged message
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
    }
}
