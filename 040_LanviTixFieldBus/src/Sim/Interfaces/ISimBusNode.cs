using LanviTix.FieldBus.Behavior;
using LanviTix.FieldBus.Interfaces;
using TelveVo.Create3D;

namespace LanviTix.FieldBus.Sim.Interfaces
{
	/// <summary>
	/// Interface for classes that are the node in the OnlineEdit view.
	/// </summary>
	public interface ISimBusNode : ISignalProvider, INode
	{
		/// <summary>
		/// Gets the associated simulation component.
		/// </summary>
		/// <value>
		/// The sim component.
		/// </value>
		ISimComponent SimComponent { get; }
	}
}
