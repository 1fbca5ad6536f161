/*
 * Represents a Profibus device node as a DtmTreeNodeProxy, with equality delegated to the base
 * class. Initialize does nothing, so GetParametersAsString reads the parameter string straight
 * from DtmProxy while holding SynchRoot.
 */
using System;
using Syritia.Fdt.Container;
using BelneVel.Atoms.Device;
using BelneVel.FieldbusMerge.Interfaces;
using BelneVel.FieldbusMerge.Model.Common;
using BelneVel.PartialProjectHandler.VisualConfigProjectsHandler.Contracts;

namespace BelneVel.FieldbusMerge.Model.Profibus.TreeNodes
{
    internal class ProfibusDeviceTreeNode : DtmTreeNodeProxy, IEquatable<ProfibusDeviceTreeNode>
    {
        public ProfibusDeviceTreeNode(Func<IDtmProxy, ISignalsGroup> getSignal, IDtmTreeNode dtmTreeNode,
            IDtmTreeNodeProxy dtmTreeNodeProxy = null)
            : base(getSignal, dtmTreeNode, dtmTreeNodeProxy)
        {
        }

        public ProfibusDeviceTreeNode(IDtmTreeNodeProxy dtmTreeNodeProxy)
            : base(dtmTreeNodeProxy)
        {
        }

        #region IEquatable

        public bool Equals(ProfibusDeviceTreeNode other)
        {
            return base.Equals(other);
        }

        #endregion

        #region IActiveDtmTreeNode implementation

        public override string GetParametersAsString()
        {
            lock (SynchRoot)
            {
                Initialize();
                return DtmProxy.GetParametersAsString();
            }
        }

        /// <summary>
        /// Kept empty, so calling it under the lock in GetParametersAsString has no effect on the
        /// proxy.
        /// </summary>
        public override void Initialize()
        {
            // do nothing
        }

        #endregion
    }
}
