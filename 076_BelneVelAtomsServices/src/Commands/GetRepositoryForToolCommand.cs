/*
 * Finds or creates an archive folder for a named tool under a device controller's external-files
 * root, using the object store itself as the archive folder. It then records the folder's full
 * name as a string property on the controller, named after the tool. Callers set DeviceController
 * and ToolName, or use the two-argument Execute, and then execute. Repository can be read only
 * after a run, and changing either input clears that state. Static helpers check for or clear a
 * controller's whole folder and test whether a tool property exists.
 */
using System;
using System.Collections.Generic;
using Syritia.ObjectStore;
using Syritia.ObjectStore.DomainObjects;
using BelneVel.Atoms.Device;
using Syritia.Archive;
using System.IO;
using Syritia.ObjectStore.Model;

namespace BelneVel.AtomsServices.Commands
{
    public class GetRepositoryForToolCommand : CommandBase, IGetRepositoryForToolCommand
    {
        private static readonly object lockObject = new object();

        private IDeviceController deviceController = null;
        /// <summary>
        /// Set only at the end of DoExecute and cleared by the DeviceController and ToolName
        /// setters; it gates the Repository getter.
        /// </summary>
        private bool executed = false;
        private string toolName = null;
        /// <summary>
        /// Stays null after a run against a read-only solution, even though executed is then set to
        /// true.
        /// </summary>
        private IArchiveFolder repository;

        public GetRepositoryForToolCommand(IObjectStore objectStore)
            : base(objectStore)
        {
            // empty
        }

        /// <summary>
        /// The tool name is checked before the controller, so when both are invalid the name error
        /// is the one thrown.
        /// </summary>
        public GetRepositoryForToolCommand(IObjectStore objectStore, IDeviceController deviceController, string toolName)
            : this(objectStore)
        {
            if (!IsValidToolName(toolName))
            {
                throw new ArgumentOutOfRangeException("toolName", "You must specify a valid name for your tool.");
            }
            if (deviceController == null)
            {
                throw new ArgumentNullException("deviceController", "You must provide a valid device controller reference.");
            }
            this.toolName = toolName;
            this.deviceController = deviceController;
        }

        public IArchiveFolder ArchiveFolder
        {
            get { return this.ObjectStore as IArchiveFolder; }
        }

        public string ArchiveFolderPath
        {
            // Goes through Repository, so it throws InvalidOperationException until Execute has
            // run.
            get { return this.Repository.FullName; }
        }

        public override string CommandName
        {
            get { return "BelneVel.AddRepositoryForToolCommand"; }
        }

        public IDeviceController DeviceController
        {
            get { return this.deviceController; }
            set
            {
                this.executed = false;
                this.deviceController = value;
            }
        }

        public IArchiveFolder Repository
        {
            get
            {
                if (this.executed == false)
                {
                    throw new InvalidOperationException("You must call the Execute method first to access this.");
                }
                return this.repository;
            }
        }

        public string ToolName
        {
            get { return this.toolName; }
            set
            {
                // An invalid name throws here before anything is assigned, leaving the old name
                // and the executed flag unchanged.
                if (!IsValidToolName(value))
                {
                    throw new InvalidOperationException("The provided string is not a valid tool name.");
                }
                this.executed = false;
                this.toolName = value;
            }
        }

        public static void ClearControllerData(IArchiveFolder archiveFolder, IDeviceController deviceController)
        {
            // Removes the controller's entire root folder, with every tool folder beneath it, when
            // that folder exists.
            string deviceControllerPath = ExternalFilesUtilities.GetRootPath(deviceController);
            if (archiveFolder.FolderExists(deviceControllerPath))
            {
                archiveFolder.GetFolder(deviceControllerPath).Remove();
            }
        }

        public static bool ContainsDataForTool(IDeviceController deviceController, string toolName)
        {
            return AtomsServicesComponent.ContainsProperty(deviceController, toolName);
        }

        public static bool ExistsControllerData(IArchiveFolder archiveFolder, IDeviceController deviceController)
        {
            string deviceControllerPath = ExternalFilesUtilities.GetRootPath(deviceController);
            return archiveFolder.FolderExists(deviceControllerPath);
        }

        /// <summary>
        /// Assigns through the property setters, so an invalid tool throws before execution starts
        /// and executed is reset.
        /// </summary>
        public void Execute(IDeviceController controller, string tool)
        {
            this.DeviceController = controller;
            this.ToolName = tool;
            this.Execute();
        }

        public override void Execute()
        {
            lock (lockObject)            // only one execution at a time across all instances of this command.
            {
                base.Execute();
            }
        }

        protected override void DoExecute()
        {
            // Checked again because the single-argument constructor leaves both inputs unset.
            if (!IsValidToolName(this.ToolName))
            {
                throw new InvalidOperationException("You must provide a valid tool name before calling this.");
            }
            if (this.DeviceController == null)
            {
                throw new InvalidOperationException("You mmust set the DeviceController property to a valid device controller before calling this.");
            }

            // Example: for root path R and tool name Gun the folder is R\Gun. It is created when
            // absent, even if the solution is read-only.
            string folderName = ExternalFilesUtilities.GetRootPath(this.DeviceController) + @"\" + this.ToolName;
            if (!this.ArchiveFolder.FolderExists(folderName))
            {
                this.ArchiveFolder.CreateFolder(folderName);
            }
            // In a read-only solution no property is written and repository stays null.
            if (!this.ObjectStore.Solution.IsReadOnly())
            {
                this.repository = this.ArchiveFolder.GetFolder(folderName);

                // add the named property holding the repository path to the device controller for this tool.
                AtomsServicesComponent.CreateProperty<string>(this.DeviceController, this.ToolName, this.repository.FullName);
            }

            this.executed = true;
        }

        private static bool IsValidToolName(string toolName)
        {
            // Rejects null or empty names and any name containing a character from
            // Path.GetInvalidPathChars.
            return !string.IsNullOrEmpty(toolName) && toolName.IndexOfAny(Path.GetInvalidPathChars()) == -1;
        }
    }
}
