using System.Collections.Generic;
using BelneVel.Atoms;
using BelneVel.Atoms.Device;
using BelneVel.MadaConfiguration.Parsing;

namespace BelneVel.MadaConfiguration.FileGenerators
{
    /// <summary>
    /// Checks a controller's drive setup, including whether the drives can absorb the brake energy.
    /// </summary>
    public interface IMadaControllerVerification
    {
        #region Properties

        IDeviceController Controller { get; }

        #endregion

        #region Methods

        /// <summary>
        ///     Verify that the drive and motor energies are not out of bounds.
        /// </summary>
        /// <param name="overloadedEnergyDriveMotorPairs">Contains a list of all energy pairs, which are out of bounds.</param>
        /// <returns>True if all pairs are ok, otherwise false.</returns>
        bool IsBrakeEnergySufficient(out IList<IDriveMotorEnergyPair> overloadedEnergyDriveMotorPairs);

        #endregion
    }
}
