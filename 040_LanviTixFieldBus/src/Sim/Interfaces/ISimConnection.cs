using LanviTix.FieldBus.Interfaces;

namespace LanviTix.FieldBus.Sim.Interfaces
{
	/// <summary>
	/// Connection made in the simulation (between component signals or to a simulator slot),
	/// not in the controller's fieldbus configuration.
	/// </summary>
	public interface ISimConnection : IConnection
	{
	}
}
