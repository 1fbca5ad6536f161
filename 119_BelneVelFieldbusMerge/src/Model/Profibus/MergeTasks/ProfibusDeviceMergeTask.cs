/*
 * Carries out one merge action for a Profibus slave DTM that sits under a gateway, working on both
 * the FDT project structure and the tree of DTM node proxies. ExecuteMerge returns a deferred
 * action that dispatches to add, replace or delete, and after add and replace writes the target
 * gateway's serialized state back into its DTM stream and commits it. Adding clones the source DTM
 * into the gateway's first channel and forces it into the channel's children list through
 * reflection. It also carries signals across and copies the slave's device setting, moving its
 * address on a clash.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using Syritia.Fdt.Container;
using Syritia.Internal.Fdt.Container;
using BelneVel.Dtms.Base.Persistency;
using BelneVel.Dtms.Common.Profibus;
using BelneVel.FieldbusMerge.Interfaces;
using BelneVel.FieldbusMerge.Model.Common;
using BelneVel.FieldbusMerge.Model.Common.MergeTasks;
using BelneVel.FieldbusMerge.Utils;
using BelneVel.Merge;

namespace BelneVel.FieldbusMerge.Model.Profibus.MergeTasks
{
    internal class ProfibusDeviceMergeTask : DtmMergeActionTask
    {
        /// <summary>
        /// Field names used for reflection on the channel objects, assigned in the static
        /// constructor.
        /// </summary>
        private static readonly string ChildrenFieldName;
        private static readonly string FdtChannelUpdateRequiredName;
        /// <summary>
        /// May be null; ReplaceExecute then skips the configuration transfer and only moves
        /// signals.
        /// </summary>
        private readonly IConfigMergeService mergeService;

        static ProfibusDeviceMergeTask()
        {
            // EnsureFieldExists reads ChildrenFieldName, so the name must be set before the call;
            // a thrown exception here leaves the type unusable.
            ChildrenFieldName = "children";
            if (!EnsureFieldExists())
            {
                throw new MissingFieldException("ChildrenFieldName");
            }

            FdtChannelUpdateRequiredName = "fdtChannelUpdateRequired";
            if (!EnsureFieldExists())
            {
                throw new MissingFieldException("FdtChannelUpdateRequiredName");
            }
        }

        public ProfibusDeviceMergeTask(IFieldBusSignalMerger signalMerger, IConfigMergeService mergeService, MergeAction mergeAction, IDtmTreeNodeProxy target, IDtmTreeNodeProxy source) 
            : base(signalMerger, mergeAction, target, source)
        {
            this.mergeService = mergeService;
        }

        /// <summary>
        /// The slave's gateway is its parent node on each side.
        /// </summary>
        private IDtmTreeNodeProxy SourceProfibusGateway { get { return this.Source.Parent; } }

        /// <summary>
        /// The first child of the target gateway's DTM is taken as the channel that new slaves are
        /// added to.
        /// </summary>
        private FdtChannelProxy TargetChannel { get { return (FdtChannelProxy)this.TargetProfibusGateway.DtmProxy.Children[0]; } }

        private System.Runtime.InteropServices.UCOMIStream TargetGatewayDtmStream { get { return this.TargetProfibusGateway.DtmProxy.DtmInternalData; } }

        private IDtmTreeNodeProxy TargetProfibusGateway { get { return this.Target.Parent; } }

        /// <summary>
        /// Appends at the end (-1) and turns on the address-conflict check.
        /// </summary>
        public override bool AddExecute()
        {
            this.AddSafeProfibusNode(-1, true);
            this.Logger.AddInfo("AddChildToParent", this.Source.DisplayName, this.TargetProfibusGateway.DisplayName);
            return true;
        }

        public override bool DeleteExecute()
        {
            this.DeleteSafeProfibusNode();
            this.Logger.AddInfo("DeleteChild", this.Target.DisplayName, this.TargetProfibusGateway.DisplayName);
            return true;
        }

        /// <summary>
        /// Nothing happens until the delegate is invoked; it uses the MergeAction the task was
        /// built with.
        /// </summary>
        public override Action ExecuteMerge()
        {
            return () => this.TransportInformation(this.MergeAction);
        }

        public override bool ReplaceExecute()
        {
            // The source subtree is listed before any transfer, then paired with the target
            // subtree for the signal transfer.
            var originalMap = MergeSourceTargetMap<IDtmTreeNodeProxy, IDtmTreeNodeProxy>.CreateList(this.Source, x => x, x => x.Nodes);

            // Configuration moves only when it differs, while signals move whenever a signal
            // merger is present.
            if (this.mergeService != null && !this.mergeService.HasSameInformation(this.Source, this.Target))
            {
                this.mergeService.TransportInformation(this.MergeAction, this.Source, this.Target);
            }

            if (this.SignalMerger != null)
            {
                var sourceTargetMap = MergeSourceTargetMap<IDtmTreeNodeProxy, IDtmTreeNodeProxy>.CreateMap(originalMap, this.Target, x => x, x => x.Nodes);

                this.SignalMerger.TransferSignal(sourceTargetMap);
            }

            return true;
        }

        private static bool EnsureFieldExists()
        {
            return typeof(ProjectNode).GetField(ChildrenFieldName, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public) != null;
        }

        private static void ForceAddDtm(FdtChannelProxy communicationChannel, IDtmProxy dtmProxy)
        {
            var childrenField = GetAccessToChildrenOfCommunicationChannel(communicationChannel);

            if (childrenField != null)
            {
                // The cast gives null when the field holds no List<IProjectNode>; that case and an
                // empty list both install a fresh list holding only dtmProxy.
                var children = childrenField.GetValue(communicationChannel) as System.Collections.Generic.List<IProjectNode>;
                if (children != null && children.Any())
                {
                    if (!children.Contains(dtmProxy))
                    {
                        children.Add(dtmProxy);
                    }
                }
                else
                {
                    var newList = new System.Collections.Generic.List<IProjectNode>() { dtmProxy };
                    childrenField.SetValue(communicationChannel, newList);
                }
            }

            // Set 'fdtChannelUpdateRequired' to true.
            GetAccessToChannelRequestUpdate(communicationChannel).SetValue(communicationChannel, true);

            BelneVel.Dtms.Base.Base.CommunicationChannelBase communicationChannelBase =
                communicationChannel.EncapsulatedObject as BelneVel.Dtms.Base.Base.CommunicationChannelBase;

            // Visible children tags are rebuilt from the silent children tags plus the new tag,
            // without duplicates; a channel not wrapping CommunicationChannelBase keeps its tags.
            var silentChildrenSystemTags = new System.Collections.Generic.List<string>();
            if (communicationChannelBase != null)
            {
                silentChildrenSystemTags.AddRange(communicationChannelBase.SilentChildrenSystemTags);
                if (!silentChildrenSystemTags.Contains(dtmProxy.SystemTag))
                {
                    silentChildrenSystemTags.Add(dtmProxy.SystemTag);
                }

                communicationChannelBase.ChildrenSystemTags = silentChildrenSystemTags.AsReadOnly();
            }

            // Set in every case, even when the children field was not found.
            communicationChannel.IsDirty = true;
        }

        private static void ForceRemoveDtm(ProjectNode communicationChannel, IDtmProxy dtmProxy)
        {
            var childrenField = GetAccessToChildrenOfCommunicationChannel(communicationChannel);

            if (childrenField != null)
            {
                var children = childrenField.GetValue(communicationChannel) as System.Collections.Generic.List<IProjectNode>;
                // A field value that is not a List<IProjectNode> leaves nothing to remove, and an
                // absent proxy is simply not removed.
                children?.Remove(dtmProxy);
            }
        }

        private static FieldInfo GetAccessToChannelRequestUpdate(FdtChannelProxy fdtChannelProxy)
        {
            return fdtChannelProxy.GetType().GetField(FdtChannelUpdateRequiredName, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public);
        }

        private static FieldInfo GetAccessToChildrenOfCommunicationChannel(ProjectNode parentNode)
        {
            return parentNode.GetType().GetField(ChildrenFieldName, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public);
        }

        private static ProfibusDeviceSetting GetProfibusDeviceSettings(IDtmTreeNodeProxy parentGateway, string systemTag)
        {
            // Initialized first so the encapsulation is available; the direct cast throws
            // InvalidCastException for any other DTM type.
            parentGateway.Initialize();

            BelneVel.Dtms.Common.Interfaces.Profibus.IEtherCatProfibusMasterGatewayDtm parentGatewayDtm =
                (BelneVel.Dtms.Common.Interfaces.Profibus.IEtherCatProfibusMasterGatewayDtm)parentGateway.GetEncapsulation();

            return parentGatewayDtm.DeviceSettings[systemTag];
        }

        private static bool HasConflictOnProfibusAddress(ProfibusDeviceSetting deviceSettings, IDtmTreeNodeProxy parentGateway)
        {
            BelneVel.Dtms.Common.Interfaces.Profibus.IEtherCatProfibusMasterGatewayDtm parentGatewayDtm =
                (BelneVel.Dtms.Common.Interfaces.Profibus.IEtherCatProfibusMasterGatewayDtm)parentGateway.GetEncapsulation();

            // E.g. source DeviceId 5 against target ids {3, 5} gives a conflict.
            return parentGatewayDtm.DeviceSettings.Any(x => x.Value.DeviceId == deviceSettings.DeviceId);
        }

        private static bool IsProfibusMasterGateway(IDtmTreeNodeProxy gateway)
        {
            // The type test comes first, so non-gateway nodes are never initialized.
            if (gateway.DtmType != DtmType.Gateway)
            {
                return false;
            }

            gateway.Initialize();

            return gateway.GetEncapsulation() is BelneVel.Dtms.Common.Interfaces.Profibus.IEtherCatProfibusMasterGatewayDtm;
        }

        private void AddProfibusDeviceSettings(ProfibusDeviceSetting original, IDtmProxy newAdded, bool hasConflict)
        {
            if (original == null)
            {
                return;
            }

            BelneVel.Dtms.Common.Interfaces.Profibus.IEtherCatProfibusMasterGatewayDtm targetGatewayDtm =
                (BelneVel.Dtms.Common.Interfaces.Profibus.IEtherCatProfibusMasterGatewayDtm)this.TargetProfibusGateway.DtmProxy.EncapsulatedObject;

            // A new object copies three fields, so the target gateway never holds the source
            // gateway's instance.
            var copy = new ProfibusDeviceSetting { DeviceName = original.DeviceName, DeviceId = original.DeviceId, IsActive = original.IsActive };

            if (hasConflict)
            {
                copy.DeviceId = this.GetResolvedProfibusAddress(targetGatewayDtm.DeviceSettings);
            }

            // Keyed by the clone's SystemTag, so the setting belongs to the new slave.
            targetGatewayDtm.DeviceSettings[newAdded.SystemTag] = copy;
        }

        private void AddSafeProfibusNode(int position, bool conflictWarning = false)
        {
            var clone = (IDtmProxy)this.Source.DtmProxy.Clone(true);
            this.TargetProfibusGateway.Initialize();
            this.SourceProfibusGateway.Initialize();

            // Captured before the clone is attached, for the later signal transfer.
            var originalMap = MergeSourceTargetMap<IDtmTreeNodeProxy, IDtmTreeNodeProxy>.CreateList(this.Source, x => x, x => x.Nodes);

            var settings = GetProfibusDeviceSettings(this.SourceProfibusGateway, this.Source.SystemTag);
            // Below, & binds tighter than &&: IsProfibusMasterGateway always runs, and
            // HasConflictOnProfibusAddress runs only when the warning is requested and the target
            // is a Profibus master gateway.
            bool conflict = false;

            // Warn user if there is an address conflict
            if (conflictWarning & IsProfibusMasterGateway(this.TargetProfibusGateway) && HasConflictOnProfibusAddress(settings, this.TargetProfibusGateway))
            {
                conflict = true;
                this.Logger.AddWarning("ProfibusDeviceIdConflict", settings.DeviceId, Source.DisplayName);
            }

            // -1 appends; any other value is an index, and the tree node below follows the same
            // choice so both lists keep the same order.
            if (position == -1)
            {
                this.TargetChannel.Add(clone, true);
            }
            else
            {
                this.TargetChannel.Add(clone, position, true);
            }

            // Besides the container Add, the parent is set and the proxy forced into the reflected
            // children list.
            clone.Parent = this.TargetChannel;
            ForceAddDtm(this.TargetChannel, clone);   // Add IDtmProxy to parent

            // The tree node reuses the source's signal accessor and hangs under the target
            // gateway.
            var newNode = new DtmTreeNodeProxy(this.Source.GetSignal, clone, this.TargetProfibusGateway, false);

            if (this.SignalMerger != null)
            {
                var sourceTargetMap = MergeSourceTargetMap<IDtmTreeNodeProxy, IDtmTreeNodeProxy>.CreateMap(originalMap, newNode, x => x, x => x.Nodes);
                this.SignalMerger.TransferSignal(sourceTargetMap);
            }

            if (position == -1)
            {
                this.TargetProfibusGateway.Nodes.Add(newNode);   // Add to TreeView
            }
            else
            {
                this.TargetProfibusGateway.Nodes.Insert(position, newNode);
            }

            // Set device settings in ProfibusGateway
            this.AddProfibusDeviceSettings(settings, clone, conflict);
        }

        private void CommitChangesOnGateway()
        {
            // Write Encapsulation to DtmInternalData
            var gatewayBase = this.TargetProfibusGateway.GetEncapsulation() as BelneVel.Dtms.Base.Base.GenericDeviceDtmBase;

            // For any other encapsulation nothing is written and only CommitChanges runs.
            if (gatewayBase != null)
            {
                using (MemoryStream targetMemoryStream = new MemoryStream())
                {
                    DtmPersistency.Save(gatewayBase, targetMemoryStream);
                    byte[] buffer = targetMemoryStream.ToArray();

                    // A zero pointer means the written byte count is not requested.
                    IntPtr cbWritten = new IntPtr();
                    // Cut to zero length first, so no bytes of a longer earlier state remain past
                    // the new payload.
                    this.TargetGatewayDtmStream.SetSize(0);
                    this.TargetGatewayDtmStream.Write(buffer, buffer.Length, cbWritten);
                }
            }

            this.TargetProfibusGateway.CommitChanges();
        }

        private void DeleteSafeProfibusNode()
        {
            // Read before the container removal and used afterwards to clean the reflected
            // children list.
            IProjectNode parent = this.Target.DtmProxy.Parent;
            this.Target.Parent.Initialize();
            this.Target.DtmProxy.SyritiaFdtContainer.RemoveChild(this.Target.DtmProxy);
            // The reflected list is cleaned only for a node not already destroyed; the tree entry
            // is removed either way.
            if (!this.Target.IsDestroyed)
            {
                ForceRemoveDtm((ProjectNode)parent, this.Target.DtmProxy);
            }

            this.Target.Parent.Nodes.Remove(this.Target);
        }

        private ushort GetResolvedProfibusAddress(System.Collections.Generic.IDictionary<string, ProfibusDeviceSetting> deviceSettings)
        {
            // One above the highest address in use, e.g. ids {3, 7, 12} give 13. Called only after
            // a conflict was found, so the set is never empty for Max.
            return (ushort)(deviceSettings.Values.Max(x => x.DeviceId) + 1);
        }

        private void TransportInformation(MergeAction action)
        {
            switch (action)
            {
                // Add and Replace persist the gateway afterwards; Delete leaves it uncommitted,
                // and None does nothing.
                case MergeAction.Replace:
                    this.ReplaceExecute();
                    this.CommitChangesOnGateway();
                    break;
                case MergeAction.Add:
                    this.AddExecute();
                    this.CommitChangesOnGateway();
                    break;
                case MergeAction.Delete:
                    this.DeleteExecute();
                    break;
                default:
                    throw new ArgumentOutOfRangeException("action", action, null);
                case MergeAction.None:
                    break;
            }
        }
    }
}
