namespace LanviTix.FieldBus.Wov.Interfaces
{
    using System.Collections.Generic;
    using LanviTix.FieldBus.Interfaces;

    /// <summary>
    /// A bus node of the project's fieldbus tree (e.g. an EtherCAT device) that holds signals of its own
    /// besides its child nodes.
    /// </summary>
    public interface ISignalsBusNode : IProjectBusNode
    {
        /// <summary>
        /// The node's own signals (project signals wrapping the original bus signals).
        /// </summary>
        IEnumerable<ISignal> Signals { get; }

        /// <summary>
        /// The selection identification of the project signal that an original signal's full name or
        /// channel path names, searched in the child nodes first; null when none does.
        /// </summary>
        string GetSignalIdent(string selectionIdentification);

        /// <summary>
        /// Whether one of the node's own signals has the selection identification of <paramref name="signal"/>.
        /// </summary>
        bool HasSignal(ISignal signal);
    }
}
