/*
 * Wraps a natively allocated CKrcMessage. The constructor allocates and initializes it, each
 * read-only property forwards to a native getter on that pointer, and Dispose frees it. Text comes
 * back as native character pointers and is copied into a new managed string on every read. After
 * Dispose(), the field is null and later getters pass null to the native side.
 */
using System;
using System.Runtime.InteropServices;
using System.Runtime.ExceptionServices;

using static BelneVel.ManagedKernelSystem.Math.SwigUtils;

namespace BelneVel.ManagedKernelSystem.Mada 
{
    public class KrcMessage : global::System.IDisposable ,  BelneVel.KernelSystem.Mada.IKrcMessage {
        unsafe CKrcMessage* message;
        
        public  unsafe KrcMessage() {		
          // The same size 556u is passed to @delete on every release path, so these values must
          // change together.
          CKrcMessage* p = (CKrcMessage*)@new(556u);
          try
          {
              // If @new yields null, the field stays null and Create never runs. If Create throws,
              // the raw block is freed before rethrowing so it does not leak.
              message = (p != null) ? CKrcMessage_Create(p) : null;
          }
          catch
          {
              @delete(p, 556u);
              throw;
          }
		}
		
        public virtual unsafe int KrcMsgNo {
			get {
				return CKrcMessage_GetKrcMsgNo(message);			}
		}
        
        public virtual unsafe ushort InternalStateMsgNo {
			get {
				return CKrcMessage_GetInternalStateMsgNo(message);			}
		}
        
        public virtual unsafe string KrcMsgShortTxt {
			get {
				return new string(CKrcMessage_GetKrcMsgShortTxt(message)).ToString();			}
		}
		
        public virtual string Parameter1 {
			get {
				return this.GetParameter(0);			}
		}

        public virtual string Parameter2 {
			get {
				return this.GetParameter(1);			}
		}

        public virtual string Parameter3 {
			get {
				return this.GetParameter(2);			}
		}

		/// <summary>
		/// index is 0, 1 or 2 from Parameter1 to Parameter3. new string copies the characters, so
		/// the result stays usable after this object is disposed.
		/// </summary>
		private unsafe string GetParameter(int index) {
			return new string(CKrcMessage_GetParameter(message, index));
		}

		internal unsafe CKrcMessage* GetUnmanaged() {
			return message;
		}

		internal unsafe CKrcMessage* GetUnmanagedPtr()
		{
			return message;
		}

		unsafe void DisposeNative() {
			// The null check and the clearing below make a second Dispose() call do nothing.
			if (message == null) return;
			@delete(message, 556u);
			message = null;
		}

		unsafe void ReleaseNative() {
			@delete(message, 556u);
		}

		/// <summary>
		/// disposing is true when called from Dispose(). The false branch frees the pointer but
		/// leaves the field set.
		/// </summary>
		[HandleProcessCorruptedStateExceptions]
		protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing) {
			if (disposing) {
				DisposeNative();
			} else {
				ReleaseNative();
			}
		}
		
		public void Dispose() {
			Dispose(true);
			global::System.GC.SuppressFinalize(this);
		}
        
        /// <summary>
        /// Assigns the length limits and the parameter type codes. These private fields are set
        /// only here.
        /// </summary>
        static KrcMessage()
        {
            PARAM_TYPE_STRING = 2;
            PARAM_TYPE_INT = 1;
            PARAM_TYPE_UNDEFINED = 0;
            MAX_PARAM_STR_LEN = 160;
            MAX_PARAM_CNT = 3;
            MAX_MESSAGE_STR_LEN = 40;
        }
		
		private static int MAX_MESSAGE_STR_LEN;
        
		private static int MAX_PARAM_CNT;
        
		private static int MAX_PARAM_STR_LEN;
        
		private static int PARAM_TYPE_UNDEFINED;
        
        private static int PARAM_TYPE_INT;
        
        private static int PARAM_TYPE_STRING;
	}
	
}
