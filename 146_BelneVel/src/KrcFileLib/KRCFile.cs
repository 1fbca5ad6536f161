using System;
using System.IO;
using BelneVel.KrcFileLib.Implementation;
using JetBrains.Annotations;

namespace BelneVel.KrcFileLib
{
    /// <summary>
    /// Provides static methods for creation, copying, deletion, moving, and opening of files,
    /// and aids in the creation of <see cref="T:BelneVel.KrcFileLib.KRCFileStream" /> objects.
    /// </summary>
    public static class KRCFile
    {
        /// <summary>
        /// Appends text to an existing file.
        /// </summary>
        /// <returns>
        /// A stream writer that appends text to the specified file or creates a new file if
        /// the specified file does not exist.
        /// </returns>
        /// <param name="path">The file to append to.</param>
        [UsedImplicitly]
        public static StreamWriter AppendText(string path)
        {
            // The StreamWriter owns the stream it wraps, so disposing the writer also disposes the
            // KRCFileStream.
            return new StreamWriter(new KRCFileStream(path, FileMode.Append));
        }

        /// <summary>
        /// Copies an existing file to a new file. Overwriting a file of the same name is not allowed.
        /// </summary>
        /// <param name="sourceFileName">The file to copy.</param>
        /// <param name="destFileName">The name of the destination file. This cannot be a directory.</param>
        [UsedImplicitly]
        public static void Copy(string sourceFileName, string destFileName)
        {
            // Neither overwriting nor skipping KRL analysis is requested here.
            InternalCopy(sourceFileName, destFileName, false, false);
        }

        /// <summary>
        /// Copies an existing file to a new file. Overwriting a file of the same name is allowed.
        /// </summary>
        /// <param name="sourceFileName">The file to copy.</param>
        /// <param name="destFileName">The name of the destination file. This cannot be a directory or an existing file.</param>
        /// <param name="overwrite">True if the destination file can be overwritten; otherwise, false.</param>
        [UsedImplicitly]
        public static void Copy(string sourceFileName, string destFileName, bool overwrite)
        {
            InternalCopy(sourceFileName, destFileName, overwrite, false);
        }

        /// <summary>
        /// Copies an existing file to a new file. Overwriting a file of the same name is allowed.
        /// </summary>
        /// <param name="sourceFileName">The file to copy.</param>
        /// <param name="destFileName">The name of the destination file. This cannot be a directory or an existing file.</param>
        /// <param name="overwrite">True if the destination file can be overwritten; otherwise, false.</param>
        /// <param name="noKrlAnalysis">True if there should be no krl-analysis</param>
        [UsedImplicitly]
        public static void Copy(string sourceFileName, string destFileName, bool overwrite, bool noKrlAnalysis)
        {
            InternalCopy(sourceFileName, destFileName, overwrite, noKrlAnalysis);
        }

        /// <summary>
        /// Creates or opens a file for writing UTF-8 encoded text.
        /// </summary>
        /// <returns>
        /// A new KRCFileStream object with the specified path.
        /// </returns>
        /// <param name="path">The file to create.</param>
        public static KRCFileStream Create(string path)
        {
            return new KRCFileStream(path, FileMode.Create);
        }

        /// <summary>
        /// Creates a KRCFileContent object and creates a file on KRC if necessary.
        /// </summary>
        /// <returns>
        /// A new KRCFileContent object with the specified path.
        /// </returns>
        /// <param name="path">The file to create.</param>
        public static KRCFileContent CreateContent(string path)
        {
            return CreateContent(path, false);
        }

