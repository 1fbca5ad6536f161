using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using Syritia.Archive;
using Syritia.Fdt.Container;
using Syritia.ObjectStore;
using Syritia.ObjectStore.DomainObjects;
using BelneVel.Atoms;
using BelneVel.Atoms.Device;
using BelneVel.AtomsServices.Commands;
using BelneVel.AtomsServices.Interfaces;
using BelneVel.AtomsServicesInterfaces;
using BelneVel.CoreUtil.Logging;

namespace BelneVel.BrisaLio.SolutionUpdateUtilities
{
    /// <summary>
    /// Base of the updaters of one solution version: walks the cells of the opened solution, updates each device
    /// controller, then the controller's tools (its FDT project in "Fdt/Fdt.fdt" and its signal connections in
    /// "VC/vc.cnl", "vc.grp", "vc.spl"). Derived updaters override the steps their version changes.
    /// </summary>
    public abstract class SolutionUpdaterBase : IUpdater
    {
        private const string FdtToolName = "Fdt";

        private const string FdtProjectFileName = "Fdt.fdt";

        private const string VcToolName = "VC";

        private static readonly string[][] SignalFiles =
        {
            new[] { "vc.cnl", "ArrayOfConnection" },
            new[] { "vc.grp", "ArrayOfGroupSignal" },
            new[] { "vc.spl", "ArrayOfSplitSignal" }
        };

        /// <summary>
        /// Raised by <see cref="ReportProgress"/>.
        /// </summary>
        public event ProgressChangedEventHandler ProgressChanged;

        /// <summary>
        /// Gets the store the solution was opened in.
        /// </summary>
        protected IObjectStore OriginalStore { get; private set; }

        /// <summary>
        /// Gets the store that holds the solution being changed.
        /// </summary>
        protected IObjectStore HelperStore { get; private set; }

        /// <summary>
        /// Gets the version of the solution before this update.
        /// </summary>
        protected Version SolutionVersion { get; private set; }

        /// <summary>
        /// Gets the file of the solution.
        /// </summary>
        protected string SolutionFileName { get; private set; }

        /// <summary>
        /// Gets the logger of the update.
        /// </summary>
        protected DebugLogger Logger { get; } = new DebugLogger(DebugLogger.DefaultCategory);

        /// <summary>
        /// Gets the atoms services of the helper store's program.
        /// </summary>
        protected IAtomsServices AtomsServices => this.HelperStore.GetService<IAtomsServices>();

        /// <summary>
        /// Gets the FDT container of the helper store's program; null where the program has none.
        /// </summary>
        protected ISyritiaFdtContainer FdtContainer => this.HelperStore.GetService<ISyritiaFdtContainer>();

        /// <summary>
        /// Gets the file archive of the solution's working project (the controllers' tool folders).
        /// </summary>
        protected IArchiveFolder HelperArchiveFolder => (this.HelperStore.Solution.WorkingProject as IDomainRoot)?.CustomFileArchive;

        /// <inheritdoc />
        public void Initialize(IObjectStore originalStore, IObjectStore helperStore, Version solutionVersion, string solutionFileName)
        {
            this.OriginalStore = originalStore ?? throw new ArgumentNullException(nameof(originalStore));
            this.HelperStore = helperStore ?? throw new ArgumentNullException(nameof(helperStore));
            this.SolutionVersion = solutionVersion ?? throw new ArgumentNullException(nameof(solutionVersion));
            this.SolutionFileName = solutionFileName;
        }

