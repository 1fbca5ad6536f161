using System.Collections.Generic;
using LanviTix.FieldBus.Interfaces;

namespace LanviTix.FieldBus.UI.IoMapping.Interface
{
	/// <summary>
	/// Base interface for tree node wrapper in io-mapping.
	/// </summary>
	public interface ITreeNodeWrapper : ISelectionIdentWrapper
	{
		/// <summary>
		/// Gets the length of the bit.
		/// </summary>
		/// <value>
		/// The length of the bit.
		/// </value>
		uint? BitLength { get; }

		/// <summary>
		/// Gets the children.
		/// </summary>
		/// <value>
		/// The children.
		/// </value>
		IList<ITreeNodeWrapper> Children { get; }

		/// <summary>
		/// Gets the connected icon.
		/// </summary>
		/// <value>
		/// The connected icon.
		/// </value>
		string ConnectedIcon { get; }

		/// <summary>
		/// Gets the connection field.
		/// </summary>
		/// <value>
		/// The connection field.
		/// </value>
		IConnectionFieldWrapper ConnectionField { get; }

		/// <summary>
		/// Gets the data.
		/// </summary>
		/// <value>
		/// The data.
		/// </value>
		IIdentification Data { get; }

		/// <summary>
		/// Gets the display name.
		/// </summary>
		/// <value>
		/// The display name.
		/// </value>
		string DisplayName { get; }

		/// <summary>
		/// Gets the type of the bus node.
		/// </summary>
		/// <value>
		/// The type of the bus node.
		/// </value>
		string BusNodeType { get; }

		/// <summary>
		/// Gets the address text shown for this node in the mapping tree. It is only a display
		/// string, so code that needs to compare or sort addresses should not rely on its format.
		/// </summary>
		string DisplayAddress { get; }

		/// <summary>
		/// Gets a value indicating whether this instance has simulation.
		/// </summary>
		/// <value>
		///   <c>true</c> if this instance has simulation; otherwise, <c>false</c>.
		/// </value>
		bool HasSimulation { get; }

		/// <summary>
		/// Gets the icon file.
		/// </summary>
		/// <value>
		/// The icon file.
		/// </value>
		string IconFile { get; }

		/// <summary>
		/// Gets a value indicating whether signal is connected this instance is connected.
		/// </summary>
		/// <value>
		///   <c>true</c> if this instance is connected; otherwise, <c>false</c>.
		/// </value>
		bool IsConnected { get; }

		/// <summary>
		/// Gets the parent.
		/// </summary>
		/// <value>
		/// The parent.
		/// </value>
		ITreeNodeWrapper Parent { get; }

		/// <summary>
		/// Gets the simulated icon.
		/// </summary>
		/// <value>
		/// The simulated icon.
		/// </value>
		string SimulatedIcon { get; }

		/// <summary>
		/// Gets the safe icon.
		/// </summary>
		/// <value>
		/// The safe icon.
		/// </value>
		string SafeIcon { get; }

		/// <summary>
		/// Gets the type.
		/// </summary>
		/// <value>
		/// The type.
		/// </value>
		string Type { get; }
	}
}
