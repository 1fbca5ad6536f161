/*
 * Abstract base for install actions tied to one package element. Its constructors pass the
 * manifest's action parameter up as the action's argument, or null when the element info is null.
 * Its protected virtual helpers wrap file and directory operations, which subclasses can override
 * to change how disk access happens.
 */
using BelneVel.Contracts.Deployment;
using System;
using System.IO;
using System.Linq;
using System.Security.Cryptography;

namespace BelneVel.DeploymentPackage.Installer
{
    [Serializable]
    public abstract class InstallPackageElementAction : InstallAction
    {
        protected InstallPackageElementAction(
            PackageElementInfo elementInfo,
            string name,
            int sequence)
            : base(
                elementInfo,
                name,
                elementInfo?.Manifest.ActionParameter,
                sequence)
        {
        }

        protected InstallPackageElementAction(
            PackageElementInfo elementInfo,
            string name,
            int sequence,
            int insideOrder)
            : base(
                elementInfo,
                name,
                elementInfo?.Manifest.ActionParameter,
                    sequence,
                insideOrder)
        {
        }

        /// <summary>
        /// This overload uses the manifest's Action as the action name instead of taking a name
        /// from the caller.
        /// </summary>
        protected InstallPackageElementAction(PackageElementInfo elementInfo, int sequence)
            : base(
                elementInfo,
                elementInfo?.Manifest.Action,
                elementInfo?.Manifest.ActionParameter,
                sequence)
        {
        }

        public string ElementPath { get; protected set; }

        public string FilePath { get; protected set; }

        protected string BackupName { get; set; }

        /// <summary>
        /// Hashes the stream from its current position to its end. It returns the 16-byte MD5
        /// digest as 32 uppercase hex characters, with BitConverter's dashes removed.
        /// </summary>
        protected static string GetMd5Hash(Stream input)
        {
            using (var md5 = MD5.Create())
            {
                return BitConverter.ToString(md5.ComputeHash(input)).Replace("-", string.Empty);
            }
        }

        protected virtual void CreateDirectory(string directory)
        {
            Directory.CreateDirectory(directory);
        }

        protected virtual void DirectoryDelete(string directory)
        {
            // Recursive, so the folder's contents are removed along with it.
            Directory.Delete(directory, true);
        }

        protected virtual bool DirectoryExists(string directory)
        {
            return Directory.Exists(directory);
        }

        protected virtual void ElementCopy(string source, string destination)
        {
            // Overwrites the destination if it exists.
            File.Copy(source, destination, true);
        }

        /// <summary>
        /// Copies the files first, then recurses into the subfolders. An existing target folder is
        /// reused, but an existing file of the same name makes CopyTo throw. A missing source
        /// throws DirectoryNotFoundException before anything is created.
        /// </summary>
        protected virtual void DirectoryCopy(string source, string destination)
        {
            var sourceDirectory = new DirectoryInfo(source);
            if (!sourceDirectory.Exists)
            {
                throw new DirectoryNotFoundException("Source directory does not exist or could not be found: " + source);
            }

            if (!Directory.Exists(destination))
            {
                Directory.CreateDirectory(destination);
            }

            var files = sourceDirectory.GetFiles();
            foreach (var file in files)
            {
                var temppath = Path.Combine(destination, file.Name);
                file.CopyTo(temppath, false);
            }

            var directories = sourceDirectory.GetDirectories();
            foreach (var directory in directories)
            {
                var temppath = Path.Combine(destination, directory.Name);
                DirectoryCopy(directory.FullName, temppath);
            }
        }

        protected virtual void ElementDelete(string path)
        {
            // Attributes are reset first so that read-only files can be deleted too.
            File.SetAttributes(path, FileAttributes.Normal);
            File.Delete(path);
        }

        protected virtual bool ElementExists(string path)
        {
            return File.Exists(path);
        }

        protected virtual bool ElementExistsInList(string path, System.Collections.Generic.IEnumerable<InstallAction> actions)
        {
            if (actions == null)
            {
                return false;
            }

            // Matches action parameters ignoring case. Actions without element info, manifest or
            // parameter never match, and a null list gives false.
            return actions.Any(x => x.ElementInfo?.Manifest?.ActionParameter?.Equals(path, StringComparison.InvariantCultureIgnoreCase) == true);
        }

        protected virtual System.Collections.Generic.IEnumerable<InstallAction> GetElementsFromList(string path, System.Collections.Generic.List<InstallAction> actions)
        {
            // Uses the same matching but returns the matches. A null list gives null, not an empty
            // sequence.
            return actions?.FindAll(x => x.ElementInfo?.Manifest?.ActionParameter?.Equals(path, StringComparison.InvariantCultureIgnoreCase) == true);
        }

        protected virtual FileAttributes ElementGetAttributes(string path)
        {
            return File.GetAttributes(path);
        }

        protected virtual void ElementSetAttributes(string path, FileAttributes attributes)
        {
            File.SetAttributes(path, attributes);
        }
    }
}
