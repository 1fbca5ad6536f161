using JetBrains.Annotations;
using BelneVel.Atoms;
using BelneVel.AtomsServices.AccessRights;
using BelneVel.AtomsServices.ExtensionMethods;
using BelneVel.CoreUtil.IO;
using BelneVel.Atoms.Device;
using BelneVel.AtomsServices.Interfaces.ExternalFile;
using BelneVel.AtomsServicesInterfaces;

namespace BelneVel.AtomsServices.Commands
{
  using Syritia.Archive;
  using Syritia.ObjectStore;
  using Syritia.ObjectStore.DomainObjects;
  using Syritia.ObjectStore.Model;
  using System;
  using System.Collections.Generic;
  using System.Globalization;
  using System.IO;
  using System.Linq;

  public static class ExternalFilesUtilities
  {
    #region Constants
    public const string ExternalFilesRoot = "Option\\ExternalFiles\\";
    internal const long MaxFileSize = 20971520;
    private const string DeviceControllerIdentifier = "DeviceControllers#";
    private const string ObjectStoreArchiveFileUriPrefix = "###ARCHIVEFILE###";
    #endregion Constants

    #region PublicMethods

    /// <summary>
    /// Builds the path relative to ExternalFiles repository.
    /// </summary>
    /// <param name="archiveFullName">Name of the archive full.</param>
    /// <returns>The path of a file relative to ExternalFiles repository</returns>
    public static string BuildPathRelativeToExternalFiles(this string archiveFullName)
    {
      // Null and empty are both reported as ArgumentNullException, so callers cannot tell them
      // apart by exception type.
      if (string.IsNullOrEmpty(archiveFullName))
      {
        throw new ArgumentNullException("archiveFullName");
      }

      string externalFilesFolder = KnownDirectories.ExternalFiles.ToString();
      var position = archiveFullName.IndexOf(externalFilesFolder, StringComparison.Ordinal);
      if (position == -1)
      {
        // A path outside the external files folder gives an empty string rather than an exception,
        // so callers must check for empty.
        return string.Empty;
      }

      // The extra 1 skips the separator after the folder name. For "Cell\ExternalFiles\a.txt" the
      // match is at 5, the name is 13 long, so the result starts at 19 and is "a.txt". If the
      // archive name ends right after the folder name, the start index is one past the end and
      // Substring throws.
      return archiveFullName.Substring(position + externalFilesFolder.Length + 1);
    }

    /// <summary>
    /// Builds a string for full name of a file within its root folder ('Robot' or 'Cell').
    /// </summary>
    /// <param name="rootFolder">The root folder.</param>
    /// <param name="archiveFullName">Name of the archive full.</param>
    /// <returns>path of a file from root element ("Robot" or "Cell")</returns>
    public static string BuildPathFromRootFolder(string rootFolder, string archiveFullName)
    {
      if (archiveFullName == null)
      {
        throw new ArgumentNullException("archiveFullName");
      }

      // Contains is an ordinal, case-sensitive match, which is the same rule as the IndexOf below,
      // so when Contains succeeds IndexOf never returns -1.
      if (!archiveFullName.Contains(rootFolder))
      {
        return string.Empty;
      }

      // The start skips the root name plus one backslash. For rootFolder "Abc" and "Abc\x\y.txt"
      // the start is 4 and the result is "Abc:\x\y.txt".
      var startIndex = archiveFullName.IndexOf(rootFolder, StringComparison.Ordinal) + rootFolder.Length + 1;  // the name and 1 for the backslash
      // A name that ends at the root folder leaves nothing after the separator, so an empty string
      // is returned instead of letting Substring fail.
      if (startIndex >= archiveFullName.Length)
      {
        return string.Empty;
      }

      var path = archiveFullName.Substring(startIndex);
      return string.Format(CultureInfo.InvariantCulture, "{0}:\\{1}", rootFolder, path);
    }

    /// <summary>
    /// Checks if file already exists.
    /// </summary>
    /// <param name="fileInOptionPackage">The file in option package.</param>
    /// <param name="destinationFolder">The destination folder.</param>
    /// <returns>True if file already exists</returns>
    public static bool CheckIfFileAlreadyExists([NotNull] string fileInOptionPackage, [NotNull] IArchiveFolder destinationFolder)
    {
      if (destinationFolder == null)
      {
        // Unlike BuildPathFromRootFolder, an empty name is rejected here and both null and empty
        // are reported as ArgumentNullException.
        throw new ArgumentNullException("destinationFolder", "no destination folder was specified");
      }

      if (string.IsNullOrEmpty(fileInOptionPackage))
      {
        throw new ArgumentNullException("fileInOptionPackage", "no file in the option package was specified");
      }

      // The option package prefix is removed ignoring case, so "option\externalfiles\a.txt" is
      // looked up as "a.txt" relative to the destination folder.
      if (fileInOptionPackage.StartsWith(ExternalFilesRoot, StringComparison.OrdinalIgnoreCase))
      {
        fileInOptionPackage = fileInOptionPackage.Substring(ExternalFilesRoot.Length, fileInOptionPackage.Length - ExternalFilesRoot.Length);
      }

      return destinationFolder.FileExists(fileInOptionPackage);
    }

