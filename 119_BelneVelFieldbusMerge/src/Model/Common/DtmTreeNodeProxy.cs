/*
 * Wraps one FDT device (a DTM proxy) as a node in a tree used to merge fieldbus configurations,
 * and builds its child nodes either from a given DTM tree node or from the proxy's own children.
 * The device's parameter string is parsed on first use into a cached DTMParameterRoot, which feeds
 * the bus, variable, topology and protocol queries; Save writes the cached root back. Merge
 * operations (AddChild, Replace) either move or clone devices into this node's container, build a
 * new node for them, and then let a signal merger transfer signals along a map from the source
 * subtree to the new subtree. Most of these operations initialize the DTM first and hold the
 * shared SynchRoot lock.
 */
namespace BelneVel.FieldbusMerge.Model.Common
{
    using System;
    using System.Collections.Generic;
    using System.Drawing;
    using System.Linq;
    using Syritia.Fdt.Container;
    using Syritia.Fdt.Container.XmlWrapper;
    using Syritia.Internal.Fdt.Container;
    using BelneVel.Atoms.Device;
    using BelneVel.CoreUtil.Logging;
    using BelneVel.Dtms.Base.Base;
    using BelneVel.Dtms.Common;
    using BelneVel.Dtms.Common.Xml.DTMParameterSchema;
    using BelneVel.Dtms.Common.Xml.FDTDataTypesSchema;
    using BelneVel.FieldbusMerge.Interfaces;
    using BelneVel.FieldbusMerge.Model.EtherNetIP.TreeNodes;
    using BelneVel.PartialProjectHandler.VisualConfigProjectsHandler.Contracts;
    using BusCategory = BelneVel.Dtms.Common.Xml.FDTDataTypesSchema.BusCategory;

    /// <inheritdoc/>
    public class DtmTreeNodeProxy : IDtmTreeNodeProxy, IActiveDtmTreeNode, IEquatable<IDtmTreeNodeProxy>
    {
        /// <summary>
        /// Gets the meta-model name comparer.
        /// </summary>
        /// <value>The meta-model name comparer.</value>
        public static IEqualityComparer<IDtmTreeNodeProxy> IdentificationDisplayNameComparer { get; } = new IdentificationDisplayNameEqualityComparer();

        /// <summary>
        /// Gets the meta-model name comparer without comparing the version.
        /// </summary>
        /// <value>The meta-model name comparer.</value>
        public static IEqualityComparer<IDtmTreeNodeProxy> IdentificationWithoutVersionComparer { get; } = new IdentificationWithoutVersionComparer();

        /// <summary>
        /// Provides synchronisation for methods of this class.
        /// </summary>
        protected readonly object SynchRoot = new object();
        /// <summary>
        /// The logger for handling messages of this tree node.
        /// </summary>
        protected readonly IMessageLogger Logger;
        /// <summary>
        /// The signal lookup callback, passed unchanged to every child node built here, so the
        /// whole tree shares one lookup; it may be null.
        /// </summary>
        private readonly Func<IDtmProxy, ISignalsGroup> getSignal;
        /// <summary>
        /// Cache for the parsed parameters. Null means either not loaded yet or the last load
        /// failed; the private DtmParameterRoot getter fills it and Update overwrites it.
        /// </summary>
        private DTMParameterRoot dtmParameterRoot;
        /// <summary>
        /// Cached result of getSignal; once it is non-null the callback is not called again for
        /// this node.
        /// </summary>
        private ISignalsGroup signal;

