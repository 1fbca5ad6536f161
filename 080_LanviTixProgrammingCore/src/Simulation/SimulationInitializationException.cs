namespace LanviTix.ProgrammingCore.Simulation
{
	using System;
	using System.Runtime.Serialization;

	/// <summary>
	/// Defines an exception which occurred during the simulation initialization phase.
	/// </summary>
	[Serializable]
	public class SimulationInitializationException : Exception
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="SimulationInitializationException"/> class.
		/// </summary>
		public SimulationInitializationException()
		{
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="SimulationInitializationException"/> class.
		/// </summary>
		public SimulationInitializationException(string message) : base(message)
		{
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="SimulationInitializationException"/> class.
		/// </summary>
		public SimulationInitializationException(string message, ISimulationController controller)
			: base(message)
		{
			// Controller may be null; constructors without a controller leave it null.
			Controller = controller;
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="SimulationInitializationException"/> class with a specified error
		/// message and a reference to the inner exception that is the cause of this exception.
		/// </summary>
		/// <param name="message">The message that describes the error.</param>
		/// <param name="innerException">The exception that is the cause of the current exception,
		/// or a null reference if no inner exception is specified.</param>
		public SimulationInitializationException(string message, Exception innerException) : base(message, innerException)
		{
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="SimulationInitializationException"/> class with a specified
		/// error message and a reference to the inner exception that is the cause of this exception.
		/// </summary>
		/// <param name="message">The message that describes the error.</param>
		/// <param name="controller">The simulation controller.</param>
		/// <param name="innerException">The exception that is the cause of the current exception,
		/// or a null reference if no inner exception is specified.</param>
		public SimulationInitializationException(string message, ISimulationController controller, Exception innerException)
			: base(message, innerException)
		{
			// Stores the controller next to the inner exception; both may be null.
			Controller = controller;
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="SimulationInitializationException"/> class with serialized
		/// data.
		/// </summary>
		/// <param name="info">The <see cref="T:System.Runtime.Serialization.SerializationInfo" /> that holds the
		/// serialized object data about the exception being thrown.</param>
		/// <param name="context">The <see cref="T:System.Runtime.Serialization.StreamingContext" /> that contains
		/// contextual information about the source or destination.</param>
		/// <exception cref="T:System.Runtime.Serialization.SerializationException">The class name is null or
		/// <see cref="P:System.Exception.HResult" /> is zero (0).</exception>
		/// <exception cref="T:System.ArgumentNullException">The <paramref name="info" /> parameter is null.
		/// </exception>
		protected SimulationInitializationException(SerializationInfo info, StreamingContext context)
			: base(info, context)
		{
		}

		/// <summary>
		/// Gets the simulation controller which is responsible for the exception.
		/// </summary>
		public ISimulationController Controller { get; }
	}
}