    /// <summary>
    /// Checks if <see cref="IExternalFile"/> has MD5 Hash
    /// Extracts MD5 Hash if exists
    /// Calculates MD5 Hash of file and compares with MD5 Hash of file
    /// </summary>
    /// <param name="externalFile">ExternalFile</param>
    /// <returns>True if MD5 Hashes are equal</returns>
    public static bool CheckMD5Hash(IExternalFile externalFile)
    {
      // A file with no stored hash always counts as a mismatch, even when its content has not
      // changed.
      if (!externalFile.ContainsProperty("MD5Hash"))
      {
        return false;
      }

      // The checksum bytes are turned into text with UTF8 below. SaveMD5Hash and GetMD5Hash use
      // the same conversion, so stored and computed values stay comparable only while all three
      // keep it.
      var checkSum = GetArchiveFile(externalFile, externalFile.GetService<IObjectStore>()).ComputeCheckSum();

      // The comparison ignores case under the current culture, so the result can depend on the
      // thread culture.
      return externalFile.GetPropertyValue<string>("MD5Hash").Equals(System.Text.Encoding.UTF8.GetString(checkSum), StringComparison.CurrentCultureIgnoreCase);
    }

    /// <summary>
    /// Copies the directories containing files from the specified source catalog object into the destination element
    /// </summary>
    /// <param name="sourceObject">The source object.</param>
    /// <param name="destinationObject">The destination object.</param>
    /// <returns>Copied IArchiveFolder</returns>
    public static IArchiveFolder CopyDirectoriesFromCatalog(IDomainObject sourceObject, IDomainObject destinationObject)
    {
      // The catalog source may not resolve through the Root() extension, so the object's own Root
      // is tried as a fallback. Null is returned when neither gives a domain root.
      IDomainRoot sourceRoot = sourceObject.Root() ?? ((IObject)sourceObject).Root as IDomainRoot;
      if (sourceRoot == null)
      {
        return null;
      }

      var sourceArchiveFolder = sourceRoot.CustomFileArchive.GetFolder(GetRootPath(sourceObject));
      // A source with no folder gives null and leaves the destination untouched. The destination
      // folder is only replaced when there is something to copy.
      if (!sourceArchiveFolder.Exists)
      {
        return null;
      }

      IDomainRoot destinationRoot = destinationObject.Root();
      if (destinationRoot == null)
      {
        return null;
      }

      // Any existing destination folder is removed first, so the result holds only the source
      // content and nothing left over from before.
      IArchiveFolder destinationArchiveFolder;
      try
      {
        // BeginUpdate and EndUpdate enclose the remove, create and copy. The finally block ensures
        // EndUpdate runs even if one of those steps throws.
        ((IArchive)destinationRoot.CustomFileArchive).BeginUpdate();
        destinationArchiveFolder = destinationRoot.CustomFileArchive.GetFolder(GetRootPath(destinationObject));
        if (destinationArchiveFolder.Exists)
        {
          destinationArchiveFolder.Remove();
        }

        destinationArchiveFolder.Create();

        sourceArchiveFolder.Copy(destinationArchiveFolder, true);
      }
      finally
      {
        ((IArchive)destinationRoot.CustomFileArchive).EndUpdate();
      }

      return destinationArchiveFolder;
    }

    /// <summary>
    /// Copies the source file to the destination argument (destination file must be created beforehand).
    /// </summary>
    /// <param name="source">The source file.</param>
    /// <param name="destination">The destination file (must have been previously created).</param>
    public static void CopyFiles(this FileInfo source, IArchiveFile destination)
    {
      // necessary so that the atribute of the src is copied in destination.
      destination.Attributes = source.Attributes;

      // The attributes are copied before the content, and the stream is disposed after the copy.
      using (Stream stream = source.OpenRead())
      {
        CopyFiles(stream, destination);
      }
    }

    /// <summary>
    /// Copies the source file to the destination stream.
    /// </summary>
    /// <param name="source">The source file.</param>
    /// <param name="destination">The destination file (must have been previously created).</param>
    public static void CopyFiles(Stream source, IArchiveFile destination)
    {
      // The caller owns the source stream, so only the destination stream is disposed here. The
      // copy starts at the source's current position.
      using (Stream stream = destination.OpenWrite())
      {
        StreamCopy.CopyStream(source, stream);
      }
    }

    /// <summary>
    /// Copies the source file to the destination argument (destination file must be created beforehand).
    /// </summary>
    /// <param name="source">The source file.</param>
    /// <param name="destination">The destination file (must have been previously created).</param>
    public static void CopyFiles(this IArchiveFile source, IArchiveFile destination)
    {
      // necessary so that the atribute of the src is copied in destination.
      destination.Attributes = source.Attributes;

      using (Stream input = source.OpenRead())
      {
        using (Stream output = destination.OpenWrite())
        {
          StreamCopy.CopyStream(input, output);
        }
      }
    }

