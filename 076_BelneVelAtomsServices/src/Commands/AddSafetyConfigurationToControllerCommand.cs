using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using Syritia.ObjectStore;
using Syritia.Archive;
using BelneVel.Atoms.Device;

namespace BelneVel.AtomsServices.Commands
{
    /// <summary>
    /// Command to add safety configurations to a device controller
    /// </summary>
    [SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling", Justification = "Design")]
    public class AddSafetyConfigurationToControllerCommand : CommandBase
    {
        #region Constructors (1) 

        /// <summary>
        /// Initializes a new instance of the AddSafetyConfigurationCommand class.
        /// </summary>
        /// <param name="objectStore">Reference to object store</param>
        public AddSafetyConfigurationToControllerCommand(IObjectStore objectStore)
            : base(objectStore)
        {
        }

        #endregion Constructors 

        #region Propeties (4) 

        /// <summary>
        /// Gets a name for this command
        /// </summary>
        public override string CommandName
        {
            get { return "BelneVel.AddSafetyConfigurationCommand"; }
        }

        /// <summary>
        /// Gets or sets the device controller.
        /// </summary>
        /// <value>
        /// The device controller.
        /// </value>
        public IDeviceController DeviceController { get; set; }

        /// <summary>
        /// Gets or sets the safety files.
        /// </summary>
        /// <value>
        /// The safety files.
        /// </value>
        public IList<FileInfo> SafetyFiles { get; set; }

        #endregion Propeties 

        #region Methods (1) 

        /// <summary>
        /// Adds safety configuration files.
        /// </summary>
        protected override void DoExecute()
        {
            // First prepare the archive folder for the safety configuration files
            GetRepositoryForToolCommand getFolderCommand = new GetRepositoryForToolCommand(ObjectStore, DeviceController, "SafetyConfig");
            // The folder command runs even when no files are given, so the SafetyConfig folder
            // exists after every execution.
            getFolderCommand.Execute();
            IArchiveFolder safFolder = (ObjectStore as IArchiveFolder).GetFolder(getFolderCommand.ArchiveFolderPath);

            // A null list keeps the existing files, while an empty list removes them all and adds
            // nothing.
            if (SafetyFiles == null)
            {
                return;
            }

            // Every existing file is removed before the new ones are added, so the folder holds
            // exactly the given set.
            foreach (IArchiveFile file in safFolder.Files)
            {
                file.Remove();
            }

            // Add the new safety configuration files
            foreach (FileInfo safetyFile in SafetyFiles)
            {
                safFolder.Add(safetyFile);
            }
        }
        #endregion Methods 
    }
}
