/*
 * Copies a machine-data directory from disk into the file archive of a kinematic machine's root
 * object, under a Mada, machine, type and version folder chain. DoExecute checks the required
 * properties, builds the chain through BuildRootDirectoryStructure and GetSubFolder inside an
 * archive update, then adds the source directory to the last folder. ClearExisting becomes the
 * createNew flag.
 */
using System;
using System.IO;
using Syritia.Archive;
using Syritia.ObjectStore;
using Syritia.ObjectStore.DomainObjects;
using BelneVel.Atoms.KinematicMachine;

namespace BelneVel.AtomsServices.Commands
{
    public class AddMadaDirToMachineCommand : CommandBase
    {
        public AddMadaDirToMachineCommand(IObjectStore objectStore)
            : base(objectStore)
        {
            KRCType = "KRC";
            // Because this defaults to true, each run empties the version folder before the files
            // are added.
            ClearExisting = true;
        }

        public override string CommandName => "BelneVel.AddMadaDirToMachineCommand";

        public IArchiveFolder CreatedMadaDir { get; private set; }

        public IKinematicMachine KinematicMachine { get; set; }


        public string KRCType { get; set; }

        public DirectoryInfo MadaSourceDirectory { get; set; }

        public Version Version { get; set; }

        public bool ClearExisting { get; set; }


        /// <summary>
        /// Resolves the known Mada directory, then the machine's subfolder named by its root path.
        /// Passing createNew as true would remove and recreate that machine folder, so
        /// BuildRootDirectoryStructure passes false.
        /// </summary>
        public static IArchiveFolder GetMadaRoot(IArchiveFolder rootFolder, IDomainObject machine, bool createNew)
        {
            var result = ExternalFilesUtilities.GetKnownDirectory(rootFolder, ExternalFilesUtilities.KnownDirectories.Mada, null);
            return GetSubFolder(result, ExternalFilesUtilities.GetRootPath(machine), createNew);
        }


        internal static IArchiveFolder BuildRootDirectoryStructure(IArchiveFolder folderRoot, IKinematicMachine kinematicMachine, string krcType, Version version, bool createNew)
        {
            var folder = GetMadaRoot(folderRoot, kinematicMachine, false);
            if (createNew && !folder.Exists)
            {
                folder.Create();
            }

            // MadaRootPath is written only when it differs from the folder path, ignoring case.
            if (string.Compare(kinematicMachine.MadaRootPath, folder.FullName, StringComparison.InvariantCultureIgnoreCase) != 0)
            {
                kinematicMachine.MadaRootPath = folder.FullName;
            }

            // Spaces are stripped from the type, so "KRC 4" becomes folder "KRC4". This level is
            // created if missing but never wiped.
            folder = GetSubFolder(folder, krcType.Replace(" ", string.Empty), false);
            if (createNew && !folder.Exists)
            {
                folder.Create();
            }
            // Only the version level receives createNew, so with it set an existing folder such as
            // "8.3.1" is removed and recreated.
            folder = GetSubFolder(folder, version.ToString(), createNew);
            return folder;
        }



        protected override void DoExecute()
        {
            if (KinematicMachine == null)
            {
                throw new InvalidOperationException("No KinematicMachine set!");
            }

            if (KinematicMachine.Parent == null)
            {
                throw new InvalidOperationException("Provided machine cannot contain mada, since it is not part of a project / catalog.");
            }


            if (MadaSourceDirectory == null)
            {
                throw new InvalidOperationException("No MadaSourceDirectory set!");
            }

            if (!MadaSourceDirectory.Exists)
            {
                throw new InvalidOperationException("Provided MadaSourceDirectory does not exist: " + MadaSourceDirectory.FullName);
            }

            if (Version == null)
            {
                throw new InvalidOperationException("No Version set!");
            }

            if (string.IsNullOrEmpty(KRCType))
            {
                throw new InvalidOperationException("No valid KRCType set!");
            }


            // Both the folder build and the copy run between BeginUpdate and EndUpdate on this
            // archive.
            var archive = (IArchive)KinematicMachine.Root().CustomFileArchive;

            archive.BeginUpdate();

            CreatedMadaDir = BuildRootDirectoryStructure(archive, KinematicMachine, KRCType, Version, ClearExisting);
            CreatedMadaDir.Add(MadaSourceDirectory);

            archive.EndUpdate();
        }

        /// <summary>
        /// A missing folder is returned as is when createNew is false and created when true. An
        /// existing folder is kept when false, or removed before the creation step when true.
        /// </summary>
        private static IArchiveFolder GetSubFolder(IArchiveFolder parentFolder, string subFolderName, bool createNew)
        {
            var result = parentFolder.GetFolder(subFolderName);

            if (!result.Exists && !createNew)
            {
                return result;
            }

            if (result.Exists && createNew)
            {
                result.Remove();
            }

            if (!result.Exists)
            {
                result.Create();
            }

            return result;
        }
    }
}
