/*
 * Provides a Mada directory for an object-store file by copying the archive folder that holds the
 * controller's $robcor.dat file into a new temporary directory. The copy is made once, in the
 * constructor. MadaDirectory returns the copy's full path, and Dispose deletes it recursively and
 * ends the session.
 */
using Syritia.Archive;
using BelneVel.AtomsServices.Commands;
using BelneVel.AtomsServicesInterfaces;
using System;
using System.IO;
using System.Linq;
using JetBrains.Annotations;
using BelneVel.EditorsAdapter.Common.KinematicTransformation;

namespace BelneVel.EditorsAdapter
{
    /// <summary>
    /// Objectstore
    /// </summary>
    public class ObjectstoreSession : IMadaDirectorySession
    {
        private readonly IAtomsServices atomsServices;
        private DirectoryInfo directoryInfo;

        public ObjectstoreSession([NotNull] IAtomsServices atomsServices, string filePath)
        {
            if (atomsServices == null)
            {
                throw new ArgumentNullException(nameof(atomsServices));
            }

            this.atomsServices = atomsServices;
            // If no device controller or no matching file is found, the directory stays null and
            // MadaDirectory throws InvalidOperationException.
            ComputeMadaDirectory(filePath);
        }

        public void Dispose()
        {
            try
            {
                if (directoryInfo != null && directoryInfo.Exists)
                {
                    directoryInfo.Delete(true);
                }
            }
            finally
            {
                // Clearing the field in finally ends the session even if deleting the directory
                // fails.
                directoryInfo = null;
            }
        }

        public string MadaDirectory
        {
            get
            {
                if (directoryInfo == null)
                {
                    throw new InvalidOperationException("No session defined");
                }
                return directoryInfo.FullName;
            }
        }

        private void ComputeMadaDirectory(string filePath)
        {
            var controller = ExternalFilesUtilities.GetArchiveFileParent(this.atomsServices, ExternalFilesUtilities.CreateArchiveFileUri(filePath))
                as Atoms.Device.IDeviceController;
            if (controller == null)
            {
                return;
            }

            // Matches on the end of ArchiveFolderPath, ignoring case, and uses only the first
            // match.
            var morTask = controller.ExternalFiles.FirstOrDefault(x => x.ArchiveFolderPath.EndsWith(@"$robcor.dat", StringComparison.InvariantCultureIgnoreCase));
            if (morTask == null)
            {
                return;
            }
            var morTaskArchiveFolder = ExternalFilesUtilities.GetArchiveFile(morTask).Parent;
            // A new GUID as the name keeps concurrent sessions from sharing a temporary directory.
            directoryInfo = new System.IO.DirectoryInfo(Path.Combine(System.IO.Path.GetTempPath(), Guid.NewGuid().ToString().Trim('_', '-')));
            morTaskArchiveFolder.Copy(directoryInfo, false, true);
        }
    }
}
