namespace BelneVel.FieldbusMerge.ModelConnections
{
    using System.Collections.Generic;
    using System.Drawing;

    using BelneVel.FieldbusMerge.Interfaces;
    using BelneVel.FieldbusMerge.Model.Common;
    using BelneVel.PartialProjectHandler.VisualConfigProjectsHandler.Contracts;

    /// <summary>
    ///     Definition of a FieldBusConnectionFilterProvider.
    /// </summary>
    /// <typeparam name="T">where T is type <see cref="ISignal" /></typeparam>
    public interface IFieldBusConnectionFilterProvider<T> where T : ISignal
    {
        /// <summary>
        ///     Gets the icon.
        /// </summary>
        Icon Icon { get; }

        /// <summary>
        ///     Gets the key.
        /// </summary>
        string Key { get; }

        /// <summary>
        ///     Gets the name.
        /// </summary>
        string Name { get; }

        /// <summary>
        ///     Gets the name of the system in project handler.
        /// </summary>
        string SignalProviderSystemName { get; }

        /// <summary>
        /// Builds the merge node for a target and source device pair under the given root node;
        /// note target comes before source here.
        /// </summary>
        IFieldbusMergeConnectionsNode CreateMergeNode(
                IFieldbusMergeConnectionsNode rootFieldbusMergeConnectionsNode, IDtmTreeNodeProxy target, IDtmTreeNodeProxy source);

        /// <summary>
        ///     Has the source and target connections the same informations (source device, target device, etc.
        /// </summary>
        /// <param name="sourceKrcConnections">The source connection informations.</param>
        /// <param name="targetKrcConnections">The target connection informations.</param>
        /// <returns>true if both have the same connections other else false</returns>
        bool HasSameConnections(
            IEnumerable<IConnection<T>> sourceKrcConnections,
            IEnumerable<IConnection<T>> targetKrcConnections);

        /// <summary>
        ///     Determines whether [has source partner device] [the specified signal].
        /// </summary>
        /// <param name="signal">The signal.</param>
        /// <returns>
        ///     <c>true</c> if [has source partner device] [the specified signal]; otherwise, <c>false</c>.
        /// </returns>
        bool HasSourcePartnerDevice(T signal);

        /// <summary>
        ///     Determines whether [has target partner device] [the specified signal].
        /// </summary>
        /// <param name="signal">The signal.</param>
        /// <returns>
        ///     <c>true</c> if [has target partner device] [the specified signal]; otherwise, <c>false</c>.
        /// </returns>
        bool HasTargetPartnerDevice(T signal);

        /// <summary>
        ///     Determines whether [is source base signal] [the specified signal].
        /// </summary>
        /// <param name="signal">The signal.</param>
        /// <returns>
        ///     <c>true</c> if [is source base signal] [the specified signal]; otherwise, <c>false</c>.
        /// </returns>
        bool IsSourceBaseSignal(T signal);

        /// <summary>
        ///     Determines whether [is target base signal] [the specified signal].
        /// </summary>
        /// <param name="signal">The signal.</param>
        /// <returns>
        ///     <c>true</c> if [is target base signal] [the specified signal]; otherwise, <c>false</c>.
        /// </returns>
        bool IsTargetBaseSignal(T signal);
    }
}
