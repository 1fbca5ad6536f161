/*
 * Exception for project-level failures, with the message, inner-exception and serialization
 * constructors.
 */
using System;
using System.Runtime.Serialization;

namespace BelneVel.VisualConfig.Mediator
{
	[Serializable]
	public class ProjectException : Exception
	{
		public ProjectException()
		{
		}

		public ProjectException(string message)
			: base(message)
		{
		}

		public ProjectException(string message, Exception innerException)
			: base(message, innerException)
		{
		}

		/// <summary>
		/// The runtime uses this constructor to restore the exception when it is deserialized.
		/// </summary>
		protected ProjectException(SerializationInfo info, StreamingContext context)
			: base(info, context)
		{
		}
	}
}
