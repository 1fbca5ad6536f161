using System;
using System.IO;
using BelneVel.KrcFileLib.Implementation;

namespace BelneVel.KrcFileLib
{
    /// <summary>
    /// Provides properties and instance methods for the creation, copying,
    /// deletion, moving, and opening of files, and aids in the creation of <see cref="T:BelneVel.KrcFileLib.KRCFileStream" />
    /// objects.
    /// </summary>
    public class KRCFileInfo : FileSystemInfo
    {
        /// <summary>
        /// isKrcPath and krcPath are set only in SetInternalState. krcPath holds the KRC form of
        /// the name, while FullPath holds its absolute mirror path.
        /// </summary>
        private bool isKrcPath;
        /// <summary>
        /// This is filled lazily from the controller and reset only by Refresh.
        /// </summary>
        private ItemProperties krcData;
        private bool krcDataInitialized;
        private string krcPath;
        private KRLUserAttributeCollection krlUserAttributes;
        /// <summary>
        /// This is filled lazily from the controller and kept for the object's lifetime.
        /// </summary>
        private ModuleProperties modulData;
        private bool modulDataInitialized;
        private string name;

        /// <summary>
        /// Creates a <see cref="T:BelneVel.KrcFileLib.KRCFileInfo" /> object.
        /// </summary>
        /// <param name="fileName">The name of the file.</param>
        public KRCFileInfo(String fileName)
        {
            if (fileName == null)
                throw new ArgumentNullException("fileName");
            if (fileName == string.Empty)
                throw new ArgumentOutOfRangeException("fileName", fileName, "fileName is empty!");
            // Absolute mirror paths are refused, as in KRCFileContent.
            if (SystemInfo.IsAbsoluteKRCPath(fileName))
                throw new ArgumentOutOfRangeException("fileName", fileName, "Direct mirror file Access Not allowed!");

            // SetInternalState fills OriginalPath, FullPath and name. It is shared with MoveTo.
            SetInternalState(fileName);
        }

        /// <summary>
        /// Gets the parent directory of a specified subdirectory.
        /// </summary>
        /// <returns>
        /// A <see cref="KRCDirectoryInfo" /> object.
        /// </returns>
        public KRCDirectoryInfo Directory
        {
            get
            {
                // Path.GetDirectoryName returns null for a root path, which makes this property
                // null.
                String directoryName = DirectoryName;
                if (directoryName != null)
                    return new KRCDirectoryInfo(directoryName);
                return null;
            }
        }

        /// <summary>
        /// Gets a string representing the directory's full path.
        /// </summary>
        /// <returns>
        /// A string representing the directory's full path.
        /// </returns>
        public String DirectoryName
        {
            get { return Path.GetDirectoryName(FullName); }
        }

        /// <summary>
        /// Gets a value indicating whether a file exists.
        /// </summary>
        /// <returns>
        /// true if the file exists; otherwise, false.
        /// </returns>
        public override bool Exists
        {
            // The mirror path in FullPath is checked here, not the KRC form returned by FullName.
            get { return KRCFile.Exists(FullPath); }
        }

        /// <summary>
        /// Gets the full path of the directory or file.
        /// </summary>
        /// <returns>
        /// A string containing the full path.
        /// </returns>
        public override String FullName
        {
            get
            {
                // For KRC names this returns the KRC form, and every controller call in this class
                // passes FullName.
                if (isKrcPath)
                    return krcPath;
                return FullPath;
            }
        }

        public bool IsKRLModule
        {
            // The first access queries the controller through KRCInfo, even for local paths, and
            // an exception from that query propagates.
            get { return KRCInfo.ItemType == ItemTypes.Module; }
        }

        public ItemProperties KRCInfo
        {
            get
            {
                if (!krcDataInitialized)
                {
                    // All properties are fetched in one query and cached.
                    krcData = KRCSyncFileCommands.GetProperties(FullName, ItemPropertyFlags.All);
                    krcDataInitialized = true;
                }
                return krcData;
            }
        }

        public ModuleProperties KRLModulInfo
        {
            get
            {
                if (!modulDataInitialized)
                {
                    // Refresh does not reset this cache.
                    modulData = KRCSyncModuleCommands.GetProperties(FullName, ModuleInfoPropertyFlags.All);
                    modulDataInitialized = true;
                }
                return modulData;
            }
        }

        public KRLUserAttributeCollection KRLUserAttributes
        {
            get
            {
                if (krlUserAttributes == null)
                {
                    // This is created once for FullName and never rebuilt, even after MoveTo.
                    krlUserAttributes = new KRLUserAttributeCollection(FullName);
                }
                return krlUserAttributes;
            }
        }

