using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Drawing;
using System.Linq;
using System.Runtime.Serialization;
using Jigfdt.Fdt100;
using Syritia.Fdt.Container.XmlWrapper;
using Syritia.Internal.Fdt.Container;

namespace Syritia.Fdt.Container
{
    /// <summary>
    /// A communication channel of a DTM in the project, named by its channel path; the devices on its bus are its children.
    /// </summary>
    [Serializable]
    public class FdtChannelProxy : ProjectNode, IFdtChannelProxy
    {
        [OptionalField]
        private bool notUsable;

        private string name;
        private readonly DtmProxy owner;

        [NonSerialized]
        private IFdtChannel channel;

        // Set (by name) when a merge put a device into the children list without the channel's frame calls.
        [NonSerialized]
        private bool fdtChannelUpdateRequired;

        public FdtChannelProxy(string channelPath, DtmProxy owner)
        {
            this.name = channelPath;
            this.owner = owner;
        }

        public ReadOnlyCollection<IBusCategory> BusCategories
        {
            get { return this.owner.BusCategories; }
        }

        public ReadOnlyCollection<IProjectNode> Children
        {
            get { return this.children.AsReadOnly(); }
        }

        public string Vendor
        {
            get { return this.owner.Vendor; }
        }

        public string Version
        {
            get { return this.owner.Version; }
        }

        public bool IsUsable
        {
            get { return !this.notUsable; }
            set { this.notUsable = !value; }
        }

        /// <summary>
        /// The owning DTM cloned as <see cref="IProjectNode.Clone(IProjectNode, string, bool)"/> tells, and its channel of this path.
        /// </summary>
        public object Clone(IProjectNode parent, string systemTag, bool withChildren)
        {
            var owner = (DtmProxy)this.owner.Clone(parent, systemTag, withChildren);
            return owner.Children.OfType<FdtChannelProxy>().FirstOrDefault(c => c.Name == this.name) ?? new FdtChannelProxy(this.name, owner);
        }

        public bool HasChildren()
        {
            return this.children.Count > 0;
        }

        public override object EncapsulatedObject
        {
            get { return this.channel; }
        }

        public string Name
        {
            get { return this.name; }
            set { this.name = value; }
        }

        /// <summary>
        /// The DTM owning the channel; a channel stays with its DTM, so it cannot be given another.
        /// </summary>
        public IProjectNode Parent
        {
            get { return this.owner; }
            set
            {
                if (value != this.owner)
                {
                    throw new InvalidOperationException("A channel stays with the DTM that owns it.");
                }
            }
        }

        public string ClassId
        {
            get { return this.owner.ClassId; }
        }

        public Icon Icon { get; set; }

        public bool IsRoot
        {
            get { return false; }
        }

        public string OriginalName
        {
            get { return this.channel?.GetChannelPath() ?? this.name; }
        }

        public string ChannelPath
        {
            get { return this.channel?.GetChannelPath() ?? this.name; }
        }

        public string SystemTag
        {
            get { return this.owner.SystemTag; }
        }

        public string ProgId
        {
            get { return this.owner.ProgId; }
        }

        public ISyritiaFdtContainer SyritiaFdtContainer
        {
            get { return this.owner.SyritiaFdtContainer; }
            set { this.owner.SyritiaFdtContainer = value; }
        }

        internal List<IProjectNode> ChildList
        {
            get { return this.children; }
        }

        /// <summary>
        /// The channel object of the initialised DTM, or null.
        /// </summary>
        internal IFdtChannel Channel
        {
            get { return this.channel; }
            set { this.channel = value; }
        }

        /// <summary>
        /// Adds a device to the bus of this channel.
        /// </summary>
        public void Add(IDtmProxy dtmProxy)
        {
            this.owner.Container?.AddChild(this, dtmProxy);
        }

        public void Add(IDtmProxy dtmProxy, bool notify)
        {
            this.Add(dtmProxy, -1, notify);
        }

        public void Add(IDtmProxy dtmProxy, int index, bool notify)
        {
            var node = (DtmProxy)dtmProxy;
            node.SetParent(this);
            this.children.Insert(index < 0 || index > this.children.Count ? this.children.Count : index, node);
            SyritiaFdtContainer container = this.owner.Container;
            if (container != null)
            {
                node.Container = container;
                if (container.Project != null)
                {
                    container.Project.ProjectChanged = true;
                }

                if (notify)
                {
                    container.OnTopologyChanged(this);
                }
            }
        }

        public string IconName
        {
            get { return null; }
        }

        /// <summary>
        /// Hidden when its DTM hides used channels and devices are on it, or unused channels and none is.
        /// </summary>
        public bool IsVisible
        {
            get { return this.children.Count > 0 ? !this.owner.HideUsedChannels : !this.owner.HideUnusedChannels; }
        }

        /// <summary>
        /// A usable DTM that fits on the channel's bus.
        /// </summary>
        public bool CanAdd(IProjectNode child, ref string statusMessage)
        {
            return ProjectNodeRules.CanBeChild(this, child, ref statusMessage) && ProjectNodeRules.Fits(this.BusCategories, (IDtmProxy)child, this.name, ref statusMessage);
        }

        public bool CanAddAny(ref string statusMessage)
        {
            return this.IsUsable;
        }

        public bool CanCopy(ref string statusMessage)
        {
            statusMessage = "A channel belongs to its DTM and cannot be copied.";
            return false;
        }

        public bool CanCut(ref string statusMessage)
        {
            return this.CanCopy(ref statusMessage);
        }

        public bool CanPaste(ref string statusMessage)
        {
            return ProjectNodeRules.CanPaste(this, ref statusMessage);
        }

        public bool CanRename(ref string statusMessage)
        {
            statusMessage = "A channel is named by its DTM.";
            return false;
        }

        public bool CanRemove(IProjectNode child, ref string statusMessage)
        {
            return ProjectNodeRules.CanRemove(this, child, ref statusMessage);
        }

        public bool CanMove(IDtmProxy child, IProjectNode target, ref string statusMessage)
        {
            return ProjectNodeRules.CanMove(this, child, target, ref statusMessage);
        }

        public bool CanScanTopology(ref string statusMessage)
        {
            return this.ScanChannel(ref statusMessage) is IFdtChannelSubTopology;
        }

        public bool CanScanTopology2(ref string statusMessage)
        {
            return this.ScanChannel(ref statusMessage) is IFdtChannelScan;
        }

        /// <summary>
        /// Takes the devices on the channel offline.
        /// </summary>
        public bool Disconnect()
        {
            return this.children.All(c => c.Disconnect());
        }

        /// <summary>
        /// Asks the channel's sub-topology for the devices on its bus; the answer comes through the container's scan response.
        /// </summary>
        public bool ScanChannelTopology()
        {
            string statusMessage = string.Empty;
            return this.ScanChannel(ref statusMessage) is IFdtChannelSubTopology topology && topology.ScanRequest(Guid.NewGuid().ToString());
        }

        private IFdtChannel ScanChannel(ref string statusMessage)
        {
            this.owner.Channels(ref statusMessage);
            if (this.channel == null)
            {
                statusMessage = string.Format("The DTM of '{0}' is not loaded.", this.name);
            }

            return this.channel;
        }

        public override string ToString()
        {
            return this.name;
        }
    }
}
