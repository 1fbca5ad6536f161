namespace BelneVel.Common.ApplicationServices.ViewManager
{
	using System;
	using System.Runtime.Serialization;

	/// <summary>
	/// Exceptions thrown if closing a view failed.
	/// </summary>
	public class ViewCloseFailedException : Exception
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="ViewCloseFailedException"/> class.
		/// </summary>
		public ViewCloseFailedException()
		{
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="ViewCloseFailedException"/> class.
		/// </summary>
		/// <param name="message">The error message which describes the exception</param>
		public ViewCloseFailedException(string message)
			: base(message)
		{
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="ViewCloseFailedException"/> class.
		/// </summary>
		/// <param name="info">The serialization info.</param>
		/// <param name="context">The streaming context</param>
		protected ViewCloseFailedException(SerializationInfo info, StreamingContext context)
			: base(info, context)
		{
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="ViewCloseFailedException"/> class.
		/// </summary>
		/// <param name="message">The error message which describes the exception</param>
		/// <param name="innerException">The inner exception which lead to this exception.</param>
		public ViewCloseFailedException(string message, Exception innerException)
			: base(message, innerException)
		{
		}
	}
}
