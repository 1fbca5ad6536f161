/*
 * Groups the active local slaves of an EtherNet/IP communication device under one merge node.
 * InitializeChildrenList collects the active local slave infos from both sides and unites them
 * with the slave comparer. It then creates one local slave device node per entry, pairing target
 * and source by device index and handing each node the group's parameter value provider. The group
 * holds no configuration of its own, so its difference state and its change tasks come from the
 * children.
 */
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using BelneVel.Dtms.Base;
using BelneVel.FieldbusMerge.Interfaces;
using BelneVel.FieldbusMerge.Model.Common;
using BelneVel.FieldbusMerge.Model.Common.MergeNodes;
using BelneVel.FieldbusMerge.Model.Common.MergeTasks;
using BelneVel.FieldbusMerge.Model.EtherNetIP.MergeTasks;
using BelneVel.FieldbusMerge.Model.EtherNetIP.TreeNodes;
using BelneVel.FieldbusMerge.Properties;
using BelneVel.Merge;

namespace BelneVel.FieldbusMerge.Model.EtherNetIP.MergeNodes
{
    internal class EtherNetIpLocalSlaveGroupMergeNode : BaseConfigurationFieldbusMergeNode
    {
        private IEtherNetIpLocalSlaveParameterValueProvider localSlaveParameterProvider;

        public EtherNetIpLocalSlaveGroupMergeNode(BaseFieldbusMergeNode parent, IDtmTreeNodeProxy targetDtm,
            IDtmTreeNodeProxy sourceDtm) : base(parent, targetDtm, sourceDtm)
        {
        }

        /// <summary>
        /// Local difference is always false because the slave comparisons take place in the child
        /// nodes.
        /// </summary>
        public override bool AreConfigurationsDifferent => Children.Any(x => x.AreConfigurationsDifferent);
        public override bool AreConfigurationsDifferentLocal => false;

        public override Icon Icon => Resources.LANDALIA;

        /// <summary>
        /// Created lazily once and passed to each child in AddChildren, so all children share this
        /// instance. Assign any replacement before InitializeChildrenList, since children that
        /// already exist keep the old provider.
        /// </summary>
        public IEtherNetIpLocalSlaveParameterValueProvider LocalSlaveParameterValueProvider
        {
            get
            {
                if (this.localSlaveParameterProvider == null)
                {
                    this.localSlaveParameterProvider = new EtherNetIpParameterValueProvider();
                }
                return (this.localSlaveParameterProvider);
            }
            set => this.localSlaveParameterProvider = value;
        }

        public override string Name => Resources.MergeNodeEtherNetIpLocalSlaves;

        public override IEnumerable<IDtmMergeActionTask> GetMergeActionTask()
        {
            var mergeActionAction = GetMergeAction();
            switch (mergeActionAction)
            {
                // A change is carried out by forwarding the children's own tasks rather than by a
                // task for the group.
                case MergeAction.Change:
                    foreach (var childrenActionTask in this.ChildrenActionTasks)
                    {
                        yield return childrenActionTask;
                    }
                    break;
                case MergeAction.ExistsOnlyInSource:
                    // As for device nodes, a virtual target parent adds a Base add task before the
                    // Selection add.
                    if (Target.Parent.IsVirtual)
                    {
                        yield return new DeviceAddTask(SignalMerger, Target, Source, ChildrenTagCollectionSelection.Base);
                    }
                    yield return new DeviceAddTask(SignalMerger, Target, Source, ChildrenTagCollectionSelection.Selection);
                    break;
                case MergeAction.None:
                    break;
                default:
                    yield return new EtherNetIpDeviceMergeTask(SignalMerger, mergeActionAction, Target, Source);
                    break;
            }
        }

        public override void InitializeChildrenList()
        {
            if ((Target == null) && (Source == null))
            {
                return;
            }

            // Either side may not be a communication tree node; the cast then gives null and that
            // side contributes no slaves. Only slaves with IsActive set are considered.
            var targetCommunicationDevice = this.Target as IEtherNetIpCommunicationTreeNode;
            var sourceCommunicationDevice = this.Source as IEtherNetIpCommunicationTreeNode;
            var targetActiveLocalSlaveDeviceInfos =
                targetCommunicationDevice?.LocaleSlaves.Where(x => x.IsActive);

            var sourceActiveLocalSlaveDeviceInfos =
                sourceCommunicationDevice?.LocaleSlaves.Where(x => x.IsActive);

            IEnumerable<IEtherNetIpLocalSlaveDeviceInfo> childrenTags;
            if (targetActiveLocalSlaveDeviceInfos == null)
            {
                childrenTags = sourceActiveLocalSlaveDeviceInfos;
            }
            else if (sourceActiveLocalSlaveDeviceInfos == null)
            {
                childrenTags = targetActiveLocalSlaveDeviceInfos;
            }
            else
            {
                // Union keeps target entries first and drops source entries the comparer treats as
                // equal to one already seen, so a slave present on both sides appears once.
                childrenTags =
                    targetActiveLocalSlaveDeviceInfos.Union(sourceActiveLocalSlaveDeviceInfos,
                        new EtherNetIpLocalSlaveDeviceInfoComparer());
            }

            if (childrenTags != null)
            {
                AddChildren(childrenTags, targetActiveLocalSlaveDeviceInfos, sourceActiveLocalSlaveDeviceInfos);
            }
        }

        private void AddChildren(IEnumerable<IEtherNetIpLocalSlaveDeviceInfo> mergedChildDtm,
            IEnumerable<IEtherNetIpLocalSlaveDeviceInfo> targetChildrenDtms,
            IEnumerable<IEtherNetIpLocalSlaveDeviceInfo> sourceChildrenDtms)
        {
            // Each side is materialised once so the per-child lookups below do not re-run the
            // Where query; a null side stays null and yields a null partner.
            var targetList = targetChildrenDtms as IList<IEtherNetIpLocalSlaveDeviceInfo>
                             ?? targetChildrenDtms?.ToList();
            var sourceList = sourceChildrenDtms as IList<IEtherNetIpLocalSlaveDeviceInfo>
                             ?? sourceChildrenDtms?.ToList();

            foreach (var child in mergedChildDtm)
            {
                // SingleOrDefault throws if a side has two active slaves with the same
                // DeviceIndex, so indices must be unique per side. A missing partner is passed on
                // as null.
                var targetChild = targetList?.SingleOrDefault(d => d.DeviceIndex == child.DeviceIndex);
                var sourceChild = sourceList?.SingleOrDefault(d => d.DeviceIndex == child.DeviceIndex);
                var newChild = new EtherNetIpLocalSlaveDeviceMergeNode(this, Target, Source, targetChild, sourceChild);
                newChild.LocalSlaveParameterValueProvider = this.LocalSlaveParameterValueProvider;
                Children.Add(newChild);
            }
        }
    }
}