        /// <summary>
        /// Creates a KRCFileContent object and creates a file on KRC if necessary.
        /// </summary>
        /// <returns>
        /// A new KRCFileContent object with the specified path.
        /// When a new file is created on the KRC content will contain a header template with name of file.
        /// </returns>
        /// <param name="path">The file to create.</param>
        /// <param name="createAlways">
        /// A bool that determines whether the file is to be overwritten. If true and the file already exists, it's overwritten.
        /// If false and the file does not exist, the file is created.
        /// </param>
        public static KRCFileContent CreateContent(string path, bool createAlways)
        {
            // Unknown stays in place when the name is not a valid KRL module name. The item is
            // still created as type Module, and CreateFile decides what Unknown means.
            var modulePart = ModuleParts.Unknown;
            if (SystemInfo.IsValidKRLModuleName(path))
            {
                // GetExtension returns an empty string for a name without an extension.
                // "Prog1.SRC" lowers to ".src" and becomes SRC, while "Prog1" falls to the default
                // and becomes SRCDAT. The null guard only matters for a null path.
                switch ((Path.GetExtension(path)??string.Empty).ToLower())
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
                    // Any other extension, and no extension at all, asks for both the SRC and the
                    // DAT part.
                    default:
                        modulePart = ModuleParts.SRCDAT;
                        break;
                }
            }

            // No template name is given, so the module part alone selects what gets created.
            return CreateContent(path, ItemTypes.Module, modulePart, String.Empty, createAlways);
        }

        /// <summary>
        /// Creates a KRCFileContent object and creates a file on KRC if necessary.
        /// </summary>
        /// <returns>
        /// A new KRCFileContent object with the specified path.
        /// When a new file is created on the KRC content will contain a header template with name of file.
        /// </returns>
        /// <param name="path">The file to create.</param>
        /// <param name="modulePart">
        /// Indicator wich module parts should be created if file dosent exist.
        /// If a part of module already exists CreateContent returns with exception.
        /// </param>
        /// <param name="createAlways">
        /// A bool that determines whether the file is to be overwritten. If true and the file already exists, it's overwritten.
        /// If false and the file does not exist, the file is created.
        /// </param>
        public static KRCFileContent CreateContent(string path, ModuleParts modulePart, bool createAlways)
        {
            return CreateContent(path, ItemTypes.Module, modulePart, String.Empty, createAlways);
        }

        /// <summary>
        /// Creates a KRCFileContent object and creates a file on KRC if necessary.
        /// </summary>
        /// <returns>
        /// A new KRCFileContent object with the specified path.
        /// When a new file is created on the KRC content will contain the specified header template.
        /// </returns>
        /// <param name="path">The file to create.</param>
        /// <param name="templateName">Template that is used for creating new file on KRC.</param>
        /// <param name="createAlways">
        /// A bool that determines whether the file is to be overwritten. If true and the file already exists, it's overwritten.
        /// If false and the file does not exist, the file is created.
        /// </param>
        public static KRCFileContent CreateContent(string path, string templateName, bool createAlways)
        {
            // The Template part is paired with the named template instead of an extension-derived
            // part.
            return CreateContent(path, ItemTypes.Module, ModuleParts.Template, templateName, createAlways);
        }

        /// <summary>
        /// Creates a KRCFileContent object and creates a file on KRC if necessary.
        /// </summary>
        /// <returns>
        /// A new KRCFileContent object with the specified path.
        /// </returns>
        /// <param name="path">The file to create.</param>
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
        public static KRCFileContent CreateContent(string path, ItemTypes type, ModuleParts modulePart, string templateName, bool createAlways)
        {
            // The item is created before it is opened, because the KRCFileContent constructor
            // opens an edit handle on the path straight away. If CreateFile throws, no content
            // object is made.
            KRCSyncFileCommands.CreateFile(path, type, modulePart, templateName, createAlways);
            return new KRCFileContent(path, OpenModes.ReadWrite);
        }

        /// <summary>
        /// Creates or opens a file for writing UTF-8 encoded text.
        /// </summary>
        /// <returns>
        /// A StreamWriter that writes to the new file.
        /// </returns>
        /// <param name="path">The file to be opened for writing.</param>
        public static StreamWriter CreateText(string path)
        {
            return new StreamWriter(new KRCFileStream(path, FileMode.Create));
        }

        /// <summary>Deletes the specified file.</summary>
        /// <param name="path">The name of the file to be deleted. Wildcard characters are not supported.</param>
        public static void Delete(string path)
        {
            Delete(path, false);
        }

