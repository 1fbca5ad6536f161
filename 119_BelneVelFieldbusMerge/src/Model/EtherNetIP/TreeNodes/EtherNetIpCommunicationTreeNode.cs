/*
 * Wraps an EtherNet/IP communication DTM node so that a merge can read and write its local slaves.
 * The node is its own default parameter provider. GetLocalSlaveParameter reads descriptions from
 * the encapsulated DTM when it offers local slave administration, and LocaleSlaves builds a fresh
 * snapshot per slave index through ParameterProvider. SetLocalSlave, depending on the merge
 * action, either writes a source snapshot's values back through that administration interface or
 * deactivates a slave. Child removal and child addition keep the container project in step with
 * the node list.
 */
using System;
using System.Collections.Generic;
using Syritia.Fdt.Container;
using Interop.LandaliaEIPDTMInterfaces;
using Jigfdt.Fdt100;
using BelneVel.Atoms;
using BelneVel.Atoms.Device;
using BelneVel.Dtms.Common.Interfaces.EthernetIP;
using BelneVel.FieldbusMerge.Interfaces;
using BelneVel.FieldbusMerge.Model.Common;
using BelneVel.FieldbusMerge.Model.EtherNetIP.MergeServices;
using BelneVel.Merge;
using BelneVel.PartialProjectHandler.VisualConfigProjectsHandler.Contracts;

namespace BelneVel.FieldbusMerge.Model.EtherNetIP.TreeNodes
{
    internal class EtherNetIpCommunicationTreeNode : DtmTreeNodeProxy, IEtherNetIpCommunicationTreeNode, IEtherNetIpLocalSlaveParameterProvider, IEtherNetIpLocalSlaveParameterValueProvider
    {
        /// <summary>
        /// Stays null until ParameterProvider is first read, which then falls back to this node.
        /// The setter can substitute another provider.
        /// </summary>
        private IEtherNetIpLocalSlaveParameterProvider parameterProvider;

        public EtherNetIpCommunicationTreeNode(Func<IDtmProxy, ISignalsGroup> getSignal, IDtmTreeNode dtmTreeNode, IDtmTreeNodeProxy dtmTreeNodeProxy = null) : base(getSignal, dtmTreeNode, dtmTreeNodeProxy)
        {
        }

        public EtherNetIpCommunicationTreeNode(DtmTreeNodeProxy dtmTreeNodeProxy) : base(dtmTreeNodeProxy)
        {
        }

        /// <summary>
        /// Each enumeration calls Initialize and creates new snapshots, and each snapshot queries
        /// every parameter; nothing is cached. Indexes run from 1 to numdev + 1 inclusive, so
        /// numdev 5 yields indexes 1 through 6. Nothing is yielded when the encapsulation lacks
        /// local slave administration.
        /// </summary>
        public IEnumerable<IEtherNetIpLocalSlaveDeviceInfo> LocaleSlaves
        {
            get
            {
                Initialize();
                if ((GetEncapsulation() is ILocalSlaveAdministration Administration))
                {
                    uint numdev = Administration.GetNumberOfLocalSlaves();
                    for (uint i = 1; i <= (numdev + 1); i++)
                    {
                        yield return new EtherNetIpLocalSlaveDeviceInfo(i, ParameterProvider);
                    }
                }
            }
        }

        public override string GetParametersAsString()
        {
            // Initialize runs inside the SynchRoot lock before DtmProxy is read, so callers that
            // lock on SynchRoot don't interleave the two steps.
            lock (SynchRoot)
            {
                Initialize();
                return DtmProxy.GetParametersAsString();
            }
        }