    /// <summary>
    /// Creates the archive file.
    /// </summary>
    /// <param name="objectStore">The object store.</param>
    /// <param name="archiveFolderPath">The path.</param>
    /// <param name="domainObject">The domain Object.</param>
    /// <param name="overwriteExisting">if set to <c>true</c> [overwrite existing].</param>
    /// <returns>File in ObjectStore</returns>
    public static IArchiveFile CreateArchiveFile(this IObjectStore objectStore, string archiveFolderPath, IDomainObject domainObject, bool overwriteExisting)
    {
      // The file is placed under the ExternalFiles folder of the domain object, and that folder is
      // created if missing. The object store must also be an archive root folder, or
      // GetKnownDirectory throws.
      var file = GetArchiveFile(objectStore as IArchiveFolder, archiveFolderPath, domainObject);
      if (file.Exists)
      {
        // Without overwrite, an existing file is returned as it is and its content is kept.
        if (!overwriteExisting)
        {
          return file;
        }

        file.Remove();
      }

      file.Create();

      return file;
    }

    /// <summary>
    /// Creates a file URI for the specified file path.
    /// </summary>
    /// <param name="archiveFilePath">The file path.</param>
    /// <returns>A file URI that can be used in ExternalFileAssignment</returns>
    public static Uri CreateArchiveFileUri(string archiveFilePath)
    {
      if (string.IsNullOrEmpty(archiveFilePath))
      {
        throw new ArgumentException("String was null or Empty", "archiveFilePath");
      }

      // The prefix check is ordinal and culture-sensitive per StartsWith defaults. It keeps the
      // prefix from being added twice, so calling this on an existing archive URI string returns
      // the same text.
      if (!archiveFilePath.StartsWith(ObjectStoreArchiveFileUriPrefix))
      {
        // The prefix is not a valid scheme, so RelativeOrAbsolute keeps the text as a relative
        // URI. OriginalString then gives back exactly the prefixed path.
        return new Uri(ObjectStoreArchiveFileUriPrefix + archiveFilePath, UriKind.RelativeOrAbsolute);
      }

      return new Uri(archiveFilePath, UriKind.RelativeOrAbsolute);
    }

    /// <summary>
    /// Creates manifest object for new option files.
    /// </summary>
    /// <param name="path">The path.</param>
    /// <param name="fileName">Name of the file.</param>
    /// <param name="additionType">additionType</param>
    /// <returns>created Manifest</returns>
    public static ExternalFileManifest CreateManifest(string path, string fileName, ExternalFileAdditionType additionType)
    {
      // Every manifest built here uses the same fixed values ("Copy", "None", "None", empty
      // string), and only the element type, the combined path and the addition type vary.
      return new ExternalFileManifest(
        ManifestUtils.GetElementType(path, fileName),
        "Copy",
        Path.Combine(path, fileName),
        "None",
        "None",
        string.Empty,
        additionType);
    }

    /// <summary>
    /// Checks if External Files Repository exists.
    /// </summary>
    /// <param name="parent">Parent of the IDomainObject</param>
    /// <returns>True if External File exists, False otherwise.</returns>
    public static bool ExternalFilesRepositoryExists(IDomainObject parent)
    {
      var archive = parent.Root()?.CustomFileArchive;
      // Only a true archive root with no parent is searched; otherwise false is returned.
      if (archive != null && archive.Parent == null)
      {
        var externalFilesRootPath = GetKnownDirectoryPath(KnownDirectories.ExternalFiles, parent);
        return archive.GetFolder(externalFilesRootPath).Exists;
      }

      return false;
    }

    /// <summary>
    /// Returns a flat file list rooted in specified folder
    /// </summary>
    /// <param name="rootFolder">The root folder to use.</param>
    /// <returns>A flat file list.</returns>
    public static IEnumerable<string> FlatFileList(this IArchiveFolder rootFolder)
    {
      return FlatFileList(rootFolder, rootFolder.FullName);
    }

    /// <summary>
    /// Gets the file the archive file.
    /// </summary>
    /// <param name="fileUri">The file URI.</param>
    /// <param name="objectStore">The object store.</param>
    /// <returns>returns <see cref="IArchiveFile"/> domain object</returns>
    public static IArchiveFile GetArchiveFile(Uri fileUri, IObjectStore objectStore)
    {
      // Only prefixed URIs resolve. Any other URI, and null, gives null rather than an exception.
      if (!IsArchiveFileUri(fileUri))
      {
        return null;
      }

      // The prefix is stripped from OriginalString rather than from a parsed form, so the stored
      // path is used unchanged.
      return ((IArchiveFolder)objectStore).GetFile(fileUri.OriginalString.Remove(0, ObjectStoreArchiveFileUriPrefix.Length));
    }

    /// <summary>
    /// Gets the file path
    /// </summary>
    /// <param name="externalFile">ExternalFile</param>
    /// <param name="objectStore">The object store.</param>
    /// <returns>returns <see cref="IArchiveFile"/> domain object </returns>
    public static IArchiveFile GetArchiveFile(this IExternalFile externalFile, IObjectStore objectStore)
    {
      var path = GetFilePath(externalFile);

      return ((IArchiveFolder)objectStore).GetFile(path);
    }

