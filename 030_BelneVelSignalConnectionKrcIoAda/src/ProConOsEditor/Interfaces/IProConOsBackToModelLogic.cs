using BelneVel.SignalConnection.KrcIoAdapter.ProConOsEditor;

using BelneVel.AtomsServices.Interfaces;
using BelneVel.Atoms.Device;
using BelneVel.CoreUtil.Logging;

using Syritia.ObjectStore;

namespace BelneVel.SignalConnection.KrcIoAdapter.ProConOsEditor.Interfaces
{
    /// <summary>
    /// This is used to update and create a controller file model relevant in 2 cases:
    /// - if the ProConOs source was backed up before setting ControllerFile ProConOsXml
    /// - to implicit backup other archive content after setting ControllerFile ProConOsXml
    ///
    /// It is called:
    /// - implicit from ControllerFileDataAdapter of the ControllerFile ProConOsXml
    /// - implicit from ProConosComponentEditorViewModel.WriteXml
    ///
    /// Note: the model backup will only be done if needed. 
    /// This is done when the <see cref="BelneVel.SignalConnection.KrcIoAdapter.ProConOsEditor.IProConOsEditorViewModel" /> is initialized. 
    /// After user changes something the backup preparation started with TransactionBegin. 
    /// </summary>
    public interface IProConOsBackToModelLogic
    {
        /// <summary>
        /// Gets the logger.
        /// </summary>
        /// <value>The logger.</value>
        IOutputWindow Logger { get; }

        /// <summary>
        /// Provides the object store.
        /// </summary>
        /// <value>The object store.</value>
        IObjectStore ObjectStore { get; set; }

        /// <summary>
        /// Provides the transaction service.
        /// </summary>
        /// <value>The transaction service.</value>
        ITransactionService TransactionService { get; }

        /// <summary>
        /// Returns the last ProConOs back to model checksum.
        /// </summary>
        /// <param name="controller">The controller.</param>
        /// <returns>The last ProConOs back to model checksum.</returns>
        string GetLastProConOsBackToModelChecksum(IDeviceController controller);

        /// <summary>
        /// Runs the task that updated and exports the controller file model relevant in 2 cases:
        ///   - if the ProConOs source was backed up before setting ControllerFile ProConOsXml
        ///   - to implicit backup in the archive
        /// in case of ControllerFileDataAdapter of the ControllerFile ProConOsXml is executed
        /// This is done when the case is ControllerFileDataAdapter then force update is turned automatically on.
        /// </summary>
        /// <param name="controller">The controller relevant the fdt file.</param>
        /// <param name="forceUpdate">The force update.</param>
        void Run(IDeviceController controller, bool forceUpdate);

        /// <summary>
        /// Sets the last ProConOs back to model checksum.
        /// </summary>
        /// <param name="controller">The controller.</param>
        /// <param name="file">The file.</param>
        void SetLastProConOsBackToModelChecksum(IDeviceController controller, IExternalFile file);
    }
}
