using System.Collections.ObjectModel;
using LanviTix.FieldBus.Interfaces;

namespace LanviTix.FieldBus.UI.IoMapping.Interface
{
	/// <summary>
	/// Interface Io-Mapping view model
	/// </summary>
	public interface IIoMappingViewModel
	{
		/// <summary>
		/// Gets the io connection panel.
		/// </summary>
		/// <value>
		/// The io connection panel.
		/// </value>
		IIoConnectionPanelViewModel IoConnectionPanel { get; }

		/// <summary>
		/// Gets the io tree panel left.
		/// </summary>
		/// <value>
		/// The io tree panel left.
		/// </value>
		IIoTreePanelViewModel IoTreePanelLeft { get; }

		/// <summary>
		/// Gets the io tree panel right.
		/// </summary>
		/// <value>
		/// The io tree panel right.
		/// </value>
		IIoTreePanelViewModel IoTreePanelRight { get; }

		/// <summary>
		/// Gets the main connections manager.
		/// </summary>
		/// <value>
		/// The main connections manager.
		/// </value>
		IMainConnectionManager MainConnectionManager { get; }

		/// <summary>
		/// Gets the selected field bus provider factory.
		/// </summary>
		/// <value>
		/// The selected field bus provider factory.
		/// </value>
		IFieldBusProviderFactory SelectedFieldBusProviderFactory { get; }

		/// <summary>
		/// Gets the controllers.
		/// </summary>
		/// <value>
		/// The controllers.
		/// </value>
		ObservableCollection<IControllerViewModel> Controllers { get; }

		/// <summary>
		/// Gets or sets the specified field bus provider.
		/// </summary>
		/// <value>
		/// The specified field bus provider. (might be null)
		/// </value>
		IFieldBusProvider SpecifiedFieldBusProvider { get; set; }

		/// <summary>
		/// Clears the property dialog.
		/// </summary>
		void ClearPropertyDialog();

		/// <summary>
		/// Initializes this instance.
		/// </summary>
		void Initialize();

		/// <summary>
		/// Updates the ui.
		/// </summary>
		void UpdateUi();

		/// <summary>
		/// Updates the UI.
		/// </summary>
		/// <param name="controllerVms">The controller vms.</param>
		void UpdateUi(System.Collections.Generic.IEnumerable<IControllerViewModel> controllerVms);
	}
}