        /// <summary>
        /// Gets the size, in bytes, of the current file.
        /// </summary>
        /// <returns>
        /// The size of the current file in bytes.
        /// </returns>
        public long Length
        {
            get
            {
                // KRC names and extensionless names take their length from the controller item
                // properties. Other names read the local file.
                if (isKrcPath || Extension == String.Empty)
                    return KRCInfo.Length;
                var fileInfo = new FileInfo(FullName);
                return fileInfo.Length;
            }
        }

        /// <summary>
        /// Gets the name of the file.
        /// </summary>
        /// <returns>
        /// The name of the file.
        /// </returns>
        public override String Name
        {
            get { return name; }
        }

        public StreamWriter AppendText()
        {
            return new StreamWriter(new KRCFileStream(FullName, FileMode.Append));
        }

        /// <summary>
        /// Copies an existing file to a new file. Overwriting a file of the same name is not allowed.
        /// </summary>
        /// <param name="destFileName">The name of the destination file. This cannot be a directory.</param>
        public KRCFileInfo CopyTo(String destFileName)
        {
            return CopyTo(destFileName, false);
        }

        /// <summary>
        /// Copies an existing file to a new file, allowing the overwriting of an existing file.
        /// </summary>
        /// <param name="destFileName">
        /// The name of the destination file. This cannot be a directory or an existing file, unless
        /// you specify (true) for the overwrite parameter.
        /// </param>
        /// <param name="overwrite">True if the destination file can be overwritten; otherwise, false.</param>
        public KRCFileInfo CopyTo(String destFileName, bool overwrite)
        {
            return CopyTo(destFileName, overwrite, false);
        }

        /// <summary>
        /// Copies an existing file to a new file, allowing the overwriting of an existing file.
        /// </summary>
        /// <param name="destFileName">
        /// The name of the destination file. This cannot be a directory or an existing file, unless
        /// you specify (true) for the overwrite parameter.
        /// </param>
        /// <param name="overwrite">True if the destination file can be overwritten; otherwise, false.</param>
        /// <param name="noKrlAnalysis">True if there should be no krl-analysis</param>
        public KRCFileInfo CopyTo(String destFileName, bool overwrite, bool noKrlAnalysis)
        {
            KRCFile.InternalCopy(FullName, destFileName, overwrite, noKrlAnalysis);
            // The result describes the destination, while this instance still describes the
            // source.
            return new KRCFileInfo(destFileName);
        }

        /// <summary>Creates a file.</summary>
        /// <returns>A new file.</returns>
        public KRCFileStream Create()
        {
            return new KRCFileStream(FullName, FileMode.Create);
        }

        /// <summary>Creates a file on KRC depending on file extension.</summary>
        /// <returns>A new KRCFileContent object on given path.</returns>
        public KRCFileContent CreateContent()
        {
            return CreateContent(false);
        }

        /// <summary>Creates a file on KRC depending on file extension.</summary>
        /// <returns>A new KRCFileContent object on given path.</returns>
        /// <param name="createAlways">
        /// A bool that determines whether the file is to be overwritten. If true and the file already exists, it's overwritten.
        /// If false and the file does not exist, the file is created.
        /// </param>
        public KRCFileContent CreateContent(bool createAlways)
        {
            // The module part is derived from the extension exactly as in KRCFile.CreateContent.
            // "Prog1.DAT" gives DAT, and "Prog1" gives SRCDAT.
            var modulePart = ModuleParts.Unknown;
            if (SystemInfo.IsValidKRLModuleName(FullName))
            {
                var extension = Path.GetExtension(FullName);
                // GetExtension returns an empty string, not null, for a name without an extension,
                // so that case reaches the default.
                if (extension != null)
                {
                    switch (extension.ToLower())
                    {
                        case ".src":
                            modulePart = ModuleParts.SRC;
                            break;
                        case ".sub":
                            modulePart = ModuleParts.SUB;
                            break;
                        case ".dat":
                            modulePart = ModuleParts.DAT;
                            break;
                        default:
                            modulePart = ModuleParts.SRCDAT;
                            break;
                    }
                }
            }

            return CreateContent(ItemTypes.Module, modulePart, String.Empty, createAlways);
        }

