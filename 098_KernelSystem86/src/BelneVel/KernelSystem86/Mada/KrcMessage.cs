/*
 * Wraps one native controller message block for managed callers. The constructor obtains a
 * 556-byte block from Module1.@new and runs the native setup on it. The read-only properties read
 * the message number, state number, short text and three parameters directly from that block.
 * Dispose hands the block to Module1.delete. Other wrappers, such as Robot.GetAllMessages, pass
 * the block's pointer to native code so that it can be filled.
 */
namespace BelneVel.KernelSystem86.Mada
{
	
	public class KrcMessage : BelneVel.KernelSystemWrapper.Mada.IKrcMessage, System.IDisposable
	{
		
		/// <summary>
		/// Native block owned by this wrapper; after Dispose it refers to released memory, so
		/// neither the properties nor GetUnmanaged may be used then.
		/// </summary>
		private unsafe CKrcMessage* message;
		
		private static int MAX_MESSAGE_STR_LEN;
		
		private static int MAX_PARAM_CNT;
		
		private static int MAX_PARAM_STR_LEN;
		
		private static int PARAM_TYPE_UNDEFINED;
		
		private static int PARAM_TYPE_INT;
		
		private static int PARAM_TYPE_STRING;
		
		public unsafe KrcMessage()
		{
			// If the setup call throws, the catch hands the block to Module1.delete before
			// rethrowing, so a failed constructor does not keep the block.
			CKrcMessage* ptr = (CKrcMessage*)Module1.@new(556u);
			CKrcMessage* constructed;
			try
			{
				if (ptr != null)
				{
					constructed = Module1.sa(ptr);
				}
				else
				{
					constructed = null;
				}
			}
			catch
			{
				Module1.delete(ptr);
				throw;
			}
			this.message = constructed;
		}
		
		public virtual unsafe int KrcMsgNo
		{
			get
			{
				return Module1.rx(this.message);
			}
		}
		
		public virtual unsafe ushort InternalStateMsgNo
		{
			get
			{
				return Module1.sb(this.message);
			}
		}
		
		public virtual unsafe string KrcMsgShortTxt
		{
			get
			{
				// new string reads the native characters up to the terminating zero into a new
				// managed string.
				return new string(Module1.ry(this.message)).ToString();
			}
		}
		
		/// <summary>
		/// Parameter1 to Parameter3 read parameter slots 0, 1 and 2, matching the limit of three
		/// set in the static constructor.
		/// </summary>
		public virtual unsafe string Parameter1 => new string(Module1.KrcMessage_GetParameter(this.message, 0));

		public virtual unsafe string Parameter2 => new string(Module1.KrcMessage_GetParameter(this.message, 1));

		public virtual unsafe string Parameter3 => new string(Module1.KrcMessage_GetParameter(this.message, 2));

		internal unsafe CKrcMessage* GetUnmanaged()
		{
			return this.message;
		}
		
		internal unsafe CKrcMessage* GetUnmanagedPtr()
		{
			return this.message;
		}
		
		private unsafe void FinalDestruct()
		{
			Module1.delete(this.message);
		}
		
		[System.Runtime.ExceptionServices.HandleProcessCorruptedStateExceptions]
		protected virtual unsafe void Dispose([System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)] bool disposing)
		{
			if (disposing)
			{
				Module1.delete(this.message);
				return;
			}
			this.FinalDestruct();
		}
		
		public void Dispose()
		{
			this.Dispose(true);
			System.GC.SuppressFinalize(this);
		}
		
		/// <summary>
		/// Fixed limits: message text of 40 characters, 3 parameters of up to 160 characters each,
		/// and parameter type codes 0 (undefined), 1 (int) and 2 (string).
		/// </summary>
		static KrcMessage()
		{
			KrcMessage.MAX_MESSAGE_STR_LEN = 40;
			KrcMessage.MAX_PARAM_CNT = 3;
			KrcMessage.MAX_PARAM_STR_LEN = 160;
			KrcMessage.PARAM_TYPE_UNDEFINED = 0;
			KrcMessage.PARAM_TYPE_INT = 1;
			KrcMessage.PARAM_TYPE_STRING = 2;
		}
	}
}
