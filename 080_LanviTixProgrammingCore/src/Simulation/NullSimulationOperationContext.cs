/*
 * A no-op operation context: HasAccess always returns true, the other methods return at once, and
 * event subscriptions are dropped, so no handler ever runs.
 */
namespace LanviTix.ProgrammingCore.Simulation
{
	using System.Threading;

	/// <summary>
	/// Defines an implementation the <see cref="ISimulationOperationContext"/> that doesn't perform any operations.
	/// </summary>
	public class NullSimulationOperationContext : ISimulationOperationContext
	{
		/// <summary>
		/// The empty accessors store no handler, and neither AccessGranted nor AccessRevoked is
		/// ever raised.
		/// </summary>
		public event System.EventHandler AccessGranted
		{
			add { }
			remove { }
		}

		public event System.EventHandler AccessRevoked
		{
			add { }
			remove { }
		}

		public bool HasAccess()
		{
			return true;
		}

		public void RequestAccess(CancellationToken cancellationToken)
		{
		}

		public void RequestAccess(System.Action<string> accessNotifyMessage, CancellationToken cancellationToken)
		{
		}

		public void Operate(double percentage)
		{
		}

		public void Start()
		{
		}

		public void Stop()
		{
		}
	}
}
