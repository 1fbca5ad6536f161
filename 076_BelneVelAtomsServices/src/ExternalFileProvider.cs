/*
 * Reads and creates a controller's external files, which are found by path in the controller's
 * ExternalFiles and stored as archive files in the object store. Every lookup goes through
 * GetExternalFile; the read methods then resolve the archive file, copy it to a temporary file,
 * read or parse that copy and delete it in a finally block. CreateFileWithDefaultContent writes a
 * new archive file from a stream and registers it with the controller through
 * AddExternalFileCommand.
 */
using System;
using System.IO;
using System.Xml;
using System.Xml.Linq;
using System.Xml.Serialization;

using Syritia.Archive;
using Syritia.ObjectStore;

using BelneVel.Atoms.Device;
using BelneVel.AtomsServices.Commands;
using BelneVel.AtomsServices.Interfaces;
using BelneVel.CoreUtil.IO;
using BelneVel.CoreUtil.Logging;

namespace BelneVel.AtomsServices
{
    public  class ExternalFileProvider : IExternalFileProvider
    {
        /// <summary>
        /// Passed to ExternalFilesUtilities and AddExternalFileCommand to resolve and create
        /// archive files.
        /// </summary>
        private readonly IObjectStore objectStore;

        public ExternalFileProvider(IObjectStore objectStore)
        {
            this.objectStore = objectStore;
        }

        public bool FileExists(IDeviceController controller, string filePath)
        {
            var file = GetExternalFile(controller, filePath);
            return file != null;
        }

        public IArchiveFile GetArchiveFile(IDeviceController controller, string targetFile)
        {
            IExternalFile externalFile = GetExternalFile(controller, targetFile);
            if (externalFile == null)
            {
                return null;
            }

            return ExternalFilesUtilities.GetArchiveFile(externalFile, objectStore);
        }

        public IExternalFile GetExternalFile(IDeviceController controller, string targetFile)
        {
            try
            {
                foreach (IExternalFile file in controller.ExternalFiles)
                {
                    // Case-insensitive substring match on the archive folder path, with colons
                    // removed from the target: "KRC:\STEU\Mada\$machine.dat" matches any path
                    // containing "krc\steu\mada\$machine.dat". The first match in ExternalFiles
                    // wins.
                    string archivePath = file.ArchiveFolderPath.ToLowerInvariant();
                    string filePath = targetFile.Replace(":", string.Empty).ToLowerInvariant();
                    if (archivePath.Contains(filePath))
                    {
                        return file;
                    }
                }
            }
            catch (Exception ex)
            {
                // Any failure during the search, such as a null ExternalFiles or targetFile, is
                // logged and reported as not found.
                DebugLogger.WriteError(ex);
                return null;
            }

            return null;
        }

        public string GetFileContent(IDeviceController controller, string targetFile)
        {
            IExternalFile externalFile = GetExternalFile(controller, targetFile);
            if (externalFile == null)
            {
                return null;
            }

            IArchiveFile archiveFile = ExternalFilesUtilities.GetArchiveFile(externalFile, objectStore);
            if (archiveFile == null)
            {
                return null;
            }

            // GetTempFileName creates an empty file that the copy below fills in; the finally
            // block removes it after reading.
            string tempFileName = Path.GetTempFileName();
            FileInfo tempFileInfo = new FileInfo(tempFileName);

            //create a temporary copy
            archiveFile.Copy(tempFileInfo, false, true);
            try
            {
                using (FileStream fs = new FileStream(tempFileName, FileMode.Open))
                {
                    using (var sr = new StreamReader(fs))
                    {
                        // StreamReader detects the encoding from a byte order mark and otherwise
                        // reads UTF-8.
                        return sr.ReadToEnd();
                    }
                }
            }
            finally
            {
                //delete the temporary copy
                FileExtended.DeleteIfExisting(tempFileName);
            }
        }

