/*
 * Contract that sits between the fieldbus view and the Syritia signal layer. It converts signal
 * providers into node trees filtered by an IoFilter, lists bus nodes and device controllers, saves
 * a signal's name and IEC type through a provider, and selects and activates a controller.
 * LangTextManipulation is built from this mediator and a controller key.
 */
namespace LanviTix.FieldBus.Wov.Interfaces
{
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using Syritia.ObjectStore.DomainObjects;
    using Syritia.SignalConnection;
    using BelneVel.Atoms.Device;
    using LanviTix.FieldBus.Interfaces;
    using LanviTix.FieldBus.UI.IoMapping.ViewModel;

    public interface ITopologyMediator
    {
        /// <summary>
        /// Both namespaces declare an ISignalProvider, so the Syritia one is written out in full
        /// here, and the fieldbus one is used in SaveSignal.
        /// </summary>
        IEnumerable<INode> Convert(ReadOnlyCollection<Syritia.SignalConnection.ISignalProvider> signalProviders, IoFilter ioFilter);

        IList<ISignalsBusNode> GetAllBusNodes();

        INode GetBusNodesRecursive(Syritia.SignalConnection.ISignalProvider signalProvider, ITreeItem signalProviderTreeItem, IoFilter ioFilter);

        IDomainObjectList<IDeviceController> GetDeviceControllers();

        /// <summary>
        /// saves the signal.
        /// </summary>
        /// <param name="provider">The signal provider.</param>
        /// <param name="signal">The signal to sync.</param>
        /// <param name="signalName">The signals name.</param>
        /// <param name="iecType">The signals type.</param>
        void SaveSignal(LanviTix.FieldBus.Interfaces.ISignalProvider provider, IProjectSignal signal, string signalName, IecType iecType);

        void SetSelectedControllerAndActivate(IDeviceController controller);
    }
}
