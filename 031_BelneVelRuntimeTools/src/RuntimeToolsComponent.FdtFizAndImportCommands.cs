/*
 * Implements the runtime tools component's command handlers and their enable/disable callbacks:
 * FDT project watch editing, packing device or archive files into zipped fiz packages, dumping DTM
 * parameters to a text file, collecting the selected domain objects, and importing catalog files.
 * Most state callbacks look at the single selected object and at the value of the
 * "BelneVel.ActiveDeviceController" context to decide whether the matching handler can run. The
 * three fiz exports share one sequence: choose a target in a save dialog, copy files into a fresh
 * GUID-named temp folder, delete any existing target, zip the folder with a "-version=N" comment,
 * then delete the temp folder. Most handlers catch any exception and show its message and stack
 * trace in a message box. The two catalog imports instead open a second object store on the chosen
 * file and copy its content into this component's store inside a transaction.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Forms;
using Syritia.Archive;
using Syritia.Components;
using Syritia.ObjectStore;
using Syritia.ObjectStore.DomainObjects;
using Syritia.UIFramework;

namespace BelneVel.RuntimeTools
{
	using System.Collections.Generic;
	using System.Linq;
	using System.Windows;

	using Syritia.Archive;
	using Syritia.Components;
	using Syritia.Fdt.Container;
	using IProject = Syritia.Fdt.Container.IProject;
	using Syritia.ObjectStore;
	using Syritia.ObjectStore.DomainObjects;
	using Syritia.ObjectStore.Model;
	using Syritia.UIFramework;

	using BelneVel.AFApplicationCore;
	using BelneVel.AtomsServices;
	using BelneVel.AtomsServices.Commands;
	using BelneVel.CoreUtil.IO.Compression.Zip;
	using BelneVel.Dtms.Common;
	using BelneVel.Dtms.Profinet;
	using BelneVel.RuntimeTools.AdvancedImport;
	using BelneVel.RuntimeTools.Configuration;
	using BelneVel.RuntimeTools.Interfaces;
	using BelneVel.RuntimeTools.KinematicTools.Import;
	using BelneVel.RuntimeTools.WatchEditor;
	using BelneVel.SignalConnection.Common;

	using AF = BelneVel.Atoms.Device;

	///<summary>
	///The platform component for the runtime tools.
	///</summary>
	public partial class RuntimeToolsComponent
        : SyritiaComponent, BelneVel.Interfaces.ImportExportWizard.IImportExportFactory, ISmartPadService
	{
        #region Private methods

        /// <summary>
        /// Gets the state of the FDT project export command.
        /// </summary>
        /// <param name="context">The context.</param>
        /// <param name="parameters">Options for controlling the operation.</param>
        private CommandStates FdtProjectExportCommandState(object context, object[] parameters)
        {

            // Enabled only when a device controller is selected and it is not the active device
            // controller; selecting the active device disables the command, while selecting any
            // device when none is active enables it.
            AF.IDeviceController device = null;
            device = ExtensionMethods.GetSingleSelectedObject(UiFramework) as AF.IDeviceController;
            if (device == null)
            {
                return CommandStates.Disabled;
            }
            AF.IDeviceController activeDevice = null;
            IContext activeDeviceContext = this.UiFramework.GetContext("BelneVel.ActiveDeviceController");
            activeDevice = activeDeviceContext.Value as AF.IDeviceController;
            if (activeDevice == null)
            {
                return CommandStates.Enabled;
            }
            // Equals decides identity here, so two different controller instances that compare
            // equal still count as the active device.
            if (!activeDevice.Equals(device))
            {
                return CommandStates.Enabled;
            }

            return CommandStates.Disabled;
        }

        /// <summary>
        /// Handler for the FDT watch editor command.
        /// </summary>
        /// <param name="context">The context.</param>
        /// <param name="parameters">Options for controlling the operation.</param>
        private void FdtWatchEditor(object context, object[] parameters)
        {
            // Finds the device's Fdt.fdt archive file and copies it to disk. It loads the file
            // through the storage handler, hands the project to the FDT container, shows the watch
            // window, then closes the project and deletes the temp copy.
            try
            {
            	// The state callback only enables this command for a selected device controller;
            	// any other selected type would make this cast throw, and the catch block reports
            	// it.
            	AF.IDeviceController device = (AF.IDeviceController)ExtensionMethods.GetSingleSelectedObject(UiFramework);

	            ISyritiaFdtContainer syritiaFdtContainer;
            	IStorageHandler storageHandler;
				string fdtProjectPath;
	            IArchiveFolder folder;

	            // The object store doubles as the archive root; if it is not an IArchiveFolder the
	            // method returns without doing anything.
	            IObjectStore objectStore = (IObjectStore)GetService(typeof(IObjectStore));
            	{
            		syritiaFdtContainer = (ISyritiaFdtContainer)GetService(typeof(ISyritiaFdtContainer));
            		storageHandler = (IStorageHandler)GetService(typeof(IStorageHandler));
	            	fdtProjectPath = ExternalFilesUtilities.GetRootPath(device);
            		folder = objectStore as IArchiveFolder;
            	}

            	if (folder == null)
            	{
            		return;
            	}

            	// Looks only at the direct subfolders of the device's root path for one named
            	// exactly "Fdt" (case-sensitive string Equals) and takes its Fdt.fdt file;
            	// archiveFile is null when no such folder exists.
            	IArchiveFile archiveFile = folder.GetFolder(fdtProjectPath)
					.Folders
					.Where(folder1 => "Fdt".Equals(folder1.Name))
					.Select(folder1 => folder1.GetFile("Fdt.fdt"))
					.FirstOrDefault();

	            if (syritiaFdtContainer == null)
	            {
		            return;
	            }

            	// Locking the container instance keeps load, show and close together against other
            	// code in this process that locks the same instance.
            	lock (syritiaFdtContainer)
	            {
					IProject actualProject = null;
	            	if (archiveFile == null)
	            	{
	            		return;
	            	}

            	    // The archive file is copied into the system temp directory so that it can be
            	    // opened as an ordinary FileStream for the storage handler.
            	    FileInfo fileInfo = archiveFile.Copy(new DirectoryInfo(Path.GetTempPath()), false, true);
					using (FileStream stream = fileInfo.OpenRead())
					{
						// Without a storage handler service, actualProject stays null and no watch
						// window is shown.
						if (storageHandler != null)
						{
							actualProject = storageHandler.LoadProject(stream) as IProject;
						}
					}

	            	// The project has to be loaded into the container before the watch window
	            	// receives it, and it is closed as soon as Show returns.
	            	syritiaFdtContainer.LoadProject(actualProject);
	            	if (actualProject != null)
	            	{
	            		WatchWindow.Show("FDT Watch Window", device.DisplayName, actualProject, actualProject.GetType());
	            	}

			        syritiaFdtContainer.CloseProject();
					fileInfo.Delete();
	            }
            }
            catch (Exception ex)
            {
                // The exception message becomes the box text and the stack trace becomes its
                // caption.
                System.Windows.Forms.MessageBox.Show(ex.Message, ex.StackTrace, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Gets the state of the FDT watch editor command.
        /// </summary>
        /// <param name="context">The context.</param>
        /// <param name="parameters">Options for controlling the operation.</param>
        private CommandStates FdtWatchEditorCommandState(object context, object[] parameters)
        {
            // Uses the same rule as the FDT project export state: a selected device controller
            // that is not the active one.
            AF.IDeviceController device = null;
            device = ExtensionMethods.GetSingleSelectedObject(UiFramework) as AF.IDeviceController;
            if (device == null)
            {
                return CommandStates.Disabled;
            }
            AF.IDeviceController activeDevice = null;
            IContext activeDeviceContext = this.UiFramework.GetContext("BelneVel.ActiveDeviceController");
            activeDevice = activeDeviceContext.Value as AF.IDeviceController;
            if (activeDevice == null)
            {
                return CommandStates.Enabled;
            }
            if (!activeDevice.Equals(device))
            {
                return CommandStates.Enabled;
            }

            return CommandStates.Disabled;
        }


        /// <summary>
        /// Builds a version 2 fiz from the current selection. A device controller contributes its
        /// external files, an archive folder contributes every file in its whole subtree, and a
        /// single external file contributes itself.
        /// </summary>
        private void Fiz2ExportWoV(object context, object[] parameters)
        {
            try
            {
                SaveFileDialog SaveFileDialog = new SaveFileDialog()
                {
                    Title = "Fiz Export WoV",
                    Filter = "Fast Installation File V2 (*.fiz)|*.fiz",
                };

                if (SaveFileDialog.ShowDialog() == DialogResult.OK)
                {


                    object domainObject = ExtensionMethods.GetSingleSelectedObject(UiFramework);

                    List<AF.IExternalFile> externalFiles = new List<AF.IExternalFile>();

                    AF.IDeviceController deviceController = domainObject as AF.IDeviceController;
                    if (deviceController != null)
                    {
                        externalFiles.AddRange(deviceController.ExternalFiles);
                    }
                    else
                    {
                        IArchiveFolder archiveFolder = domainObject as IArchiveFolder;
                        if (archiveFolder != null)
                        {
                            // Walks the folder tree breadth-first: each dequeued folder queues its
                            // subfolders, then has its own files turned into external files
                            // through an archive-file URI.
                            Queue<IArchiveFolder> folders = new Queue<IArchiveFolder>();
                            folders.Enqueue(archiveFolder);
                            while (folders.Count != 0)
                            {
                                IArchiveFolder folder = folders.Dequeue();
                                foreach (IArchiveFolder subfolder in folder.Folders)
                                {
                                    folders.Enqueue(subfolder);
                                }

                                externalFiles.AddRange(folder.Files.Select(archiveFile =>
                                    ExternalFilesUtilities.GetExternalFile(
                                        AtomsServices,
                                        ExternalFilesUtilities.CreateArchiveFileUri(archiveFile.FullName))));
                            }
                        }
                        else
                        {
                            AF.IExternalFile externalFile = domainObject as AF.IExternalFile;
                            if (externalFile != null)
                            {
                                externalFiles.Add(externalFile);
                            }
                        }
                    }

                    // With nothing collected the method returns before any temp folder is created
                    // or any existing target file is deleted.
                    if (externalFiles.Count == 0)
                    {
                        return;
                    }

                    // A GUID-named folder under the temp path keeps each export's staging files
                    // apart from any other export.
                    string DirName = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString());
                    Directory.CreateDirectory(DirName);

                    foreach (AF.IExternalFile externalFile in externalFiles)
                    {
                        // The manifest's ActionParameter becomes the relative path inside the
                        // package, with every ':' turned into a folder separator; for example
                        // "A:B:c.xml" is staged as DirName\A\B\c.xml.
                        FileInfo stationFile = new FileInfo(Path.Combine(DirName, (externalFile).Manifest.ActionParameter.Replace(':', '\\')));
                        // Parent folders are created first so that nested package paths can be
                        // written.
                        if (stationFile.Directory != null && !stationFile.Directory.Exists)
                        {
                            stationFile.Directory.Create();
                        }

                        ExternalFilesUtilities.GetArchiveFile(externalFile, ObjectStore).Copy(stationFile, false, true);
                    }

                    // An existing target is removed before the zip is created; its read-only flag
                    // is cleared first because File.Delete refuses read-only files.
                    if (File.Exists(SaveFileDialog.FileName))
                    {
                        FileInfo fileInfo = new FileInfo(SaveFileDialog.FileName);
                        if (fileInfo.IsReadOnly)
                        {
                            fileInfo.IsReadOnly = false;
                        }

                        File.Delete(SaveFileDialog.FileName);
                    }

                    using (ZipFile ZipFile = new ZipFile(SaveFileDialog.FileName))
                    {
                        // The version marker is fixed at 2 here, whereas the other two exports
                        // derive it from the chosen filter.
                        ZipFile.Comment = @"-version=2";
                        ZipFile.AddDirectory(DirName);
                        ZipFile.Save();
                    }

                    Directory.Delete(DirName, true);
                }
            }
            catch (Exception ex)
            {
                System.Windows.Forms.MessageBox.Show(ex.Message, ex.StackTrace, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Enabled for exactly the three selection types the handler knows how to collect from:
        /// device controller, external file or archive folder.
        /// </summary>
        private CommandStates Fiz2ExportWoVCommandState(object context, object[] parameters)
        {
            object domainObject = ExtensionMethods.GetSingleSelectedObject(UiFramework);

            if (domainObject is AF.IDeviceController)
            {
                return CommandStates.Enabled;
            }

            if (domainObject is AF.IExternalFile)
            {
                return CommandStates.Enabled;
            }

            if (domainObject is IArchiveFolder)
            {
                return CommandStates.Enabled;
            }

            return CommandStates.Disabled;
        }

        /// <summary>
        /// Handler for the Fiz export command.
        /// Exports the configuration of the active device in a fiz file of choice.
        /// </summary>
        /// <param name="context">The context.</param>
        /// <param name="parameters">Options for controlling the operation.</param>
        private void FizExport(object context, object[] parameters)
        {
            // Exports to a fiz package in one of two formats chosen through the dialog filter: V1
            // writes the Signal Engine build output, and V2 copies the active device's external
            // files after transforming the project. V2 is preselected.
            try
            {
                SaveFileDialog SaveFileDialog = new SaveFileDialog()
                {
                    Title = "Fiz Export",
                    Filter = "Fast Installation File V1 (*.fiz)|*.fiz|Fast Installation File V2 (*.fiz)|*.fiz",
                    FilterIndex = 2,
                };

                if (SaveFileDialog.ShowDialog() == DialogResult.OK)
                {
                    string DirName = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString());
                    Directory.CreateDirectory(DirName);

                    // FilterIndex is 1-based and reflects the filter the user picked, so the same
                    // value also selects the version number written into the zip comment.
                    if (SaveFileDialog.FilterIndex == 1) // V1 only Signal Engine files
                    {
                        IList<IConfigurationBuildResult> buildResults = this.XmlGenerationService.Build();

                        foreach (IConfigurationBuildResult buildResult in buildResults)
                        {
                            // Drops the first segment of the build result's directory; for example
                            // "Root\Cfg\Sub" is staged under DirName\Cfg\Sub. A directory without
                            // '\' gives IndexOf -1, so Substring(0) keeps the whole directory.
                            string fileName = Path.Combine(DirName, buildResult.Directory.Substring(buildResult.Directory.IndexOf('\\') + 1));
                            if (!Directory.Exists(fileName))
                            {
                                Directory.CreateDirectory(fileName);
                            }

                            // FileMode.Create overwrites a file of the same name that an earlier
                            // build result already wrote.
                            using (FileStream FileStream = new FileStream(Path.Combine(fileName, buildResult.FileName), FileMode.Create))
                            {
                                FileStream.Write(buildResult.Content, 0, buildResult.Content.Length);
                                FileStream.Close();
                            }
                        }
                    }
                    else // V2 all assigned files of the active device
                    {
                        // V2 takes the active device from the context and ignores the current
                        // selection.
                        AF.IDeviceController device = UiFramework.GetContext("BelneVel.ActiveDeviceController").Value as AF.IDeviceController;

						// transform the project to valid version
						this.TransformationService.TransformProject();

                        // The project transformation has already run by this point even when no
                        // device is active; in that case the package is still written, just with
                        // an empty folder.
                        if (device != null)
                        {
                            foreach (AF.IExternalFile externalFile in device.ExternalFiles)
                            {
                                // Uses the same ActionParameter-to-path mapping as the WoV
                                // exports, so ':' separators become subfolders.
                                FileInfo stationFile = new FileInfo(Path.Combine(DirName, (externalFile).Manifest.ActionParameter.Replace(":", "\\")));
                                if (stationFile.Directory != null && !stationFile.Directory.Exists)
                                {
                                    stationFile.Directory.Create();
                                }

                                ExternalFilesUtilities.GetArchiveFile(externalFile, ObjectStore).Copy(stationFile, false, true);
                            }
                        }
                    }

                    if (File.Exists(SaveFileDialog.FileName))
                    {
                        FileInfo fileInfo = new FileInfo(SaveFileDialog.FileName);
                        if (fileInfo.IsReadOnly)
                        {
                            fileInfo.IsReadOnly = false;
                        }

                        File.Delete(SaveFileDialog.FileName);
                    }

                    using (ZipFile ZipFile = new ZipFile(SaveFileDialog.FileName))
                    {
                        // For example, choosing the V2 filter writes the comment "-version=2".
                        ZipFile.Comment = string.Format(CultureInfo.InvariantCulture, "-version={0}", SaveFileDialog.FilterIndex);
                        ZipFile.AddDirectory(DirName);
                        ZipFile.Save();
                    }

                    Directory.Delete(DirName, true);
                }
            }
            catch (Exception ex)
            {
                System.Windows.Forms.MessageBox.Show(ex.Message, ex.StackTrace, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Gets the state of the Fiz export command.
        /// </summary>
        /// <param name="context">The context.</param>
        /// <param name="parameters">Options for controlling the operation.</param>
        private CommandStates FizExportCommandState(object context, object[] parameters)
        {
            // Depends only on the active device controller, even though the V1 branch of the
            // handler never reads it.
            AF.IDeviceController device = UiFramework.GetContext("BelneVel.ActiveDeviceController").Value as AF.IDeviceController;
            if (device == null)
            {
                return CommandStates.Disabled;
            }

            return CommandStates.Enabled;
        }

        /// <summary>
        /// Handler for the Fiz export command without Signal Engine files.
        /// Exports the external files of the selected or active device in a fiz file of choice.
        /// </summary>
        /// <param name="context">The context.</param>
        /// <param name="parameters">Options for controlling the operation.</param>
        private void FizExportWoV(object context, object[] parameters)
        {
            // Exports a device's files without the Signal Engine output, using the selected device
            // or else the active one. V2 copies every external file to its manifest path, while V1
            // copies only files whose ActionParameter names a configured fieldbus configuration
            // file.
            try
            {
                // use a SaveFile dialog to get the name for the file
                SaveFileDialog SaveFileDialog = new SaveFileDialog()
                {
                    Title = "Fiz Export WoV",
                    Filter = "Fast Installation File V1 (*.fiz)|*.fiz|Fast Installation File V2 (*.fiz)|*.fiz",
                    FilterIndex = 2
                };

                if (SaveFileDialog.ShowDialog() == DialogResult.OK)
                {
                    string tempPath = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString());
                    System.IO.Directory.CreateDirectory(tempPath);

                    // The configuration is read with an "as" cast, so a missing or differently
                    // typed entry yields null, and the V1 branch then copies nothing.
                    FieldbusConfigurationFile[] fieldbusConfigurationFiles = this.ConfigurationService.ReadConfiguration("BelneVel.RuntimeTools.FieldbusConfigurationFiles") as FieldbusConfigurationFile[];

                    // get the current device
                    AF.IDeviceController device = ExtensionMethods.GetSingleSelectedObject(UiFramework) as AF.IDeviceController;
                    // Falls back to the active device when the selection is not a device
                    // controller; with neither, an empty package is written.
                    if (device == null)
                    {
                        device = UiFramework.GetContext("BelneVel.ActiveDeviceController").Value as AF.IDeviceController;
                    }

                    // Export only the external files of the current station - so no Signal Engine files are included
                    if (device != null)
                    {
                        foreach (AF.IExternalFile externalFile in device.ExternalFiles)
                        {
                            // The format is checked for each file, but it cannot change during the
                            // loop, so every file takes the same branch.
                            if (SaveFileDialog.FilterIndex == 2)
                            {
                                FileInfo stationFile = new FileInfo(Path.Combine(tempPath, (externalFile).Manifest.ActionParameter.Replace(":", "\\")));
                                if (stationFile.Directory != null && !stationFile.Directory.Exists)
                                {
                                    stationFile.Directory.Create();
                                }
                                ExternalFilesUtilities.GetArchiveFile(externalFile, ObjectStore).Copy(stationFile, false, true);
                            }
                            else
                            {
                                if (fieldbusConfigurationFiles != null)
                                {
                                    AF.IExternalFile file1 = externalFile;
                                    // Matches the fieldbus configuration entries whose Name equals
                                    // this file's ActionParameter, ignoring case. The target path
                                    // is the name after the first ':' and the character following
                                    // it, so "X:\Io\bus.xml" is staged as tempPath\Io\bus.xml. A
                                    // name without ':' gives IndexOf -1 and only its first
                                    // character is dropped.
                                    foreach (FileInfo stationFile in from fieldbusConfigurationFile in fieldbusConfigurationFiles where fieldbusConfigurationFile.Name.Equals(file1.Manifest.ActionParameter, StringComparison.InvariantCultureIgnoreCase) select new FileInfo(Path.Combine(tempPath, fieldbusConfigurationFile.Name.Substring(fieldbusConfigurationFile.Name.IndexOf(':') + 2))))
                                    {
                                        if (stationFile.Directory != null && !stationFile.Directory.Exists)
                                        {
                                            stationFile.Directory.Create();
                                        }

                                        ExternalFilesUtilities.GetArchiveFile(externalFile, ObjectStore).Copy(stationFile, false, true);
                                        // Stops after the first match, so each external file is
                                        // copied at most once even when several configuration
                                        // entries share its name.
                                        break;
                                    }
                                }
                            }
                        }
                    }

                    // ensure that the file to save the zipped package is not locked
                    if (File.Exists(SaveFileDialog.FileName))
                    {
                        FileInfo fileInfo = new FileInfo(SaveFileDialog.FileName);
                        if (fileInfo.IsReadOnly)
                        {
                            fileInfo.IsReadOnly = false;
                        }

                        File.Delete(SaveFileDialog.FileName);
                    }

                    using (ZipFile ZipFile = new ZipFile(SaveFileDialog.FileName))
                    {
                        // The version in the comment follows the chosen filter, as in FizExport.
                        ZipFile.Comment = string.Format(CultureInfo.InvariantCulture, "-version={0}", SaveFileDialog.FilterIndex);
                        ZipFile.AddDirectory(tempPath);
                        ZipFile.Save();
                    }

                    Directory.Delete(tempPath, true);
                }
            }
            catch (Exception ex)
            {
                System.Windows.Forms.MessageBox.Show(ex.Message, ex.StackTrace, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Gets the state of the Fiz export command without Signal Engine files.
        /// </summary>
        /// <param name="context">The context.</param>
        /// <param name="parameters">Options for controlling the operation.</param>
        private CommandStates FizExportWoVCommandState(object context, object[] parameters)
        {
            // check if there is a station or a network
            AF.IDeviceController activeDevice = this.UiFramework.GetContext("BelneVel.ActiveDeviceController").Value as AF.IDeviceController;
            // Enabled when either an active device exists or a device controller is selected,
            // which matches the handler's fallback order.
            AF.IDeviceController device = ExtensionMethods.GetSingleSelectedObject(UiFramework) as AF.IDeviceController;

            if (activeDevice != null || device != null)
            {
                return CommandStates.Enabled;
            }

            return CommandStates.Disabled;
        }

        /// <summary>
        /// Gets the first DTM proxy with the given xml DTM info.
        /// </summary>
        /// <param name="dtmDeviceType">Type of the DTM.</param>
        /// <returns>
        /// The DTM item or null
        /// </returns>
        private IDtmProxy GetDtm(BelneVel.Dtms.Common.Xml.FDTDataTypesSchema.DtmDeviceType dtmDeviceType)
        {
            // Keeps catalog DTMs whose ProgId equals the full type name of
            // GenericProfinetDeviceDtm (ignoring case) and parses each one's XmlDtmInfo. It
            // returns the first whose manufacturer, device type, sub-device type and device type
            // information fields equal the given ones and whose deviceTypeInformationPath has the
            // same file name, ignoring directories and case. Path.GetFileName returns null for a
            // null path, so entries without a path are skipped.
            return this.FdtContainer.DtmCatalog.DtmTypes.Where(dtmProxy => dtmProxy.ProgId.Equals(typeof(GenericProfinetDeviceDtm).ToString(), StringComparison.InvariantCultureIgnoreCase))
                .Select(dtmProxy => new { dtmProxy, dd = SerializerHelper.Parse<BelneVel.Dtms.Common.Xml.FDTDataTypesSchema.DtmDeviceType>(dtmProxy.XmlDtmInfo) }).Select(a => new { a, fileName = Path.GetFileName(a.dd.deviceTypeInformationPath) })
                .Where(a => a.fileName != null && (a.a.dd.manufacturerId == dtmDeviceType.manufacturerId && a.a.dd.deviceTypeId == dtmDeviceType.deviceTypeId && a.a.dd.subDeviceType == dtmDeviceType.subDeviceType && a.a.dd.deviceTypeInformation == dtmDeviceType.deviceTypeInformation && a.fileName.Equals(Path.GetFileName(dtmDeviceType.deviceTypeInformationPath), StringComparison.InvariantCultureIgnoreCase)))
                .Select(a => a.a.dtmProxy).FirstOrDefault();
        }

        /// <summary>
        /// Writes the parameters of the selected DTM to a temporary file and opens it with notepad
        /// </summary>
        /// <param name="context">The context</param>
        /// <param name="parameters">The state command parameters</param>
        private void GetParameters(object context, object[] parameters)
        {
            try
            {
                // The state callback only enables this command when a DTM proxy is selected;
                // otherwise the cast throws and the catch reports it.
                IDtmProxy dtmProxy = (IDtmProxy)ExtensionMethods.GetSingleSelectedObject(UiFramework);
                // GetTempFileName creates a new, empty, uniquely named file, which the writer
                // overwrites using the system's default ANSI encoding.
                string path = Path.GetTempFileName();
                using (TextWriter writer = new StreamWriter(path, false, Encoding.Default))
                {
                    writer.Write(dtmProxy.GetParametersAsString());
                }

                // Process.Start returns at once; Notepad reads the file on its own after this.
                Process.Start("Notepad.exe", path);
            }
            catch (Exception ex)
            {
                System.Windows.Forms.MessageBox.Show(ex.Message, ex.StackTrace, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Gets the state of the get parameters command.
        /// </summary>
        /// <param name="context">The context.</param>
        /// <param name="parameters">The parameters.</param>
        private CommandStates GetParametersCommandState(object context, object[] parameters)
        {
            IDtmProxy dtmProxy = ExtensionMethods.GetSingleSelectedObject(UiFramework) as IDtmProxy;
            if (dtmProxy == null)
            {
                return CommandStates.Disabled;
            }

            return CommandStates.Enabled;
        }

        /// <summary>
        /// Gets the state of the SafetyConfigDelete command.
        /// </summary>
        /// <param name="context">The context.</param>
        /// <param name="parameters">The parameters.</param>
        /// <returns>
        ///   Enabled if a device is selected or active; otherwise Disabled.
        /// </returns>
        private CommandStates GetSafetyConfigDeleteState(object context, object[] parameters)
        {
            // Either a selected device controller or an active device controller is enough to
            // enable the delete.
            if (ExtensionMethods.GetSingleSelectedObject(UiFramework) as Atoms.Device.IDeviceController != null ||
                this.ActiveDeviceController != null)
            {
                return CommandStates.Enabled;
            }

            return CommandStates.Disabled;
        }

        /// <summary>
        /// Gets the state of the SafetyConfigXmlExport command.
        /// </summary>
        /// <param name="context">The context.</param>
        /// <param name="parameters">The parameters.</param>
        /// <returns>
        ///   Enabled if there is an active device; otherwise Disabled.
        /// </returns>
        private CommandStates GetSafetyConfigXmlExportState(object context, object[] parameters)
        {
            if (this.ActiveDeviceController != null)
            {
                return CommandStates.Enabled;
            }

            return CommandStates.Disabled;
        }

        /// <summary>
		/// Returns a list of selected domain objects from the tree.
		/// </summary>
		/// <returns> The list of objects.</returns>
		private IList<IDomainObject> GetSelectedDomainObjects()
		{
			// Delegates to the static overload using this component's UI framework.
			return GetSelectedDomainObjects(UiFramework);
		}

		/// <summary>
		/// Returns a list of selected domain objects from the tree.
		/// </summary>
		/// <param name="uiFramework"></param>
		/// <returns> The list of objects.</returns>
		internal static IList<IDomainObject> GetSelectedDomainObjects(IUIFramework2 uiFramework)
		{
			// Never returns null: a null framework, or a selection that is not an ISelectedObject,
			// yields an empty list.
			var selectedObjects = new List<IDomainObject>();

			if (uiFramework == null)
			{
				return selectedObjects;
			}

			ISelectedObject selectedObject = uiFramework.SelectedObject as ISelectedObject;
			if (selectedObject == null)
			{
				return selectedObjects;
			}

			var selectedUiObjects = new List<object>(2);
			// Exactly one source is used, in this order: the multi-selection list, then the single
			// selected object, then the focused object. A non-null but empty SelectedObjects list
			// therefore gives an empty result even when something is focused.
			if (selectedObject.SelectedObjects != null)
			{
				selectedUiObjects.AddRange(selectedObject.SelectedObjects.Cast<object>());
			}
			else if (selectedObject.SelectedObject != null)
			{
				selectedUiObjects.Add(selectedObject.SelectedObject);
			}
			else if (selectedObject.FocusedObject != null)
			{
				selectedUiObjects.Add(selectedObject.FocusedObject);
			}

			// Domain objects are taken as they are, PropertyObject wrappers are unwrapped to their
			// Value, and any other type is silently skipped. Duplicates are not removed.
			foreach (object selectedUiObject in selectedUiObjects)
			{
				var domainObject = selectedUiObject as IDomainObject;
				if (domainObject != null)
				{
					selectedObjects.Add(domainObject);
				}
				else
				{
					var propertyObject = selectedUiObject as PropertyObject;
					if (propertyObject != null)
					{
						// Take into account that property data could be a list of domain objects
						// or single objects.
						object propObjValue = propertyObject.Value;
						var domainObj = propObjValue as IDomainObject;
						if (domainObj != null)
						{
							selectedObjects.Add(domainObj);
						}
						else
						{
							var domainObjectList = propObjValue as IDomainObjectList;
							if (domainObjectList != null)
							{
								// OfType drops list entries that are null or are not domain
								// objects.
								selectedObjects.AddRange(domainObjectList.OfType<IDomainObject>());
							}
						}
					}
				}
			}

			return selectedObjects;
		}

		/// <summary>
		/// Imports the catalog.
		/// </summary>
		/// <param name="context">The context.</param>
		/// <param name="parameters">The parameters.</param>
		private void ImportCatalog(object context, object[] parameters)
		{
			// Opens the chosen .afc file in a separate object store, then copies each domain
			// object in its working catalog into this store's working catalog within one
			// transaction.
			var dlg = new OpenFileDialog() { Filter = "Catalog (*.afc)|*.afc" };

			if (dlg.ShowDialog() != DialogResult.OK)
			{
				return;
			}

			IObjectStoreManager objectStoreManager = (IObjectStoreManager)GetService(typeof(IObjectStoreManager));
			if (objectStoreManager == null)
			{
				// Thrown after the user has already picked a file; this method does not catch it.
				throw new ServiceNotFoundException("IObjectStoreManager");
			}

			// The import store is created without the project catalog, and the using block
			// disposes it after its solution is closed.
			using (IObjectStore objectStore = objectStoreManager.Create())
			{
				objectStore.Configuration.UseProjectCatalog = false;
				objectStore.Solution.Open(dlg.FileName);
				// Copies are made by the target store's DomainObjectManager, so the objects added
				// belong to this store rather than to the import store.
				using (OsTrans osTrans = new OsTrans(this.objectStore, "ImportCatalog"))
				{
					// The Select is lazy, so each child is copied only when the loop reaches it
					// and is added right away. Children that are not domain objects are skipped.
					foreach (IDomainObject copiedChild in objectStore.Solution.WorkingCatalog.Children.OfType<IDomainObject>().Select(o =>
																				  this.objectStore
																					  .DomainObjectManager
																					  .Copy(o)))
					{
						this.objectStore.Solution.WorkingCatalog.Add((IObject)copiedChild);
					}
					// EndUpdate is reached only when every copy and add has succeeded.
					osTrans.EndUpdate();
				}

				objectStore.Solution.Close();
			}
		}

		/// <summary>
		/// Imports the catalog Advanced
		/// </summary>
		/// <param name="context">The context.</param>
		/// <param name="parameters">The parameters.</param>
		private void ImportCatalogAdvanced(object context, object[] parameters)
		{
			// Asks for the catalog file first and then for the import options; cancelling either
			// dialog returns before any store is created.
			OpenFileDialog dlg = new OpenFileDialog() { Filter = "Catalog (*.afc)|*.afc" };

			if (dlg.ShowDialog() != DialogResult.OK)
			{
				return;
			}

			var importCatalogOptionDialog = new AdvancedImportDialog();

			if (!importCatalogOptionDialog.ShowDialog().Value)
			{
				return;
			}

			IObjectStoreManager objectStoreManager = (IObjectStoreManager)GetService(typeof(IObjectStoreManager));
			if (objectStoreManager == null)
			{
				throw new ServiceNotFoundException("IObjectStoreManager");
			}

			using (IObjectStore importObjectStore = objectStoreManager.Create())
			{
				importObjectStore.Configuration.UseProjectCatalog = false;
				importObjectStore.Solution.Open(dlg.FileName);
				using (OsTrans osTrans = new OsTrans(this.ObjectStore, "AdvancedImportCatalog"))
				{
					// The manager receives this component's store as the target and the import
					// store's working catalog as the source.
					AdvancedImportManager importCatalogManager =
						new AdvancedImportManager(this.ObjectStore, importObjectStore.Solution.WorkingCatalog);

					try
					{
						// Catalogs are checked and loaded before the import runs. The optional
						// steps only run after PerformImport, in a fixed order: remove parent
						// folders, restore icons, set the coupling group.
						importCatalogManager.CheckAndLoadCatalogs();
						importCatalogManager.PerformImport();


						if (importCatalogOptionDialog.IsRemoveParentFolderActive)
						{
							importCatalogManager.RemoveParentFoldersFromKinematics();
						}

						if (importCatalogOptionDialog.IsRestoreIconsActive)
						{
							importCatalogManager.PostLoadIcons();
						}

						if (importCatalogOptionDialog.IsSetCouplingGroupToGenerateActive)
						{
							importCatalogManager.SetCouplingGroupIdToGenerate();
						}
					}
					catch (InvalidOperationException txt)
					{
                        // Only InvalidOperationException is caught and shown here; any other
                        // exception leaves through the using blocks without reaching EndUpdate.
                        System.Windows.Forms.MessageBox.Show(
                            "During the import an execption was thrown:\r\n\r\n" + txt.Message + "\r\n\r\nPlease check the catalogs integrity!",
                            "Advanced import catalog failed");
					}


					// EndUpdate also runs after a caught InvalidOperationException, so the
					// transaction ends with whatever changes were made before the failure.
					osTrans.EndUpdate();
				}

				// The import store's solution is closed before the using block disposes the store.
				importObjectStore.Solution.Close();
			}
		}

        #endregion Private methods
    }
}
