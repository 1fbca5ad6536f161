/*
 * Reads and writes XML files that belong to a device controller. To read, it finds the file among
 * the controller's external files by name and path, copies the archive content to a temporary
 * file, loads it, and can deserialize it into a model class. To write, it serializes to a
 * temporary file and returns a build result holding that path and a manifest. The manifest is the
 * controller's existing one when the file is already there, otherwise a new one. DeviceController
 * and ObjectStore must be set before use.
 */
using System;
using System.IO;
using System.Xml;
using System.Xml.Linq;
using System.Xml.Serialization;
using BelneVel.Atoms.Device;
using BelneVel.AtomsServices.Commands;
using BelneVel.CodeGeneration;
using BelneVel.MadaConfig.CodeGeneration.Interfaces;
using Syritia.Archive;
using Syritia.ObjectStore;

namespace BelneVel.MadaConfig.CodeGeneration.Providers
{
    /// <summary>
    /// Reads the XML files held by a controller and hands written files back as build results.
    /// </summary>
    public class LandaliaNgExternalFileProvider : IExternalFileProvider
    {
        public IDeviceController DeviceController { get; set; }

        public IObjectStore ObjectStore { get; set; }

        public T ReadExternalFile<T>(string targetFile) where T : class
        {
            var document = this.GetXmlDocument(targetFile);
            if (document == null)
            {
                return null;
            }

            using (var reader = document.CreateReader())
            {
                // XmlSerializer throws InvalidOperationException when the document does not match
                // T.
                return (T)new XmlSerializer(typeof(T)).Deserialize(reader);
            }
        }

        public XDocument GetXmlDocument(string targetFile)
        {
            var externalFile = this.GetExternalFile(targetFile);
            // The archive lookup runs only when the controller has the file; either one missing
            // gives null.
            var archiveFile = externalFile == null ? null : ExternalFilesUtilities.GetArchiveFile(externalFile, this.ObjectStore);
            if (archiveFile == null)
            {
                return null;
            }

            var tempFile = Path.GetTempFileName();
            try
            {
                archiveFile.Copy(new FileInfo(tempFile), false, true);
                // XDocument.Load reads the whole file into memory, so the temporary copy can be
                // deleted right afterwards.
                return XDocument.Load(tempFile);
            }
            finally
            {
                // This also runs when the copy or the load throws, so reading leaves no temporary
                // file behind.
                File.Delete(tempFile);
            }
        }

        public IBuildResult SaveExternalFile(XDocument xmlDocument, string targetFile, ExternalFileAdditionType additionType, bool succeeded)
        {
            var tempFile = Path.GetTempFileName();
            xmlDocument.Save(tempFile);
            // succeeded is passed through unchanged. The temporary file is not deleted here; its
            // path travels in the build result.
            return new BuildResult(succeeded, tempFile, this.GetManifest(targetFile, additionType));
        }

        public IBuildResult SaveExternalFile(object fileClass, string targetFile, ExternalFileAdditionType additionType)
        {
            // Always reports success. An existing controller file keeps its manifest, with only
            // the addition type changed.
            return new BuildResult(true, WriteFile(fileClass), this.GetManifest(targetFile, additionType));
        }

        public IBuildResult SaveToNewExternalFile(object fileClass, string targetFile)
        {
            return this.SaveToNewExternalFile(fileClass, targetFile, ExternalFileAdditionType.File);
        }

        public IBuildResult SaveToNewExternalFile(object fileClass, string targetFile, ExternalFileAdditionType additionType)
        {
            // Always gets a new manifest, even if the controller already has a file at that path.
            return new BuildResult(true, WriteFile(fileClass), NewManifest(targetFile, additionType));
        }

        public bool FileExists(string filePath)
        {
            return this.GetExternalFile(filePath) != null;
        }

        private static ExternalFileManifest NewManifest(string targetFile, ExternalFileAdditionType additionType)
        {
            return new ExternalFileManifest { ElementType = "Config", ActionParameter = targetFile, AdditionType = additionType };
        }

        private static string WriteFile(object fileClass)
        {
            var tempFile = Path.GetTempFileName();
            // Disposing the writer flushes it, so the file is complete before its path is
            // returned.
            using (var writer = XmlWriter.Create(tempFile, new XmlWriterSettings { Indent = true }))
            {
                var namespaces = new XmlSerializerNamespaces();
                // Mapping the empty prefix to the empty namespace stops XmlSerializer from adding
                // its xsi and xsd namespace declarations to the root.
                namespaces.Add(string.Empty, string.Empty);
                new XmlSerializer(fileClass.GetType()).Serialize(writer, fileClass, namespaces);
            }

            return tempFile;
        }

        /// <summary>
        /// The manifest of the controller's file at the path, or a new one when the controller has none.
        /// </summary>
        private ExternalFileManifest GetManifest(string targetFile, ExternalFileAdditionType additionType)
        {
            var externalFile = this.GetExternalFile(targetFile);
            if (externalFile == null)
            {
                return NewManifest(targetFile, additionType);
            }

            var manifest = externalFile.Manifest;
            // Only the addition type is set on the manifest the controller's file returns; its
            // other fields are kept.
            manifest.AdditionType = additionType;
            return manifest;
        }

        /// <summary>
        /// Finds the controller's file whose archive path ends in the target path (drive colon left out).
        /// </summary>
        private IExternalFile GetExternalFile(string targetFile)
        {
            if (this.DeviceController == null || string.IsNullOrEmpty(targetFile))
            {
                return null;
            }

            // Every colon is removed and the case is lowered. For example, "C:\Config\Axes.xml"
            // becomes "c\config\axes.xml".
            var targetPath = targetFile.Replace(":", string.Empty).ToLowerInvariant();
            foreach (IExternalFile externalFile in this.DeviceController.ExternalFiles)
            {
                // A file matches when its file name equals the target's, ignoring case, and its
                // lowered archive path contains the target path anywhere. The first match in
                // ExternalFiles order wins.
                if (string.Equals(Path.GetFileName(externalFile.ArchiveFolderPath), Path.GetFileName(targetFile), StringComparison.OrdinalIgnoreCase)
                    && externalFile.ArchiveFolderPath.ToLowerInvariant().Contains(targetPath))
                {
                    return externalFile;
                }
            }

            return null;
        }
    }
}
