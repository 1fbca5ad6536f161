using Syritia.Fdt.Container;
using System;

namespace BelneVel.PartialProjectHandler.VisualConfigProjectsHandler.Contracts
{
    /// <summary>
    /// Describes a signal.
    /// </summary>
    public interface ISignal : IXElement
    {
        /// <summary>
        /// Gets the connection of signal.
        /// </summary>
        IConnection<ISignal> Connection { get; }

        /// <summary>
        /// Gets the name of the signal, which a user would see in a user interface.
        /// </summary>
        string DisplayName { get; }

        /// <summary>
        /// Gets the path from the root FDT master to which the signal belongs.
        /// Looks like "PROFINET IO/I/O Master/I/O Device - Terminal Blocks/Label ELEMENT/Standard telegram/I/O Device Diagnostics/DI-0".
        /// Includes the <see cref="DisplayName" />.
        /// </summary>
        string DisplayPath { get; }

        /// <summary>
        /// Gets the system name of the FDT fieldbus device which owns the signal (e.g. ProfinetSlaveDevice, ModbusTcpSlave, EtherNetIPSlaveDevice, Sunrise Device), including its channels and related KRC channels.
        /// The name might stay blank if the implementation name hasn't been customized by the FDT vendor.
        /// In this case, just use <see cref="FdtDeviceName" />.
        /// </summary>
        string FdtDeviceName { get; }

        /// <summary>
        /// Gets the index of signal.
        /// </summary>
        int Index { get; }

        /// <summary>
        /// Gets a value indicating whether the signal comes from a KRC-compatible FDT device
        /// (e.g. ProfinetSlaveDevice, ModbusTcpSlave, EtherNetIPSlaveDevice, Sunrise Device)
        /// <para>Either</para>
        /// <list type="bullet">
        /// <item>
        /// <description>the signal is the device itself (e.g. Sunrise Device on Out), or</description>
        /// </item>
        /// <item>
        /// <description><see cref="FdtDeviceName" /> equals either
        /// <see cref="Syritia.Fdt.Container.DtmConstants.ProfinetSlaveDevice" />,
        /// <see cref="Syritia.Fdt.Container.DtmConstants.EtherNetIpSlaveDevice" />,
        /// <see cref="Syritia.Fdt.Container.DtmConstants.ModbusTCPSlave" />
        /// or <see cref="Syritia.Fdt.Container.DtmConstants.SunriseDevice" />,
        /// so, <see cref="FdtDeviceName" /> could also be checked by itself.</description>
        /// </item>
        /// </list>
        /// </summary>
        bool IsFdtSignal { get; }

        /// <summary>
        /// Gets a value indicating whether the signal is a KRC group.
        /// «A KRC group is a related list of KRC signals that are linked to the same destination signal. KRC groups are used for offset mapping.»
        /// </summary>
        bool IsGroup { get; }

        /// <summary>
        /// Gets a value indicating whether the signal is a KRC signal.
        /// </summary>
        bool IsKrcSignal { get; }

        /// <summary>
        /// Gets a value indicating whether the signal is a KRC signal defined by the predefined ResourceListName, or whether it is a "free configured" KRC signal added by the user.
        /// </summary>
        bool IsPredefinedKrcSignal { get; }

        /// <summary>
        /// Gets the name of the resource list.
        /// </summary>
        string ResourceListName { get; }

        /// <summary>
        /// Gets the system name of the FDT master above or at the same level as <see cref="FdtDeviceName " />
        /// (Do not assume the immediate parent is the master.)
        /// </summary>
        string SignalProviderSystemName { get; }

        /// <summary>
        /// Gets the system name of the signal.
        /// </summary>
        string SystemName { get; }

        /// <summary>
        /// Determines is same signal.
        /// </summary>
        /// <param name="signal">given signal</param>
        /// <returns>
        /// 	<c>true</c> if the specified signal is same; otherwise, <c>false</c>.
        /// </returns>
        bool IsSame(ISignal signal);

        /// <summary>
        /// DOes the re-parenting of the signal.
        /// </summary>
        /// <param name="oldDtm">old DTM</param>
        /// <param name="newDtm">new DTM</param>
        /// <returns>true if re-parenting the signal is successful, otherwise false</returns>
        bool ReParent(IDtmProxy oldDtm, IDtmProxy newDtm);

        /// <summary>
        /// Re-parents the signal by asking the getPartner delegate for the partner DTM proxy,
        /// instead of taking the old and new DTM directly as the overload above does. The delegate
        /// has the same shape as the getPartner passed to IConnection&lt;T&gt;.ReParent, so a
        /// connection can hand its own delegate through to both of its signals. Unlike that method,
        /// this one reports the outcome as a bool rather than through a documented exception, so
        /// callers must check the return value.
        /// </summary>
        bool ReParent(Func<string, bool, bool, IDtmProxy> getPartner);

        /// <summary>
        /// Replaces FDT adapter data of signal.
        /// </summary>
        /// <param name="treeNodeDtmProxy">DTM proxy of tree node</param>
        /// <param name="treeNodeDtmClone">DTM clone of tree node</param>
        /// <returns>true if replacing FDT adapter data of signal is successful, otherwise false</returns>
        bool ReplaceFdtAdapterData(IDtmProxy treeNodeDtmProxy, IDtmProxy treeNodeDtmClone);

        /// <summary>
        /// Replaces group signal identifier.
        /// </summary>
        /// <param name="groupSystemName">system name of group</param>
        void ReplaceGroupSignalId(string groupSystemName);

        /// <summary>
        /// Replaces KRC resource list index of signal.
        /// </summary>
        /// <param name="newIndex">new index</param>
        void ReplaceKrcResourceListIndex(int newIndex);

        /// <summary>
        /// Replaces XML attributes for group of signal.
        /// </summary>
        /// <param name="oldIndex">old index</param>
        /// <param name="newIndex">new index</param>
        void ReplaceXmlAttributesForGroup(int oldIndex, int newIndex);

        /// <summary>
        /// Sets the group display name.
        /// </summary>
        /// <param name="groupRefDisplayName">group reference display name</param>
        void SetGroupDisplayName(string groupRefDisplayName);
    }
}
