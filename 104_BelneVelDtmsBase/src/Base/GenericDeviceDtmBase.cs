using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Text;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using JetBrains.Annotations;
using BelneVel.Dtms.Base.Attributes;
using BelneVel.Dtms.Base.Description;
using BelneVel.Dtms.Base.HelperClasses;
using BelneVel.Dtms.Base.Invokation;
using BelneVel.Dtms.Base.Persistency;
using BelneVel.Dtms.Base.Resources;
using BelneVel.Dtms.Common.Interfaces.Common;
using BelneVel.CoreUtil.ExtensionMethods;
using BelneVel.CoreUtil.IO;

using Resources = BelneVel.Dtms.Base.Resources.Resources;

namespace BelneVel.Dtms.Base.Base
{
    /// <summary>
    /// Base class for generic devices with generic parameters.
    /// </summary>
    [ComVisible(true)]
    [CLSCompliant(false)]
    public abstract class GenericDeviceDtmBase : DeviceDtmBase, IGenericDeviceDtmBase, IExportsDeviceDescription
    {
        /// <summary>
        /// Contents of the device description file.
        /// </summary>
        private byte[] contentOfDeviceDescriptionFile;

        /// <summary>
        /// Contents of all dependent files.
        /// </summary>
        private Dictionary<string, byte[]> contentOfDependentFiles;

        /// <summary>
        /// Filter for the file loading dialog.
        /// </summary>
        private string fileNameFilter;

        /// <summary>
        /// Root directory name of the device description.
        /// </summary>
        private string rootDirectoryName;

        #region Events

        /// <summary>
        /// Fired after the device catalog has been scanned for the first time.
        /// </summary>
        public event EventHandler CatalogScanFinished;

        /// <summary>
        /// Fired before the device catalog is going to be scanned for the first time.
        /// </summary>
        public event EventHandler CatalogScanStarted;

        #endregion

        #region IExportsDeviceDescription

        /// <summary>
        /// Gets the number of files belonging to the device description.
        /// </summary>
        /// <returns>The number of dependent files plus the device description file.</returns>
        int IExportsDeviceDescription.GetNumberOfFiles()
        {
            // The extra one is the device description file itself, which GetFile serves as number
            // 0; dependent files follow as 1..Count.
            return ContentOfDependentFiles.Count + 1;
        }

        /// <summary>
        /// Gets the name and the content of the file with the given number.
        /// </summary>
        /// <param name="number">Number of the file; <value>0</value> is the device description file.</param>
        /// <param name="name">Relative name of the file.</param>
        /// <param name="data">Content of the file.</param>
        /// <returns>Always <value>true</value>.</returns>
        bool IExportsDeviceDescription.GetFile(int number, out string name, out byte[] data)
        {
            if (number == 0)
            {
                // Exported names are placed below the root directory taken from the first
                // DeviceDescriptionPathAttribute, or directly at the top when the type has none.
                name = Path.Combine(RootDirectoryName, Path.GetFileName(GetDeviceDescriptionPath(DeviceDescription)));
                data = CompressionHelper.Unzip(ContentOfDeviceDescriptionFile);
            }
            else
            {
                // Shift past the device description file so that export number 1 maps to index 0
                // of the dependent files.
                number--;
                // Keys and Values are taken in the same enumeration order of the same dictionary,
                // so index N of each belongs to the same entry as long as the dictionary is not
                // changed between the two calls.
                name = Path.Combine(RootDirectoryName, ContentOfDependentFiles.Keys.ToList()[number]);
                data = CompressionHelper.Unzip(contentOfDependentFiles.Values.ToList()[number]);
            }
            return true;
        }

        #endregion

        #region ContentOfDependentFiles

