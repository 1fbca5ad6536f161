/*
 * Holds the option, the target tech directory and the list of copied file paths that the user-file
 * restore action shares between its Execute and Compensate calls.
 */
using JetBrains.Annotations;
using BelneVel.Atoms.Device;
using System;
using System.Collections.Generic;

namespace BelneVel.DeploymentPackage.OptionPackage.Actions
{
    internal class RestoreUserFilesDataContext
    {
        public RestoreUserFilesDataContext([NotNull] IOptionDescription optionDescription, [NotNull] string krcTechDirectory)
        {
            if (optionDescription == null)
            {
                throw new ArgumentNullException(nameof(optionDescription));
            }
            if (krcTechDirectory == null)
            {
                throw new ArgumentNullException(nameof(krcTechDirectory));
            }

            this.OptionDescription = optionDescription;
            this.KrcTechDirectory = krcTechDirectory;
        }

        /// <summary>
        /// Settable and starts as an empty list, so callers can add to it without a null check; the
        /// restore action fills it on Execute and deletes each listed path on Compensate.
        /// </summary>
        public List<string> CopiedFileList { get; set; } = new List<string>();

        public string KrcTechDirectory { get; }

        public IOptionDescription OptionDescription { get; }
    }
}
