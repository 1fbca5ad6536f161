/*
 * Holds a drive together with two preferred connections, one for its servo and one for its
 * position resolver, as plain settable properties. The parameterless constructor leaves all three
 * null until they are assigned. ToString writes all three values on one line.
 */
namespace BelneVel.MadaConfiguration.Connections
{
    using BelneVel.Atoms.KinematicMachine;
    using Interfaces;

    public class DrivePreferredConnections : IDrivePreferredConnections
    {
        public DrivePreferredConnections()
        {
        }

        public DrivePreferredConnections(IDrive drive, IPreferredConnection servoConnection, IPreferredConnection positionResolverConnection)
        {
            this.Drive = drive;
            this.ServoConnection = servoConnection;
            this.PositionResolverConnection = positionResolverConnection;
        }

        public IDrive Drive
        {
            get;
            set;
        }

        public IPreferredConnection ServoConnection
        {
            get;
            set;
        }

        public IPreferredConnection PositionResolverConnection
        {
            get;
            set;
        }

        /// <summary>
        /// string.Format prints a null argument as an empty string, so an instance that is only
        /// partly filled still formats without error.
        /// </summary>
        public override string ToString()
        {
            return string.Format("Drive: {0}, ServoConnection: {1}, PositionResolverConnection: {2}", this.Drive, this.ServoConnection, this.PositionResolverConnection);
        }
    }
}
