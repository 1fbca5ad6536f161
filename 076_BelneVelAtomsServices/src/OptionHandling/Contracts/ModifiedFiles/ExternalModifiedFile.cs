/*
 * Pairs a ModifiedFile with an option's IExternalFile and an IArchiveFolder; unlike the
 * manipulation-based subtypes, the path is passed in separately rather than taken from either
 * object.
 */
using System;
using Syritia.Archive;
using BelneVel.Atoms.Device;
using JetBrains.Annotations;

namespace BelneVel.AtomsServices.OptionHandling.Contracts.ModifiedFiles
{
    public class ExternalModifiedFile : ModifiedFile
    {
        #region Constructors and Destructors

        /// <summary>
        /// Both references are checked after the base constructor runs; a null for either throws
        /// ArgumentNullException naming the parameter, so the getters never return null.
        /// </summary>
        public ExternalModifiedFile(ModificationType modificationType, ExecutionTarget executionTarget, string path, bool isHistoryAvailable, [NotNull]IExternalFile optionExternalFile, [NotNull]IArchiveFolder archiveFolder, bool useHistory, bool useHistoryCanBeOverridden)
            : base(modificationType, executionTarget, path, isHistoryAvailable, useHistory, useHistoryCanBeOverridden)
        {
            if (optionExternalFile == null)
            {
                throw new ArgumentNullException("optionExternalFile");
            }

            if (archiveFolder == null)
            {
                throw new ArgumentNullException("archiveFolder");
            }

            this.OptionExternalFile = optionExternalFile;
            this.ArchiveFolder = archiveFolder;
        }

        #endregion

        #region Public Properties

        public IExternalFile OptionExternalFile { get; private set; }

        public IArchiveFolder ArchiveFolder { get; private set; }

        #endregion
    }
}
