/*
 * Connection proxy for EtherNet/IP nodes that also exposes the local slave device entries
 * alongside the inherited connection data.
 */
namespace BelneVel.FieldbusMerge.ModelConnections.EtherNetIP
{
    using System.Collections.Generic;

    using BelneVel.FieldbusMerge.Interfaces;
    using BelneVel.FieldbusMerge.Model.EtherNetIP;

    /// <summary>
    /// merge Proxy for ethernetIp connections 
    /// </summary>
    public interface IEtherNetIpTreeNodeConnectionProxy<T> : IDtmTreeNodeConnectionProxy<T>
    {
        IEnumerable<IEtherNetIpLocalSlaveDeviceInfo> LocaleSlaves { get; }
    }
}