        /// <summary>
        /// Initializes a new instance of the <see cref="DtmTreeNodeProxy"/> class.
        /// </summary>
        /// <param name="getSignal">The call back function which invokes the <see cref="TreeNavigator.GetSignalsGroup"/>.</param>
        /// <param name="dtmTreeNode">The dtm tree node.</param>
        public DtmTreeNodeProxy(Func<IDtmProxy, ISignalsGroup> getSignal, IDtmTreeNode dtmTreeNode)
            : this(getSignal, dtmTreeNode, null)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="DtmTreeNodeProxy"/> class.
        /// </summary>
        /// <param name="getSignal">The call back function which invokes the <see cref="TreeNavigator.GetSignalsGroup"/>.</param>
        /// <param name="dtmTreeNode">The dtm tree node.</param>
        /// <param name="parent">The parent dtm tree node.</param>
        public DtmTreeNodeProxy(Func<IDtmProxy, ISignalsGroup> getSignal, IDtmTreeNode dtmTreeNode, IDtmTreeNodeProxy parent)
            : this(getSignal, dtmTreeNode?.DtmProxy, parent, false)
        {
            // A null tree node passes a null proxy to the chained constructor, which returns early
            // and leaves Nodes unset, so this constructor must stop before it adds to Nodes.
            if (dtmTreeNode == null)
            {
                return;
            }

            // The chained call passes addChildrenNodes as false, so the children come only from
            // this loop over dtmTreeNode.Nodes, mirroring the given tree.
            BusProtocolDescription etherNetIpProtocoloDescription = BusProtocolDescription.Get(BusProtocols.EtherNetIp);
            foreach (IDtmTreeNode childNode in dtmTreeNode.Nodes)
            {
                if (childNode.DtmProxy.DtmType == DtmType.Busstructure)
                {
                    // Only a bus-structure child whose bus categories include the EtherNet/IP guid
                    // gets the specialised node type; every other child, including bus structures
                    // of other protocols, gets a plain DtmTreeNodeProxy.
                    if (childNode.DtmProxy.BusCategories.Any(x => x.BusCategoryValue.Equals(etherNetIpProtocoloDescription.Guid)))
                    {
                        this.Nodes.Add(new EtherNetIpCommunicationTreeNode(getSignal, childNode, this));
                        continue;
                    }
                }

                this.Nodes.Add(new DtmTreeNodeProxy(getSignal, childNode, this));
            }
        }

        /// <summary>
        /// Marks the node as changed and saves the project.
        /// </summary>
        public void CommitChanges()
        {
            // The node is flagged dirty before the project is saved.
            this.SetDirty(true);
            this.FdtContainer.SaveProject();
        }

        /// <summary>
        /// Sets the dirty state of the dtm.
        /// </summary>
        /// <param name="isDirty">The dirty state.</param>
        public void SetDirty(bool isDirty)
        {
            // The casts to the concrete DtmProxy and ProjectNode types throw InvalidCastException
            // when the proxy is of another type; both the internal-data flag and the project-node
            // flag are set to the same value.
            DtmProxy proxy = (DtmProxy)this.DtmProxy;
            proxy.DtmInternalDataIsDirty = isDirty;
            ((ProjectNode)proxy).IsDirty = isDirty;
        }

        /// <summary>
        /// Gets the master field bus protocol.
        /// </summary>
        /// <value>The master field bus protocol.</value>
        public BusProtocols MasterFieldbusProtocol
        {
            get
            {
                // GetBusProtocols always yields Unknown last, so this is never empty: categories
                // [EtherNetIp, X] give EtherNetIp, and no readable categories give Unknown.
                return this.SupportedFieldbusProtocols.FirstOrDefault();
            }
        }

        /// <summary>
        /// Gets the system tag.
        /// </summary>
        /// <value>The system tag.</value>
        public string SystemTag => this.DtmProxy.SystemTag;

        /// <summary>
        /// Gets the signal.
        /// </summary>
        /// <value>The signal.</value>
        public ISignalsGroup Signal
        {
            get
            {
                // When the callback returns null, nothing is cached and the callback runs again on
                // the next access.
                if (this.signal == null && this.getSignal != null)
                {
                    this.signal = this.getSignal(this.DtmProxy);
                }

                return this.signal;
            }
        }

        /// <inheritdoc/>
        public bool IsDestroyed => this.DtmProxy.DtmState == DtmState.Destroyed;

        /// <inheritdoc/>
        public IList<MasterSlaveBus> GetMasterSlaveBusses()
        {
            // Returns null, not an empty list, when the root, the device or its bus information is
            // missing, so callers must check for null; entries of the list may themselves be null.
            DTMParameterRoot root = this.DtmParameterRoot;
            if (root == null)
            {
                return null;
            }

            DtmDevice device = root.DtmDevice;
            if (device == null)
            {
                return null;
            }

            BusInformation[] busInformation = device.BusInformation;
            if (busInformation == null)
            {
                return null;
            }

            return busInformation.Select(x => x.MasterSlaveBus).ToList();
        }

