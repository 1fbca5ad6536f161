/*
 * Exception with the usual message and inner-exception constructors, plus the protected
 * serialization constructor that works with [Serializable] to rebuild instances.
 */
using System;
using System.Runtime.Serialization;

namespace BelneVel.CodeGeneration.PlugIn
{
	[Serializable]
	public class ExtensionException : Exception
	{
		public ExtensionException(string message)
			: base(message)
		{
		}

		public ExtensionException()
		{
		}

		public ExtensionException(string message, Exception innerException)
			: base(message, innerException)
		{
		}

		protected ExtensionException(SerializationInfo info, StreamingContext context)
			: base(info, context)
		{
		}
	}
}
