using ISignal = LanviTix.FieldBus.Interfaces.ISignal;

namespace LanviTix.FieldBus.Sim.Interfaces
{
	/// <summary>
	/// Input or output slot of the simulator's I/O image.
	/// </summary>
	public interface ISimSignal : ISignal
	{
	}
}