        /// <inheritdoc/>
        public virtual void Initialize()
        {
            // Virtual so subclasses can extend it; the base only asks the container to initialize
            // an unconfigured DTM.
            this.InitializeIfNeeded();
        }

        /// <summary>
        /// Gets the dtm parameter root.
        /// </summary>
        /// <returns>The dtm parameter root.</returns>
        public DTMParameterRoot GetDtmParameterRoot()
        {
            return this.DtmParameterRoot;
        }

        /// <summary>
        /// Gets the icon.
        /// </summary>
        /// <value>The icon.</value>
        public Icon Icon => this.DtmProxy.Icon;

        /// <inheritdoc/>
        public bool IsVirtual { get; protected set; }

        /// <inheritdoc/>
        public DtmType DtmType { get; }

        /// <inheritdoc/>
        public bool IsConfigured => this.DtmProxy.DtmState == DtmState.Configured;

        /// <inheritdoc/>
        public virtual bool Equals(IDtmTreeNodeProxy other)
        {
            // Equality follows the shared IdentificationDisplayNameComparer rather than reference
            // identity.
            return IdentificationDisplayNameComparer.Equals(this, other);
        }

        /// <inheritdoc/>
        public IDtmTreeNodeProxy Parent { get; }

        /// <inheritdoc/>
        public DtmCatalogIdentification Identification { get; }

        /// <inheritdoc/>
        public string DisplayName { get; }

        /// <inheritdoc/>
        public DtmVariables GetDtmVariables()
        {
            // Each null-conditional step returns null when that level of the parameter data is
            // missing.
            return this.DtmParameterRoot?.DtmDevice?.ExportedVariables?.fdt_DtmVariables;
        }

        /// <inheritdoc/>
        public UserDefinedBus GetUserDefinedBus()
        {
            // Only the first bus information entry is read.
            return this.DtmParameterRoot?.DtmDevice?.BusInformation?[0].UserDefinedBus;
        }

        /// <inheritdoc/>
        public InternalTopology GetInternalTopology()
        {
           return this.DtmParameterRoot?.DtmDevice?.InternalTopology;
        }

        /// <summary>
        /// Gets the supported field bus protocols.
        /// </summary>
        /// <value>The supported field bus protocols.</value>
        public IEnumerable<BusProtocols> SupportedFieldbusProtocols
        {
            get
            {
                // The protocol sequence is recomputed from the cached root on each access.
                return GetBusProtocols(this.DtmParameterRoot);
            }
        }

        /// <inheritdoc/>
        public virtual string GetParametersAsString()
        {
            lock (this.SynchRoot)
            {
                // Serializes the in-memory internal data when there is any and asks the DTM only
                // otherwise. The lock is reentrant on one thread, so the lazy load can call this
                // while it already holds SynchRoot.
                return this.DtmProxy.DtmInternalData == null ? this.DtmProxy.GetParametersAsString() : DtmBase.ParameterString(this.DtmProxy.DtmInternalData);
            }
        }

        /// <inheritdoc/>
        public List<IDtmTreeNodeProxy> Nodes{ get; }

        /// <inheritdoc/>
        public bool Save()
        {
            lock (this.SynchRoot)
            {
                // The DTM is initialized before the parameters are read, because reading them may
                // need a configured device.
                this.InitializeIfNeeded();
                // Returns false if the parameter root could not be loaded.
                DTMParameterRoot root = this.DtmParameterRoot;
                // False if the root could not be parsed or the DTM rejects the serialized XML;
                // both cases log SaveConfigError with the node's display name.
                bool saved = root != null && this.DtmProxy.SetParameters(root.ToString());
                if (!saved)
                {
                    this.Logger.AddError("SaveConfigError", this.DisplayName);
                }

                return saved;
            }
        }

        /// <inheritdoc/>
        public bool Delete()
        {
            lock (this.SynchRoot)
            {
                // Removes the device from its container only; this node stays in its parent's
                // Nodes list.
                return this.DtmProxy.SyritiaFdtContainer.RemoveChild(this.DtmProxy);
            }
        }

