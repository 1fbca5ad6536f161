using Syritia.SignalConnection;

namespace BelneVel.SignalConnection.Common
{
    /// <summary>
    /// Pairs the application end with the fieldbus end of one connection; BitLength applies to both
    /// ends.
    /// </summary>
    public interface IConnection
    {
        /// <summary>
        /// Gets the application end of this connection.
        /// </summary>
        IConnectionEndPoint Application { get; }

        /// <summary>
        /// Gets the fieldbus end of this connection.
        /// </summary>
        IConnectionEndPoint Fieldbus { get; }

        /// <summary>
        /// Gets the bit length of this connection
        /// </summary>
        int BitLength { get; }
    }
}