        /// <summary>Creates a file on KRC depending on file extension.</summary>
        /// <returns>A new KRCFileContent object on the given path.</returns>
        /// <param name="modulePart">
        /// Indicator wich module parts should be created if file dosent exist.
        /// If a part of module already exists CreateContent returns with exception.
        /// </param>
        /// <param name="createAlways">
        /// A bool that determines whether the file is to be overwritten. If true and the file already exists, it's overwritten.
        /// If false and the file does not exist, the file is created.
        /// </param>
        public KRCFileContent CreateContent(ModuleParts modulePart, bool createAlways)
        {
            return CreateContent(ItemTypes.Module, modulePart, String.Empty, createAlways);
        }

        /// <summary>Creates a file on KRC depending on file extension.</summary>
        /// <returns>A new KRCFileContent object on the given path.</returns>
        /// <param name="templateName">Template that is used for creating new file on KRC.</param>
        /// <param name="createAlways">
        /// A bool that determines whether the file is to be overwritten. If true and the file already exists, it's overwritten.
        /// If false and the file does not exist, the file is created.
        /// </param>
        public KRCFileContent CreateContent(String templateName, bool createAlways)
        {
            return CreateContent(ItemTypes.Module, ModuleParts.Template, templateName, createAlways);
        }

        /// <summary>Creates a file on KRC depending on given parameters.</summary>
        /// <returns>A new KRCFileContent object on the specified path.</returns>
        /// <param name="type">Wich type of KRC item should be created if file dosent exist.</param>
        /// <param name="modulePart">
        /// Indicator wich file part should be created if file dosent exist.
        /// If a part of file already exists CreateContent returns with exception.
        /// </param>
        /// <param name="templateName">Template that is used for creating new file on KRC.</param>
        /// <param name="createAlways">
        /// A bool that determines whether the file is to be overwritten. If true and the file already exists, it's overwritten.
        /// If false and the file does not exist, the file is created.
        /// </param>
        public KRCFileContent CreateContent(ItemTypes type, ModuleParts modulePart, String templateName, bool createAlways)
        {
            // The item is created before the content object opens its edit handle on it.
            KRCSyncFileCommands.CreateFile(FullName, type, modulePart, templateName, createAlways);
            return new KRCFileContent(FullName, OpenModes.ReadWrite);
        }

        /// <summary>
        /// Creates a file for writing UTF-8 encoded text.
        /// </summary>
        /// <returns>A new StreamWriter object.</returns>
        /// <remarks>
        /// If the file already exists, it's overwritten, otherwise if the file does
        /// not exist, the file is created.
        /// </remarks>
        public StreamWriter CreateText()
        {
            return new StreamWriter(new KRCFileStream(FullName, FileMode.Create));
        }

        /// <summary>Deletes a file.</summary>
        public override void Delete()
        {
            // IsKRLModule is evaluated only for non-KRC paths, and it queries the controller for
            // them.
            if (isKrcPath || IsKRLModule)
                KRCSyncFileCommands.Delete(FullName, true);
            else
                File.Delete(FullName);
        }

        /// <summary>Deletes a file.</summary>
        /// <param name="noKrlAnalysis">True if there should be no krl-analysis</param>
        public void Delete(bool noKrlAnalysis)
        {
            if (isKrcPath || IsKRLModule)
            {
                // File is always set, and NoKrlAnalysis is added only on request.
                DeleteFlags flags = noKrlAnalysis ? DeleteFlags.NoKrlAnalysis | DeleteFlags.File : DeleteFlags.File;
                KRCSyncFileCommands.Delete(FullName, flags);
            }
            else
                File.Delete(FullName);
        }

        /// <summary>
        /// Moves a specified file to a new location, providing the option to specify a new file name.
        /// </summary>
        /// <param name="destFileName">
        /// The path to the new location for the file, including a new file name.
        /// </param>
        public void MoveTo(String destFileName)
        {
            if (destFileName == null)
                throw (new ArgumentNullException("destFileName"));
            if (destFileName == string.Empty)
                throw (new ArgumentException("Argument_EmptyFileName", "destFileName"));
            // The move goes through the service if this item is on the KRC, if the destination is
            // a KRC path, or if this item is a KRL module.
            if (isKrcPath || SystemInfo.IsKRCPath(destFileName) || IsKRLModule)
                KRCSyncFileCommands.Move(FullName, destFileName, CopyFlags.None);
            else
                File.Move(FullName, destFileName);
            // The state is updated only after the move returns, so an exception leaves the object
            // on the source path. The cached properties are kept as they were.
            SetInternalState(destFileName);
        }

        public KRCFileStream Open(FileMode mode)
        {
            return Open(mode, FileAccess.ReadWrite);
        }

        public KRCFileStream Open(FileMode mode, FileAccess access)
        {
            return new KRCFileStream(FullName, mode, access);
        }

