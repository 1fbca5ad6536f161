/*
 * Exception for a missing configuration, with the usual message, inner-exception and serialization
 * constructors.
 */
using System;
using System.Runtime.Serialization;

namespace BelneVel.VisualConfig.Mediator
{
	[Serializable]
	public class ConfigurationMissingException : Exception
	{
		public ConfigurationMissingException()
		{
		}

		public ConfigurationMissingException(string message)
			: base(message)
		{
		}

		public ConfigurationMissingException(string message, Exception innerException)
			: base(message, innerException)
		{
		}

		/// <summary>
		/// The runtime calls this to rebuild the exception when it is deserialized; it is protected
		/// so only the runtime and subclasses use it.
		/// </summary>
		protected ConfigurationMissingException(SerializationInfo info, StreamingContext context)
			: base(info, context)
		{
		}
	}
}