    /// <summary>
    /// Gets the file path
    /// </summary>
    /// <param name="externalFile">ExternalFile</param>
    /// <returns>returns <see cref="IArchiveFile"/> domain object </returns>
    public static IArchiveFile GetArchiveFile(this IExternalFile externalFile)
    {
      // Unlike the overloads taking an object store, this uses the ArchiveFolderPath as given,
      // with no prefix handling, against the root's custom file archive.
      return externalFile.Root().CustomFileArchive.GetFile(externalFile.ArchiveFolderPath);
    }

    /// <summary>
    /// Gets the archive file.
    /// </summary>
    /// <param name="root">The root.</param>
    /// <param name="archiveFolderPath">The path.</param>
    /// <param name="parent">The parent.</param>
    /// <returns>File at the provided location within ObjectStore archive</returns>
    public static IArchiveFile GetArchiveFile(IArchiveFolder root, string archiveFolderPath, IDomainObject parent)
    {
      return GetKnownDirectory(root, KnownDirectories.ExternalFiles, parent).GetFile(archiveFolderPath);
    }

    /// <summary>
    /// Gets the parent of the archive file.
    /// </summary>
    /// <param name="atomsServices">AtomsServices object that contains the cell.</param>
    /// <param name="archiveFileUri">The archive file URI.</param>
    /// <returns>Parent of the archive file</returns>
    public static IDomainObject GetArchiveFileParent(IAtomsServices atomsServices, Uri archiveFileUri)
    {
      if (atomsServices.TheCell == null || !IsArchiveFileUri(archiveFileUri))
      {
        return null;
      }

      var archiveFilePath = archiveFileUri.OriginalString.Remove(0, ObjectStoreArchiveFileUriPrefix.Length);
      // The object name is the text before the ExternalFiles folder, minus its separator. For
      // "Ctrl\ExternalFiles\a.txt" the index is 5 and the name is "Ctrl". A path starting with the
      // folder, or one without it, gives an empty name because of Math.Max, and that maps to the
      // cell.
      var objectName = archiveFilePath.Substring(0, Math.Max(0, archiveFilePath.IndexOf(KnownDirectories.ExternalFiles.ToString(), StringComparison.InvariantCultureIgnoreCase) - 1));

      if (string.IsNullOrEmpty(objectName))
      {
        return atomsServices.TheCell;
      }

      // Device controller names start with the identifier, and they are matched only among the
      // cell's direct children.
      if (objectName.StartsWith(DeviceControllerIdentifier, StringComparison.InvariantCultureIgnoreCase))
      {
        return atomsServices.TheCell.Children().OfType<IDeviceController>().FirstOrDefault(dc => dc.Name.Equals(objectName, StringComparison.InvariantCultureIgnoreCase));
      }

      // Any other name is matched against all descendants, and the first match by name ignoring
      // case wins, so duplicate names resolve to the first one found.
      return atomsServices.TheCell.Descendants().FirstOrDefault(x => x.Name.Equals(objectName, StringComparison.InvariantCultureIgnoreCase));
    }

    /// <summary>
    /// Gets an archive file that exists in the option package from the destination folder.
    /// If the file does not exists, it returns null.
    /// </summary>
    /// <param name="fileInOptionPackage">The file in option package.</param>
    /// <param name="destinationFolder">The destination folder.</param>
    /// <returns>
    /// The <see cref="IArchiveFile"/>.
    /// </returns>
    public static IArchiveFile GetExistingArchiveFile([NotNull] string fileInOptionPackage, [NotNull] IArchiveFolder destinationFolder)
    {
      if (destinationFolder == null)
      {
        throw new ArgumentNullException("destinationFolder", "no destination folder was specified");
      }

      if (string.IsNullOrEmpty(fileInOptionPackage))
      {
        throw new ArgumentNullException("fileInOptionPackage", "no file in the option package was specified");
      }

      // The prefix is stripped the same way as in CheckIfFileAlreadyExists, so both methods
      // resolve the same relative name.
      if (fileInOptionPackage.StartsWith(ExternalFilesRoot, StringComparison.OrdinalIgnoreCase))
      {
        fileInOptionPackage = fileInOptionPackage.Substring(ExternalFilesRoot.Length, fileInOptionPackage.Length - ExternalFilesRoot.Length);
      }

      return destinationFolder.FileExists(fileInOptionPackage) ? destinationFolder.GetFile(fileInOptionPackage) : null;
    }

