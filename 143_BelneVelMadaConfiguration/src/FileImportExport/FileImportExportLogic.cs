/*
 * Moves a controller's external files between the archive and a file-system directory. Export
 * copies the archive's top-level folders and files into the target directory. It can then write
 * built-in default configuration files, and after that the schema files named by every XML file
 * now in that directory. Import walks the subdirectories of a source directory recursively,
 * creates any missing archive folders and files, and copies file contents into them. It then
 * signals a tree refresh through the optional UI framework.
 */
#region

using Syritia.Archive;
using Syritia.UIFramework;
using JetBrains.Annotations;
using BelneVel.Atoms.Device;
using BelneVel.AtomsServices.Commands;
using BelneVel.AtomsServices.Interfaces;
using BelneVel.CoreUtil.IO;
using BelneVel.CoreUtil.Logging;
using System;
using System.IO;
using System.Linq;
using System.Xml.Linq;

#endregion

namespace BelneVel.MadaConfiguration.FileImportExport
{
    public class FileImportExportLogic : IFileImportExportLogic
    {
        private readonly IDefaultFileProvider defaultFileProvider;
        private readonly IExternalFiles externalFiles;
        private readonly IUIFramework2 uiFramework;

        /// <summary>
        /// The UI framework is not checked for null, because RefreshTreeView skips its work when it
        /// is absent.
        /// </summary>
        public FileImportExportLogic([NotNull] IDefaultFileProvider defaultFileProvider,
                                     [NotNull] IExternalFiles externalFiles,
                                     IUIFramework2 uiFramework)
        {
            if (defaultFileProvider == null)
            {
                throw new ArgumentNullException(nameof(defaultFileProvider));
            }

            if (externalFiles == null)
            {
                throw new ArgumentNullException(nameof(externalFiles));
            }

            this.defaultFileProvider = defaultFileProvider;
            this.externalFiles = externalFiles;
            this.uiFramework = uiFramework;
        }

        #region Public interface

        /// <summary>
        /// The "*" pattern returns every folder directly under the controller's external-files
        /// root.
        /// </summary>
        public IArchiveFolder[] GetRootFolders(IDeviceController controller)
        {
            return externalFiles.GetRootFolder(controller).GetFolders("*");
        }

        /// <summary>
        /// Returns only the files directly under the root; files in subfolders come with their
        /// folders in Export.
        /// </summary>
        public IArchiveFile[] GetRootFiles(IDeviceController controller)
        {
            return externalFiles.GetRootFolder(controller).GetFiles("*");
        }

        public void Export([NotNull] IDeviceController deviceController,
                           DirectoryInfo exportDirectory)
        {
            // Exports only the archive content, with neither default nor schema files.
            Export(deviceController, exportDirectory, false);
        }

        public void Export(IDeviceController deviceController,
                           DirectoryInfo exportDirectory,
                           bool includeDefaultFiles)
        {
            // One flag drives both extras, so asking for default files also exports their schemas.
            Export(deviceController, exportDirectory, includeDefaultFiles, includeDefaultFiles);
        }

        /// <summary>
        /// The order matters. Archive folders and files are written first, and ExportDefaultFile
        /// skips any file already present, so archive copies win over defaults. Schema export scans
        /// the whole export directory for XML files, so it runs last to include the default files
        /// just written.
        /// </summary>
        public void Export(IDeviceController deviceController,
                           DirectoryInfo exportDirectory,
                           bool includeDefaultFiles,
                           bool includeSchemaFiles)
        {
            if (deviceController == null)
            {
                throw new ArgumentNullException(nameof(deviceController));
            }

            var rootFolders = GetRootFolders(deviceController);

            foreach (var folder in rootFolders)
            {
                // Each archive folder becomes a subdirectory of the same name under the export
                // directory.
                var directory = new DirectoryInfo(Path.Combine(exportDirectory.FullName, folder.Name));
                folder.Copy(directory, false, true);
            }

            var rootFiles = GetRootFiles(deviceController);

            foreach (var rootFile in rootFiles)
            {
                rootFile.Copy(exportDirectory, false, true);
            }

            if (includeDefaultFiles)
            {
                ExportRCSFiles(deviceController, exportDirectory);
            }

            if (includeSchemaFiles)
            {
                ExportSchemaFiles(exportDirectory, deviceController.ControllerType, deviceController.FirmwareVersion);
            }
        }

        public void Import([NotNull] IDeviceController deviceController,
                           DirectoryInfo importDirectory,
                           bool importSystemDirectory)
        {
            if (deviceController == null)
            {
                throw new ArgumentNullException(nameof(deviceController));
            }

            // Only subdirectories of importDirectory are walked below, each becoming a folder
            // under this root; files lying directly in importDirectory are not imported.
            var rootFolder = externalFiles.GetRootFolder(deviceController);

            foreach (var folder in importDirectory.GetDirectories())
            {
                ImportDirectory(rootFolder, folder, importSystemDirectory);
            }

            // The tree refresh runs once, after all directories are imported.
            RefreshTreeView();
        }

