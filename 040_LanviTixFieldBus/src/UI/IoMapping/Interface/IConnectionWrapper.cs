using LanviTix.FieldBus.Interfaces;

namespace LanviTix.FieldBus.UI.IoMapping.Interface
{
	/// <summary>
	/// Interface for i/o mapping every connection in this context.
	/// </summary>
	public interface IConnectionWrapper : ISelectionIdentWrapper
	{
		/// <summary>
		/// Gets the name of the connection icon.
		/// </summary>
		/// <value>
		/// The name of the connection icon.
		/// </value>
		INodeIcon ConnectionIcon { get; }

		/// <summary>
		/// Gets the data.
		/// </summary>
		/// <value>
		/// The data.
		/// </value>
		IConnection Data { get; }

		/// <summary>
		/// Gets A provider name.
		/// </summary>
		/// <value>
		/// The name of the provider a.
		/// </value>
		string ProviderAName { get; }

		/// <summary>
		/// Gets the name of the provider b.
		/// </summary>
		/// <value>
		/// The name of the provider b.
		/// </value>
		string ProviderBName { get; }

		/// <summary>
		/// Gets the name of the signal a icon.
		/// </summary>
		/// <value>
		/// The name of the signal a icon.
		/// </value>
		INodeIcon SignalAIconName { get; }

		/// <summary>
		/// Gets the name of the signal a.
		/// </summary>
		/// <value>
		/// The name of the signal a.
		/// </value>
		string SignalAName { get; }

		/// <summary>
		/// Gets the name of the signal b icon.
		/// </summary>
		/// <value>
		/// The name of the signal b icon.
		/// </value>
		INodeIcon SignalBIconName { get; }

		/// <summary>
		/// Gets the name of the signal b.
		/// </summary>
		/// <value>
		/// The name of the signal b.
		/// </value>
		string SignalBName { get; }
	}
}