    /// <summary>
    /// Gets the external file.
    /// </summary>
    /// <param name="atomsServices">AtomsServices object that contains the cell.</param>
    /// <param name="archiveFileUri">The archive file URI.</param>
    /// <returns>ExternalFile connected with parent</returns>
    public static IExternalFile GetExternalFile(this IAtomsServices atomsServices, Uri archiveFileUri)
    {
      var parent = GetArchiveFileParent(atomsServices, archiveFileUri);
      if (parent == null)
      {
        return null;
      }

      var archiveFilePath = archiveFileUri.OriginalString.Remove(0, ObjectStoreArchiveFileUriPrefix.Length);

      // The lookup compares the unprefixed path with ArchiveFolderPath, ignoring case.
      return GetExternalFilesList(atomsServices.ObjectStore, parent).FirstOrDefault(x => x.ArchiveFolderPath.Equals(archiveFilePath, StringComparison.InvariantCultureIgnoreCase));
    }

    /// <summary>
    /// Gets the external files list.
    /// </summary>
    /// <param name="objectStore">The object store.</param>
    /// <param name="fileParent">The file parent.</param>
    /// <returns>External Files connected with file parent</returns>
    public static IDomainObjectList<IExternalFile> GetExternalFilesList(IObjectStore objectStore, IDomainObject fileParent)
    {
      // A null parent is only rejected when there is also no working catalog. With a catalog, a
      // null parent falls through and the method returns null.
      if (fileParent == null && objectStore.Solution.WorkingCatalog == null)
      {
        throw new InvalidOperationException("You must set the Parent property first.");
      }

      var cell = fileParent as ICell;
      if (cell != null)
      {
        return cell.ExternalFiles;
      }

      var controller = fileParent as IDeviceController;
      if (controller != null)
      {
        return controller.ExternalFiles;
      }

      var di = fileParent as IDeviceInterface;
      if (di != null)
      {
        return di.Libraries;
      }

      var description = fileParent as IOptionDescription;
      // Parents of any other type give null, not an empty list.
      return description != null ? description.ExternalFiles : null;
    }

    /// <summary>
    /// Gets the external files repository.
    /// </summary>
    /// <param name="objectStore">The object store.</param>
    /// <param name="parent">The parent.</param>
    /// <returns>External file in ObjectStore</returns>
    public static IArchiveFolder GetExternalFilesRepository(this IObjectStore objectStore, IDomainObject parent)
    {
      return GetKnownDirectory(objectStore as IArchiveFolder, KnownDirectories.ExternalFiles, parent);
    }

    /// <summary>
    /// Gets the external files repository.
    /// </summary>
    /// <param name="parent">The parent.</param>
    /// <returns><see cref="IArchiveFolder"/> object</returns>
    public static IArchiveFolder GetExternalFilesRepository(this IDomainObject parent)
    {
      // The parent must have a domain root, and its custom file archive must be a true archive
      // root, or GetKnownDirectory throws.
      return GetKnownDirectory(parent.Root().CustomFileArchive, KnownDirectories.ExternalFiles, parent);
    }

    /// <summary>
    /// Gets the file from relative path to the root.
    /// </summary>
    /// <param name="parentNode">The parent.</param>
    /// <param name="archiveFilePath">The archive folder path.</param>
    /// <returns>File in external-files hierarchy</returns>
    public static IArchiveFile GetFileFromPath(IArchiveFolder parentNode, string archiveFilePath)
    {
      // Empty segments are dropped, so leading, trailing or doubled backslashes do not matter. An
      // empty or separator-only path leaves no segments, and Last throws.
      var subFolders = archiveFilePath.Split(new[] { '\\' }, StringSplitOptions.RemoveEmptyEntries).ToList();

      var fileName = subFolders.Last();
      subFolders.RemoveAt(subFolders.Count - 1);
      // Every intermediate folder must already exist, or an InvalidOperationException is thrown.
      return GetFolderFromPath(parentNode, subFolders).GetFile(fileName);
    }

    /// <summary>
    /// Gets the archive or catalog file path
    /// </summary>
    /// <param name="externalFile">The external file.</param>
    /// <returns>File Path from external file of archive file as path of catalog file</returns>
    public static string GetFilePath(this IExternalFile externalFile)
    {
      // Adding the prefix and then removing it normalises the path. A path already carrying the
      // prefix comes back without it, and a plain path is returned unchanged. An empty path throws
      // inside CreateArchiveFileUri.
      return CreateArchiveFileUri(externalFile.ArchiveFolderPath).OriginalString.Remove(0, ObjectStoreArchiveFileUriPrefix.Length);
    }

    /// <summary>
    /// Gets the folder from path.
    /// </summary>
    /// <param name="parentNode">The parent.</param>
    /// <param name="path">The path.</param>
    /// <param name="folderDoesNotExistsAction">Action invoked on non existing folders</param>
    /// <returns>Folder from path</returns>
    public static IArchiveFolder GetFolderFromPath(IArchiveFolder parentNode, IList<string> path, Action<IArchiveFolder> folderDoesNotExistsAction)
    {
      // The list is consumed as the recursion descends, so the caller's list is left empty
      // afterwards. Pass a copy if it is needed again.
      if (!path.Any())
      {
        return parentNode;
      }

      var child = path.FirstOrDefault();

      var subFolder = parentNode.GetFolder(child);

      if (!subFolder.Exists)
      {
        // The action may create the folder or throw. If it does neither, the descent continues
        // into a folder that does not exist.
        folderDoesNotExistsAction.Invoke(subFolder);
      }

      path.RemoveAt(0);

      return GetFolderFromPath(subFolder, path, folderDoesNotExistsAction);
    }