        public void Import(IDeviceController deviceController,
                           DirectoryInfo importDirectory)
        {
            Import(deviceController, importDirectory, false);
        }

        /// <summary>
        /// Created on first use and then cached in traceLogger.
        /// </summary>
        public IOutputWindow TraceLogger => traceLogger ?? (traceLogger = OutputWindow.GetInstance("BelneVel.MadaConfiguration"));

        /// <summary>
        /// Reads the schema name from the root's noNamespaceSchemaLocation attribute. The match is
        /// on the local name only, so the usual xsi-prefixed attribute is found. Only the file name
        /// part is returned: "Schemes/KRC.xsd" gives "KRC.xsd". A missing root or attribute returns
        /// false, and so does any exception, including a null document.
        /// </summary>
        public bool TryGetSchema(XDocument element,
                                 out string schemaName)
        {
            // default
            schemaName = null;

            try
            {
                if (element.Root != null)
                {
                    foreach (var a in element.Root.Attributes())
                    {
                        if (a.Name.LocalName == "noNamespaceSchemaLocation")
                        {
                            schemaName = Path.GetFileName(a.Value);
                            return true;
                        }
                    }
                }
            }
            catch (Exception)
            {
                return false;
            }

            return false;
        }

        #endregion

        #region Implementation Helpers

        /// <summary>
        /// Writes one default file under the export directory, keeping its device path with the
        /// drive colon removed. For example, "CONFIG:\System\Common\KRC.xml" becomes
        /// "&lt;export&gt;\CONFIG\System\Common\KRC.xml".
        /// </summary>
        private void ExportDefaultFile(IDeviceController deviceController, DirectoryInfo exportDirectory, string path)
        {
            using (var streamToExport = OpenRead(deviceController, path))
            {
                // Null means the controller has its own external file at this path, or no default
                // is available.
                if (streamToExport == null)
                {
                    return;
                }

                var newPath = path.Replace(":", string.Empty);
                var newPathToFilesystem = Path.Combine(exportDirectory.FullName, newPath);

                // An existing file is left as is, so content already exported from the archive is
                // not overwritten.
                if (File.Exists(newPathToFilesystem))
                {
                    return;
                }

                var directoryName = Path.GetDirectoryName(newPathToFilesystem);

                if (string.IsNullOrEmpty(directoryName))
                {
                    throw new InvalidDataException($"Could not get the directory name for the path: {newPathToFilesystem}");
                }

                if (!Directory.Exists(newPath))
                {
                    Directory.CreateDirectory(directoryName);
                }

                // FileMode.Create writes the file from scratch; both streams are disposed when
                // their using blocks end.
                using (var exportFileStream = new FileStream(newPathToFilesystem, FileMode.Create))
                {
                    StreamCopy.CopyStream(streamToExport, exportFileStream);
                }
            }
        }

        /// <summary>
        /// Tries a fixed list of ten device paths. Each one is exported on its own, so a missing or
        /// overridden file does not stop the others.
        /// </summary>
        private void ExportRCSFiles(IDeviceController deviceController,
                                    DirectoryInfo exportDirectory)
        {
            ExportDefaultFile(deviceController, exportDirectory, "CONFIG:\\System\\Common\\ConfigXML.xml");
            ExportDefaultFile(deviceController, exportDirectory, "CONFIG:\\System\\Common\\KRC.xml");
            ExportDefaultFile(deviceController, exportDirectory, "CONFIG:\\System\\Common\\NextGen.xml");
            ExportDefaultFile(deviceController, exportDirectory, "CONFIG:\\System\\Common\\Ctrl_MDL_A1.xml");
            ExportDefaultFile(deviceController, exportDirectory, "CONFIG:\\System\\Common\\Ctrl_MDL_A23456.xml");
            ExportDefaultFile(deviceController, exportDirectory, "CONFIG:\\System\\Common\\Ctrl_MDL_DAT.xml");
            ExportDefaultFile(deviceController, exportDirectory, "CONFIG:\\System\\Common\\Ctrl_VMV_std.xml");
            ExportDefaultFile(deviceController, exportDirectory, "CONFIG:\\System\\Common\\CabCtrl.xml");
            ExportDefaultFile(deviceController, exportDirectory, "KRC:\\STEU\\Mada\\$machine.dat");
            ExportDefaultFile(deviceController, exportDirectory, "CONFIG:\\System\\Office\\Modules.xml");
        }

