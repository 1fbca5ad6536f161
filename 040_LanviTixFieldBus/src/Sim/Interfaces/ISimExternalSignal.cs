using LanviTix.FieldBus.Interfaces;

namespace LanviTix.FieldBus.Sim.Interfaces
{
	/// <summary>
	/// Interface for external signals. In VC these are parts that are mapped from ControllerPart on SimComponents in simluation.
	/// </summary>
	public interface ISimExternalSignal : ISignal
	{
		/// <summary>
		/// Gets the name of the provider.
		/// </summary>
		/// <value>
		/// The name of the provider.
		/// </value>
		string ProviderName { get; }
	}
}