        /// <summary>
        /// Gets the contents of dependent files.
        /// </summary>
        [DtmPersistency]
        public Dictionary<string, byte[]> ContentOfDependentFiles
        {
            get
            {
                // Created lazily so callers can add entries without a null check; a persisted null
                // value is replaced by an empty dictionary on the next read.
                if (this.contentOfDependentFiles == null)
                {
                    contentOfDependentFiles = new Dictionary<string, byte[]>();
                }
                return contentOfDependentFiles;
            }

            set
            {
                // Replacing the whole dictionary is bracketed by the parameter access lock; the
                // lazy creation in the getter and additions through the returned dictionary do not
                // take it.
                this.WaitForParameterAccess();
                contentOfDependentFiles = value;
                this.ReleaseParameterAccess(true);
            }
        }

        #endregion

        #region ContentOfDeviceDescriptionFile

        /// <summary>
        /// Gets/sets the contents of the device description file.
        /// </summary>
        [DtmPersistency]
        public byte[] ContentOfDeviceDescriptionFile
        {
            get { return contentOfDeviceDescriptionFile; }
            set
            {
                // Stored data is zipped; readers must unzip it before use, as GetFile and the
                // export do.
                this.WaitForParameterAccess();
                this.contentOfDeviceDescriptionFile = value;
                this.ReleaseParameterAccess(true);
            }
        }

        #endregion

        #region DeviceDescriptionPaths

        /// <summary>
        /// Gets the device description paths where the dtm tries to find the file.
        /// </summary>
        protected virtual String[] DeviceDescriptionPaths
        {
            get
            {
                var paths = new List<string>();
                // Each DeviceDescriptionPathAttribute path is resolved relative to the base path,
                // so the order of the result follows the attribute order returned by
                // AttributeHelper.
                var basePath = this.GetBasePath();
                foreach (var attribute in AttributeHelper.GetAttributes<DeviceDescriptionPathAttribute>(GetType()))
                {
                    var path = Path.Combine(basePath, attribute.Path);
                    paths.Add(path);
                }
                return paths.ToArray();
            }
        }

        #endregion

        #region PathsOfDependentFiles

        /// <summary>
        /// Gets the device description paths where dependent files are located.
        /// </summary>
        protected virtual String[] PathsOfDependentFiles
        {
            get { return new string[0]; }
        }

        #endregion

        #region FileNameFilter

        /// <summary>
        /// Gets the file name filter for exporting the device description.
        /// </summary>
        private string FileNameFilter
        {
            get
            {
                if (fileNameFilter == null)
                {
                    // Builds a dialog filter of "Name (pattern)|pattern|" pairs, one per pattern
                    // attribute, and always ends with the localized all-files entry, which must
                    // supply the final pair itself.
                    var result = new StringBuilder();
                    foreach (var attribute in AttributeHelper.GetAttributes<DeviceDescriptionFilenamePatternAttribute>(GetType()))
                    {
                        result.Append(attribute.Name);
                        result.Append(' ');
                        result.Append('(');
                        result.Append(attribute.Pattern);
                        result.Append(')');
                        result.Append('|');
                        result.Append(attribute.Pattern);
                        result.Append('|');
                    }
                    result.Append(GetLocalizedString("Base_AllFiles"));
                    this.fileNameFilter = result.ToString();
                }
                return fileNameFilter;
            }
        }

        #endregion

        #region RootDirectoryName
        /// <summary>
        /// Gets the root directory name of the current device description.
        /// </summary>
        private string RootDirectoryName
        {
            get
            { 
                if (rootDirectoryName == null)
                {
                    var ddPath = AttributeHelper.GetAttributes<DeviceDescriptionPathAttribute>(GetType());
                    
                    if (ddPath.Length == 0)
                    {
                        // An empty root makes Path.Combine in GetFile return the bare file names.
                        rootDirectoryName = String.Empty;
                    }
                    else
                    {
                        rootDirectoryName = ddPath[0].Path;
                    }
                }
                return rootDirectoryName;
            }
        }
        #endregion

        #region Filehandling

        /// <summary>
        /// Resolves the filename for the device description file.
        /// </summary>
        /// <param name="device">The device to get the file for.</param>
        /// <returns>Filename for device description</returns>
        protected abstract String GetDeviceDescriptionPath(DeviceDescription device);

