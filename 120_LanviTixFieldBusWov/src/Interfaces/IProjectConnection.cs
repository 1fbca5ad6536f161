namespace LanviTix.FieldBus.Wov.Interfaces
{
    using Syritia.SignalConnection;
    using LanviTix.FieldBus.Interfaces;

    /// <summary>
    /// Wraps a signal connection from the Syritia layer behind the fieldbus connection contract.
    /// </summary>
    public interface IProjectConnection : LanviTix.FieldBus.Interfaces.IConnection
    {
        /// <summary>
        /// The Syritia connection this project connection was created from.
        /// </summary>
        Syritia.SignalConnection.IConnection Original { get; }
    }
}