        /// <summary>
        /// Updates every cell of the opened solution in one transaction; the first cell that does not succeed ends
        /// the update with its result.
        /// </summary>
        /// <returns>Success when every cell was updated.</returns>
        public virtual UpdateResult UpdateSolution()
        {
            var project = this.HelperStore.Solution.WorkingProject;
            if (project == null)
            {
                return UpdateResult.Success;
            }

            bool started = this.HelperStore.CurrentTransactionDomain.StartTransactionIf(this.GetType().Name);
            try
            {
                foreach (ICell cell in project.Select<ICell>(true).ToList())
                {
                    UpdateResult result = this.UpdateCell(cell);
                    if (result != UpdateResult.Success)
                    {
                        this.HelperStore.CurrentTransactionDomain.RollbackTransaction(started);
                        return result;
                    }
                }

                this.HelperStore.CurrentTransactionDomain.CommitTransaction(started);
                return UpdateResult.Success;
            }
            catch (Exception)
            {
                this.HelperStore.CurrentTransactionDomain.RollbackTransaction(started);
                throw;
            }
        }

        /// <summary>
        /// Updates the solution open in <paramref name="objectStore"/>; anything but success is a
        /// <see cref="NotSupportedException"/>.
        /// </summary>
        public void Upgrade(IObjectStore objectStore, Version solutionVersion, string fileName, string serverPath)
        {
            this.Initialize(objectStore, objectStore, solutionVersion, fileName);
            if (this.UpdateSolution() != UpdateResult.Success)
            {
                throw new NotSupportedException();
            }
        }

        /// <summary>
        /// Updates each device controller of the cell and then its tools; a controller replaced by its update is
        /// removed once its tools were taken over.
        /// </summary>
        protected virtual UpdateResult UpdateCell(ICell theCell)
        {
            foreach (IDeviceController controller in theCell.DeviceControllers.ToList())
            {
                this.ReportProgress(1, "Update controller " + controller.GetObjectLogName());
                IDeviceController newController = this.UpdateDeviceController(controller);
                this.UpdateToolsForController(newController, controller);
                if (newController != controller)
                {
                    controller.Remove();
                }
            }

            return UpdateResult.Success;
        }

        /// <summary>
        /// Updates one device controller; returns the controller that takes its place (the same one unless an
        /// updater replaces it).
        /// </summary>
        protected virtual IDeviceController UpdateDeviceController(IDeviceController deviceController)
        {
            return deviceController;
        }

        /// <summary>
        /// Updates the FDT project, then the signal connections of the controller.
        /// </summary>
        protected virtual void UpdateToolsForController(IDeviceController newController, IDeviceController oldController)
        {
            this.UpdateAllFdtProjects(newController, oldController);
            this.UpdateSignalConnections(newController, oldController);
        }

        /// <summary>
        /// Loads the old controller's FDT project into the FDT container, lets <see cref="UpdateFdtProject"/> change
        /// it and stores it as the new controller's FDT project. Nothing happens where the controller has no FDT
        /// project or the program no FDT container or storage handler.
        /// </summary>
        protected void UpdateAllFdtProjects(IDeviceController newController, IDeviceController oldController)
        {
            IArchiveFolder archive = this.HelperArchiveFolder;
            IArchiveFile source = archive?.GetFolder(oldController.GetRootPath()).GetFolder(FdtToolName).GetFile(FdtProjectFileName);
            ISyritiaFdtContainer container = this.FdtContainer;
            var storageHandler = this.HelperStore.GetService<IStorageHandler>();
            if (source == null || !source.Exists || container == null || storageHandler == null)
            {
                return;
            }

            var file = new FileInfo(Path.GetTempFileName());
            try
            {
                source.Copy(file, false, true);
                IProject fdtProject;
                using (FileStream stream = file.OpenRead())
                {
                    fdtProject = storageHandler.LoadProject(stream) as IProject;
                }

                if (fdtProject == null)
                {
                    this.Logger.WriteError("The FDT project of " + oldController.GetObjectLogName() + " cannot be loaded.");
                    return;
                }

                container.LoadProject(fdtProject);
                try
                {
                    this.UpdateFdtProject(fdtProject, newController);
                    storageHandler.SaveProject(fdtProject, file.FullName);
                }
                finally
                {
                    container.CloseProject();
                }

                file.CopyFiles(archive.GetFolder(newController.GetRootPath()).CreateFolder(FdtToolName).CreateFile(FdtProjectFileName));
            }
            finally
            {
                file.Delete();
            }
        }

