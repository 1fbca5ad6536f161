using ISignal = LanviTix.FieldBus.Interfaces.ISignal;

namespace LanviTix.FieldBus.Sim.Interfaces
{
	/// <summary>
	/// Signal of a component's action container; a connection to it cannot be undone by the user.
	/// </summary>
	public interface ISimActionSignal : ISignal
	{
	}
}