    /// <summary>
    /// Gets if External File has MD5 Hash
    /// </summary>
    /// <param name="externalFile">External File</param>
    /// <returns>MD5 Hash</returns>
    public static string GetMD5Hash(this IExternalFile externalFile)
    {
      // A stored hash is returned without checking it against the current content. The checksum is
      // computed only when no hash is stored.
      if (externalFile.ContainsProperty("MD5Hash"))
      {
        return externalFile.GetPropertyValue<string>("MD5Hash");
      }

      var file = GetArchiveFile(externalFile, externalFile.GetService<IObjectStore>());
      return System.Text.Encoding.UTF8.GetString(file.ComputeCheckSum());
    }

    /// <summary>
    /// Gets the root path of a domain object (used when checking the Library or Controller).
    /// </summary>
    /// <param name="domainObject">The domain object.</param>
    /// <returns>path of root element</returns>
    public static string GetRootPath(this IDomainObject domainObject)
    {
      // Objects without a root use their bare name as the path.
      var root = domainObject.Root();
      if (root == null)
      {
        return domainObject.Name;
      }

      var project = root as IProject;
      if (project != null)
      {
        // the cell is checking...
        if (domainObject is ICell || domainObject.Parent is ICell)
        {
          return domainObject.Name;
        }
      }

      var absolutePath = domainObject.AbsolutePath();
      // The absolute path starts with a separator, the root name and another separator. For root
      // "P" and "\P\Ctrl", 3 characters are removed, leaving "Ctrl". When the path is only the
      // separator plus the root name, just the leading character is removed.
      return absolutePath.Length == root.Name.Length + 1 ? absolutePath.Remove(0, 1) : absolutePath.Remove(0, root.Name.Length + 2);
    }

    /// <summary>
    /// Checks if the specified file URI is an archive uri.
    /// </summary>
    /// <param name="fileUri">The file URI.</param>
    /// <returns>True if the URI starts with the archive file URI prefix</returns>
    public static bool IsArchiveFileUri(Uri fileUri)
    {
      return fileUri != null && fileUri.OriginalString.StartsWith(ObjectStoreArchiveFileUriPrefix);
    }

    /// <summary>
    /// Checks if the specified file path is an archive file path
    /// </summary>
    /// <param name="filePath">The file path.</param>
    /// <returns>True if the URI starts with the archive file URI prefix</returns>
    public static bool IsArchiveFileUri(this string filePath)
    {
      return filePath != null && filePath.StartsWith(ObjectStoreArchiveFileUriPrefix);
    }

    /// <summary>
    /// Removes MD5 Hash
    /// </summary>
    /// <param name="externalFile">ExternalFile</param>
    public static void RemoveMD5Hash(this IExternalFile externalFile)
    {
      if (!externalFile.ContainsProperty("MD5Hash"))
      {
        return;
      }

      // The property is deleted inside a store transaction that is ended explicitly. If EndUpdate
      // is not reached, disposal runs without it.
      using (var transaction = new OsTrans(externalFile.GetService<IObjectStore>(), "RemoveMD5Hash"))
      {
        externalFile.DeleteProperty("MD5Hash");
        transaction.EndUpdate();
      }
    }

    /// <summary>
    /// Saves calculated MD5Hash of the File of ExternalFile in ExternalFile
    /// </summary>
    /// <param name="externalFile">ExternalFile</param>
    /// <returns>Saved MD5Hash</returns>
    public static string SaveMD5Hash(this IExternalFile externalFile)
    {
      IObjectStore objectStore = externalFile.GetService<IObjectStore>();
      // CreateProperty is used rather than a setter, so calling this on a file that already has
      // the hash property depends on how CreateProperty handles an existing one.
      var checkSum = GetArchiveFile(externalFile, externalFile.GetService<IObjectStore>()).ComputeCheckSum();
      var md5Hash = System.Text.Encoding.UTF8.GetString(checkSum);
      using (OsTrans transaction = new OsTrans(objectStore, "SaveMD5Hash"))
      {
        externalFile.CreateProperty("MD5Hash", md5Hash);
        transaction.EndUpdate();
      }

      return md5Hash;
    }

    /// <summary>
    /// Compares MD5 Hash of extenalFile and given md5Hash and returns result of compare.
    /// </summary>
    /// <param name="externalFile">ExternalFile</param>
    /// <param name="md5Hash">md5 Hash</param>
    /// <returns>True if md5Hash is equal to externalFile's md5Hash.</returns>
    public static bool CompareMd5Hash(this IExternalFile externalFile, string md5Hash)
    {
      return GetMD5Hash(externalFile).Equals(md5Hash, StringComparison.CurrentCultureIgnoreCase);
    }
    #endregion PublicMethods

