namespace BelneVel.Common.OptionPackage.Commands
{
    using System;
    using DeploymentPackage.OptionPackage.UserFiles;
    using JetBrains.Annotations;
    using System.Collections.Generic;
    using System.IO;
    using System.Linq;

    using Common.OptionPackage.Contracts;
    using Contracts;

    /// <summary>
    /// This command is used to apply meta data for user files.
    /// </summary>
    public class ApplyUserFileMetaDataCommand : IApplyUserFileMetaDataCommand
    {
        /// <summary>
        /// This list is shared with the caller; Execute adds entries to it, so the caller sees new
        /// configurations.
        /// </summary>
        private readonly IList<UserFilesConfiguration> userFilesConfigurations;

        /// <summary>
        /// Initializes a new instance of the <see cref="ApplyUserFileMetaDataCommand"/> class.
        /// </summary>
        /// <param name="userFilesConfigurations">List of the <see cref="UserFilesConfiguration"/>.</param>
        public ApplyUserFileMetaDataCommand([NotNull] IList<UserFilesConfiguration> userFilesConfigurations)
        {
            if (userFilesConfigurations == null)
            {
                throw new ArgumentNullException("userFilesConfigurations");
            }

            this.userFilesConfigurations = userFilesConfigurations;
        }

        /// <summary>
        /// Applies meta data for user files.
        /// </summary>
        /// <param name="optionPackageFile">The option package file.</param>
        /// <param name="ignoreHistoryOnReinstall">Whether the file history is ignored on reinstall.</param>
        /// <param name="ignoreHistoryOnUpdate">Whether the file history is ignored on update.</param>
        public void Execute([NotNull]IOptionPackageFile optionPackageFile, bool ignoreHistoryOnReinstall, bool ignoreHistoryOnUpdate)
        {
            if (optionPackageFile == null)
            {
                throw new ArgumentNullException("optionPackageFile");
            }

            // Key in the form parent path plus file name, e.g. parent "Data\Cfg" and name "a.txt"
            // give "Data\Cfg\a.txt".
            var pathInKop = Path.Combine(optionPackageFile.Parent.PathInKop, optionPackageFile.Name);
            // Paths are matched case-insensitively, so "DATA\cfg\A.TXT" updates the same entry
            // rather than adding a second one.
            var metaData = this.userFilesConfigurations.FirstOrDefault(
                u => u.UserFilePath.Equals(
                    pathInKop,
                    StringComparison.InvariantCultureIgnoreCase));

            // With no entry for this path, one is created so the flags below always land on
            // exactly one entry per path.
            if (metaData == null)
            {
                metaData = new UserFilesConfiguration { UserFilePath = pathInKop };
                this.userFilesConfigurations.Add(metaData);
            }

            metaData.IgnoreFileHistoryOnReinstall = ignoreHistoryOnReinstall;
            metaData.IgnoreFileHistoryOnUpdate = ignoreHistoryOnUpdate;
        }
    }
}