        /// <summary>Deletes the specified file.</summary>
        /// <param name="path">The name of the file to be deleted. Wildcard characters are not supported.</param>
        /// <param name="noKrlAnalysis">True if there should be no krl-analysis</param>
        public static void Delete(string path, bool noKrlAnalysis)
        {
            // KRC paths are deleted through the controller service. Every other path is an
            // ordinary local delete.
            if (SystemInfo.IsKRCPath(path, true))
            {
                // File is always set, and NoKrlAnalysis is added only on request.
                DeleteFlags flags = noKrlAnalysis ? DeleteFlags.NoKrlAnalysis | DeleteFlags.File : DeleteFlags.File;
                KRCSyncFileCommands.Delete(path, flags);
            }
            else
                File.Delete(path);
        }

        /// <summary>Determines whether the specified file exists.</summary>
        /// <returns>true if the caller has the required permissions and path contains the name of an existing file; otherwise, false.</returns>
        /// <param name="path">The path to the file.</param>
        public static bool Exists(string path)
        {
            // A KRC path is checked at its absolute mirror location, so File.Exists looks at the
            // local copy.
            if (SystemInfo.IsKRCPath(path, true))
                path = SystemInfo.ExpandToAbsoluteKRCPath(path, true);
            if (File.Exists(path))
                return true;
            // An extensionless name can still name a KRL module. When no local file matched, the
            // controller is asked for the item type, and only a Module counts as existing.
            if (!Path.HasExtension(path))
            {
                try
                {
                    var item = KRCSyncFileCommands.GetProperties(path, ItemPropertyFlags.Type);
                    if (item.ItemType == ItemTypes.Module)
                        return true;
                }
                catch
                {
                    // Any exception from the query is swallowed and reported as false, not thrown.
                    return false;
                }
            }
            // A name with an extension that has no local file is reported missing without asking
            // the controller.
            return false;
        }

        /// <summary>Gets the attributes of a file.</summary>
        /// <returns>
        /// A FileAttributes of the given file.
        /// </returns>
        /// <param name="path">The path to the file.</param>
        public static FileAttributes GetAttributes(string path)
        {
            // Unlike Exists, this expands the path unconditionally. The attributes read are those
            // of the local file at the expanded path.
            path = SystemInfo.ExpandToAbsoluteKRCPath(path, true);
            return File.GetAttributes(path);
        }

        /// <summary>Returns the creation date and time of the specified file.</summary>
        /// <returns>
        /// A <see cref="T:System.DateTime" /> structure set to the creation date and time for the specified file.
        /// </returns>
        /// <param name="path">The file for which to obtain creation date and time information. </param>
        public static DateTime GetCreationTime(string path)
        {
            // The path is expanded as in GetAttributes, and the time is read from the local file
            // at that path.
            path = SystemInfo.ExpandToAbsoluteKRCPath(path, true);
            return File.GetCreationTime(path);
        }

        /// <summary>Gets the date and time the specified file was last accessed.</summary>
        /// <returns>
        /// A <see cref="T:System.DateTime" /> structure set to the date and time that the specified file was last accessed.
        /// </returns>
        /// <param name="path">The file for which to obtain access date and time information. </param>
        public static DateTime GetLastAccessTime(string path)
        {
            // The path is expanded as in GetAttributes, and the time is read from the local file
            // at that path.
            path = SystemInfo.ExpandToAbsoluteKRCPath(path, true);
            return File.GetLastAccessTime(path);
        }

        /// <summary>Returns the date and time the specified file was last written to.</summary>
        /// <returns>
        /// A <see cref="T:System.DateTime" /> structure set to the date and time that the specified file was last written to.
        /// </returns>
        /// <param name="path">The file for which to obtain write date and time information. </param>
        public static DateTime GetLastWriteTime(string path)
        {
            // The path is expanded as in GetAttributes, and the time is read from the local file
            // at that path.
            path = SystemInfo.ExpandToAbsoluteKRCPath(path, true);
            return File.GetLastWriteTime(path);
        }

