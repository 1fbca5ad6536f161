using BelneVel.Atoms.KinematicMachine;

namespace BelneVel.MadaConfiguration.Interfaces
{
    /// <summary>
    /// Provides a container for preferred connections assigned to a drive. 
    /// </summary>
    public interface IDrivePreferredConnections
    {
        /// <summary>
        /// Gets the drive this object belongs to.
        /// </summary>
        IDrive Drive { get; }

        /// <summary>
        /// Gets the preferred servo driver port connection.
        /// </summary>
        IPreferredConnection ServoConnection { get; }

        /// <summary>
        /// Gets the preferred position resolver port connection.
        /// </summary>
        IPreferredConnection PositionResolverConnection { get; }
    }
}
