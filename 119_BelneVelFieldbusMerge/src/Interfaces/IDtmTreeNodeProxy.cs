namespace BelneVel.FieldbusMerge.Interfaces
{
    using System;
    using System.Collections.Generic;
    using System.Drawing;

    using Syritia.Fdt.Container;

    using Atoms.Device;

    using Dtms.Common;

    using Model.Common;

    /// <summary>
    ///     A proxy class for tree node
    /// </summary>
    public interface IDtmTreeNodeProxy : IActiveDtmTreeNode, IEquatable<IDtmTreeNodeProxy>
    {
        /// <summary>
        ///     Gets the DTM proxy.
        /// </summary>
        IDtmProxy DtmProxy { get; }

        /// <summary>
        ///     Gets the type of the DTM.
        /// </summary>
        DtmType DtmType { get; }

        /// <summary>
        ///     Gets or sets the fdt container.
        /// </summary>
        /// <value>
        ///     The fdt container.
        /// </value>
        ISyritiaFdtContainer FdtContainer { get; set; }

        /// <summary>
        ///     Gets the icon.
        /// </summary>
        Icon Icon { get; }

        /// <summary>
        ///     Gets the identification value for the current node
        /// </summary>
        DtmCatalogIdentification Identification { get; }

        /// <summary>
        ///     Gets a value indicating whether the dtm of the active node is configurated.
        /// </summary>
        bool IsConfigured { get; }

        /// <summary>
        ///     Gets a value indicating whether is destroyed.
        /// </summary>
        bool IsDestroyed { get; }

        /// <summary>
        ///     Gets a value indicating whether is virtual.
        /// </summary>
        bool IsVirtual { get; }

        /// <summary>
        ///     Gets the master fieldbus protocol.
        /// </summary>
        BusProtocols MasterFieldbusProtocol { get; }

        /// <summary>
        ///     Gets the nodes.
        /// </summary>
        List<IDtmTreeNodeProxy> Nodes { get; }

        /// <summary>
        ///     Gets the parent.
        /// </summary>
        IDtmTreeNodeProxy Parent { get; }

        /// <summary>
        ///     Gets the signal.
        /// </summary>
        ISignalsGroup Signal { get; }

        /// <summary>
        ///     Gets the supported fieldbus protocols.
        /// </summary>
        IEnumerable<BusProtocols> SupportedFieldbusProtocols { get; }

        /// <summary>
        ///     Gets the system tag.
        /// </summary>
        string SystemTag { get; }

        /// <summary>
        ///     Gets this instance.
        /// </summary>
        /// <returns>the encapsulated T object</returns>
        object GetEncapsulation();

        /// <summary>
        ///     Gets the parameters.
        /// </summary>
        /// <param name="tagtree">The tag tree.</param>
        /// <param name="config">The config.</param>
        void GetParameters(SystemTagTree tagtree, Dictionary<string, string> config);

        /// <summary>
        ///     Gets the signal.
        /// </summary>
        /// <param name="dtm">
        ///     It's an interface that defines method signatures that must be implemented by an SYRITIA-FDT compliant
        ///     DTM.
        /// </param>
        /// <returns>
        ///     It's an interface that extends <see cref="ISignalsGroup" /> to provides specific signal informations.
        /// </returns>
        ISignalsGroup GetSignal(IDtmProxy dtm);

        /// <summary>
        /// Writes the values in config into the parameters selected by tagtree; GetParameters reads
        /// the same shape, so a dictionary read from one node can be written to another.
        /// </summary>
        void SetParameters(SystemTagTree tagtree, Dictionary<string, string> config);
    }
}
