/*
 * Pairs an interface connection with a temporary state that can change. The connection is fixed
 * after construction, while the state can be updated.
 */
namespace BelneVel.MadaConfiguration.Connections
{
    using Atoms.Device;

    public class TemporaryConnection
    {
        public TemporaryConnection(IInterfaceConnection connection, TemporaryConnectionState state)
        {
            this.Connection = connection;
            this.State = state;
        }

        public IInterfaceConnection Connection { get; private set; }

        public TemporaryConnectionState State { get; set; }

        /// <summary>
        /// Labels the output as user-defined or default from the connection's flag, for example
        /// "[state][IsUserDefined] connection".
        /// </summary>
        public override string ToString()
        {
            return string.Format(this.Connection.IsUserDefined ? "[{0}][IsUserDefined] {1}" : "[{0}][DefaultConnection] {1}", this.State, this.Connection);
        }
    }
}
