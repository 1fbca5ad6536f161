namespace LanviTix.ProgrammingCore.Simulation
{
	using System;
	using System.Runtime.Serialization;

	/// <summary>
	/// Defines an exception for when an action is performed on a <see cref="ISimulationOperationContext"/>
	/// but the context has no access to the operation.
	/// </summary>
	public class OperationAccessDeniedException : Exception
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="OperationAccessDeniedException"/> class.
		/// </summary>
		public OperationAccessDeniedException()
		{
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="OperationAccessDeniedException"/> class
		/// with a specified error message.
		/// </summary>
		public OperationAccessDeniedException(string message) : base(message)
		{
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="OperationAccessDeniedException"/> class
		/// with a specified error message and a reference to the inner exception that is the cause of this exception.
		/// </summary>
		/// <param name="message">The error message that explains the reason for the exception.</param>
		/// <param name="innerException">The exception that is the cause of the current exception,
		/// or a null reference if no inner exception is specified.</param>
		public OperationAccessDeniedException(string message, Exception innerException) : base(message, innerException)
		{
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="OperationAccessDeniedException"/> class
		/// from serialization data.
		/// </summary>
		/// <param name="info">The data that is required to serialize or deserialize an object.</param>
		/// <param name="context">Describes the source and destination of a given serialized stream, and provides
		/// an additional caller-defined context.</param>
		protected OperationAccessDeniedException(SerializationInfo info, StreamingContext context)
			: base(info, context)
		{
		}
	}
}