        /// <summary>
        /// Caches the file identified by the path.
        /// </summary>
        /// <param name="path">Path to the file to cache.</param>
        /// <returns><value>true</value> if there where no errors while caching; <value>false</value> otherwise.</returns>
        private Boolean CacheFile(String path)
        {
            foreach (var deviceDescriptionPath in DeviceDescriptionPaths)
            {
                // The first search directory that yields the file wins; later directories are not
                // tried.
                if (CacheFile(deviceDescriptionPath, path))
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Caches the file identified by the path from the given device description path.
        /// </summary>
        /// <param name="deviceDescriptionPath">Path to search for the file.</param>
        /// <param name="path">Path to the file to cache.</param>
        /// <returns><value>true</value> if there where no errors while caching; <value>false</value> otherwise.</returns>
        private Boolean CacheFile(String deviceDescriptionPath, String path)
        {
            string fullFilePath;
            // A rooted path ignores the search directory, so every directory tried reads the same
            // file.
            if (Path.IsPathRooted(path))
            {
                fullFilePath = path;
            }
            else
            {
                fullFilePath = Path.Combine(deviceDescriptionPath, path);
            }

            // Keys are stored upper-case so lookups ignore case; OpenDependentFile upper-cases its
            // argument the same way before looking up.
            path = path.ToUpperInvariant();
            if (ContentOfDependentFiles.ContainsKey(path))
            {
                // Already cached counts as success without touching the disk.
                return true;
            }

            var data = ReadFile(fullFilePath);
            if (data != null)
            {
                ContentOfDependentFiles.Add(path.ToUpperInvariant(), CompressionHelper.Zip(data));
            }

            return data != null;
        }

        #endregion

        #region DeviceInitialization

        /// <summary>
        /// Initializes the device parameters with respect to the given device description.
        /// </summary>
        /// <param name="description">Device description for initialization.</param>
        /// <returns><value>true</value> if there where no errors while initializing; <value>false</value> otherwise.</returns>
        protected new abstract Boolean InitializeParameters(DeviceDescription description);

        /// <summary>
        /// Loads the device parameters identified by the stream.
        /// </summary>
        /// <param name="stream">Stream to load device parameters from.</param>
        /// <param name="device">The description that will be used to load the parameters.</param>
        /// <returns><value>true</value> if there where no errors while loading; <value>false</value> otherwise.</returns>
        protected abstract Boolean Load(Stream stream, DeviceDescription device);

        /// <summary>
        /// Loads the device descriptions contained in the given stream.
        /// </summary>
        /// <param name="stream">Stream containing the device description file.</param>
        /// <param name="path">Path of the device description file.</param>
        /// <returns>List of device descriptions in the stream.</returns>
        protected abstract IEnumerable<DeviceDescription> LoadDeviceDescriptions(Stream stream, String path);

        /// <summary>
        /// Loads the device parameters identified by the filename and initializes with respect to the given device description.
        /// </summary>
        /// <param name="path">Path to the device description.</param>
        /// <param name="device">The description that will be used to load the parameters.</param>
        private Boolean Initialize(String path, DeviceDescription device)
        {
            var data = ReadFile(path);
            if (data == null)
            {
                return false;
            }
            // The zipped copy is stored before Load runs, so it remains set even when Load or
            // InitializeParameters fails.
            ContentOfDeviceDescriptionFile = CompressionHelper.Zip(data);
            using (var memoryStream = new MemoryStream(data))
            {
                if (!this.Invoke(Load, memoryStream, device))
                {
                    return false;
                }
            }
            // Dependent files are cached best-effort; a missing one does not fail initialization.
            foreach (var path2 in PathsOfDependentFiles)
            {
                CacheFile(path2);
            }
            return this.Invoke(InitializeParameters, device);
        }

        /// <summary>
        /// Loads the device parameters identified by the filename and initializes with respect to the given device description.
        /// </summary>
        /// <param name="device">The description that will be used to load the parameters.</param>
        /// <returns><value>true</value> if there where no errors while loading; <value>false</value> otherwise.</returns>
        private Boolean InitializeInternally(DeviceDescription device)
        {
            // A description already persisted with the project is preferred over the file on disk,
            // so a project still opens when the catalog file is gone.
            if (ContentOfDeviceDescriptionFile != null)
            {
                // Use the already loaded file
                using (var stream = CompressionHelper.UnzipAsMemoryStream(ContentOfDeviceDescriptionFile))
                    if (this.Invoke(Load, stream, device))
                    {
                        return true;
                    }
            }

            var path = GetDeviceDescriptionPath(device);
            if (File.Exists(path) && Initialize(path, device))
            {
                return true;
            }

            // Load the file from the DTM fallback directory
            var name = Path.GetFileName(path);

            // Set when a candidate file exists in a fallback directory, even if loading it fails;
            // the not-found error is only reported when no candidate existed at all.
            var fileNotFound = false;
            foreach (var directory in DeviceDescriptionPaths)
            {
                var directoryPath = Path.Combine(directory, name);
                // The primary path was already tried above, so it is skipped among the fallback
                // directories.
                if (directoryPath == path)
                {
                    continue;
                }
                if (File.Exists(directoryPath))
                {
                    fileNotFound = true;
                    if (Initialize(directoryPath, device))
                    {
                        return true;
                    }
                }
            }

            if (!fileNotFound)
            {
                DtmMessageNotifier.NotifyError("Base_DeviceDescriptionNotFound", path);
            }

            return false;
        }
        #endregion

        #region Menu handling
        /// <summary>
        /// Lets the user choose a file and exports the device description to it.
        /// </summary>
        /// <returns>Always <value>true</value>.</returns>
        [Function("Base_ExportDeviceDescription", CreatesGui = true)]
        public bool ExportDeviceDescription()
        {
            var fileName = Path.GetFileName(GetDeviceDescriptionPath(DeviceDescription));
            var initialDirectory = Environment.GetFolderPath(Environment.SpecialFolder.Personal);
            SaveFileDialog sfd = new SaveFileDialog
            {
                AddExtension = true,
                CheckPathExists = true,
                InitialDirectory = initialDirectory,
                FileName = fileName,
                Filter = FileNameFilter,
                OverwritePrompt = true
            };
            // Cancelling the dialog is not an error; the menu function always reports true.
            if (sfd.ShowDialog() != DialogResult.OK)
            {
                return true;
            }

            ExecuteExportDeviceDescription(sfd.FileName);
            return true;
        }

        /// <summary>
        /// Exports the device description into the given directory.
        /// </summary>
        /// <param name="directory">The target directory.</param>
        /// <returns>A message describing the result of the export.</returns>
        public string ExportDeviceDescription([NotNull] string directory)
        {
            if (!Directory.Exists(directory))
            {
                throw new ArgumentException("directory " + directory + " does not exist.");
            }

            var fileName = Path.GetFileName(GetDeviceDescriptionPath(DeviceDescription));
            // Path.GetFileName returns null only for a null path, so this covers a null result of
            // GetDeviceDescriptionPath.
            if (fileName == null)
            {
                return "No device description defined for " + DisplayName + ".";
            }

            var fullPath = Path.Combine(directory, fileName);
            ExecuteExportDeviceDescription(fullPath);
            return "Successfully exported " + fullPath;
        }

        /// <summary>
        /// Executes the export device description function.
        /// </summary>
        /// <param name="fullPath">The full path.</param>
        private void ExecuteExportDeviceDescription([NotNull] string fullPath)
        {
            if (fullPath.IsNullOrWhiteSpace())
            {
                throw new ArgumentNullException("fullPath");
            }

            // The device description file is written first; the dependent files follow below the
            // directory of the exported file.
            WriteFile(fullPath, CompressionHelper.Unzip(ContentOfDeviceDescriptionFile));
            if (ContentOfDependentFiles == null)
            {
                return;
            }
            foreach (var file in ContentOfDependentFiles)
            {
                var filePath = GetExportPathOfDependentFile(Path.GetDirectoryName(Path.GetFullPath(fullPath)), file.Key);
                // Keys that would resolve outside the export directory are skipped instead of
                // written.
                if (filePath == null)
                {
                    continue;
                }
                WriteFile(filePath, CompressionHelper.Unzip(file.Value));
            }
        }

        /// <summary>
        /// Gets the path of a dependent file inside the export directory.
        /// </summary>
        /// <param name="directory">The export directory.</param>
        /// <param name="key">The name of the dependent file.</param>
        /// <returns>The full path below the export directory or <value>null</value> if the name leads outside of it.</returns>
        private static string GetExportPathOfDependentFile(string directory, string key)
        {
            if (String.IsNullOrEmpty(key))
            {
                return null;
            }
            var baseDirectory = Path.GetFullPath(directory);
            // Rooted keys keep only their file name, so they land directly in the export
            // directory.
            var relativePath = Path.IsPathRooted(key) ? Path.GetFileName(key) : key;
            var target = Path.GetFullPath(Path.Combine(baseDirectory, relativePath));
            // The separator is appended so that a sibling such as "C:\\Out2" does not pass as
            // lying below "C:\\Out".
            var prefix = baseDirectory.EndsWith(Path.DirectorySeparatorChar.ToString(), StringComparison.Ordinal)
                ? baseDirectory
                : baseDirectory + Path.DirectorySeparatorChar;
            return target.StartsWith(prefix, StringComparison.OrdinalIgnoreCase) ? target : null;
        }
        #endregion

        /// <summary>
        /// Updates the device description after the selection of the user.
        /// </summary>
        /// <returns>true if there is no error.</returns>
        public bool UpdateDeviceDescription()
        {
            OpenFileDialog ofd = new OpenFileDialog
            {
                AddExtension = true,
                CheckPathExists = true,
                FileName = GetDeviceDescriptionPath(this.DeviceDescription),
                Filter = FileNameFilter,
                Multiselect = false
            };
            if (ofd.ShowDialog() != DialogResult.OK)
            {
                return true;
            }

            return UpdateDeviceDescriptionWithFileName(ofd.FileName, true);
        }

        /// <summary>
        /// Updates the device description with file name.
        /// </summary>
        /// <param name="fileName">Name of the file.</param>
        /// <param name="showRequest">if set to <c>true</c> [show request].</param>
        /// <returns><c>true</c> if the process goes from end to end, <c>false</c> otherwise.</returns>
        public bool UpdateDeviceDescriptionWithFileName(string fileName, bool showRequest)
        {
            var devices = LoadDeviceDescriptions(fileName);
            if (devices == null)
            {
                // ReadFile failures yield null and end the update without an error result.
                return true;
            }
            var device = devices.FirstOrDefault(candidate => EqualsEx(candidate, DeviceDescription));
            if (device == null)
            {
                DtmMessageNotifier.NotifyError("Base_DeviceNotInDeviceDescription", fileName, DeviceDescription.Name);
                return true;
            }

            SuspendNotifications();

            // A snapshot of the current parameters, used to roll back if the new description is
            // rejected.
            var storedParameters = Save();
            // The field is written directly, bypassing the parameter access lock of the property
            // setter.
            this.contentOfDeviceDescriptionFile = CompressionHelper.Zip(ReadFile(fileName));
            // Saving again captures the current parameters together with the new description file;
            // reloading them after Reset tests whether the new description accepts the existing
            // parameters.
            var initializeParameters = Save();
            Reset();
            // Here true means the reload failed and a rollback is needed.
            var result = Load(initializeParameters) != LoadError.None;
            if (result && showRequest)
            {
                // After a failed reload the user may still keep the update; answering No, the
                // default, rolls back.
                result = MessageBox("Base_UpdateChangedParameters", "Base_UpdateDeviceDescription", MessageBoxIcon.Question, MessageBoxButtons.YesNo, MessageBoxDefaultButton.Button2) == DialogResult.No;
            }
            if (result)
            {
                this.Reset();
                if (this.Load(storedParameters) != LoadError.None)
                {
                    DtmMessageNotifier.NotifyError("Base_FailedToRollBack");
                }
            }
            else
            {
                this.DeviceDescription = device;
                // Cached dependent files belong to the old description, so they are dropped and
                // reloaded on demand.
                this.ContentOfDependentFiles.Clear();
            }

            ResumeNotifications();

            return true;
        }

        #region IDeviceDtmBase

        #region IDtmBase

        #region DeviceDescription

        /// <summary>
        /// Creates a list of device descriptions which are supported by the device.
        /// </summary>
        /// <returns>List of supported device descriptions.</returns>
        protected sealed override IEnumerable<DeviceDescription> GetSupportedDevices()
        {
            this.Fire(CatalogScanStarted);

            var patterns = new List<string>();
            foreach (var attribute in AttributeHelper.GetAttributes<DeviceDescriptionFilenamePatternAttribute>(GetType()))
            {
                patterns.Add(attribute.Regex);
            }

            var ignorePatterns = new List<string>();
            var ignoreAttributes = AttributeHelper.GetAttributes<IgnoreDeviceDescriptionFilenamePatternAttribute>(GetType());
            foreach (var ignoreAttribute in ignoreAttributes)
            {
                // An ignore pattern equal to an accepted pattern is dropped, so such files are
                // still loaded.
                if (patterns.Contains(ignoreAttribute.Pattern))
                {
                    continue;
                }
                ignorePatterns.Add(ignoreAttribute.Pattern);
            }

            var descriptions = new List<DeviceDescription>();
            foreach (var deviceDescriptionPath in DeviceDescriptionPaths)
            {
                if (!Directory.Exists(deviceDescriptionPath))
                {
                    continue;
                }
                foreach (var path in Directory.GetFiles(deviceDescriptionPath))
                {
                    if (GetFileNameMatchPattern(path, patterns) == null)
                    {
                        continue;
                    }
                    var ignoreMatchPattern = GetFileNameMatchPattern(path, ignorePatterns);
                    if (ignoreMatchPattern != null)
                    {
                        // Reaches here only for a pattern taken from ignoreAttributes, so First
                        // finds a match.
                        var ignoreAttribute = ignoreAttributes.First(x => x.Pattern == ignoreMatchPattern);
                        PrintWarningMessage(ignoreAttribute);
                    }
                    else
                    {
                        // May return null when ReadFile fails.
                        var loadedDescriptions = LoadDeviceDescriptions(path);
                        foreach (var description in loadedDescriptions ?? new DeviceDescription[0])
                        {
                            var hasToBeAdded = true;
                            // Duplicates keep the description whose file was written last; an
                            // older entry is removed and the new one added, an equal or newer
                            // entry keeps the new one out.
                            for (var i = descriptions.Count - 1; i >= 0; --i)
                            {
                                if (EqualsEx(descriptions[i], description))
                                {
                                    var newDateTime = File.GetLastWriteTimeUtc(GetDeviceDescriptionPath(description));
                                    if (File.GetLastWriteTimeUtc(GetDeviceDescriptionPath(descriptions[i])).CompareTo(newDateTime) < 0)
                                    {
                                        descriptions.RemoveAt(i);
                                        break;
                                    }
                                    hasToBeAdded = false;
                                    break;
                                }
                            }

                            if (hasToBeAdded)
                            {
                                descriptions.Add(description);
                            }
                        }
                    }
                }
            }

            this.Fire(CatalogScanFinished);
            return descriptions;
        }

        /// <summary>
        /// Performs the async initialize.
        /// </summary>
        /// <param name="device">Device description for initialization.</param>
        /// <returns><value>true</value> if there where no errors while initializing; <value>false</value> otherwise.</returns>
        protected sealed override Boolean Initialize(DeviceDescription device)
        {
            // Base initialization runs only after the description file has loaded.
            return InitializeInternally(device) && base.Initialize(device);
        }

        private void PrintWarningMessage(IgnoreDeviceDescriptionFilenamePatternAttribute ignoreAttribute)
        {

            switch (ignoreAttribute.Reason)
            {
                case UnsupportedReason.None:
                    {
                        break;
                    }
                case UnsupportedReason.KBus:
                    {
                        DtmMessageNotifier.NotifyWarning("Base_UnsupportedDeviceDescription", ignoreAttribute.Name, Resources.Resources.Base_UnsupportedReasonKBus);
                        break;
                    }
                case UnsupportedReason.Unknown:
                    {
                        DtmMessageNotifier.NotifyWarning("Base_UnsupportedDeviceDescription", ignoreAttribute.Name, string.Empty);
                        break;
                    }
                default:
                    {
                        // New UnsupportedReason values need their own case, or scanning throws for
                        // any file they match.
                        throw new NotSupportedException(ignoreAttribute.Reason.ToString());
                    }
            }
        }

        #endregion

        #region Topology

        /// <summary>
        /// Gets a value indicating whether the device can be placed freely in the topology (its ports connected to
        /// any partner port) rather than only in the order of its parent's channel.
        /// </summary>
        protected virtual bool EnableFreeTopology
        {
            get { return false; }
        }

        /// <summary>
        /// Gets a value indicating whether the device's bus information needs its user defined bus part.
        /// </summary>
        protected virtual bool UserDefinedBusRequired
        {
            get { return false; }
        }

        #endregion

        #region Graphics
        /// <summary>
        /// Loads the bitmap symbol for a given device symbol name.
        /// </summary>
        /// <param name="deviceSymbolName">Name of the device symbol.</param>
        /// <returns>The loaded bitmap symbol.</returns>
        protected Bitmap LoadBitmap(String deviceSymbolName)
        {
            if (deviceSymbolName == null)
            {
                return null;
            }
            // Names without an extension get the default one; names with any extension are kept as
            // given.
            if (String.IsNullOrEmpty(Path.GetExtension(deviceSymbolName)))
            {
                deviceSymbolName += ".bmp";
            }

            return this.LoadGraphic<Bitmap>(deviceSymbolName);
        }

        /// <summary>
        /// Loads the icon for a given device icon name.
        /// </summary>
        /// <param name="deviceIconName">Name of the device icon.</param>
        /// <returns>The loaded icon</returns>
        protected Icon LoadIcon(String deviceIconName)
        {
            if (deviceIconName == null)
            {
                return null;
            }
            if (String.IsNullOrEmpty(Path.GetExtension(deviceIconName)))
            {
                deviceIconName += ".ico";
            }

            return this.LoadGraphic<Icon>(deviceIconName);
        }

        /// <summary>
        /// Loads an icon in a square format where the width equals the height (16 x 16)
        /// </summary>
        /// <param name="deviceIconName">Name of the device icon.</param>
        /// <param name="transparentColor">The color, that should become transparent</param>
        /// <returns>The loaded icon or <value>null</value> if it could not be loaded.</returns>
        protected Icon LoadIconToSquare16(String deviceIconName, Color? transparentColor = null)
        {
            if (deviceIconName == null)
            {
                return null;
            }
            if (String.IsNullOrEmpty(Path.GetExtension(deviceIconName)))
            {
                deviceIconName += ".ico";
            }

            // The icon file is read through the bitmap loader and resized, for example a 32 x 32
            // icon becomes a 16 x 16 bitmap before conversion.
            Bitmap bitmap = this.LoadBitmap(deviceIconName);
            if (bitmap != null)
            {
                try
                {
                    bitmap = new Bitmap(bitmap, 16, 16);
                }
                catch (Exception e)
                {
                    DtmMessageNotifier.NotifyError(e);
                    return null;
                }
                if (transparentColor != null)
                {
                    bitmap.MakeTransparent((Color)transparentColor);
                }
            }

            return bitmap != null ? Icon.FromHandle(bitmap.GetHicon()) : null;
        }
        #endregion

        /// <summary>
        /// Opens a stream to a dependent file.
        /// </summary>
        /// <param name="path">Path to the dependent file.</param>
        /// <returns>Stream to dependent file content or <value>null</value> if there was an error.</returns>
        protected Stream OpenDependentFile(String path)
        {
            if (path == null)
            {
                return null;
            }

            // Upper-cased to match the keys written by CacheFile.
            path = path.ToUpperInvariant();
            if (!ContentOfDependentFiles.ContainsKey(path))
            {
                if (!CacheFile(path))
                {
                    return null;
                }
                // A newly cached file changes persisted content, so a save is requested.
                SaveRequest.Notify();
            }

            return CompressionHelper.UnzipAsMemoryStream(ContentOfDependentFiles[path]);
        }

        #region Device Description-Path and -Filename

        /// <summary>
        /// Matches the given filename to a number of specified patterns. 
        /// </summary>
        /// <param name="filename">Filename to match.</param>
        /// <param name="patterns">Patterns to validate the filename by.</param>
        /// <returns>The first pattern the filename matches; <value>null</value> otherwise.</returns>
        private String GetFileNameMatchPattern(String filename, IEnumerable<String> patterns)
        {
            filename = Path.GetFileName(filename);
            return patterns.FirstOrDefault(
                pattern => (
                    (filename != null)
                    && (Regex.IsMatch(filename, pattern, RegexOptions.IgnoreCase))
                ));
        }

        #endregion

        #endregion

        #endregion

        #region Loading

        #region LoadBitmap

        /// <summary>
        /// Loads a graphic to a given type with a given filename.
        /// </summary>
        /// <typeparam name="T">Type of the graphic to load. E.g. <see cref="Bitmap"/> or <see cref="Icon"/>.</typeparam>
        /// <param name="graphicFile">File of the graphic to load.</param>
        /// <returns>Graphic of type <value>T</value>.</returns>
        private T LoadGraphic<T>(String graphicFile)
        {
            T graphic = default(T);
            using (var stream = OpenDependentFile(graphicFile))
            {
                if (stream != null)
                {
                    try
                    {
                        // T must have a public constructor taking a Stream, as Bitmap and Icon do;
                        // failures are reported and yield default(T).
                        graphic = (T)Activator.CreateInstance(typeof(T), stream);
                    }
                    catch (Exception exception)
                    {
                        DtmMessageNotifier.NotifyError(exception);
                    }
                }
            }

            return graphic;
        }

        #endregion

        /// <summary>
        /// Loads the device description identified by the given filename.
        /// </summary>
        /// <param name="filename">The file containing the device description.</param>
        /// <returns>List of device descriptions in the file.</returns>
        private IEnumerable<DeviceDescription> LoadDeviceDescriptions(String filename)
        {
            var data = ReadFile(filename);
            if (data == null)
            {
                return null;
            }

            IEnumerable<DeviceDescription> devices = null;
            try
            {
                using (var stream = new MemoryStream(data))
                {
                    devices = this.LoadDeviceDescriptions(stream, filename);
                }
            }
            catch (Exception exception)
            {
                // Catch exceptions to give user a proper hint.
                DtmMessageNotifier.NotifyError("Base_FailedToLoadDeviceDescription", filename, exception.Message);
            }

            // A parse failure is reported and gives an empty list; null is returned only when the
            // file could not be read.
            return devices ?? new DeviceDescription[0];
        }

        private LoadError Load(Byte[] data)
        {
            using (var memoryStream = new MemoryStream(data))
            {
                return DtmPersistency.Load(this, memoryStream);
            }
        }

        /// <summary>
        /// Resets the device dtm.
        /// </summary>
        private void Reset()
        {
            // Only the channels are cleared before reloading persisted parameters.
            Channels.Clear();
        }

        #endregion

        #region Persistency

        /// <summary>
        /// Saves and gets the device parameters.
        /// </summary>
        /// <returns>The device parameters.</returns>
        [NotNull]
        private byte[] Save()
        {
            using (var memoryStream = new MemoryStream())
            {
                DtmPersistency.Save(this, memoryStream);
                return memoryStream.ToArray();
            }
        }

        #endregion
    }
}
