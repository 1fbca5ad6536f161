using System.ComponentModel;
using LanviTix.FieldBus.Interfaces;

namespace LanviTix.FieldBus.UI.IoMapping.Interface
{
	/// <summary>
	/// Interface for the i/o mapping connection side panel
	/// </summary>
	public interface IIoConnectionPanelViewModel : IIoPanelViewModel, INotifyPropertyChanged
	{
		/// <summary>
		/// Inits the connection for <see cref="INode"/>.
		/// </summary>
		/// <param name="node">The <see cref="INode"/>node.</param>
		/// <param name="ioTreePanelViewModel">The <see cref="IIoTreePanelViewModel"/> tree panel view model.</param>
		void InitConnectionForBusNode(INode node, IIoTreePanelViewModel ioTreePanelViewModel);
	}
}
