/*
 * Keeps one DTM node of the FDT container. It is either a catalog entry, built from a DTM class
 * and one device-type XML element, or a project node cloned from one with a fresh GUID system tag;
 * a null system tag marks a catalog entry. Name, bus categories and DTM type are read from the XML
 * once, but version and device-type values are parsed again on every read. The live DTM instance,
 * its state, signals and internal data are not serialized. Attach sets the instance, and members
 * that need it first call the container's EnsureIsInitialized and then forward parameters,
 * functions, online state and transfers to it.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Drawing;
using System.Globalization;
using System.Linq;
using System.Xml.Linq;
using System.Runtime.Serialization;
using Jigfdt.Fdt100;
using Syritia.Fdt.Container.XmlWrapper;
using Syritia.Internal.Fdt.Container;

namespace Syritia.Fdt.Container
{
    /// <summary>
    /// A DTM as the container holds it: an entry of the catalog (a DTM class with one of its device types) or, cloned
    /// from such an entry, a node of the project with its system tag, its channels and the data the DTM saved.
    /// </summary>
    [Serializable]
    public partial class DtmProxy : ProjectNode, IDtmProxy
    {
        /// <summary>
        /// Stored negated so that its default, false, means usable; with OptionalField, a stream
        /// that lacks the field deserializes as usable.
        /// </summary>
        [OptionalField]
        private bool notUsable;

        /// <summary>
        /// With OptionalField, a stream without this field leaves the node not externally
        /// synchronized.
        /// </summary>
        [OptionalField]
        private bool isExternalSynchronized;

        /// <summary>
        /// These stay null on the project root, whose constructor sets none of them. A null
        /// typeName makes IsInstalled true, and a null xmlDtmInfo makes the device-type and version
        /// properties null.
        /// </summary>
        private readonly string classId;
        private readonly string progId;
        private readonly string typeName;
        private readonly string xmlDtmInfo;
        private readonly string initDocument;
        private readonly DtmType dtmType;
        /// <summary>
        /// The copy constructor hands this same list to the clone, so source and clone share it.
        /// </summary>
        private readonly List<IBusCategory> busCategories;
        private string name;
        /// <summary>
        /// Set together with name when the node is made. The Name setter changes name only, so this
        /// keeps the catalog name after a rename.
        /// </summary>
        private string originalName;
        /// <summary>
        /// Null only for catalog entries; IsCatalogObject, ProjectNode, CanReloadDtm and Channels
        /// all test it.
        /// </summary>
        private string systemTag;
        private string notes;
        private bool isNodeExpanded;
        private bool hideUnusedChannels;
        private bool hideUsedChannels;
        private Icon icon;
        /// <summary>
        /// The bytes the DTM saved, serialized with the node and handed to clones. While
        /// internalData is dirty, Data returns a fresh serialization instead.
        /// </summary>
        private byte[] data;
        private IProjectNode parent;

        /// <summary>
        /// Not serialized, so a deserialized node has no container until one is set. Members that
        /// use it check for null and then do nothing or return false.
        /// </summary>
        [NonSerialized]
        private SyritiaFdtContainer container;

        /// <summary>
        /// The live DTM instance: null until Attach sets it, and reset to null by Dispose.
        /// </summary>
        [NonSerialized]
        private object dtm;

        [NonSerialized]
        private DtmState dtmState;

        [NonSerialized]
        private List<IDtmSignal> signals;

        /// <summary>
        /// Built lazily from data by DtmInternalData, and dropped whenever Data is set.
        /// </summary>
        [NonSerialized]
        private PersistenceContainer internalData;

        [NonSerialized]
        private bool internalDataIsDirty;

        /// <summary>
        /// The field: NonSerialized target keeps the event's subscribers out of the serialized
        /// node.
        /// </summary>
        [field: NonSerialized]
        public event EventHandler<OnlineStateChangedEventArgs> OnlineStateChanged;

        /// <summary>
        /// A catalog entry: the DTM class <paramref name="type"/> with one device type of its information document.
        /// </summary>
        /// <param name="type">The DTM class.</param>
        /// <param name="xmlDtmInfo">The device type element (DtmDeviceType) as a document.</param>
        /// <param name="initDocument">The document the DTM is initialised with for this device type (InitNew).</param>
        public DtmProxy(Type type, string xmlDtmInfo, string initDocument)
        {
            // classId is the type's GUID as text. typeName is the full name plus the short
            // assembly name, for example "Dtms.Pump, PumpDtm", the form that Type.GetType resolves
            // in IsInstalled.
            this.classId = type.GUID.ToString();
            this.progId = type.FullName;
            this.typeName = type.FullName + ", " + type.Assembly.GetName().Name;
            this.xmlDtmInfo = xmlDtmInfo;
            this.initDocument = initDocument;
            // A malformed device-type document makes XElement.Parse throw, so no proxy is made
            // from it.
            XElement deviceType = XElement.Parse(xmlDtmInfo);
            // The name comes from the name attribute of the VersionInformation child, matched by
            // local name; without it, the class name is used.
            this.name = deviceType.Elements().FirstOrDefault(e => e.Name.LocalName == "VersionInformation")?.Attribute("name")?.Value ?? type.Name;
            this.originalName = this.name;
            // Every BusCategory element at any depth becomes one category, read by ToBusCategory.
            this.busCategories = deviceType.Descendants().Where(e => e.Name.LocalName == "BusCategory").Select(ToBusCategory).ToList();
            bool required = this.busCategories.Any(c => c.Required);
            bool supported = this.busCategories.Any(c => c.Supported);
            // Any required category plus any supported one, even in different entries, gives
            // DeviceGateway. Only supported gives Communication, and only required or no category
            // at all gives Device. For example, a single category marked both required and
            // supported also yields DeviceGateway.
            this.dtmType = required && supported ? DtmType.DeviceGateway : supported ? DtmType.Communication : DtmType.Device;
        }

        /// <summary>
        /// A project node cloned from <paramref name="source"/>, with a new system tag.
        /// </summary>
        protected DtmProxy(DtmProxy source)
        {
            // Takes over type identity, names, notes, icon and container. Parent, children, view
            // flags, usability, the DTM instance and its state start at their defaults.
            this.classId = source.classId;
            this.progId = source.progId;
            this.typeName = source.typeName;
            this.xmlDtmInfo = source.xmlDtmInfo;
            this.initDocument = source.initDocument;
            this.dtmType = source.dtmType;
            this.busCategories = source.busCategories;
            this.name = source.name;
            this.originalName = source.originalName;
            this.notes = source.notes;
            this.icon = source.icon;
            // A fresh GUID, so a clone never shares the source's tag.
            this.systemTag = Guid.NewGuid().ToString();
            this.container = source.container;
            // The source's DTM data is saved before it is copied, so the clone starts from the
            // current state; without a container, the bytes last stored are copied. The array
            // itself is shared, not duplicated.
            source.container?.SaveData(source);
            this.data = source.data;
        }

        /// <summary>
        /// The project root, which has no DTM.
        /// </summary>
        protected DtmProxy(string name)
        {
            // The root gets a system tag, so it counts as a project object, and no bus categories,
            // so the base CanAddAny refuses it.
            this.name = name;
            this.originalName = name;
            this.systemTag = Guid.NewGuid().ToString();
            this.busCategories = new List<IBusCategory>();
            this.dtmType = DtmType.System;
        }

        public string BusAddress
        {
            // Returns the node's position among the channel's children, formatted with the
            // invariant culture. The third device gives "2", and a node missing from the list
            // gives "-1". The result is null when the parent is not a channel.
            get { return this.Parent is FdtChannelProxy channel ? channel.Children.IndexOf(this).ToString(CultureInfo.InvariantCulture) : null; }
        }

        public ReadOnlyCollection<IBusCategory> BusCategories
        {
            get { return this.busCategories.AsReadOnly(); }
        }

        public ReadOnlyCollection<IProjectNode> Children
        {
            get { return this.children.AsReadOnly(); }
        }

        public string ClassId
        {
            get { return this.classId; }
        }

        public string DeviceTypeId
        {
            get { return this.DeviceTypeAttribute("deviceTypeId"); }
        }

        public IDeviceIdentifications DeviceIdentifications
        {
            get
            {
                var list = new List<IDeviceIdentification>();
                if (this.DeviceTypeAttribute("manufacturerId") != null)
                {
                    // Built only when the device type has a manufacturerId attribute; otherwise
                    // the collection is empty. Each attribute read parses the XML again.
                    list.Add(new DeviceIdentification(this.DeviceTypeAttribute("manufacturerId"), this.DeviceTypeId, this.DeviceTypeAttribute("hardwareRevision")));
                }

                return new DeviceIdentifications(list);
            }
        }

        public ReadOnlyCollection<IDtmProxy> DtmChildren
        {
            // Collects the direct DTM children plus the DTMs one level below each channel child,
            // but no deeper. For a chain of DTM, channel and device, the device is listed, but
            // devices below it are not.
            get { return this.children.SelectMany(c => c is IDtmProxy d ? new[] { d } : c.Children.OfType<IDtmProxy>()).ToList().AsReadOnly(); }
        }

        public DtmState DtmState
        {
            get { return this.dtmState; }
        }

        public DtmType DtmType
        {
            get { return this.dtmType; }
        }

        /// <summary>
        /// The DTM object while it is initialised, else null.
        /// </summary>
        public override object EncapsulatedObject
        {
            get { return this.dtm; }
        }

        public string InitializationState
        {
            // Reads "Initialized" while an instance is held. Without one, a state of OK reads as
            // "NotInitialized", and any other state is shown by its name.
            get { return this.dtm != null ? "Initialized" : this.dtmState == DtmState.OK ? "NotInitialized" : this.dtmState.ToString(); }
        }

        public ReadOnlyCollection<IDtmSignal> FieldbusSignals
        {
            // An empty list until SetSignals is called; a null passed there also reads as empty.
            get { return (this.signals ?? new List<IDtmSignal>()).AsReadOnly(); }
        }

        public IDtmFunctions Functions
        {
            // A new reader over the live DTM on each read; null when no instance implementing IDtm
            // is held.
            get { return this.dtm is IDtm live ? new DtmFunctions(live) : null; }
        }

        public bool HideUnusedChannels
        {
            get { return this.hideUnusedChannels; }
            set { this.hideUnusedChannels = value; }
        }

        public bool HideUsedChannels
        {
            get { return this.hideUsedChannels; }
            set { this.hideUsedChannels = value; }
        }

        public Icon Icon
        {
            get { return this.icon; }
            set { this.icon = value; }
        }

        public virtual bool IsRoot
        {
            get { return false; }
        }

        /// <summary>
        /// Whether the DTM type comes from the user's own catalog rather than an installed one.
        /// </summary>
        public bool IsUserCatalogObject { get; set; }

        public bool IsNodeExpanded
        {
            get { return this.isNodeExpanded; }
            set { this.isNodeExpanded = value; }
        }

        public string Name
        {
            get
            {
                return this.name;
            }

            set
            {
                // The container is told only on an actual change, and only when a container is
                // set.
                if (this.name != value)
                {
                    this.name = value;
                    this.container?.OnNodeNameChanged(this);
                }
            }
        }

        public string Notes
        {
            get { return this.notes; }
            set { this.notes = value; }
        }

        public string OriginalName
        {
            get { return this.originalName; }
        }

        public IProjectNode Parent
        {
            get { return this.parent; }
            set { this.SetParent(value); }
        }

        public string ProgId
        {
            get { return this.progId; }
        }

        /// <summary>
        /// The node itself once it belongs to a project (has a container); a catalog entry has none.
        /// </summary>
        public IDtmProxy ProjectNode
        {
            // Decided by the system tag, not by the container, so the root and a clone count as
            // project nodes even without a container.
            get { return this.systemTag != null ? this : null; }
        }

        public string State
        {
            get { return this.dtmState.ToString(); }
        }

        public string SubDeviceType
        {
            get { return this.DeviceTypeAttribute("subDeviceType"); }
        }

        public ISyritiaFdtContainer SyritiaFdtContainer
        {
            get { return this.container; }
            // A container of another ISyritiaFdtContainer type is stored as null by the as cast.
            set { this.container = value as SyritiaFdtContainer; }
        }

        public IPersistenceContainer DtmInternalData
        {
            get
            {
                // Wraps data on first read and caches the result; null when the node has no saved
                // data.
                if (this.internalData == null && this.data != null)
                {
                    this.internalData = new PersistenceContainer(this.data);
                }

                return this.internalData;
            }
        }

        /// <summary>
        /// Whether <see cref="DtmInternalData"/> was rewritten: the DTM is then loaded from it and it is what the node saves.
        /// </summary>
        public bool DtmInternalDataIsDirty
        {
            get { return this.internalDataIsDirty; }
            set { this.internalDataIsDirty = value; }
        }

        public string SystemTag
        {
            get { return this.systemTag; }
        }

        public string Vendor
        {
            get { return this.VersionInformation?.Attribute("vendor")?.Value; }
        }

        public string Version
        {
            get { return this.VersionInformation?.Attribute("version")?.Value; }
        }

        public string HashKey
        {
            // Null parts join as empty segments. For example, name "Pump", version "1.2", no date,
            // progId "Dtms.Pump" and neither device nor sub-device type give
            // "Pump_1.2__Dtms.Pump_0".
            get { return string.Join("_", this.originalName, this.Version, this.Date, this.progId, this.DeviceTypeId ?? this.SubDeviceType ?? "0"); }
        }

        public string ModuleTypeId
        {
            get { return this.DeviceTypeAttribute("moduleTypeId"); }
        }

        public string Date
        {
            get { return this.VersionInformation?.Attribute("date")?.Value; }
        }

        public bool IsInstalled
        {
            // This Type.GetType overload returns null instead of throwing when the class cannot be
            // resolved. The root, having no type name, counts as installed.
            get { return this.typeName == null || Type.GetType(this.typeName) != null; }
        }

        /// <summary>
        /// Catalog entries have no system tag; project nodes get one when made.
        /// </summary>
        public bool IsCatalogObject
        {
            get { return this.systemTag == null; }
        }

        public bool IsExternalSynchronized
        {
            get { return this.isExternalSynchronized; }
            set { this.isExternalSynchronized = value; }
        }

        public bool IsUsable
        {
            get { return !this.notUsable; }
            set { this.notUsable = !value; }
        }

        public void InitializeFunction()
        {
            // Does nothing without a container, and it does not report whether initialisation
            // worked.
            this.container?.EnsureIsInitialized(this);
        }

        public IDtmParameters GetParameters()
        {
            // The string passed here is null when the DTM cannot be initialised.
            return new DtmParameters(this.GetParametersAsString());
        }

        public string XmlDtmInfo
        {
            get { return this.xmlDtmInfo; }
        }

        /// <summary>
        /// Returns the same document as XmlDtmInfo.
        /// </summary>
        public string DtmInfo
        {
            get { return this.xmlDtmInfo; }
        }

        /// <summary>
        /// The class of the DTM: its full name and assembly.
        /// </summary>
        internal string TypeName
        {
            get { return this.typeName; }
        }

        /// <summary>
        /// The document the DTM is initialised with when it has no saved data.
        /// </summary>
        internal string InitDocument
        {
            get { return this.initDocument; }
        }

        /// <summary>
        /// The data the DTM saved last; null for a DTM that was never saved.
        /// </summary>
        internal byte[] Data
        {
            // While the internal data is marked edited, its current bytes are serialized on each
            // read; otherwise the stored bytes come back unchanged.
            get { return this.internalDataIsDirty && this.internalData != null ? this.internalData.ToArray() : this.data; }

            set
            {
                // Setting new bytes drops the cached container and its dirty flag, so earlier
                // edits no longer take the place of these bytes on read.
                this.data = value;
                this.internalData = null;
                this.internalDataIsDirty = false;
            }
        }

        internal SyritiaFdtContainer Container
        {
            get { return this.container; }
            set { this.container = value; }
        }

        internal List<IProjectNode> ChildList
        {
            get { return this.children; }
        }

        private XElement VersionInformation
        {
            // Parsed again on each read; null when there is no device-type document or no
            // VersionInformation child.
            get { return this.xmlDtmInfo == null ? null : XElement.Parse(this.xmlDtmInfo).Elements().FirstOrDefault(e => e.Name.LocalName == "VersionInformation"); }
        }

        public object Clone()
        {
            // Clones the node alone, without channels or devices.
            return this.Clone(false);
        }

        /// <summary>
        /// A new node of this DTM type with a new system tag and the data this one saved; with children, its channels and the devices on them are cloned too.
        /// </summary>
        public object Clone(bool withChildren)
        {
            // The copy constructor gives the clone a new system tag and saves this node's data
            // first.
            var clone = new DtmProxy(this);
            if (withChildren)
            {
                // Only channel children are walked. Each becomes a new channel of the same name,
                // and only the DtmProxy devices on it are cloned, each with its own subtree and
                // new tags.
                foreach (FdtChannelProxy channel in this.children.OfType<FdtChannelProxy>())
                {
                    var channelClone = new FdtChannelProxy(channel.Name, clone);
                    clone.children.Add(channelClone);
                    foreach (DtmProxy child in channel.Children.OfType<DtmProxy>())
                    {
                        var childClone = (DtmProxy)child.Clone(true);
                        // The child is parented and added by hand because the recursive Clone
                        // leaves the parent unset; the top clone's parent is likewise left to the
                        // caller.
                        childClone.SetParent(channelClone);
                        channelClone.ChildList.Add(childClone);
                    }
                }
            }

            return clone;
        }

        /// <summary>
        /// Takes the DTM offline (releases its communication).
        /// </summary>
        public void Disconnect()
        {
            ((IProjectNode)this).Disconnect();
        }

        /// <summary>
        /// The DTM's parameter document (path "FDT"); the DTM is initialised first if needed.
        /// </summary>
        public virtual string GetParametersAsString()
        {
            // Null without a container or when initialisation fails; the && order keeps the DTM
            // from being asked before it exists.
            return this.container != null && this.container.EnsureIsInitialized(this) ? ((IDtmParameter)this.dtm).GetParameters("FDT") : null;
        }

        public object Clone(IProjectNode parent, string systemTag, bool withChildren)
        {
            var clone = (DtmProxy)this.Clone(withChildren);
            // A null or empty tag keeps the fresh GUID that Clone gave.
            if (!string.IsNullOrEmpty(systemTag))
            {
                clone.systemTag = systemTag;
            }

            if (parent != null)
            {
                // Only the parent link is set; the clone is not added to the parent's children
                // here.
                clone.SetParent(parent);
            }

            return clone;
        }

        /// <summary>
        /// Sets the DTM's parameter document from <paramref name="parameters"/> with the values set through it.
        /// </summary>
        public bool SetParameters(IDtmParameters parameters)
        {
            // A null object gives false without touching the DTM.
            return parameters != null && this.SetParameters(parameters.ToString());
        }

        public bool HasChildren()
        {
            // Counts DTM children only, so channels without devices do not count.
            return this.DtmChildren.Count > 0;
        }

        public void InvokeDefaultStandardFunction()
        {
            // Asks for the DlgFull standard function, which ToApplicationId maps to the
            // Configuration entry. Nothing happens without a container, when initialisation fails,
            // or when no such function exists.
            IDtmFunction function = this.container != null && this.container.EnsureIsInitialized(this) ? this.Functions.GetStandardFunction(ApplicationID.DlgFull) : null;
            if (function != null)
            {
                this.InvokeFunction(function);
            }
        }

        public void InvokeFunction(IDtmFunction function)
        {
            // Only a DtmFunction on a live IDtm is invoked; any other call is skipped without
            // notice.
            if (function is DtmFunction dtmFunction && this.dtm is IDtm live)
            {
                var call = new BelneVel.Dtms.Common.Xml.DTMFunctionCallSchema.DTMFunctionCallRoot
                {
                    FDTFunctionCall = new BelneVel.Dtms.Common.Xml.DTMFunctionCallSchema.FDTFunctionCall { func_functionId = dtmFunction.FunctionId }
                };
                // Each request gets a new GUID as its invoke ID, and the returned flag is ignored.
                live.InvokeFunctionRequest(Guid.NewGuid().ToString(), call.ToString());
            }
        }

        /// <summary>
        /// Sets the DTM's parameter document (path "FDT"); false when the DTM cannot be initialised or refuses it.
        /// </summary>
        public bool SetParameters(string parameters)
        {
            // Short-circuits: returns false without a container or when initialisation fails,
            // before the DTM is asked.
            return this.container != null && this.container.EnsureIsInitialized(this) && ((IDtmParameter)this.dtm).SetParameters("FDT", parameters);
        }

        /// <summary>
        /// Removes a device below this DTM from the project.
        /// </summary>
        public void Remove(IDtmProxy dtmProxy)
        {
            // Does nothing without a container.
            this.container?.RemoveChild(dtmProxy);
        }

        public string IconName
        {
            get { return null; }
        }

        public virtual bool IsVisible
        {
            get { return true; }
        }

        public IDtmProxy ParentDtm
        {
            get
            {
                // Skips the channel level so that the owning DTM is returned; the root, or no
                // parent, gives null.
                var owner = (this.parent is FdtChannelProxy ? this.parent.Parent : this.parent) as IDtmProxy;
                return owner != null && !owner.IsRoot ? owner : null;
            }
        }

        public bool SupportsIDtm2
        {
            get { return this.dtm is IDtm2; }
        }

        /// <summary>
        /// The channels of this DTM take DTMs that fit on their bus; the project takes any DTM.
        /// </summary>
        public virtual bool CanAdd(IProjectNode child, ref string statusMessage)
        {
            // True when at least one channel takes the child; statusMessage then holds the last
            // refusal, if there was one.
            return this.GetListOfFdtChannelProxyUsableForAddOperation(child as IDtmProxy, ref statusMessage).Count > 0;
        }

        public virtual bool CanAddAny(ref string statusMessage)
        {
            // Looks only at the bus categories, not at the actual channels.
            if (this.IsUsable && this.busCategories.Any(c => c.Supported))
            {
                return true;
            }

            statusMessage = string.Format("'{0}' has no channel that takes devices.", this.name);
            return false;
        }

        public virtual bool CanCopy(ref string statusMessage)
        {
            // statusMessage is left unchanged on refusal.
            return !this.IsCatalogObject && this.IsUsable;
        }

        public virtual bool CanCut(ref string statusMessage)
        {
            // The node must be copyable and removable from its parent, so a node without a parent
            // cannot be cut.
            return this.CanCopy(ref statusMessage) && this.parent != null && this.parent.CanRemove(this, ref statusMessage);
        }

        public virtual bool CanPaste(ref string statusMessage)
        {
            // Uses the node's own paste rule or, failing that, its parent's.
            return ProjectNodeRules.CanPaste(this, ref statusMessage) || (this.parent != null && this.parent.CanPaste(ref statusMessage));
        }

        public virtual bool CanRename(ref string statusMessage)
        {
            return !this.IsCatalogObject;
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
            // Channels may initialise the DTM before its channels are checked for sub-topology
            // support.
            return this.Channels(ref statusMessage).Any(c => c.Channel is IFdtChannelSubTopology);
        }

        public bool CanScanTopology2(ref string statusMessage)
        {
            // The same as CanScanTopology, but for channels that implement scanning.
            return this.Channels(ref statusMessage).Any(c => c.Channel is IFdtChannelScan);
        }

        public bool CanReloadDtm(ref string statusMessage)
        {
            // Only a project node other than the root qualifies, and only with no instance, a
            // state other than OK and an installed type.
            if (this.systemTag != null && !this.IsRoot && this.dtm == null && this.dtmState != DtmState.OK && this.IsInstalled)
            {
                return true;
            }

            statusMessage = string.Format("The DTM of '{0}' is loaded or cannot be loaded.", this.name);
            return false;
        }

        /// <summary>
        /// The DTM gets the communication of the channel it is on (a top-level DTM has its own) and goes online.
        /// </summary>
        public void Connect()
        {
            // Stops when the DTM cannot be initialised.
            if (this.container == null || !this.container.EnsureIsInitialized(this))
            {
                return;
            }

            // Null when the parent is not a channel or its channel object offers no communication.
            var communication = (this.parent as FdtChannelProxy)?.Channel as IFdtCommunication;
            // A DTM on a channel goes online only if that channel offers communication and the DTM
            // accepts it. A DTM not under a channel goes online without any communication being
            // set.
            if (this.parent is FdtChannelProxy && (communication == null || !((IDtm)this.dtm).SetCommunication(communication)))
            {
                return;
            }

            // Raises OnlineStateChanged and notifies the container only if the state changes.
            this.SetOnline(true);
        }

        public bool Download()
        {
            // Only an online DTM (FullModelAndOnlineData) that implements IDtmOnlineParameter is
            // asked. The request gets a new GUID and an empty string argument, and the DTM's
            // answer is returned.
            return this.dtmState == DtmState.FullModelAndOnlineData && this.dtm is IDtmOnlineParameter online && online.DownloadRequest(Guid.NewGuid().ToString(), string.Empty);
        }

        public bool Upload()
        {
            return this.dtmState == DtmState.FullModelAndOnlineData && this.dtm is IDtmOnlineParameter online && online.UploadRequest(Guid.NewGuid().ToString(), string.Empty);
        }

        public IDtmOnlineCompare GetOnlineCompare()
        {
            // Null when the DTM is not online, lacks IDtmOnlineDiagnosis, or returns an empty
            // result.
            string result = this.dtmState == DtmState.FullModelAndOnlineData && this.dtm is IDtmOnlineDiagnosis diagnosis ? diagnosis.Compare() : null;
            return string.IsNullOrEmpty(result) ? null : new DtmOnlineCompare(result);
        }

        public IList<IFdtChannelProxy> GetListOfFdtChannelProxyUsableForAddOperation(IDtmProxy child)
        {
            // Any refusal message is dropped.
            string statusMessage = string.Empty;
            return this.GetListOfFdtChannelProxyUsableForAddOperation(child, ref statusMessage);
        }

        public IList<IFdtChannelProxy> GetListOfFdtChannelProxyUsableForAddClipBoardNodeOperation()
        {
            // An empty list when there is no container or nothing on the clipboard.
            IDtmProxy clipboard = this.container?.ClipboardNode;
            return clipboard == null ? new List<IFdtChannelProxy>() : this.GetListOfFdtChannelProxyUsableForAddOperation(clipboard);
        }

        bool IProjectNode.Disconnect()
        {
            // Devices below go offline first, each through its own Disconnect, so the whole
            // subtree is taken down depth-first.
            foreach (DtmProxy below in this.DtmChildren.OfType<DtmProxy>())
            {
                if (!((IProjectNode)below).Disconnect())
                {
                    // The first failure stops the walk: later children stay as they are, and this
                    // DTM keeps its communication.
                    return false;
                }
            }

            // Communication is released only while online. A DTM that refuses leaves the node
            // online and reports false.
            if (this.dtm is IDtm live && this.dtmState == DtmState.FullModelAndOnlineData && !live.ReleaseCommunication())
            {
                return false;
            }

            // Also reached without an instance; SetOnline then keeps the current state.
            this.SetOnline(false);
            return true;
        }

        public override string ToString()
        {
            return this.name;
        }

        /// <summary>
        /// Releases the DTM instance the proxy holds: its communication is released first, then the
        /// instance is disposed and dropped, so it is initialised again when it is needed.
        /// </summary>
        public void Dispose()
        {
            // Without an instance there is nothing to release.
            if (this.dtm == null)
            {
                return;
            }

            ((IProjectNode)this).Disconnect();
            (this.dtm as System.IDisposable)?.Dispose();
            // The Disconnect result is not checked, so the instance is disposed and dropped even
            // when the release failed. dtmState is not reset here.
            this.dtm = null;
        }

        /// <summary>
        /// The DTM's channels that take devices; the DTM is initialised first if it has none yet.
        /// </summary>
        internal List<FdtChannelProxy> Channels(ref string statusMessage)
        {
            // The root and catalog entries have no channels; they get an empty list and no
            // message.
            if (this.IsRoot || this.systemTag == null)
            {
                return new List<FdtChannelProxy>();
            }

            // An uninitialised DTM is initialised before its channel children are read, and the
            // result of that is not checked.
            if (this.dtm == null && this.container != null)
            {
                this.container.EnsureIsInitialized(this);
            }

            List<FdtChannelProxy> channels = this.children.OfType<FdtChannelProxy>().ToList();
            // The message is set only when no channel exists; otherwise statusMessage is left as
            // it was.
            if (channels.Count == 0)
            {
                statusMessage = string.Format("'{0}' has no channel that takes devices.", this.name);
            }

            return channels;
        }

        private IList<IFdtChannelProxy> GetListOfFdtChannelProxyUsableForAddOperation(IDtmProxy child, ref string statusMessage)
        {
            var usable = new List<IFdtChannelProxy>();
            // A null child, or one the parent-child rules refuse, gives an empty list.
            if (child == null || !ProjectNodeRules.CanBeChild(this, child, ref statusMessage))
            {
                return usable;
            }

            foreach (FdtChannelProxy channel in this.Channels(ref statusMessage))
            {
                // Each channel decides for itself, and each refusal may overwrite statusMessage.
                if (channel.CanAdd(child, ref statusMessage))
                {
                    usable.Add(channel);
                }
            }

            return usable;
        }

        internal void SetOnline(bool online)
        {
            // Going online always means FullModelAndOnlineData. Going offline means OK with an
            // instance, and the current state without one. For example, going offline with no
            // instance leaves the state unchanged, so no event fires.
            DtmState state = online ? DtmState.FullModelAndOnlineData : this.dtm != null ? DtmState.OK : this.dtmState;
            if (state == this.dtmState)
            {
                return;
            }

            this.dtmState = state;
            // Subscribers are told before the container, and both only on an actual change.
            this.OnlineStateChanged?.Invoke(this, new OnlineStateChangedEventArgs(online));
            this.container?.OnDtmStateChanged(this);
        }

        internal void SetParent(IProjectNode node)
        {
            this.parent = node;
        }

        /// <summary>
        /// Sets instance and state together without raising OnlineStateChanged or notifying the
        /// container.
        /// </summary>
        internal void Attach(object instance, DtmState state)
        {
            this.dtm = instance;
            this.dtmState = state;
        }

        internal void SetSignals(List<IDtmSignal> processChannels)
        {
            this.signals = processChannels;
        }

        private string DeviceTypeAttribute(string attributeName)
        {
            // Reads an attribute of the device-type root element, parsing the XML on each call;
            // null when there is no document or no such attribute.
            return this.xmlDtmInfo == null ? null : XElement.Parse(this.xmlDtmInfo).Attribute(attributeName)?.Value;
        }

        private static IBusCategory ToBusCategory(XElement element)
        {
            // Collects the communicationType values of all CommunicationTypeEntry elements below
            // the category.
            string[] types = element.Descendants().Where(e => e.Name.LocalName == "CommunicationTypeEntry")
                .Select(e => e.Attribute("communicationType")?.Value).ToArray();
            // The busCategory attribute must be present and hold a GUID: a missing attribute
            // throws NullReferenceException, and bad text throws FormatException. Required and
            // Supported are true when any entry says "required" or "supported".
            return new BusCategory(element.Attribute("busCategoryName")?.Value, new Guid(element.Attribute("busCategory").Value),
                types.Contains("required"), types.Contains("supported"));
        }
    }
}
