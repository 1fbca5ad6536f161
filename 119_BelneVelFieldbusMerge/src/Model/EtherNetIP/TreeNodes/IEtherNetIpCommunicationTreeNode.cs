namespace BelneVel.FieldbusMerge.Model.EtherNetIP.TreeNodes
{
    using System.Collections.Generic;

    using BelneVel.FieldbusMerge;
    using BelneVel.FieldbusMerge.Interfaces;
    using BelneVel.Merge;

    /// <summary>
    /// Provides methods for etherNetIp communication tree node
    /// </summary>
    /// <seealso cref="BelneVel.FieldbusMerge.Interfaces.IDtmTreeNodeProxy" />
    public interface IEtherNetIpCommunicationTreeNode : IDtmTreeNodeProxy
    {
        /// <summary>
        /// Gets the active local slaves.
        /// </summary>
        /// <value>
        /// The locale slaves.
        /// </value>
        IEnumerable<IEtherNetIpLocalSlaveDeviceInfo> LocaleSlaves { get;}

        /// <summary>
        /// Sets the local slave.
        /// </summary>
        /// <param name="mergeAction">The merge action.</param>
        /// <param name="targetLocalSlaveDeviceInfo">The target local slave device information.</param>
        /// <param name="sourceLocalSlaveDeviceInfo">The source local slave device information.</param>
        void SetLocalSlave(MergeAction mergeAction, IEtherNetIpLocalSlaveDeviceInfo targetLocalSlaveDeviceInfo, IEtherNetIpLocalSlaveDeviceInfo sourceLocalSlaveDeviceInfo);
    }
}
