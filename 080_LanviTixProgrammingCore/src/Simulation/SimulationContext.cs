namespace LanviTix.ProgrammingCore.Simulation
{
	using System;
	using System.Threading;
	using Progress;

	/// <summary>
	/// Provides a lot of data that is required when performing simulation logic.
	/// </summary>
	public readonly struct SimulationContext
	{
		/// <summary>
		/// Control and progress are required; a default-constructed struct still holds nulls in
		/// both, so only this constructor guarantees them.
		/// </summary>
		public SimulationContext(ISimulationControl control, IProgressReporter progress, CancellationToken cancellationToken)
		{
			SimulationControl = control ?? throw new ArgumentNullException(nameof(control));
			Progress = progress ?? throw new ArgumentNullException(nameof(progress));
			CancellationToken = cancellationToken;
		}

		/// <summary>
		/// Gets an object, which can be used to wait for cancellation of this simulation context.
		/// </summary>
		public CancellationToken CancellationToken { get; }

		/// <summary>
		/// Gets the reporter, used to report progress updates for the simulation.
		/// </summary>
		public IProgressReporter Progress { get; }

		/// <summary>
		/// Gets the controller, which is used to control what operations can be performed during the simulation.
		/// </summary>
		public ISimulationControl SimulationControl { get; }
	}
}
