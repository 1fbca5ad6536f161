/*
 * Converts COM failures from the cross-server interface into exceptions. An E_FAIL HRESULT becomes
 * a KRCException built from the server's last error message, and any other HRESULT is returned
 * unchanged for the caller to throw.
 */
using System;
using System.Runtime.InteropServices;

using BelneVel.KRCModel.Messages;

namespace BelneVel.KRCModel
{
	public sealed class ComError
	{
		public static readonly uint E_FAIL = 0x80004005u;

		/// <summary>
		/// The message text is built as module name, '#', message number and message text, the same
		/// layout that KRCException(msg, innerException) produces.
		/// </summary>
		public static Exception Handling(PrimaryInterOp.Cross3Krc.IKSyncError err, System.Runtime.InteropServices.COMException ex)
		{
			if ((uint) ex.ErrorCode == E_FAIL)
			{
				MessageData msg = new MessageDataImpl(err.GetLastError());
				return new KRCException(msg, string.Format("{0}#{1}: {2}", msg.DBModuleName, msg.MessageNo, msg.DBMessage), ex); 
			}
			return ex;
		}

		public static Exception Handling(object crossServer, COMException comException)
		{
			Exception exception;

			if ((uint)comException.ErrorCode == E_FAIL)
			{
				try
				{
					// If the cast to IKSyncError or reading the last error throws, the original
					// COMException is thrown instead of being returned.
					exception = Handling((PrimaryInterOp.Cross3Krc.IKSyncError)crossServer, comException);
				}
				catch (Exception)
				{
					throw comException;
				}
			}
			else
			{
				return comException;
			}
			return exception;
		}
	}
}
