using BelneVel.Atoms;
using BelneVel.Atoms.KinematicMachine;
using BelneVel.MadaConfiguration.Parsing;

namespace BelneVel.MadaConfiguration.FileGenerators
{
    /// <summary>
    /// Pairs a node's brake motor energy with the drive energy available to it, for checking brake
    /// energy.
    /// </summary>
    public interface IDriveMotorEnergyPair
    {
        IKinematicNode KinematicNode { get; }

        double MaximumBrakeMotorEnergy { get; }

        double MaximumDriveEnergy { get; }

        /// <summary>
        ///     Validates the given drive and motor data.
        /// </summary>
        bool Validate();
    }
}
