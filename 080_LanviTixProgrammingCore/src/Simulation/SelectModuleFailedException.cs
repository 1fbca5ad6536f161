namespace LanviTix.ProgrammingCore.Simulation
{
	using System;
	using System.Runtime.Serialization;
	using Properties;

	/// <summary>
	/// Defines an exception which occurred during <see cref="IKrlProgramExecutor.SelectModule"/> operation.
	/// </summary>
	[Serializable]
	public class SelectModuleFailedException : SimulationInitializationException
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="SelectModuleFailedException"/> class.
		/// </summary>
		public SelectModuleFailedException()
		{
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="SelectModuleFailedException"/> class.
		/// </summary>
		public SelectModuleFailedException(string moduleName)
			: base(string.Format(Resources.SelectModuleFailed, moduleName))
		{
			// Validation runs after the base constructor, so the message is already formatted when
			// a blank name is rejected.
			if (string.IsNullOrWhiteSpace(moduleName))
				throw new ArgumentException("Value cannot be null or whitespace.", nameof(moduleName));

			// ModuleName is only set by these constructors; the parameterless and serialization
			// constructors leave it null.
			ModuleName = moduleName;
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="SelectModuleFailedException"/> class.
		/// </summary>
		public SelectModuleFailedException(string moduleName, ISimulationController controller)
			: base(string.Format(Resources.SelectModuleFailed, moduleName), controller)
		{
			// Same blank-name rule as the other constructors taking a module name.
			if (string.IsNullOrWhiteSpace(moduleName))
				throw new ArgumentException("Value cannot be null or whitespace.", nameof(moduleName));

			ModuleName = moduleName;
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="SelectModuleFailedException"/> class with a specified error
		/// message and a reference to the inner exception that is the cause of this exception.
		/// </summary>
		/// <param name="moduleName">The name of the KRL module that was being executed when the exception occurred.</param>
		/// <param name="innerException">The exception that is the cause of the current exception,
		/// or a null reference if no inner exception is specified.</param>
		public SelectModuleFailedException(string moduleName, Exception innerException)
			: base(string.Format(Resources.SelectModuleFailed, moduleName), innerException)
		{
			// Same blank-name rule; the inner exception is kept by the base class.
			if (string.IsNullOrWhiteSpace(moduleName))
				throw new ArgumentException("Value cannot be null or whitespace.", nameof(moduleName));

			ModuleName = moduleName;
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="SelectModuleFailedException"/> class with a specified
		/// error message and a reference to the inner exception that is the cause of this exception.
		/// </summary>
		/// <param name="moduleName">The name of the KRL module that was being executed when the exception occurred.</param>
		/// <param name="controller">The simulation controller.</param>
		/// <param name="innerException">The exception that is the cause of the current exception,
		/// or a null reference if no inner exception is specified.</param>
		public SelectModuleFailedException(string moduleName, ISimulationController controller, Exception innerException)
			: base(string.Format(Resources.SelectModuleFailed, moduleName), controller, innerException)
		{
			// Same blank-name rule; controller and inner exception are both kept by the base
			// class.
			if (string.IsNullOrWhiteSpace(moduleName))
				throw new ArgumentException("Value cannot be null or whitespace.", nameof(moduleName));

			ModuleName = moduleName;
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="SelectModuleFailedException"/> class with serialized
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
		protected SelectModuleFailedException(SerializationInfo info, StreamingContext context)
			: base(info, context)
		{
		}

		/// <summary>
		/// Gets the name of the KRL module that was being executed when this exception occurred.
		/// </summary>
		public string ModuleName { get; }
	}
}
