/*
 * Writes a used drive number into a drive's properties at Safety/UsedDriveNumber, throwing for a
 * null drive.
 */
using System;

using JetBrains.Annotations;

using BelneVel.Atoms;
using BelneVel.Atoms.KinematicMachine;

namespace BelneVel.BrisaLio.SafetyHandling
{
    /// <inheritdoc />
    public class UsedDriveNumberValueSetter : IUsedDriveNumberValueSetter
    {
        #region Methods
        /// <inheritdoc />
        public void SetUsedDriveNumber([NotNull] IDrive drive, uint udn)
        {
            if(drive == null)
            {
                throw new ArgumentNullException(nameof(drive));
            }

            // The value is stored as given, with no range check; UsedDriveNumberRepairer supplies
            // numbers from 1 upward.
            drive.PropertiesRoot.SetValue(UsedDriveNumberObjectStorePath, udn);
        }
        #endregion

        #region Constants
        private const string UsedDriveNumberObjectStorePath = "Safety/UsedDriveNumber";
        #endregion
    }
}
