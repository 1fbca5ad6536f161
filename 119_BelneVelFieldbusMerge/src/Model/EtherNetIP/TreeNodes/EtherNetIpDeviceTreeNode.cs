/*
 * Wraps a plain EtherNet/IP device DTM node with no parameter handling of its own. GetParameters
 * and SetParameters do nothing. GetParametersAsString reads the DTM's string after Initialize
 * under SynchRoot. RemoveNodes drops children that are no longer listed from both the container
 * project and the node list.
 */
using System;
using System.Collections.Generic;
using Syritia.Fdt.Container;
using Jigfdt.Fdt100;
using BelneVel.Atoms.Device;
using BelneVel.FieldbusMerge.Model.Common;
using BelneVel.PartialProjectHandler.VisualConfigProjectsHandler.Contracts;
using BelneVel.FieldbusMerge.Interfaces;

namespace BelneVel.FieldbusMerge.Model.EtherNetIP.TreeNodes
{
    internal class EtherNetIpDeviceTreeNode : DtmTreeNodeProxy
    {
        public EtherNetIpDeviceTreeNode(Func<IDtmProxy, ISignalsGroup> getSignal, IDtmTreeNode dtmTreeNode,
            IDtmTreeNodeProxy dtmTreeNodeProxy = null) : base(getSignal, dtmTreeNode, dtmTreeNodeProxy)
        {
        }

        public EtherNetIpDeviceTreeNode(IDtmTreeNodeProxy dtmTreeNodeProxy) : base(dtmTreeNodeProxy)
        {
        }

        public override void GetParameters(ChildrenTagCollection childCollection, Dictionary<string, string> config)
        {
        }

        public override string GetParametersAsString()
        {
            lock (SynchRoot)
            {
                Initialize();
                return DtmProxy.GetParametersAsString();
            }
        }

        protected override void RemoveNodes(ChildrenTagCollection childCollection)
        {
            var indexes = new List<int>();
            for (int i = 0; i < Nodes.Count; i++)
            {
                // Children whose SystemTag is absent from childCollection are removed from the
                // project without Initialize being called on them first. Their indexes are kept
                // for a later removal pass.
                if (!childCollection.Contains(Nodes[i].SystemTag))
                {
                    var node = Nodes[i];
                    if (node != null)
                    {
                        FdtContainer.Project.Remove(node.DtmProxy, true, true);
                        (node.GetEncapsulation() as IFdtEvents)?.OnChildParameterChanged(node.SystemTag);
                    }

                    indexes.Add(i);
                }
            }

            // Removing in reverse order keeps the stored indexes valid as entries are removed.
            for (int i = indexes.Count - 1; i >= 0; i--)
            {
                Nodes.RemoveAt(indexes[i]);
            }
        }

        protected override void SetParameters(ChildrenTagCollection childCollection, Dictionary<string, string> config)
        {
        }
    }
}
