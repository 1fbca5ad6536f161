namespace BelneVel.FieldbusMerge.Model.Common
{
    using System;
    using System.Collections.Generic;

    using Dtms.Common.Helpers;

    using Atoms.Device;

    using FieldbusMerge.Interfaces;

    /// <summary>
    ///     Merger for transporting signals for a FieldBusSystem.
    /// </summary>
    public interface IFieldBusSignalMerger
    {
        /// <summary>
        ///     Signals have the same information by predicated source filter and target filter
        /// </summary>
        /// <param name="source">The source DTM node</param>
        /// <param name="target">The target DTM node</param>
        /// <param name="sourceSignalFilter">The source filter.</param>
        /// <param name="targetSignalFilter">The target filter.</param>
        /// <returns>true if there are signals with same information</returns>
        bool HasSameSignal(
            IDtmTreeNodeProxy source,
            IDtmTreeNodeProxy target,
            Predicate<ISignalDeclaration> sourceSignalFilter,
            Predicate<ISignalDeclaration> targetSignalFilter);

        /// <summary>
        ///     Check if dtm to dtm signals are equal depending on the signal type.
        /// </summary>
        /// <param name="source">Source dtm</param>
        /// <param name="target">Target dtm</param>
        /// <returns>true if signals are same else false</returns>
        bool HasSameSignal(
            IDtmTreeNodeProxy source,
            IDtmTreeNodeProxy target);

        /// <summary>
        ///     Gets the signal differences
        /// </summary>
        /// <param name="filter">The filter.</param>
        /// <param name="source">The source.</param>
        /// <param name="target">The target.</param>
        /// <param name="sourceSignalFilter">The source signal filter.</param>
        /// <param name="targetSignalFilter">The target signal filter.</param>
        /// <returns>collection of different informations</returns>
        IEnumerable<IDifferenceInformation> GetSignalDifferences(
            Predicate<DifferenceInformationType> filter,
            IDtmTreeNodeProxy source,
            IDtmTreeNodeProxy target,
            Predicate<ISignalDeclaration> sourceSignalFilter,
            Predicate<ISignalDeclaration> targetSignalFilter);

        /// <summary>
        ///     Transfers the signal to target with signal map as parameter.
        /// </summary>
        /// <param name="map">The signal map including the linspace ids (source and target).</param>
        /// <returns>true if the signal is transfered</returns>
        bool TransferSignal(MergeSourceTargetMap<IDtmTreeNodeProxy, IDtmTreeNodeProxy> map);

        /// <summary>
        ///     Transfers the signal to target depending on the isBase condition signal.
        /// </summary>
        /// <param name="source">Source proxy to transfer</param>
        /// <param name="target">Target proxy to transferre source</param>
        /// <param name="sourceSignalFilter">Filter for signal that are further scoped by isBase of source</param>
        /// <param name="targetSignalFilter">Filter for signal that are further scoped by isBase of target </param>
        /// <returns>true if the signal is transfered</returns>
        bool TransferSignal(
            IDtmTreeNodeProxy source,
            IDtmTreeNodeProxy target,
            Predicate<ISignalDeclaration> sourceSignalFilter,
            Predicate<ISignalDeclaration> targetSignalFilter);

        /// <summary>
        ///     Transfers the signal to target depending on the isBase condition signal.
        /// </summary>
        /// <param name="source">Source proxy to transfer</param>
        /// <param name="target">Target proxy to transferre source</param>
        /// <returns>true if the signal is transfered</returns>
        bool TransferSignal(
            IDtmTreeNodeProxy source,
            IDtmTreeNodeProxy target);
    }
}