    #region InternalMethods
    /// <summary>
    /// Clone external file partly, copies file name, file path, file history policy an its access rights and set it to given domain object.
    /// </summary>
    /// <param name="objectStore">ObjectStore</param>
    /// <param name="accessRightsManager">AccessRightsManager</param>
    /// <param name="originalExternalFile">The external file to be cloned.</param>
    /// <param name="manifest">External file manifest</param>
    /// <param name="archiveFolderPath">Path of the archfile</param>
    /// <returns>New properly copied ExternalFile</returns>
    internal static IExternalFile CloneExternalFile(
        [NotNull] IObjectStore objectStore, [NotNull] IAccessRightsManager accessRightsManager, [NotNull] IExternalFile originalExternalFile, [NotNull] ExternalFileManifest manifest, string archiveFolderPath)
    {
      if (objectStore == null)
      {
        throw new ArgumentNullException("objectStore");
      }

      if (accessRightsManager == null)
      {
        throw new ArgumentNullException("accessRightsManager");
      }

      if (originalExternalFile == null)
      {
        throw new ArgumentNullException("originalExternalFile");
      }

      if (manifest == null)
      {
        throw new ArgumentNullException("manifest");
      }

      // The clone is created with no parent here. Attaching it to a cell, controller or option is
      // left to the caller.
      IExternalFile clonedExternalFile = objectStore.CreateDomainObject<IExternalFile>(null);
      clonedExternalFile.Manifest = manifest;
      clonedExternalFile.ArchiveFolderPath = archiveFolderPath;
      clonedExternalFile.DisplayName = originalExternalFile.DisplayName;
      clonedExternalFile.Description = originalExternalFile.Description;
      // Access rights are copied before the file properties, so the property command runs on a
      // clone that already has the source's rights.
      CopyAccessRights(accessRightsManager, originalExternalFile, clonedExternalFile);
      CopyExternalFileProperties(objectStore, originalExternalFile, clonedExternalFile);
      return clonedExternalFile;
    }

    /// <summary>
    /// Copies the external file properties of source external file to target external file
    /// </summary>
    /// <param name="objectStore">ObjectStore</param>
    /// <param name="sourceExternalFile">ExternalFile to copy properties from</param>
    /// <param name="targetExternalFile">ExternalFile to copy properties to</param>
    internal static void CopyExternalFileProperties(this IObjectStore objectStore, IExternalFile sourceExternalFile, IExternalFile targetExternalFile)
    {
      // Only these four flags carry over. The flags start from None, so a source with none of them
      // set produces an empty set.
      var properties = ExternalFileProperty.None;
      if (sourceExternalFile.GetIgnoreFileHistoryOnReinstall())
      {
        properties |= ExternalFileProperty.IgnoreFileHistoryOnReinstall;
      }

      if (sourceExternalFile.GetIgnoreFileHistoryOnUpdate())
      {
        properties |= ExternalFileProperty.IgnoreFileHistoryOnUpdate;
      }

      if (sourceExternalFile.IsReadOnly())
      {
        properties |= ExternalFileProperty.ReadOnly;
      }

      if (sourceExternalFile.IsHidden())
      {
        properties |= ExternalFileProperty.Hidden;
      }

      var command = new SetFilePropertyToExternalFileCommand(objectStore);
      command.Execute(targetExternalFile, properties);
    }

    /// <summary>
    /// Finds the folders that are in the deepest level of the archive folder, and returns them as a list.
    /// </summary>
    /// <param name="archiveFolder">The root archive folder.</param>
    /// <returns>List of leaf HIERARCHIES of folders, that contain no folders.</returns>
    internal static IEnumerable<IArchiveFolder> FindEndFolders(this IArchiveFolder archiveFolder)
    {
      // write out the path if this is an end folder
      if (archiveFolder.Folders.Count == 0)
      {
        // A folder with no subfolders is itself the leaf. The root is returned alone when it has
        // no children.
        yield return archiveFolder;
      }

      foreach (var folder in archiveFolder.Folders)
      {
        foreach (var subFolder in FindEndFolders(folder))
        {
          yield return subFolder;
        }
      }
    }

    /// <summary>
    /// Gets the folder from name.
    /// </summary>
    /// <param name="archiveFolder">The archive folder.</param>
    /// <param name="folderSearchedName">Name of the folder searched.</param>
    /// <returns><see cref="IArchiveFolder"/> object</returns>
    internal static IArchiveFolder GetFolderFromName(IArchiveFolder archiveFolder, string folderSearchedName)
    {
      // The search is depth-first with an ordinal, case-sensitive match, and the folder given is
      // checked first, so the shallowest match on the first branch wins.
      if (archiveFolder.Name.Equals(folderSearchedName))
      {
        return archiveFolder;
      }

      foreach (var subFolder in archiveFolder.Folders)
      {
        var folder = GetFolderFromName(subFolder, folderSearchedName);
        if (folder != null)
        {
          return folder;
        }
      }

      return null;
    }

