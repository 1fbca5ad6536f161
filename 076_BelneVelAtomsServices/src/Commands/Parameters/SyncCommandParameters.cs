using BelneVel.Atoms.Device;

using BelneVel.AtomsServices.Commands;
using BelneVel.AtomsServices.Interfaces;

namespace BelneVel.AtomsServices.Commands.Parameters
{
    /// <summary>
    ///   Alternative way for passing parameters of a <see cref = "SyncCommand" /> that even contains the available default parameters.
    /// </summary>
    public class SyncCommandParameters
    {
        public IDeviceController DeviceController { get; set; }

        /// <summary>
        /// Typed as object, so any file system representation can be passed without a reference to
        /// its type.
        /// </summary>
        public object DeviceControllerFileSystem { get; set; }


        public string[] SelectedObjects { get; set; }
        public string[] IgnoreObjects { get; set; }

        public bool Silent { get; set; }
        public string SourceDescription { get; set; }
        public string TargetDescription { get; set; }
        public bool ThrowOnCancel { get; set; }

        /// <summary>
        ///   Defaults for the synchronize command parameters.
        /// </summary>
        /// <returns>Synchronize command params.</returns>
        public static SyncCommandParameters Default()
        {
            // A fresh object each call, so callers can change it without affecting others.
            return new SyncCommandParameters();
        }
    }
}
