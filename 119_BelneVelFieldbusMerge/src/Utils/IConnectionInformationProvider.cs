namespace BelneVel.FieldbusMerge.Utils
{
    using BelneVel.FieldbusMerge.ModelConnections;
    using BelneVel.PartialProjectHandler.VisualConfigProjectsHandler.Contracts;

    /// <summary>
    /// Describes each side of a connection for display and compares connections, returning a set of
    /// difference flags.
    /// </summary>
    public interface IConnectionInformationProvider<T> where T : ISignal
    {
        /// <summary>
        /// Describes the left side of a connection; the comparer result marks which parts are shown
        /// as differing.
        /// </summary>
        ConnectionDestinationDescription<T> GetDestinationInfoLeft(
            IConnection<T> connection, FieldBusConnectionsComparerResult fieldBusConnectionsComparerResult);

        /// <summary>
        /// Same as the left side, but for the right side of the connection.
        /// </summary>
        ConnectionDestinationDescription<T> GetDestinationInfoRight(
         IConnection<T> connection, FieldBusConnectionsComparerResult fieldBusConnectionsComparerResult);

        /// <summary>
        /// Name of the group under which the destination is listed.
        /// </summary>
        string GetGroupName(ConnectionDestinationDescription<T> connectionDestinationDescription);

        /// <summary>
        /// Calculates the similarity of both connections
        /// </summary>
        /// <param name="connectionX">The connection x.</param>
        /// <param name="connectionY">The connection y.</param>
        /// <returns>
        /// <see cref="FieldBusConnectionsComparerResult"/> where 0 = completely equal or a combination of the <see cref="FieldBusConnectionsComparerResult"/> enum values  
        /// </returns>
        FieldBusConnectionsComparerResult IsSame(IConnection<T> connectionX, IConnection<T> connectionY);

        /// <summary>
        /// True when both connections use the same base signal and lead to the same destination
        /// device, even if other flags differ.
        /// </summary>
        bool IsSameBaseSignalSameDestinationDevice(IConnection<T> connectionX, IConnection<T> connectionY);
    }
}