        /// <summary>
        /// Changes the FDT project of a controller; nothing in the base.
        /// </summary>
        protected virtual void UpdateFdtProject(IProject fdtProject, IDeviceController newController)
        {
        }

        /// <summary>
        /// Changes the signal connections, group signals and split signals of a controller: the old ones are those
        /// the old controller's files hold, the new ones start as the new controller's files. Nothing in the base.
        /// </summary>
        protected virtual void ProcessSignals(
            IDeviceController oldController,
            IDeviceController newController,
            XElement oldConnections,
            XElement newConnections,
            XElement oldGroups,
            XElement newGroups,
            XElement oldSplits,
            XElement newSplits)
        {
        }

        /// <summary>
        /// Raises <see cref="ProgressChanged"/>.
        /// </summary>
        protected void ReportProgress(int progressPercentage, string description)
        {
            this.ProgressChanged?.Invoke(this, new System.ComponentModel.ProgressChangedEventArgs(progressPercentage, description));
        }

        private static XElement ReadSignalFile(IArchiveFolder folder, string fileName, string rootName)
        {
            IArchiveFile file = folder.GetFile(fileName);
            if (!file.Exists)
            {
                return new XElement(rootName);
            }

            using (Stream stream = file.OpenRead())
            {
                return XElement.Load(stream);
            }
        }

        /// <summary>
        /// Writes the signal file of a controller where its content differs from what the controller holds.
        /// </summary>
        private static void WriteSignalFile(IArchiveFolder archive, IDeviceController controller, string[] signalFile, XElement content)
        {
            IArchiveFolder folder = archive.GetFolder(controller.GetRootPath()).GetFolder(VcToolName);
            if (XNode.DeepEquals(ReadSignalFile(folder, signalFile[0], signalFile[1]), content))
            {
                return;
            }

            folder = archive.GetFolder(controller.GetRootPath()).CreateFolder(VcToolName);
            using (Stream stream = folder.CreateFile(signalFile[0]).OpenWrite())
            {
                content.Save(stream);
            }
        }

        /// <summary>
        /// Reads both controllers' signal files, lets <see cref="ProcessSignals"/> change them and writes back those
        /// that changed. For a controller kept by its update both sides are read from its own files, and its files
        /// take the new side followed by what is left of the old side that the new side does not hold.
        /// </summary>
        private void UpdateSignalConnections(IDeviceController newController, IDeviceController oldController)
        {
            IArchiveFolder archive = this.HelperArchiveFolder;
            if (archive == null)
            {
                return;
            }

            IArchiveFolder oldFolder = archive.GetFolder(oldController.GetRootPath()).GetFolder(VcToolName);
            IArchiveFolder newFolder = archive.GetFolder(newController.GetRootPath()).GetFolder(VcToolName);
            var oldSide = SignalFiles.Select(f => ReadSignalFile(oldFolder, f[0], f[1])).ToArray();
            var newSide = SignalFiles.Select(f => ReadSignalFile(newFolder, f[0], f[1])).ToArray();
            this.ProcessSignals(oldController, newController, oldSide[0], newSide[0], oldSide[1], newSide[1], oldSide[2], newSide[2]);

            for (int i = 0; i < SignalFiles.Length; i++)
            {
                if (newController == oldController)
                {
                    List<XElement> kept = newSide[i].Elements().ToList();
                    newSide[i].Add(oldSide[i].Elements().Where(o => !kept.Any(n => XNode.DeepEquals(n, o))).ToList());
                }
                else
                {
                    WriteSignalFile(archive, oldController, SignalFiles[i], oldSide[i]);
                }

                WriteSignalFile(archive, newController, SignalFiles[i], newSide[i]);
            }
        }
    }
}
