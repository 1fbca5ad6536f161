/*
 * Forwards file operations to System.IO.File behind the IFile interface, rejecting null arguments
 * in every member except Exists.
 */
using System;
using System.IO;
using JetBrains.Annotations;

namespace BelneVel.UpdateManager.Utils
{
    [UsedImplicitly]
    public class FileProxy : IFile
    {
        public void Delete(string filePath)
        {
            if (filePath == null)
            {
                throw new ArgumentNullException(nameof(filePath));
            }

            // File.Delete does not throw when the file is missing.
            File.Delete(filePath);
        }

        public bool Exists(string filePath)
        {
            // File.Exists returns false for null, empty or inaccessible paths instead of throwing.
            return File.Exists(filePath);
        }

        public FileStream OpenRead(string instructionDownloadUrl)
        {
            if (instructionDownloadUrl == null)
            {
                throw new ArgumentNullException(nameof(instructionDownloadUrl));
            }

            // The caller owns the returned stream and must dispose it.
            return File.OpenRead(instructionDownloadUrl);
        }

        public string ReadAllText(string bundleFilePath)
        {
            if (bundleFilePath == null)
            {
                throw new ArgumentNullException(nameof(bundleFilePath));
            }

            return File.ReadAllText(bundleFilePath);
        }
    }
}
