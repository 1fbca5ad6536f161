/*
 * Imports a safety configuration file through the mediator after first storing, on every safety
 * drive, its drive number within the controller as the used drive number. DoImport runs these two
 * steps in that order, so the project import happens after every drive has its used drive number
 * set. Dispose clears the element access, after which DoImport can no longer be used.
 */
using System;
using System.Collections.Generic;
using BelneVel.SafetyConfig.Interfaces;
using BelneVel.SafetyConfig.ViewModel.Interfaces;

namespace BelneVel.SafetyConfig
{
    /// <summary>
    /// Imports a .scg file via <see cref="ISafetyConfigMediator"/>.
    /// </summary>
    public sealed class ScgImport : IDisposable
    {
        private readonly ISafetyConfigMediator mediator;
        /// <summary>
        /// Not readonly because Dispose sets it to null.
        /// </summary>
        private IAtomsElementAccess atomsElementAccess;

        public ScgImport([JetBrains.Annotations.NotNull]ISafetyConfigMediator mediator, [JetBrains.Annotations.NotNull]IAtomsElementAccess atomsElementAccess)
        {
            this.mediator = mediator ?? throw new ArgumentNullException(nameof(mediator));
            this.atomsElementAccess = atomsElementAccess ?? throw new ArgumentNullException(nameof(atomsElementAccess));
        }

        public void Dispose()
        {
            atomsElementAccess = null;
        }

        public void DoImport(string configPath)
        {
            // The used drive numbers are written before the import starts.
            this.SetAllUsedDriveNumbers();
            this.mediator.ImportSafetyProject(configPath);
        }

        private void SetAllUsedDriveNumbers()
        {
            IList<ISafetyDrive> safetyDrives = this.atomsElementAccess.GetAllSafetyDrives();
            foreach (ISafetyDrive safetyDrive in safetyDrives)
            {
                // Copies the controller-unique drive number into the stored Safety/UsedDriveNumber
                // property; each assignment opens its own transaction.
                safetyDrive.UsedDriveNumber = safetyDrive.DriveNumberInController;
            }
        }

    }
}