        /// <summary>Moves the specified file to a new location, providing the option to specify a new file name.</summary>
        /// <param name="sourceFileName">The name of the file to move. Can include a relative or absolute path.</param>
        /// <param name="destFileName">The new path to the file. The file cannot already exist that location.</param>
        /// <exception cref="T:System.ArgumentException">
        /// A file with the same name specified by destFileName exists. - or -An I/O
        /// error has occurred.
        /// </exception>
        /// <exception cref="T:System.ArgumentNullException">sourceFileName or destFileName is null.</exception>
        /// <exception cref="T:System.IO.FileNotFoundException">
        /// The file specified by sourceFileName was not found.
        /// </exception>
        /// <exception cref="T:System.UnauthorizedAccessException">
        /// The caller does not have the required permission.
        /// </exception>
        public static void Move(string sourceFileName, string destFileName)
        {
            // The null check comes before the length check so .Length is never read on null. When
            // both are null, sourceFileName is the one reported.
            if ((sourceFileName == null) || (destFileName == null))
                throw (new ArgumentNullException(sourceFileName != null ? "destFileName" : "sourceFileName", "ArgumentNull_FileName"));
            // When both names are empty, destFileName is the one reported.
            if ((sourceFileName.Length == 0) || (destFileName.Length == 0))
                throw (new ArgumentException((destFileName.Length == 0) ? "destFileName" : "sourceFileName"));
            // One side on the KRC is enough to route the move through the controller service, so
            // mixed local and KRC moves use the service too.
            if (SystemInfo.IsKRCPath(sourceFileName, true) || SystemInfo.IsKRCPath(destFileName, true))
                KRCSyncFileCommands.Move(sourceFileName, destFileName, CopyFlags.None);
            else
                File.Move(sourceFileName, destFileName);
        }

        /// <summary>
        /// Opens a <see cref="T:BelneVel.KrcFileLib.KRCFileStream" /> on the specified path with read/write access.
        /// </summary>
        /// <returns>
        /// A KRCFileStream object opened with the specified value and path.
        /// </returns>
        /// <param name="path">The file to open.</param>
        /// <param name="mode">A FileMode constant that specifies the mode (for example, Open or Append) in which to open the file.</param>
        public static KRCFileStream Open(string path, FileMode mode)
        {
            // Access defaults to ReadWrite.
            return Open(path, mode, FileAccess.ReadWrite);
        }

        /// <summary>
        /// Opens a <see cref="T:BelneVel.KrcFileLib.KRCFileStream" /> on the specified path with read/write access.
        /// </summary>
        /// <returns>
        /// A KRCFileStream object opened with the specified mode, access, with the specified path.
        /// </returns>
        /// <param name="path">The file to open.</param>
        /// <param name="mode">A FileMode constant that specifies the mode (for example, Open or Append) in which to open the file. </param>
        /// <param name="access">A FileAccess constant specifying the type of operations that can be performed on the file.</param>
        public static KRCFileStream Open(string path, FileMode mode, FileAccess access)
        {
            return new KRCFileStream(path, mode, access);
        }

        /// <summary>
        /// Creates a <see cref="T:BelneVel.KrcFileLib.KRCFileContent" /> structure on the given path.
        /// </summary>
        /// <returns>
        /// A KRCFileContent structure opened with the path to the given file.
        /// </returns>
        /// <param name="path">The file to open.</param>
        public static KRCFileContent OpenContent(string path)
        {
            return new KRCFileContent(path, OpenModes.ReadWrite);
        }

        /// <summary>
        /// Creates a <see cref="T:BelneVel.KrcFileLib.KRCFileContent" /> structure on the given path.
        /// </summary>
        /// <returns>
        /// A KRCFileContent structure opened with the path to the given file.
        /// </returns>
        /// <param name="path">The file to open.</param>
        /// <param name="openMode">Determines whether to open the file in ReadOnly mode or ReadWrite mode.</param>
        public static KRCFileContent OpenContent(string path, OpenModes openMode)
        {
            return new KRCFileContent(path, openMode);
        }

