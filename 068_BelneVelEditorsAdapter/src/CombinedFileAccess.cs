/*
 * Routes every file operation to one of two IFileAccess back ends, chosen per path. Archive file
 * URIs and paths starting with "DeviceControllers#" go to the object-store access, and all other
 * paths go to the file-system access. Each public member resolves the back end with GetFileAccess
 * and passes the same arguments on unchanged. Both back ends must therefore accept the path
 * exactly as the caller gives it.
 */
using BelneVel.Editors.Common.Contracts;
using System;
using System.IO;

namespace BelneVel.EditorsAdapter
{
    using BelneVel.AtomsServices.Commands;

    /// <summary>
    /// Unterscheidet anhand des Pfades auf welche Weise die Datei erreicht werden kann.
    /// </summary>
    public class CombinedFileAccess : IFileAccess
    {
        readonly IFileAccess fileSystemFileAccess;
        readonly IFileAccess objectStoreFileAccess;

        public CombinedFileAccess(IFileAccess objectStoreFileAccess, IFileAccess fileSystemFileAccess)
        {
            this.objectStoreFileAccess = objectStoreFileAccess;
            this.fileSystemFileAccess = fileSystemFileAccess;
        }

        public string GetText(string filePath)
        {
            return GetFileAccess(filePath).GetText(filePath);
        }

        public string GetText(string filePath, int line)
        {
            return GetFileAccess(filePath).GetText(filePath, line);
        }

        public void SetText(string path, string text)
        {
            GetFileAccess(path).SetText(path, text);
        }

        public Stream OpenRead(string filePath)
        {
            return GetFileAccess(filePath).OpenRead(filePath);
        }

        public bool IsReadonly(string filePath)
        {
            return GetFileAccess(filePath).IsReadonly(filePath);
        }

        public bool FileExists(string path)
        {
            return GetFileAccess(path).FileExists(path);
        }

        internal IFileAccess GetFileAccess(string path)
        {
            // A path that starts with "DeviceControllers#" picks the object store even if it is
            // not an archive URI. StartsWith here is case-sensitive, so a path starting with
            // "devicecontrollers#" goes to the file system.
            if (ExternalFilesUtilities.IsArchiveFileUri(path) || path.StartsWith("DeviceControllers#"))
            {
                return objectStoreFileAccess;
            }
            return fileSystemFileAccess;
        }
    }
}