        /// <inheritdoc/>
        public object GetDtmInstance
        {
            get
            {
                // Ensures the DTM is initialized before its encapsulated object is handed out.
                this.InitializeIfNeeded();
                return this.DtmProxy.EncapsulatedObject;
            }
        }

        /// <summary>
        /// Core constructor that every other constructor chains to. With addChildrenNodes set, it
        /// builds the whole subtree recursively from the proxy's DtmChildren.
        /// </summary>
        internal DtmTreeNodeProxy(Func<IDtmProxy, ISignalsGroup> getSignal, IDtmProxy dtmProxy, IDtmTreeNodeProxy parent, bool addChildrenNodes)
        {
            // The logger is created before the null check, so Logger is set even on a node without
            // a proxy.
            this.Logger = new MessageLogger("General", "BelneVel.FieldbusMerge.Properties.Resources");
            if (dtmProxy == null)
            {
                // With a null proxy, Parent, Nodes, DtmProxy, DisplayName, Identification and
                // DtmType all keep their default values.
                return;
            }

            this.Parent = parent;
            this.getSignal = getSignal;
            this.Nodes = new List<IDtmTreeNodeProxy>();
            this.DtmProxy = dtmProxy;
            if (addChildrenNodes && dtmProxy.DtmChildren != null)
            {
                foreach (IDtmProxy child in dtmProxy.DtmChildren)
                {
                    this.Nodes.Add(new DtmTreeNodeProxy(getSignal, child, this, true));
                }
            }

            // Name, identification and type are captured once here; later changes to the proxy are
            // not reflected in these properties.
            this.DisplayName = dtmProxy.Name;
            this.Identification = new DtmCatalogIdentification(dtmProxy);
            this.DtmType = dtmProxy.DtmType;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="DtmTreeNodeProxy"/> class from an existing tree node.
        /// </summary>
        /// <param name="dtmTreeNodeProxy">The tree node to take the dtm, parent and child nodes from.</param>
        protected DtmTreeNodeProxy(IDtmTreeNodeProxy dtmTreeNodeProxy)
            : this(dtmTreeNodeProxy.GetSignal, dtmTreeNodeProxy.DtmProxy, dtmTreeNodeProxy.Parent, false)
        {
            // Replaces the empty list made by the chained constructor with the source node's
            // Nodes; the source's GetSignal method group becomes this node's callback.
            this.Nodes = dtmTreeNodeProxy.Nodes;
        }

        /// <inheritdoc/>
        public bool AddChild(IFieldBusSignalMerger signalMerger, IDtmTreeNodeProxy child, SystemTagTree tagTree)
        {
            if (child == null)
            {
                throw new ArgumentNullException("child");
            }

            lock (this.SynchRoot)
            {
                child.Initialize();
                this.InitializeIfNeeded();
                // Prunes the child's own subtree to the tags present in tagTree and removes the
                // dropped devices from their container, so the source child is modified before it
                // is added.
                RemoveNodes(child, tagTree);
                // Bus structures are moved into this project as they are, while other devices are
                // cloned under this node's first channel.
                IDtmTreeNodeProxy newNode = child.DtmType == DtmType.Busstructure ? this.AddChildToBusstructure(signalMerger, child) : this.AddChildToChannel(signalMerger, child);
                if (newNode != null)
                {
                    this.Nodes.Add(newNode);
                }

                // Reports only whether a node was added; use the overload that returns the node
                // when the caller needs it.
                return newNode != null;
            }
        }

        /// <inheritdoc/>
        public IDtmTreeNodeProxy Replace(IFieldBusSignalMerger signalMerger, IDtmTreeNodeProxy source)
        {
            if (source == null)
            {
                throw new ArgumentNullException("source");
            }

            lock (this.SynchRoot)
            {
                source.Initialize();
                this.InitializeIfNeeded();
                // The flat list of the source subtree is captured before anything changes, so it
                // can later be paired with the new subtree.
                var sourceSignalMap = MergeSourceTargetMap<IDtmTreeNodeProxy, IDtmTreeNodeProxy>.CreateList(source, x => x, x => x.Nodes);
                // The position is taken before removal so the replacement goes into the same slot.
                // Parent must be non-null and its DTM's first child must be a channel.
                int position = this.Parent.Nodes.IndexOf(this);
                // The old device is removed from its container and from the parent's node list,
                // and only then is the clone inserted at the same position.
                this.DtmProxy.SyritiaFdtContainer.RemoveChild(this.DtmProxy);
                this.Parent.Nodes.RemoveAt(position);

                // A deep clone of the source device, placed in the parent device's first channel
                // at the position the old node held.
                IDtmProxy newParentDtm = (IDtmProxy)source.DtmProxy.Clone(true);
                ((IFdtChannelProxy)this.Parent.DtmProxy.Children[0]).Add(newParentDtm, position, true);
                // The new node builds its child nodes from the cloned device's children.
                var newParent = new DtmTreeNodeProxy(this.getSignal, newParentDtm, this.Parent, true);
                this.Parent.Nodes.Insert(position, newParent);
                if (signalMerger != null)
                {
                    // Pairs the captured source list with the new subtree so the merger can move
                    // each source node's signals to its counterpart.
                    var destinationSignalMap = MergeSourceTargetMap<IDtmTreeNodeProxy, IDtmTreeNodeProxy>.CreateMap(sourceSignalMap, newParent, x => x, x => x.Nodes);
                    signalMerger.TransferSignal(destinationSignalMap);
                }

                return newParent;
            }
        }

        /// <inheritdoc/>
        public IDtmTreeNodeProxy AddChild(IFieldBusSignalMerger signalMerger, IDtmTreeNodeProxy child)
        {
            lock (this.SynchRoot)
            {
                // Unlike the SystemTagTree overload, this one does not prune the child's subtree,
                // and it returns the new node, or null when nothing was added.
                child.Initialize();
                this.InitializeIfNeeded();
                IDtmTreeNodeProxy newNode = child.DtmType == DtmType.Busstructure ? this.AddChildToBusstructure(signalMerger, child) : this.AddChildToChannel(signalMerger, child);
                if (newNode != null)
                {
                    this.Nodes.Add(newNode);
                }

                return newNode;
            }
        }

        /// <inheritdoc/>
        public virtual IDtmTreeNodeProxy AddChild(IFieldBusSignalMerger signalMerger, IDtmTreeNodeProxy child, ChildrenTagCollection childCollection)
        {
            lock (this.SynchRoot)
            {
                child.Initialize();
                this.InitializeIfNeeded();

                // Only concrete DtmTreeNodeProxy children are accepted; any other implementation
                // returns null after both sides have been initialized.
                DtmTreeNodeProxy dtmNode = child as DtmTreeNodeProxy;
                if (dtmNode == null)
                {
                    return null;
                }

                // A null collection or an All selection adds the child unchanged. Otherwise the
                // parameters of the selected direct children are read first, the unselected
                // children are removed from the project, and the saved parameters are then written
                // back into the children that remain.
                if (childCollection != null && childCollection.Selection != ChildrenTagCollectionSelection.All)
                {
                    var copy = new Dictionary<string, string>();
                    dtmNode.GetParameters(childCollection, copy);
                    dtmNode.RemoveNodes(childCollection);
                    dtmNode.SetParameters(childCollection, copy);
                }

                IDtmTreeNodeProxy newNode = child.DtmType == DtmType.Busstructure ? this.AddChildToBusstructure(signalMerger, dtmNode) : this.AddChildToChannel(signalMerger, dtmNode);
                if (newNode != null)
                {
                    this.Nodes.Add(newNode);
                }

                return newNode;
            }
        }

        /// <inheritdoc/>
        public ISignalsGroup GetSignal(IDtmProxy dtm)
        {
            // Forwards to the shared callback without caching, unlike the Signal property.
            return this.getSignal(dtm);
        }

        /// <inheritdoc/>
        public virtual void SetParameters(SystemTagTree tagtree, Dictionary<string, string> config)
        {
            // Writes only descendants, never this node itself. Each child whose tag appears in
            // tagtree receives config[tag], and a missing key throws KeyNotFoundException; the
            // recursion then continues with that child's subtree.
            foreach (IDtmTreeNodeProxy dtmChild in this.Nodes)
            {
                var channel = tagtree.FirstOrDefault(x => x.SystemTag == dtmChild.SystemTag);
                if (channel != null)
                {
                    dtmChild.DtmProxy.SetParameters(config[dtmChild.SystemTag]);
                    dtmChild.SetParameters(channel, config);
                }
            }
        }

        /// <inheritdoc/>
        public object GetEncapsulation()
        {
            return this.DtmProxy.EncapsulatedObject;
        }

        /// <inheritdoc/>
        public virtual void GetParameters(SystemTagTree tagtree, Dictionary<string, string> config)
        {
            this.Initialize();
            // Records this node's own parameters under its system tag before recursing, so a round
            // trip through GetParameters and SetParameters on the same tree writes back everything
            // except the root. Duplicate tags overwrite earlier entries.
            config[this.SystemTag] = this.GetParametersAsString();
            foreach (IDtmTreeNodeProxy dtmChild in this.Nodes)
            {
                var channel = tagtree.FirstOrDefault(x => x.SystemTag == dtmChild.SystemTag);
                if (channel != null)
                {
                    dtmChild.GetParameters(channel, config);
                }
            }
        }

        /// <summary>
        /// Gets the fdt container.
        /// </summary>
        /// <value>The fdt container.</value>
        public ISyritiaFdtContainer FdtContainer
        {
            get
            {
                return this.DtmProxy.SyritiaFdtContainer;
            }

            // Assigns the container to this device only; ReplaceFdtInfo is what moves a whole
            // subtree to another container.
            set
            {
                this.DtmProxy.SyritiaFdtContainer = value;
            }
        }

        /// <inheritdoc/>
        public bool Update(DTMParameterRoot parameterRoot)
        {
            lock (this.SynchRoot)
            {
                // Replaces the cached root and writes it straight to the device; Save takes the
                // same reentrant lock.
                this.dtmParameterRoot = parameterRoot;
                return this.Save();
            }
        }

        /// <inheritdoc/>
        public IDtmProxy DtmProxy { get; }

        private DTMParameterRoot DtmParameterRoot
        {
            get
            {
                // A failed load leaves the cache null, so each later access tries again and logs
                // another LoadConfigError.
                if (this.dtmParameterRoot == null)
                {
                    this.LazyLoadingDtmParameterRoot();
                }

                return this.dtmParameterRoot;
            }
        }

        /// <summary>
        /// Gets the parameters.
        /// </summary>
        /// <param name="childCollection">The child collection.</param>
        /// <param name="config">The configuration.</param>
        public virtual void GetParameters(ChildrenTagCollection childCollection, Dictionary<string, string> config)
        {
            // Looks only at direct children, with no recursion, and records only those whose tag
            // is in the collection.
            foreach (IDtmTreeNodeProxy dtmNode in this.Nodes)
            {
                if (childCollection.Contains(dtmNode.SystemTag))
                {
                    config[dtmNode.SystemTag] = dtmNode.GetParametersAsString();
                }
            }
        }

        /// <summary>
        /// Returns a string that represents the current object.
        /// </summary>
        /// <returns>A string that represents the current object.</returns>
        public override string ToString()
        {
            // Produces, for example, Name:A-Vendor:B-Version:1 from the proxy's current values.
            return "Name:" + this.DtmProxy.Name + "-Vendor:" + this.DtmProxy.Vendor + "-Version:" + this.DtmProxy.Version;
        }

        /// <summary>
        /// Gets the bus protocols.
        /// </summary>
        /// <param name="root">The root.</param>
        /// <returns>The bus protocols.</returns>
        protected static IEnumerable<BusProtocols> GetBusProtocols(DTMParameterRoot root)
        {
            // Lazy iterator. Each bus category guid is mapped through BusProtocolDescription, and
            // Unknown is always yielded last: one EtherNet/IP category gives [EtherNetIp,
            // Unknown], and a null root gives [Unknown].
            BusCategory[] busCategories = root?.fdt_DtmDeviceType?.BusCategories?.BusCategory;
            if (busCategories != null)
            {
                foreach (BusCategory busCategory in busCategories)
                {
                    Guid busCategoryGuid = busCategory.busCategory;
                    yield return BusProtocolDescription.Get(busCategoryGuid).Protocol;
                }
            }

            yield return BusProtocols.Unknown;
        }

        /// <summary>
        /// Adds a child to a channel.
        /// </summary>
        /// <param name="parent">The parent to be added.</param>
        /// <param name="addChild">The child to be added.</param>
        /// <returns>The new parent to which the child was added.</returns>
        protected virtual IDtmProxy AddChildToChannel(IDtmProxy parent, IDtmProxy addChild)
        {
            // Makes a shallow clone, records the clone's child devices, adds the clone to the
            // parent's first channel, and then adds those recorded children to the clone's own
            // first channel.
            IDtmProxy child = addChild.Clone(false) as IDtmProxy;
            List<IDtmProxy> list = new List<IDtmProxy>();
            if (child?.DtmChildren != null)
            {
                foreach (IDtmProxy grandChild in child.DtmChildren)
                {
                    list.Add(grandChild);
                }
            }

            // When the parent has no children, the clone is not attached anywhere but is still
            // returned.
            if (parent.Children.Any())
            {
                (parent.Children[0] as IFdtChannelProxy)?.Add(child, true);
            }

            foreach (var grandChild in list)
            {
                (child?.Children[0] as IFdtChannelProxy)?.Add(grandChild, true);
            }

            // Null when Clone does not return an IDtmProxy.
            return child;
        }

        /// <summary>
        /// Removes the nodes.
        /// </summary>
        /// <param name="childCollection">The child collection.</param>
        protected virtual void RemoveNodes(ChildrenTagCollection childCollection)
        {
            // Indices are collected first and removed from the back afterwards so that earlier
            // indices stay valid: removing [1, 3] from five nodes deletes index 3 before index 1.
            var indexToRemove = new List<int>();
            for (int i = 0; i < this.Nodes.Count; i++)
            {
                if (!childCollection.Contains(this.Nodes[i].SystemTag))
                {
                    var node = this.Nodes[i];
                    if (node != null)
                    {
                        // Unselected devices are removed through the project rather than through
                        // the container's RemoveChild.
                        this.FdtContainer.Project.Remove(node.DtmProxy, true, true);
                    }

                    indexToRemove.Add(i);
                }
            }

            for (int i = indexToRemove.Count - 1; i >= 0; i--)
            {
                this.Nodes.RemoveAt(indexToRemove[i]);
            }
        }

        /// <summary>
        /// Sets the parameters.
        /// </summary>
        /// <param name="childCollection">The child collection.</param>
        /// <param name="config">The configuration.</param>
        protected virtual void SetParameters(ChildrenTagCollection childCollection, Dictionary<string, string> config)
        {
            // Direct children only; config must hold an entry for every selected tag present, or
            // the lookup throws KeyNotFoundException.
            foreach (IDtmTreeNodeProxy dtmNode in this.Nodes)
            {
                if (childCollection.Contains(dtmNode.SystemTag))
                {
                    dtmNode.DtmProxy.SetParameters(config[dtmNode.SystemTag]);
                }
            }
        }

        /// <summary>
        /// Recursively prunes a subtree to the tags in tagtree, removing dropped devices through
        /// the container, then descends into each kept child with its matching subtree.
        /// </summary>
        private static void RemoveNodes(IDtmTreeNodeProxy dtmNode, SystemTagTree tagtree)
        {
            var indexToRemove = new List<int>();
            for (int i = 0; i < dtmNode.Nodes.Count; i++)
            {
                if (tagtree.FirstOrDefault(x => x.SystemTag == dtmNode.Nodes[i].SystemTag) == null)
                {
                    var node = dtmNode.Nodes[i];
                    if (node != null)
                    {
                        dtmNode.FdtContainer.RemoveChild(node.DtmProxy);
                    }

                    indexToRemove.Add(i);
                }
            }

            // Backwards removal keeps the remaining collected indices valid.
            for (int i = indexToRemove.Count - 1; i >= 0; i--)
            {
                dtmNode.Nodes.RemoveAt(indexToRemove[i]);
            }

            // This runs after the removals, so the recursion only visits the children that were
            // kept.
            for (int i = 0; i < dtmNode.Nodes.Count; i++)
            {
                var channel = tagtree.FirstOrDefault(x => x.SystemTag == dtmNode.Nodes[i].SystemTag);
                if (channel != null)
                {
                    RemoveNodes(dtmNode.Nodes[i], channel);
                }
            }
        }

        /// <summary>
        /// Moves rather than copies the device: its whole subtree is re-homed to this node's
        /// container and added to this project, and a new node is then built over the same proxy,
        /// including its children.
        /// </summary>
        private DtmTreeNodeProxy AddChildToBusstructure(IFieldBusSignalMerger signalMerger, IDtmTreeNodeProxy dtm)
        { 
            var project = this.DtmProxy.SyritiaFdtContainer.Project;
            this.ReplaceFdtInfo(dtm.DtmProxy, this.DtmProxy.SyritiaFdtContainer);
            project.Add(dtm.DtmProxy, false);
            if (signalMerger != null)
            {
                // Source and target are the same node because the device is not copied, so the map
                // pairs each node with itself.
                var map = MergeSourceTargetMap<IDtmTreeNodeProxy, IDtmTreeNodeProxy>.CreateMap(dtm, dtm, x => x, x => x.Nodes);
                signalMerger.TransferSignal(map);
            }

            return new DtmTreeNodeProxy(this.getSignal, dtm.DtmProxy, this, true);
        }

        /// <summary>
        /// Sets the container on the device and, recursively, on every descendant, so the moved
        /// subtree refers to its new container.
        /// </summary>
        private void ReplaceFdtInfo(IProjectNode dtm, ISyritiaFdtContainer fdt)
        {
            dtm.SyritiaFdtContainer = fdt;
            if (dtm.Children != null)
            {
                foreach (var child in dtm.Children)
                {
                    this.ReplaceFdtInfo(child, fdt);
                }
            }
        }

        private DtmTreeNodeProxy AddChildToChannel(IFieldBusSignalMerger signalMerger, IDtmTreeNodeProxy dtm)
        {
            // Cloning of dtms causes endless recursion. Therefore use a different way to clone them.
            var sourceSignalMap = MergeSourceTargetMap<IDtmTreeNodeProxy, IDtmTreeNodeProxy>.CreateList(dtm, x => x, x => x.Nodes);
            // Goes through the protected virtual overload, so subclasses can change how the device
            // is placed under this node.
            var newNode = this.AddChildToChannel(this.DtmProxy, dtm.DtmProxy);
            var newDtmNode = new DtmTreeNodeProxy(this.getSignal, newNode, this, true);
            if (signalMerger != null)
            {
                // Relies on the cloned subtree having the same shape as the source so the captured
                // list lines up with the new nodes.
                var destinationSignalMap = MergeSourceTargetMap<IDtmTreeNodeProxy, IDtmTreeNodeProxy>.CreateMap(sourceSignalMap, newDtmNode, x => x, x => x.Nodes);
                signalMerger.TransferSignal(destinationSignalMap);
            }

            return newDtmNode;
        }

        private void InitializeIfNeeded()
        {
            // Only unconfigured DTMs are initialized. A DtmStateChangeFailureException is
            // swallowed, so callers carry on with the DTM as it is, and a later parameter load may
            // fail and log an error.
            if (!this.IsConfigured)
            {
                try
                {
                    this.DtmProxy.SyritiaFdtContainer.EnsureIsInitialized(this.DtmProxy);
                }
                catch (DtmStateChangeFailureException)
                {
                    // ignored
                }
            }
        }

        private void LazyLoadingDtmParameterRoot()
        {
            lock (this.SynchRoot)
            {
                var parameters = this.GetParametersAsString();
                // A null or empty parameter string leaves the root null rather than parsing it,
                // and both that and a failed parse log LoadConfigError.
                this.dtmParameterRoot = !string.IsNullOrEmpty(parameters) ? DTMParameterRoot.Parse(parameters) : null;
                if (this.dtmParameterRoot == null)
                {
                    this.Logger.AddError("LoadConfigError", this.DisplayName);
                }
            }
        }
    }
}