        /// <summary>
        /// Creates a <see cref="T:BelneVel.KrcFileLib.KRCFileContent" /> structure on the given path.
        /// </summary>
        /// <returns>
        /// A KRCFileContent structure opened with the path to the given file.
        /// </returns>
        /// <param name="path">The file to open.</param>
        /// <param name="openMode">Determines whether to open the file in ReadOnly mode or ReadWrite mode.</param>
        /// <param name="editMode">Determines what can be altered on the file. (See EditModes).</param>
        public static KRCFileContent OpenContent(string path, OpenModes openMode, EditModes editMode)
        {
            return new KRCFileContent(path, openMode, editMode);
        }

        /// <summary>
        /// Creates a <see cref="T:BelneVel.KrcFileLib.KRCFileContent" /> structure on the given path.
        /// </summary>
        /// <returns>
        /// A KRCFileContent structure opened with the path to the given file.
        /// </returns>
        /// <param name="path">The file to open.</param>
        /// <param name="openMode">Determines whether to open the file in ReadOnly mode or ReadWrite mode.</param>
        /// <param name="editMode">Determines what can be altered on the file. (See EditModes).</param>
        /// <param name="errorCodeModule">Module wich is used for translation of the error description.</param>
        /// <param name="errorCodeKey">Index in module wich is used for translation of error description.</param>
        public static KRCFileContent OpenContent(string path, OpenModes openMode, EditModes editMode, string errorCodeModule, string errorCodeKey)
        {
            return new KRCFileContent(path, openMode, editMode, errorCodeModule, errorCodeKey);
        }

        /// <summary>
        /// Opens an existing file for reading.
        /// </summary>
        /// <returns>
        /// A read-only KRCFileStream on the specified path.
        /// </returns>
        /// <param name="path">The file to be opened for reading.</param>
        public static KRCFileStream OpenRead(string path)
        {
            return new KRCFileStream(path, FileMode.Open, FileAccess.Read);
        }

        /// <summary>
        /// Opens an existing UTF-8 encoded text file for reading.
        /// </summary>
        /// <returns>
        /// A StreamReader on the specified path.
        /// </returns>
        /// <param name="path">The file to be opened for reading.</param>
        public static StreamReader OpenText(string path)
        {
            // StreamReader reads UTF-8 by default and switches encoding if it finds a byte order
            // mark.
            return new StreamReader(new KRCFileStream(path, FileMode.Open));
        }

        /// <summary>
        /// Opens an existing file or creates a new file for writing.
        /// </summary>
        /// <returns>
        /// An unshared KRCFileStream object on the specified path with write access.
        /// </returns>
        /// <param name="path">The file to be opened for writing.</param>
        public static KRCFileStream OpenWrite(string path)
        {
            return new KRCFileStream(path, FileMode.OpenOrCreate, FileAccess.Write);
        }

        /// <summary>Sets the given <see cref="T:System.IO.FileAttributes" /> for the given file.</summary>
        /// <param name="path">The path to the file.</param>
        /// <param name="fileAttributes">A bitwise combination of the enumeration values.</param>
        public static void SetAttributes(string path, FileAttributes fileAttributes)
        {
            // The attributes are applied to the local file at the expanded path. Nothing is sent
            // to the controller.
            path = SystemInfo.ExpandToAbsoluteKRCPath(path, true);
            File.SetAttributes(path, fileAttributes);
        }

        /// <summary>
        /// Sets the date and time the file was created. This method is not supported for accessing files on KRC.
        /// </summary>
        /// <param name="path">The file for which to set the creation date and time information.</param>
        /// <param name="creationTime">
        /// A <see cref="T:System.DateTime" /> containing the value to set for the creation date and time of
        /// the file. This value is expressed in local time.
        /// </param>
        /// <exception cref="T:System.IO.FileNotFoundException">The file does not exist. </exception>
        /// <exception cref="T:System.UnauthorizedAccessException">
        /// The caller does not have the required permission.
        /// </exception>
        public static void SetCreationTime(string path, DateTime creationTime)
        {
            // The File call works on the local path this expansion yields. Nothing is sent to the
            // controller.
            path = SystemInfo.ExpandToAbsoluteKRCPath(path, true);
            File.SetCreationTime(path, creationTime);
        }

