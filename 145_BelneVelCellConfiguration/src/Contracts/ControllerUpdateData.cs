using BelneVel.Atoms.Device;

namespace BelneVel.CellConfiguration.Contracts
{
    /// <summary>
    /// This class is used by the CellConfiguration to transfer data to the CoreUI/WorkVisual and back.
    /// </summary>
    public class ControllerUpdateData
    {
        /// <summary>
        /// Both references are stored as given, without null checks; the private setters leave them
        /// read-only from outside.
        /// </summary>
        public ControllerUpdateData(IDeviceController catalogCopy, IDeviceController projectCopy)
        {
            CatalogCopy = catalogCopy;
            ProjectCopy = projectCopy;
        }

        /// <summary>
        /// The catalog which will be installed.
        /// </summary>
        public IDeviceController CatalogCopy { get; private set; }

        /// <summary>
        /// The project file system data which will be downloaded.
        /// </summary>
        public IDeviceController ProjectCopy { get; private set; }
    }
}