        private void ExportSchemaFiles(DirectoryInfo exportDirectory,
                                       string controllerType,
                                       string firmwareVersion)
        {
            // A missing export directory means nothing to scan, so no schemas are exported.
            if (!exportDirectory.Exists)
            {
                return;
            }

            // Schemas go into a fixed subfolder of the export directory, whatever path each XML
            // file has.
            var target = Path.Combine(exportDirectory.FullName, "Config\\System\\Common\\Schemes");
            // AllDirectories picks up XML files at any depth, including the default files written
            // just before.
            var xmlFiles = exportDirectory.GetFiles("*.xml", SearchOption.AllDirectories);

            var schemaFileNames = GetSchemaFileNames(xmlFiles);

            // The exporter is chosen by controller type and firmware version and is disposed once
            // the export finishes.
            using (var exporter = defaultFileProvider.CreateSchemaFileExporter(controllerType, firmwareVersion))
            {
                exporter.Export(target, schemaFileNames);
            }
        }

        private IOutputWindow traceLogger;

        /// <summary>
        /// Gathers one schema name per readable XML file. Duplicates are kept, because the list
        /// does not remove repeats.
        /// </summary>
        private System.Collections.Generic.IEnumerable<string> GetSchemaFileNames(FileInfo[] xmlFiles)
        {
            var schemaFileNames = new System.Collections.Generic.List<string>();

            foreach (var file in xmlFiles)
            {
                try
                {
                    XDocument doc;
                    using (var stream = file.OpenRead())
                    {
                        doc = XDocument.Load(stream);
                    }

                    if (!TryGetSchema(doc, out var schemaName))
                    {
                        // Without a schema attribute, the schema is assumed to share the file's
                        // base name: "KRC.xml" gives "KRC.xsd".
                        schemaName = Path.ChangeExtension(file.Name, ".xsd");
                    }

                    schemaFileNames.Add(schemaName);
                }
                catch (Exception e)
                {
                    // A file that cannot be opened or parsed is logged and skipped, so one bad
                    // file does not stop the others.
                    TraceLogger.Error($"Error while trying to get schema file name for {file}");
                    TraceLogger.Error(e.ToString());
                }
            }

            return schemaFileNames;
        }

        /// <summary>
        /// Mirrors one directory into the archive. It creates the folder if needed, copies that
        /// directory's files, and then recurses into its subdirectories.
        /// </summary>
        private void ImportDirectory(IArchiveFolder parentFolder,
                                     DirectoryInfo path,
                                     bool importSystemDirectory)
        {
            var folderName = Path.GetFileName(path.FullName);
            var folder = parentFolder.GetFolder(folderName);

            if (!folder.Exists)
            {
                folder.Create();
            }

            ImportFiles(folder, path);

            foreach (var directory in path.GetDirectories())
            {
                // A "System" child is skipped only when its parent is named "Config", compared
                // without regard to case, and only when system import is off. So "Config\System"
                // is skipped, but "Other\System" is imported.
                if (!importSystemDirectory && path.Name.Equals("Config", StringComparison.InvariantCultureIgnoreCase)
                    && directory.Name.Equals("System", StringComparison.InvariantCultureIgnoreCase))
                {
                    continue;
                }

                ImportDirectory(folder, directory, importSystemDirectory);
            }
        }

        /// <summary>
        /// Copies each file in the directory (not its subdirectories) into an archive file of the
        /// same name, creating the archive file first if it does not exist yet.
        /// </summary>
        private void ImportFiles(IArchiveFolder folder,
                                 DirectoryInfo path)
        {
            foreach (var file in path.GetFiles())
            {
                var fileName = Path.GetFileName(file.FullName);
                var rootObject = folder.GetFile(fileName);

                if (!rootObject.Exists)
                {
                    rootObject.Create();
                }

                ExternalFilesUtilities.CopyFiles(File.OpenRead(file.FullName), rootObject);
            }
        }

        /// <summary>
        /// A controller external file whose manifest action parameter matches the path, compared
        /// without regard to case, takes precedence over the default. In that case the method
        /// returns null and the default is not exported.
        /// </summary>
        private Stream OpenRead(IDeviceController deviceController,
                                string path)
        {
            var any = deviceController.ExternalFiles.FirstOrDefault(f => f.Manifest.ActionParameter.Equals(path, StringComparison.InvariantCultureIgnoreCase));
            if (any != null)
            {
                return null;
            }

            return defaultFileProvider.GetDefaultFile(path, deviceController.ControllerType, deviceController.FirmwareVersion);
        }

        /// <summary>
        /// Does nothing without a UI framework.
        /// </summary>
        private void RefreshTreeView()
        {
            if (uiFramework == null)
            {
                return;
            }

            var contextManagerLocal = uiFramework.GetContext("BelneVel.SuspendTreeRefresh");
            // Sets the context to true and then back to false, so it ends as false after passing
            // through true.
            contextManagerLocal.Value = true;
            contextManagerLocal.Value = false;
        }

        #endregion
    }
}