    /// <summary>
    /// Gets the folder from path.
    /// </summary>
    /// <param name="parentNode">The parent.</param>
    /// <param name="path">The path.</param>
    /// <returns>Folder in archive folder</returns>
    internal static IArchiveFolder GetFolderFromPath(IArchiveFolder parentNode, IList<string> path)
    {
      // The default action makes every missing folder an error that names the folder and its
      // parent path.
      return GetFolderFromPath(parentNode, path, folder => { throw new InvalidOperationException(string.Format(CultureInfo.InvariantCulture, "Folder {0} does not exists within {1}", folder, folder.Parent.FullName)); });
    }

    /// <summary>
    /// Gets the known directory.
    /// </summary>
    /// <param name="root">The root.</param>
    /// <param name="knownDirectory">The known directory.</param>
    /// <param name="parent">The domain Object.</param>
    /// <returns><see cref="IArchiveFolder"/> object</returns>
    internal static IArchiveFolder GetKnownDirectory(IArchiveFolder root, KnownDirectories knownDirectory, IDomainObject parent = null)
    {
      if (root == null)
      {
        throw new ArgumentNullException("root", "You must provide a valid root folder.");
      }

      // Only a parentless folder is accepted, because known directory paths are built relative to
      // the archive root.
      if (root.Parent != null)
      {
        throw new ArgumentException("Provided root is not really archive root.", "root");
      }

      var path = GetKnownDirectoryPath(knownDirectory, parent);

      var subFolder = root.GetFolder(path);
      // The folder is created when it is missing, so a lookup here can change the archive.
      if (!subFolder.Exists)
      {
        subFolder.Create();
      }

      return subFolder;
    }

    /// <summary>
    /// Iterates the folders of the archive (debug builds only).
    /// </summary>
    /// <param name="archiveFolder">The root archive folder.</param>
    [System.Diagnostics.Conditional("DEBUG")]
    internal static void ShowFoldersStructureInDebugOutput(IArchiveFolder archiveFolder)
    {
      foreach (var folder in archiveFolder.Folders)
      {
      }
    }
    #endregion InternalMethods

    #region PrivateMethods
    /// <summary>
    /// Returns a flat file list of the specified folder and all its sub folders.
    /// </summary>
    /// <param name="folder">The folder to list.</param>
    /// <param name="currentPath">The path of the folder.</param>
    /// <returns>A flat file list.</returns>
    private static IEnumerable<string> FlatFileList(IArchiveFolder folder, string currentPath)
    {
      foreach (IArchiveFile file in folder.Files)
      {
        // The leading separator is trimmed so that a root with an empty FullName still gives
        // relative entries like "a.txt".
        yield return (currentPath + "\\" + file.Name).TrimStart('\\');
      }

      // Files of a folder are yielded before those of its subfolders. Paths are built lazily as
      // the sequence is enumerated.
      foreach (var filePath in folder.Folders.SelectMany(f => FlatFileList(f, currentPath + "\\" + f.Name)))
      {
        yield return filePath;
      }
    }

    /// <summary>
    /// Copies the access rights from the source attribute to the destination attribute
    /// </summary>
    /// <param name="accessRightsManager">AccessRightsManager</param>
    /// <param name="sourceAttribute">Attribute to copy access rights from</param>
    /// <param name="targetAttribute">Attribute to copy access rights to</param>
    private static void CopyAccessRights(IAccessRightsManager accessRightsManager, INamedDomainObject sourceAttribute, IDomainObject targetAttribute)
    {
      foreach (var accessRight in sourceAttribute.AccessRights)
      {
        try
        {
          // Identifiers that are not GUIDs throw FormatException and are skipped. Only identifiers
          // that name a known tool are copied.
          Guid toolIdentifier = new Guid(accessRight.Identifier);
          if (!string.IsNullOrEmpty(KnownTools.GetToolName(toolIdentifier)))
          {
            var accessRights = accessRightsManager.GetAccessRightsForTool(sourceAttribute, toolIdentifier);
            // The target's current rights are passed along with the source rights, so the manager
            // receives both the old and the new value for each tool.
            accessRightsManager.SetAccessRightsForTool(targetAttribute, toolIdentifier, accessRightsManager.GetAccessRightsForTool(targetAttribute, toolIdentifier), accessRights);
          }
        }
        catch (FormatException)
        {
        }
      }
    }

    /// <summary>
    /// Gets the known directory path.
    /// </summary>
    /// <param name="knownDirectory">The known directory.</param>
    /// <param name="parent">The parent.</param>
    /// <returns>path of the known directory</returns>
    private static string GetKnownDirectoryPath(KnownDirectories knownDirectory, IDomainObject parent)
    {
      var path = string.Empty;

      // The cell's folders live at the archive root, so the cell adds no prefix. Any other parent
      // gets its root path, as in "Ctrl\ExternalFiles".
      if (parent != null && !(parent is ICell))
      {
        path = GetRootPath(parent) + "\\";
      }

      // The enum member's name is the folder name. Renaming a member would change the folder paths
      // stored in the archives.
      path += knownDirectory;

      return path;
    }

    internal enum KnownDirectories
    {
      ImportedObjects,

      ExternalFiles,

      Mada,

      FileHistories
    }
    #endregion PrivateMethods
  }
}