        /// <summary>
        /// Sets the date and time, in local time, that the specified file was last accessed.
        /// This method is not supported for accessing files on KRC.
        /// </summary>
        /// <param name="path">The file for which to set the access date and time information.</param>
        /// <param name="lastAccessTime">
        /// A <see cref="T:System.DateTime" /> containing the value to set for the access date and time of
        /// the file. This value is expressed in local time.
        /// </param>
        /// <exception cref="T:System.ArgumentException">
        /// The lastWriteTimeUtc represents a date and time earlier than January 1, 1601 C.E.
        /// in Coordinated Universal Time (UTC).
        /// </exception>
        /// <exception cref="T:System.IO.IOException">
        /// An I/O error occurred while opening the file.
        /// </exception>
        /// <exception cref="T:System.IO.FileNotFoundException">
        /// The file does not exist.
        /// </exception>
        /// <exception cref="T:System.UnauthorizedAccessException">
        /// The caller does not have the required permission.
        /// </exception>
        public static void SetLastAccessTime(string path, DateTime lastAccessTime)
        {
            // The File call works on the local path this expansion yields. Nothing is sent to the
            // controller.
            path = SystemInfo.ExpandToAbsoluteKRCPath(path, true);
            File.SetLastAccessTime(path, lastAccessTime);
        }

        /// <summary>
        /// Sets the date and time, in local time, that an existing file was last written to.
        /// This method is not supported for accessing files on KRC.
        /// </summary>
        /// <param name="path">The file for which to set the date and time information.</param>
        /// <param name="lastWriteTime">
        /// A <see cref="T:System.DateTime" /> containing the value to set for the last write date and time of
        /// the file. This value is expressed in local time.
        /// </param>
        /// <exception cref="T:System.ArgumentException">
        /// The lastWriteTimeUtc represents a date and time earlier than January 1, 1601 C.E.
        /// in Coordinated Universal Time (UTC).
        /// </exception>
        /// <exception cref="T:System.IO.FileNotFoundException">
        /// The file does not exist.
        /// </exception>
        /// <exception cref="T:System.UnauthorizedAccessException">
        /// The caller does not have the required permission.
        /// </exception>
        public static void SetLastWriteTime(string path, DateTime lastWriteTime)
        {
            // The File call works on the local path this expansion yields. Nothing is sent to the
            // controller.
            path = SystemInfo.ExpandToAbsoluteKRCPath(path, true);
            File.SetLastWriteTime(path, lastWriteTime);
        }

        /// <summary>
        /// Copies an existing file to a new file.
        /// </summary>
        /// <param name="sourceFileName">The file to copy.</param>
        /// <param name="destFileName">The name of the destination file. This cannot be a directory.</param>
        /// <param name="overwrite">True if the destination file can be overwritten; otherwise, false.</param>
        /// <param name="noKrlAnalysis">True if there should be no krl-analysis</param>
        internal static void InternalCopy(string sourceFileName, string destFileName, bool overwrite, bool noKrlAnalysis)
        {
            // These are the same argument rules as Move. Null is checked before length, and
            // sourceFileName is reported when both are null.
            if ((sourceFileName == null) || (destFileName == null))
                throw (new ArgumentNullException(sourceFileName != null ? "destFileName" : "sourceFileName", "ArgumentNull_FileName"));
            if ((sourceFileName.Length == 0) || (destFileName.Length == 0))
                throw (new ArgumentException((destFileName.Length == 0) ? "destFileName" : "sourceFileName"));
            // One side on the KRC is enough to send the copy through the controller service.
            if (SystemInfo.IsKRCPath(sourceFileName, true) || SystemInfo.IsKRCPath(destFileName, true))
            {
                // With overwrite the flags are File plus Overwrite. Without it they start as None.
                CopyFlags flags = overwrite ? CopyFlags.File | CopyFlags.Overwrite : CopyFlags.None;
                // NoKrlAnalysis is OR-ed on top in either case.
                if (noKrlAnalysis)
                    flags |= CopyFlags.NoKrlAnalysis;
                KRCSyncFileCommands.Copy(sourceFileName, destFileName, flags);
            }
            else
                File.Copy(sourceFileName, destFileName, overwrite);
        }
    }
}
