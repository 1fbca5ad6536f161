using System;
using System.Runtime.Serialization;
using BelneVel.CoreUtil.ExceptionHandling;

namespace BelneVel.CodeGeneration
{
	/// <summary>
	/// The TransformationFailedException class.
	/// </summary>
	[Serializable]
	public class TransformationFailedException : LocalizableException
	{
		/// <summary>
		/// Constructor.
		/// </summary>
		public TransformationFailedException()
		{
		}

		/// <summary>
		/// Constructor.
		/// </summary>
		/// <param name="message"></param>
		public TransformationFailedException(MessageInfo message) : base(message)
		{
		}

		/// <summary>
		/// Constructor.
		/// </summary>
		/// <param name="message"></param>
		/// <param name="innerException"></param>
		public TransformationFailedException(MessageInfo message, Exception innerException)
			: base(message, innerException)
		{
		}

		/// <summary>
		/// Constructor.
		/// </summary>
		/// <param name="info"></param>
		/// <param name="context"></param>
		protected TransformationFailedException(SerializationInfo info, StreamingContext context) : base(info, context)
		{
		}
	}
}
