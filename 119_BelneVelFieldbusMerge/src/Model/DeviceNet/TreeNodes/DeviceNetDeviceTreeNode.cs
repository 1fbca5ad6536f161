/*
 * Wraps a DeviceNet DTM tree node as a proxy. It adds equality typed to its own class, which
 * defers to the base comparison, and returns the DTM's parameters as a string.
 */
using System;

using BelneVel.Atoms.Device;
using BelneVel.FieldbusMerge.Model.Common;
using BelneVel.PartialProjectHandler.VisualConfigProjectsHandler.Contracts;
using BelneVel.FieldbusMerge.Interfaces;

namespace BelneVel.FieldbusMerge.Model.DeviceNet.TreeNodes
{
    /// <summary>
    /// A <see cref="IDtmTreeNode"/> encapsulation for DTMs.
    /// See <see cref="DtmTreeNodeProxy"/>.
    /// </summary>
    internal class DeviceNetDeviceTreeNode : DtmTreeNodeProxy, IEquatable<DeviceNetDeviceTreeNode>
    {
        public DeviceNetDeviceTreeNode(
            Func<Syritia.Fdt.Container.IDtmProxy, ISignalsGroup> getSignal,
            IDtmTreeNode dtmTreeNode,
            IDtmTreeNodeProxy dtmTreeNodeProxy = null)
            : base(
                getSignal,
                dtmTreeNode,
                dtmTreeNodeProxy)
        {
            return;
        }

        public DeviceNetDeviceTreeNode(IDtmTreeNodeProxy dtmTreeNodeProxy)
            : base(dtmTreeNodeProxy)
        {
            return;
        }

        public bool Equals(DeviceNetDeviceTreeNode other)
        {
            return base.Equals(other);
        }

        public override string GetParametersAsString()
        {
            // Initialize and the DtmProxy read happen inside one lock on SynchRoot. Other code
            // holding that lock cannot interleave with them.
            lock (SynchRoot)
            {
                Initialize();

                return DtmProxy.GetParametersAsString();
            }
        }
    }
}
