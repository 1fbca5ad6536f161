using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Drawing;
using System.Linq;
using System.Runtime.Serialization;
using Jigfdt.Fdt100;
using Syritia.Fdt.Container.XmlWrapper;

namespace Syritia.Fdt.Container
{
    /// <summary>
    /// A communication channel of a DTM in the project, named by its channel path; the devices on its bus are its children.
    /// </summary>
    [Serializable]
    public class FdtChannelProxy : IFdtChannelProxy
    {
        [OptionalField]
        private bool notUsable;

        private string name;
        private readonly DtmProxy owner;
        private readonly List<IProjectNode> children = new List<IProjectNode>();

        [NonSerialized]
        private IFdtChannel channel;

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

        public object EncapsulatedObject
        {
            get { return this.channel; }
        }

        public string Name
        {
            get { return this.name; }
            set { this.name = value; }
        }

        public IProjectNode Parent
        {
            get { return this.owner; }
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

        public override string ToString()
        {
            return this.name;
        }
    }
}