        public XDocument GetXmlDocument(IDeviceController controller, string targetFile, XmlReaderSettings settings = null)
        {
            IExternalFile externalFile = GetExternalFile(controller, targetFile);
            if (externalFile == null)
            {
                return null;
            }

            IArchiveFile archiveFile = ExternalFilesUtilities.GetArchiveFile(externalFile, objectStore);
            if (archiveFile == null)
            {
                return null;
            }

            string tempFileName = Path.GetTempFileName();
            FileInfo tempFileInfo = new FileInfo(tempFileName);

            //create a temporary copy
            archiveFile.Copy(tempFileInfo, false, true);
            try
            {
                using (FileStream fs = new FileStream(tempFileName, FileMode.Open))
                {
                    // The document is fully loaded before the stream closes, so it stays usable
                    // after the temporary file is deleted.
                    return XDocument.Load(settings == null ? XmlReader.Create(fs) : XmlReader.Create(fs, settings));
                }
            }
            finally
            {
                //delete the temporary copy
                FileExtended.DeleteIfExisting(tempFileName);
            }
        }

        /// <summary>
        /// Gets an external file and converts it 
        /// in a given model which needs to be passed as the type.
        /// If an external file is not found it returns null
        /// </summary>
        /// <typeparam name="T">The type of the model which represents the xml struct of the file</typeparam>
        /// <param name="controller">The controller.</param>
        /// <param name="targetFile">The target file.</param>
        /// <returns>A model of the xml file.</returns>
        public T GetXmlModel<T>(IDeviceController controller, string targetFile) where T : class
        {
            // Stays null when the archive file cannot be resolved or the deserialized object is
            // not a T.
            T model = null;
            IExternalFile externalFile = GetExternalFile(controller, targetFile);
            if (externalFile == null)
            {
                return null;
            }

            IArchiveFile archiveFile = ExternalFilesUtilities.GetArchiveFile(externalFile, objectStore);
            if (archiveFile != null)
            {
                string tempFileName = Path.GetTempFileName();
                FileInfo tempFileInfo = new FileInfo(tempFileName);

                //create a temporary copy
                archiveFile.Copy(tempFileInfo, false, true);
                // T has to suit XmlSerializer, a public type with a parameterless constructor;
                // Deserialize throws on XML that does not match it.
                XmlSerializer serializer = new XmlSerializer(typeof(T));
                try
                {
                    using (FileStream fs = new FileStream(tempFileName, FileMode.Open))
                    {
                        model = serializer.Deserialize(fs) as T;
                    }
                }
                finally
                {
                    //delete the temporary copy
                    File.Delete(tempFileName);
                }
            }

            return model;
        }

        public void CreateFileWithDefaultContent(IDeviceController controller, string externalFilePath, Stream defaultContent, ExternalFileAdditionType additionType)
        {
            // Returns early when any existing external file's path already contains the target
            // path, so existing content is never overwritten.
            if (FileExists(controller, externalFilePath))
            {
                return; // Already Exists
            }

            // Only the "KRC:" prefix loses its colon for the archive path; a "Config:" path is
            // passed on unchanged.
            IArchiveFile archiveFile = ExternalFilesUtilities.CreateArchiveFile(objectStore, externalFilePath.Replace("KRC:", "KRC"), controller, false);

            ExternalFilesUtilities.CopyFiles(defaultContent, archiveFile);

            AddExternalFileCommand externalFileAddingCommand = new AddExternalFileCommand(this.objectStore);
            // Records the file with the given addition type; the other manifest values are the
            // same for every file created here.
            ExternalFileManifest metaInformation = new ExternalFileManifest("Mada", "Copy", externalFilePath, "None", "None", null, additionType);
            // Runs the add command with the original path, colon included, while the archive file
            // was created under the "KRC:"-stripped path.
            externalFileAddingCommand.Execute(controller, metaInformation, archiveFile, externalFilePath);
        }
    }
}
