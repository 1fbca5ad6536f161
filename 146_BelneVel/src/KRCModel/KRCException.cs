/*
 * Exception that carries the MessageData record behind a failure. The constructors chain, so a
 * caller that gives only the message data gets the text formatted as module name, '#', message
 * number and message text.
 */
using System;
using System.Runtime.Serialization;

using BelneVel.KRCModel.Messages;

namespace BelneVel.KRCModel
{
	/// <summary>
	/// Base class for a KRC exception
	/// </summary>
	[Serializable]
	public class KRCException : System.ApplicationException
	{
		private readonly MessageData m_messageData;

		public KRCException(MessageData msg) : this(msg, (System.Exception)null)
		{
		}

		public KRCException(MessageData msg, System.Exception innerException) : this(msg, 
			string.Format("{0}#{1}: {2}", msg.DBModuleName, msg.MessageNo, msg.DBMessage), innerException)
		{
		}

		public KRCException(MessageData msg, string message) : this(msg, message, null)
		{
		}

		public KRCException(MessageData msg, string message, System.Exception innerException) : base(message, innerException)
		{
			m_messageData = msg;
		}
		
		/// <summary>
		/// Only the base exception state is restored here, because m_messageData is never read from
		/// info, so MessageData is null after deserialization.
		/// </summary>
		protected KRCException(SerializationInfo info, StreamingContext context)
            : base(info, context)
		{
		}
		
		public MessageData MessageData 
		{
			get { return m_messageData; }
		}
	}
}
