/*
 * Holds one generated configuration file: its content bytes, target directory, file name, signal
 * provider and optional category. It can round-trip through .NET serialization via ISerializable.
 * All four constructors fill the same properties, and the Directory setter rewrites absolute
 * controller paths to drive-style prefixes however the value arrives. DeploymentDescription builds
 * a deployment manifest from Directory and FileName on first read and caches it, choosing the
 * element type from the file extension. TargetPath is a temporary file created with the object;
 * TargetProvider writes Content there, and Clean deletes it.
 */
using System;
using System.IO;
using System.Runtime.Serialization;
using BelneVel.Atoms.Device;
using BelneVel.CodeGeneration;
using BelneVel.CoreUtil.Logging;
using BelneVel.DeploymentPackage;
using BelneVel.SignalConnection.Common;
using BelneVel.SignalConnection.XmlGeneration.Configuration;
using Action = BelneVel.DeploymentPackage.Action;

namespace BelneVel.SignalConnection.XmlGeneration
{
    [Serializable]
    public class BuildResult : IConfigurationBuildResult, IBuildResult, ISerializable
    {
        /// <summary>
        /// Keys under which GetObjectData stores each value and the serialization constructor reads
        /// it back, so both sides must use the same names.
        /// </summary>
        private const string CategoryName = "Category";
        private const string ContentName = "Content";
        private const string DirectoryName = "Directory";
        private const string FileNameName = "FileName";
        private const string SignalProviderName = "SignalProvider";
        private ExternalFileManifest deploymentDescription;
        private string directory;
        /// <summary>
        /// Path.GetTempFileName creates an empty file on disk. The field initializer runs for every
        /// constructor, including deserialization, so each instance gets its own temporary file.
        /// </summary>
        private readonly string targetPath = Path.GetTempFileName();

        /// <summary>
        /// Deserialization constructor. Directory is assigned through its setter, so deserialized
        /// paths get the same prefix rewrite.
        /// </summary>
        public BuildResult(SerializationInfo info, StreamingContext context)
        {
            Content = (byte[])info.GetValue(ContentName, typeof(byte[]));
            FileName = info.GetString(FileNameName);
            Directory = info.GetString(DirectoryName);
            SignalProvider = info.GetString(SignalProviderName);

            // GetString throws SerializationException when the stored data has no Category entry;
            // that case is logged and Category becomes null instead of failing the whole object.
            try
            {
                Category = info.GetString(CategoryName);
            }
            catch (SerializationException ex)
            {
                DebugLogger.WriteError(ex);
                Category = null;
            }
        }

        public BuildResult(string directory, string filename, byte[] data, string signalProvider, string category)
        {
            Directory = directory;
            FileName = filename;
            Content = data;
            SignalProvider = signalProvider;
            Category = category;
        }

        public BuildResult(ConfigurationFile file, string filename, byte[] data, string signalProvider, string category)
        {
            FileName = filename;
            Directory = file.TargetDirectory;
            Content = data;
            SignalProvider = signalProvider;
            Category = category;
        }

        /// <summary>
        /// Splits a full path into Directory and FileName. For a bare name such as "io.xml",
        /// GetDirectoryName returns an empty string, so Directory becomes "Config:\User\Common" and
        /// FileName "io.xml". If GetDirectoryName throws ArgumentException for a malformed path,
        /// the same default is used.
        /// </summary>
        public BuildResult(string path, byte[] data, string signalProvider, string category)
        {
            string p = null;
            try
            {
                p = Path.GetDirectoryName(path);
            }
            catch (ArgumentException)
            {
            }
            if (string.IsNullOrEmpty(p))
            {
                p = "Config:\\User\\Common";
            }
            Directory = p;
            FileName = Path.GetFileName(path);
            Content = data;
            SignalProvider = signalProvider;
            Category = category;
        }
        /// <summary>
        /// Success means only that Content is non-null; an empty array still counts as a successful
        /// build.
        /// </summary>
        public bool BuildSucceeded
        {
            get
            {
                return Content != null;
            }
        }

        public ExternalFileManifest DeploymentDescription
        {
            get
            {
                // Cached after the first read, so later changes to FileName, Directory or Category
                // do not change the returned manifest.
                if (deploymentDescription != null)
                    return deploymentDescription;

                deploymentDescription = KrcTargetHelper.GetElementManifest(GetElementType(FileName), Path.Combine(Directory, FileName), Action.Update);
                deploymentDescription.AdditionType = ExternalFileAdditionType.ConfigurationFile;
                // An empty category is normalized to null, so the manifest never carries an empty
                // SubCategory.
                deploymentDescription.SubCategory = string.IsNullOrEmpty(Category) ? null : Category;
                return deploymentDescription;
            }
        }

        public string TargetPath
        {
            get
            {
                return targetPath;
            }
        }

        /// <summary>
        /// Deletes the temporary file if it still exists; a second call finds no file and does
        /// nothing.
        /// </summary>
        public void Clean()
        {
            if (String.IsNullOrEmpty(targetPath))
            {
                return;
            }
            if (File.Exists(targetPath))
            {
                File.Delete(targetPath);
            }
        }

        public string Category { get; private set; }
        public byte[] Content { get; set; }

        public string Directory
        {
            get
            {
                return directory;
            }
            set
            {
                // The replacements are ordinal and case-sensitive. For example,
                // "C:\KRC\Roboter\Config\User" becomes "Config:\User", but a differently cased
                // prefix is kept as is.
                directory = value
                    .Replace("C:\\KRC\\ROBOTER\\KRC\\STEU\\", "KRC:\\STEU\\")
                    .Replace("C:\\KRC\\Roboter\\Config\\", "Config:\\");
            }
        }

        public string FileName { get; set; }
        public string SignalProvider { get; set; }

        #region Implementation of ISerializable

        /// <summary>
        /// Writes all five values, Category included, so data written here always reads back
        /// without the fallback in the serialization constructor.
        /// </summary>
        public void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            info.AddValue(ContentName, Content);
            info.AddValue(FileNameName, FileName);
            info.AddValue(DirectoryName, Directory);
            info.AddValue(SignalProviderName, SignalProvider);
            info.AddValue(CategoryName, Category);
        }

        #endregion

        /// <summary>
        /// Matching is case-insensitive because of ToLower, and the checks run in order. "Foo.XML"
        /// gives SystemFile, while a name with neither extension goes to the ProconosX check and
        /// otherwise becomes ExternalKrcFile.
        /// </summary>
        private static KrcElementType GetElementType(string filename)
        {
            filename = filename.ToLower();
            if (filename.EndsWith(".dat"))
                return KrcElementType.RobotData;
            if (filename.EndsWith(".xml"))
                return KrcElementType.SystemFile;
            if (KrcTargetHelper.IsProconosElementType(filename))
                return KrcElementType.ProconosX;
            return KrcElementType.ExternalKrcFile;
        }
    }
}
