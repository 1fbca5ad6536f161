using System.ComponentModel;
using LanviTix.FieldBus.UI.IoMapping.ViewModel.Selection;

namespace LanviTix.FieldBus.UI.IoMapping.Interface
{
	/// <summary>
	/// Interface for io mapping side panels.
	/// </summary>
	/// <seealso cref="System.ComponentModel.INotifyPropertyChanged" />
	public interface IIoPanelViewModel : INotifyPropertyChanged
	{
		/// <summary>
		/// Gets the type of the panel position.
		/// </summary>
		/// <value>
		/// The type of the panel position.
		/// </value>
		PanelPositionType PanelPositionType { get; }

		/// <summary>
		/// Gets the selected data items.
		/// </summary>
		/// <value>
		/// The selected data items.
		/// </value>
		object[] SelectedDataItems { get; }

		/// <summary>
		/// Clears the nodes.
		/// </summary>
		void ClearNodes();
	}
}