        public void SetLocalSlave(MergeAction mergeAction, IEtherNetIpLocalSlaveDeviceInfo targetLocalSlaveDeviceInfo, IEtherNetIpLocalSlaveDeviceInfo sourceLocalSlaveDeviceInfo)
        {
            switch (mergeAction)
            {
                // Replace copies every source parameter into the target's slave index, while Add
                // writes into the source's own index. Both convert descriptions to values through
                // ParameterProvider and then apply the modifications to the instance data set when
                // the DTM supports it.
                case MergeAction.Replace:
                {
                    if (GetEncapsulation() is ILocalSlaveAdministration Administration)
                    {
                        foreach (var item in sourceLocalSlaveDeviceInfo.DeviceParams)
                        {
                            Administration.SetLocalSlaveParameterEngineeringValue(targetLocalSlaveDeviceInfo.DeviceIndex, item.Key, ParameterProvider.GetValueFromDescription(item.Value));
                        }
                    }

                    if ((GetEncapsulation() is IDTMInstanceDataAdministration AdministrationIO))
                    {
                        AdministrationIO.ApplyModificationsToInstanceDataSet();
                    }
                }

                    break;

                case MergeAction.Add:
                {
                    if (GetEncapsulation() is ILocalSlaveAdministration Administration)
                    {
                        foreach (var localSlaveInfo in sourceLocalSlaveDeviceInfo.DeviceParams)
                        {
                            Administration.SetLocalSlaveParameterEngineeringValue(sourceLocalSlaveDeviceInfo.DeviceIndex, localSlaveInfo.Key, ParameterProvider.GetValueFromDescription(localSlaveInfo.Value));
                        }
                    }

                    if ((GetEncapsulation() is IDTMInstanceDataAdministration AdministrationIO))
                    {
                        AdministrationIO.ApplyModificationsToInstanceDataSet();
                    }
                }

                    break;

                case MergeAction.Delete:
                {
                    // Delete only deactivates the target's slave index inside a transaction and
                    // leaves its parameters in place. Nothing happens when the DTM lacks
                    // IDeviceInfo3.
                    if (!(GetEncapsulation() is IDeviceInfo3 sourceDevInfo3))
                    {
                        return;
                    }

                    sourceDevInfo3.BeginTransaction();
                    sourceDevInfo3.SetIsActive(targetLocalSlaveDeviceInfo.DeviceIndex, false);
                    sourceDevInfo3.CommitTransaction();
                }

                    break;
                // None is a no-op, and any other value throws ArgumentOutOfRangeException.
                case MergeAction.None:
                    break;
                default:
                    throw new ArgumentOutOfRangeException(nameof(mergeAction), mergeAction, null);
            }
        }

        public string GetLocalSlaveParameter(uint localSlaveNumber, uint parameterId)
        {
            // Returns null when the DTM lacks local slave administration, which leaves that entry
            // null in a snapshot.
            if ((GetEncapsulation() is ILocalSlaveAdministration Administration))
            {
                return Administration.GetLocalSlaveParameterDescription(localSlaveNumber, parameterId);
            }

            return null;
        }

        public string GetValueFromDescription(string descriptionString)
        {
            return EtherNetIpParameterValueProvider.GetValueFromDescription(descriptionString);
        }

        public IEtherNetIpLocalSlaveParameterProvider ParameterProvider
        {
            get
            {
                if (parameterProvider == null)
                {
                    parameterProvider = this;
                }

                return parameterProvider;
            }
            set => parameterProvider = value;
        }

        public override void GetParameters(ChildrenTagCollection childCollection, Dictionary<string, string> config)
        {
        }

        protected override void RemoveNodes(ChildrenTagCollection childCollection)
        {
            // Indexes of children whose SystemTag is missing from childCollection are collected
            // first and removed afterwards, so the list is not changed while it is being walked.
            var indexes = new List<int>();
            for (int i = 0; i < Nodes.Count; i++)
            {
                if (!childCollection.Contains(Nodes[i].SystemTag))
                {
                    var node = Nodes[i];
                    if (node != null)
                    {
                        // The child is initialized before its DtmProxy is removed from the
                        // project, and its own DTM is then told that the tag changed.
                        node.Initialize();
                        FdtContainer.Project.Remove(node.DtmProxy, true, true);
                        (node.GetEncapsulation() as IFdtEvents)?.OnChildParameterChanged(node.SystemTag);
                    }
                    
                    indexes.Add(i);
                }
            }
            
            // Removal runs from the highest index down so that earlier indexes stay valid. For
            // example, indexes 1 and 3 remove 3 first, then 1.
            for (int i = indexes.Count - 1; i >= 0; i--)
            {
                Nodes.RemoveAt(indexes[i]);
            }
        }

        protected override void SetParameters(ChildrenTagCollection childCollection, Dictionary<string, string> config)
        {
        }

        protected override IDtmProxy AddChildToChannel(IDtmProxy parent, IDtmProxy addChild)
        {
            // After the base adds the child, its configuration is copied from addChild into the
            // resulting proxy with a Replace action.
            IDtmProxy result = base.AddChildToChannel(parent, addChild);

            var mergeHelper = new MergeEtherNetIpDeviceConfigurationService(null);
            mergeHelper.TransportInformation(MergeAction.Replace, addChild, result);
            return result;
        }
    }
}
