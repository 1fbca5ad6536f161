/*
 * Base for EtherCAT tree nodes that moves a DTM under a new parent. AddChildToChannel clones the
 * incoming DTM and its direct DTM children, releases the originals, moves the clones into the
 * parent's FDT container and adds them to channels. While adding, the nearest EtherCAT stack above
 * the parent is marked not ready for use, and project-wide unique names are enforced after each
 * insertion.
 */
using System;
using System.Linq;
using Syritia.Fdt.Container;
using Jigfdt.Fdt100;
using BelneVel.Atoms.Device;
using BelneVel.Dtms.Base.Base;
using BelneVel.Dtms.Common.Interfaces.EtherCat;
using BelneVel.FieldbusMerge.Interfaces;
using BelneVel.FieldbusMerge.Model.Common;
using BelneVel.PartialProjectHandler.VisualConfigProjectsHandler.Contracts;

namespace BelneVel.FieldbusMerge.Model.EtherCat.TreeNodes
{
    internal class EtherCatTreeNodeBase : DtmTreeNodeProxy
    {
        public EtherCatTreeNodeBase(Func<IDtmProxy, ISignalsGroup> getSignal, IDtmTreeNode dtmTreeNode, IDtmTreeNodeProxy dtmTreeNodeProxy = null)
            : base(getSignal, dtmTreeNode, dtmTreeNodeProxy)
        {
        }

        public EtherCatTreeNodeBase(IDtmTreeNodeProxy dtmTreeNodeProxy) : base(dtmTreeNodeProxy)
        {
        }

        protected override IDtmProxy AddChildToChannel(IDtmProxy parent, IDtmProxy addChild)
        {
            var dtmProxy = addChild.Clone(false) as IDtmProxy;
            // The snapshot is taken before the original is released, since the loop below still
            // needs its children.
            var dtmProxiesToCopy = addChild.DtmChildren.ToList();

            PrepareToRelease(addChild);
            UpdateContainer(dtmProxy, parent.SyritiaFdtContainer);
            SetSilentUniqueNamesPatern();
            // First throws if the parent has no children; a first child that is not a channel
            // leaves channel null, and the add is skipped.
            var channel = parent.Children.First() as IFdtChannelProxy;
            var ethercatCommunication = GetParentEtherCatCommunicationDtm(parent);
            if (ethercatCommunication != null)
            {
                // The stack is flagged not ready while DTMs are inserted and is set ready again
                // after the loop.
                ethercatCommunication.IsReadForUse = false;
            }
            channel?.Add(dtmProxy, true);
            EnforceUniqueNames();
            foreach (var propyToCopy in dtmProxiesToCopy)
            {
                // Some FDT device implementations has a issue resetting channels DeviceReferences when updating a container from another container.
                // EnsureIsInitialized resets it, but call it anyway, as we are loading actual DTM.
                propyToCopy.SyritiaFdtContainer.EnsureIsInitialized(propyToCopy);
                var dtmProxyClone = propyToCopy.Clone(false) as IDtmProxy;
                // Each child clone goes into the first channel of the new clone, not of the
                // original.
                var channelClone = dtmProxy?.Children.First() as IFdtChannelProxy;
                PrepareToRelease(propyToCopy);
                UpdateContainer(dtmProxyClone, parent.SyritiaFdtContainer);
                channelClone?.Add(dtmProxyClone, true);
                EnforceUniqueNames();

            }

            if (ethercatCommunication != null)
            {
                ethercatCommunication.IsReadForUse = true;
            }
            SetDirty(true);

            return dtmProxy;
        }

        private IEtherCatStack GetParentEtherCatCommunicationDtm(IProjectNode parent)
        {
            IEtherCatStack result = null;
            // Starts at the given node itself and climbs through parents until one encapsulates an
            // IEtherCatStack; returns null at the root if none does.
            while (result == null && parent != null)
            {
                result = parent.EncapsulatedObject as IEtherCatStack;
                parent = parent.Parent;
            }
            return result;
        }

        private static void PrepareToRelease(IDtmProxy dtmProxy)
        {
            (dtmProxy.EncapsulatedObject as IDtmBase)?.PrepareToRelease();
        }

        private static void UpdateContainer(IDtmProxy addedChild, ISyritiaFdtContainer fdtContainer)
        {
            // Skips the setter when the DTM already belongs to the target container.
            if (addedChild.SyritiaFdtContainer == fdtContainer)
            {
                return;
            }

            addedChild.SyritiaFdtContainer = fdtContainer;
        }
        private void EnforceUniqueNames()
        {
            FdtContainer.Project.EnforceUniqueNames();
        }

        private void SetSilentUniqueNamesPatern()
        {
            // Sets the pattern only when none exists, so a pattern already set on the project is
            // kept.
            if (FdtContainer.Project.UniqueNamesPattern == null)
                FdtContainer.Project.UniqueNamesPattern = "{0}_{1}";
        }
    }
}