        /// <summary>
        /// Creates a <see cref="T:BelneVel.KrcFileLib.KRCFileContent" /> structure on the given file.
        /// </summary>
        /// <returns>
        /// A KRCFileContent structure on the given file system item.
        /// </returns>
        public KRCFileContent OpenContent()
        {
            return new KRCFileContent(FullName, OpenModes.ReadWrite);
        }

        /// <summary>
        /// Creates a <see cref="T:BelneVel.KrcFileLib.KRCFileContent" /> structure on the given file.
        /// </summary>
        /// <returns>
        /// A KRCFileContent structure on the given file system item.
        /// </returns>
        /// <param name="openMode">Determines whether to open the file in ReadOnly mode or ReadWrite mode.</param>
        public KRCFileContent OpenContent(OpenModes openMode)
        {
            return new KRCFileContent(FullName, openMode);
        }

        /// <summary>
        /// Creates a <see cref="T:BelneVel.KrcFileLib.KRCFileContent" /> structure on the given file.
        /// </summary>
        /// <returns>
        /// A KRCFileContent structure on the given file system item.
        /// </returns>
        /// <param name="openMode">Determines whether to open the file in ReadOnly mode or ReadWrite mode.</param>
        /// <param name="editMode">Determines what can be altered on the file. (See EditModes).</param>
        public KRCFileContent OpenContent(OpenModes openMode, EditModes editMode)
        {
            return new KRCFileContent(FullName, openMode, editMode);
        }

        /// <summary>
        /// Creates a <see cref="T:BelneVel.KrcFileLib.KRCFileContent" /> structure on the given file.
        /// </summary>
        /// <returns>
        /// A KRCFileContent structure on the given file system item.
        /// </returns>
        /// <param name="openMode">Determines whether to open the file in ReadOnly mode or ReadWrite mode.</param>
        /// <param name="editMode">Determines what can be altered on the file. (See EditModes).</param>
        /// <param name="errorCodeModule">Module wich is used for translation of the error description.</param>
        /// <param name="errorCodeKey">Index in module wich is used for translation of error description.</param>
        public KRCFileContent OpenContent(OpenModes openMode,
                                          EditModes editMode,
                                          String errorCodeModule,
                                          String errorCodeKey)
        {
            return new KRCFileContent(FullName, openMode, editMode, errorCodeModule, errorCodeKey);
        }

        /// <summary>
        /// Creates a read-only KRCFileStream.
        /// </summary>
        /// <returns>
        /// A read-only KRCFileStream on the specified path.
        /// </returns>
        public KRCFileStream OpenRead()
        {
            return new KRCFileStream(FullName, FileMode.Open, FileAccess.Read);
        }

        /// <summary>
        /// Creates a StreamReader with UTF8 encoding that reads from an existing text file.
        /// </summary>
        /// <returns>A new StreamReader with UTF8 encoding.</returns>
        public StreamReader OpenText()
        {
            return new StreamReader(new KRCFileStream(FullName, FileMode.Open));
        }

        /// <summary>
        /// Opens a file for writing.
        /// </summary>
        /// <returns>
        /// A KRCFileStream object with the specified path and write access.
        /// </returns>
        public KRCFileStream OpenWrite()
        {
            return new KRCFileStream(FullName, FileMode.OpenOrCreate, FileAccess.Write);
        }

        /// <summary>
        /// Refreshes the state of the object.
        /// </summary>
        public new void Refresh()
        {
            // This hides the base Refresh with new instead of overriding it. A call through a
            // FileSystemInfo reference runs only base.Refresh and keeps the cached KRC data. Only
            // the item properties are reset here.
            base.Refresh();
            krcDataInitialized = false;
        }

        public override String ToString()
        {
            // This returns the name as passed to the constructor or the last MoveTo, not the
            // expanded path.
            return OriginalPath;
        }

        private void SetInternalState(String fileName)
        {
            OriginalPath = fileName;
            if (SystemInfo.IsKRCPath(fileName, true))
            {
                // krcPath gets the KRC form, returned by FullName, while FullPath gets the
                // absolute mirror path, used by Exists.
                krcPath = SystemInfo.ExpandToKRCPath(fileName);
                FullPath = SystemInfo.ExpandToAbsoluteKRCPath(fileName, true);
                isKrcPath = true;
            }
            else
            {
                FullPath = Path.GetFullPath(fileName);
                isKrcPath = false;
            }

            // The name is taken from FullName, so for KRC paths it comes from the KRC form.
            name = Path.GetFileName(FullName);
        }
    }
}
