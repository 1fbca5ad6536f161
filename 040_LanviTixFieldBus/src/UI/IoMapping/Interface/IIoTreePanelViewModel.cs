using System.ComponentModel;
using LanviTix.FieldBus.Enum;
using LanviTix.FieldBus.Interfaces;

namespace LanviTix.FieldBus.UI.IoMapping.Interface
{
	/// <summary>
	/// Interface for the tree panel view model
	/// </summary>
	/// <seealso cref="System.ComponentModel.INotifyPropertyChanged" />
	public interface IIoTreePanelViewModel : IIoPanelViewModel, INotifyPropertyChanged
	{
		/// <summary>
		/// Gets the connection site.
		/// </summary>
		/// <value>
		/// The connection site.
		/// </value>
		IConnectionSite ConnectionSite { get; }

		/// <summary>
		/// Gets the signal manager.
		/// </summary>
		/// <value>
		/// The signal manager.
		/// </value>
		ISignalManager SignalManager { get; }

		/// <summary>
		/// Gets or sets the selected controller.
		/// </summary>
		/// <value>
		/// The selected controller.
		/// </value>
		IControllerViewModel SelectedController { get; set; }

		/// <summary>
		/// Inits the field bus providers.
		/// </summary>
		/// <param name="fieldBusProvider">The field bus provider.</param>
		/// <param name="controller">The controller.</param>
		/// <param name="componentFilter">The component filter.</param>
		void InitFieldBusProviders(IFieldBusProvider fieldBusProvider, IControllerViewModel controller, ComponentFilter componentFilter);

		/// <summary>
		/// Loads the nodes.
		/// </summary>
		/// <param name="selectedFieldBusProviderFactory">The selected field bus provider factory.</param>
		/// <param name="controllerVm">The controller view model.</param>
		/// <param name="componentFilter">The component filter.</param>
		void LoadNodes(IFieldBusProviderFactory selectedFieldBusProviderFactory, IControllerViewModel controllerVm, ComponentFilter componentFilter);

		/// <summary>
		/// Refreshes the selected controller.
		/// </summary>
		void RefreshSelectedController();

		/// <summary>
		/// Updates the io tree panel content.
		/// </summary>
		void UpdateIoTreePanelContent();
	}
}
