/*
 * Exception for invalid connection values, following the same constructor pattern as the other
 * mediator exceptions.
 */
using System;
using System.Runtime.Serialization;

namespace BelneVel.VisualConfig.Mediator
{
	[Serializable]
	public class ConnectionValuesInvalidException : Exception
	{
		public ConnectionValuesInvalidException()
		{
		}

		public ConnectionValuesInvalidException(string message)
			: base(message)
		{
		}

		public ConnectionValuesInvalidException(string message, Exception innerException)
			: base(message, innerException)
		{
		}

		/// <summary>
		/// The serialization constructor lets the exception be rebuilt from serialized data;
		/// without it, the Serializable attribute would not make the type fully deserializable.
		/// </summary>
		protected ConnectionValuesInvalidException(SerializationInfo info, StreamingContext context)
			: base(info, context)
		{
		}
	}
}
