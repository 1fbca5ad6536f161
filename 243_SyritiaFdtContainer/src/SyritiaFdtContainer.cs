using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using BelneVel.Dtms.Common.Xml.DTMSystemTagListSchema;
using BelneVel.Dtms.Common.Xml.FDTUserInformationSchema;
using Jigfdt.COMInterop;
using Jigfdt.Fdt100;
using Syritia.Fdt.Container.XmlWrapper;

namespace Syritia.Fdt.Container
{
    /// <summary>
    /// The FDT frame application: holds a project's DTMs in a tree (bus masters, their channels, the devices on them),
    /// creates each DTM as a frame does (Environment, then InitNew or Load of its saved data, then Config), keeps each
    /// DTM's data with the project and answers the DTMs' calls to the frame. DTMs reach the component framework through its site.
    /// </summary>
    public partial class SyritiaFdtContainer : Component, ISyritiaFdtContainer, IFdtContainer, IDtmEvents
    {
        private readonly Dictionary<string, DtmProxy> liveDtms = new Dictionary<string, DtmProxy>(StringComparer.OrdinalIgnoreCase);
        private readonly HashSet<string> lockedDataSets = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
        private readonly userLevel userLevel;
        private readonly bool oemService;
        private DtmCatalog catalog;
        private ISite site;
        private FdtProject project;
        private bool closing;
        private IDtmProxy clipboardNode;
        private bool clipboardIsCut;
        private IUiMenuManager menuManager;

        /// <param name="site">The site the DTMs get the framework's services from.</param>
        /// <param name="userLevel">The FDT user level the DTMs are configured with.</param>
        /// <param name="oemService">True when the user works as the manufacturer's service.</param>
        /// <param name="catalog">The installed DTMs.</param>
        public SyritiaFdtContainer(ISite site, userLevel userLevel, bool oemService, DtmCatalog catalog)
        {
            this.site = site;
            this.userLevel = userLevel;
            this.oemService = oemService;
            this.catalog = catalog;
            this.ShowDtmControls = true;
        }

        public event EventHandler<CatalogUpdatingEventArgs> CatalogUpdating;

        public event EventHandler<CatalogUpdatedEventArgs> CatalogUpdated;

        public event EventHandler<CatalogChangedEventArgs> CatalogChanged;

        public event EventHandler<ProgressChangedEventArgs> ProgressChanged;

        public event EventHandler<ProjectClosedEventArgs> ProjectClosed;

        public event EventHandler<ProjectCreatedEventArgs> ProjectCreated;

        public event EventHandler<ProjectLoadedEventArgs> ProjectLoaded;

        public event EventHandler<ProjectLoadedEventArgs> ProjectLoadedSilent;

        public event EventHandler<ProjectCreatingEventArgs> ProjectCreating;

        public event EventHandler<ProjectSavingEventArgs> ProjectSaving;
        public event EventHandler<ProjectLoadingEventArgs> ProjectLoading;

        public event ProcessImageChangedDelegate OnProcessImageChangedEvent;

        public event GetProcessImageOperationFinishedDelegate OnGetProcessImageOperationFinishedEvent;

        public event EventHandler<ProjectSavedEventArgs> ProjectSaved;

        public TopologyScan.States.IScanState TopologyScanState { get; private set; } = new TopologyScanState();

        public event EventHandler<ProjectClosingEventArgs> ProjectClosing;

        public event EventHandler<ProjectNodeNameChangedEventsArgs> ProjectNodeNameChanged;

        public event EventHandler<TopologyChangedEventArgs> TopologyChanged;

        public event EventHandler<ParameterChangedEventArgs> ParameterChanged;

        public event EventHandler<ProjectChangedEventArgs> ProjectChanged;

        public IDtmCatalog DtmCatalog
        {
            get { return this.catalog; }
        }

        public bool IsWorkInProgress { get; set; }

        public bool ShowDtmControls { get; set; }

        public IProject Project
        {
            get { return this.project; }
        }

        /// <summary>
        /// The file the project is written to on <see cref="SaveProject"/>; null writes none.
        /// </summary>
        public string ProjectPath { get; set; }

        /// <summary>
        /// The site given at creation; the container is not one of the framework's components.
        /// </summary>
        public override ISite Site
        {
            get { return this.site; }
            set { this.site = value; }
        }

        public bool AddChild(IProjectNode parent, IDtmProxy child)
        {
            return this.AddChild(parent, child, -1);
        }

        public bool AddChild(IProjectNode parent, IDtmProxy child, int index)
        {
            var node = child as DtmProxy;
            if (parent == null || node == null || this.project == null)
            {
                return false;
            }

            SetContainer(node, this);
            if (parent.IsRoot)
            {
                // The DTM is created when it joins the project, so the node has its channels when the views show it.
                this.EnsureIsInitialized(node);
                this.project.Add(node, index, true);
                return true;
            }

            FdtChannelProxy channel = parent as FdtChannelProxy ?? (parent as DtmProxy)?.ChildList.OfType<FdtChannelProxy>().FirstOrDefault();
            if (channel == null && parent is DtmProxy owner && this.EnsureIsInitialized(owner))
            {
                channel = owner.ChildList.OfType<FdtChannelProxy>().FirstOrDefault();
            }

            if (channel == null || !this.EnsureIsInitialized((DtmProxy)channel.Parent) || !this.EnsureIsInitialized(node))
            {
                return false;
            }

            var topology = channel.Channel as IFdtChannelSubTopology;
            if (topology != null && !topology.ValidateAddChild(node.SystemTag))
            {
                this.Release(node);
                return false;
            }

            channel.ChildList.Insert(index < 0 || index > channel.ChildList.Count ? channel.ChildList.Count : index, node);
            node.SetParent(channel);
            topology?.OnAddChild(node.SystemTag);
            this.project.ProjectChanged = true;
            this.OnTopologyChanged(channel);
            return true;
        }

        public bool CopyChild(IProjectNode parent, IDtmProxy child, int index)
        {
            string statusMessage = string.Empty;
            return child != null && parent != null && parent.CanAdd(child, ref statusMessage) && this.AddChild(parent, (IDtmProxy)child.Clone(true), index);
        }

        /// <summary>
        /// Takes <paramref name="child"/> from its channel (or the project) and adds it below <paramref name="parent"/>; it goes
        /// back to its old place when the new parent refuses it.
        /// </summary>
        public bool MoveChild(IProjectNode parent, IDtmProxy child, int index)
        {
            var node = child as DtmProxy;
            string statusMessage = string.Empty;
            if (node == null || parent == null || node.Parent == null || !node.Parent.CanMove(node, parent, ref statusMessage))
            {
                return false;
            }

            IProjectNode oldParent = node.Parent;
            int oldIndex = oldParent.Children.IndexOf(node);
            var oldChannel = oldParent as FdtChannelProxy;
            var topology = oldChannel?.Channel as IFdtChannelSubTopology;
            if (topology != null && !topology.ValidateRemoveChild(node.SystemTag))
            {
                return false;
            }

            if (oldChannel != null)
            {
                oldChannel.ChildList.Remove(node);
                topology?.OnRemoveChild(node.SystemTag);
            }
            else
            {
                this.project.Remove(node, true, false);
            }

            if (oldParent == parent && index > oldIndex)
            {
                index--;
            }

            if (this.AddChild(parent, node, index))
            {
                this.OnTopologyChanged(oldParent);
                return true;
            }

            if (oldChannel != null)
            {
                oldChannel.ChildList.Insert(oldIndex, node);
                node.SetParent(oldChannel);
                topology?.OnAddChild(node.SystemTag);
            }
            else
            {
                this.project.Add(node, oldIndex, false);
            }

            return false;
        }

        public IDtmProxy ClipboardNode
        {
            get { return this.clipboardNode; }
        }

        public void Copy(IDtmProxy dtmProxy)
        {
            this.clipboardNode = dtmProxy;
            this.clipboardIsCut = false;
        }

        public void Cut(IDtmProxy dtmProxy)
        {
            this.clipboardNode = dtmProxy;
            this.clipboardIsCut = true;
        }

        /// <summary>
        /// A copied DTM is added as a new copy (and can be pasted again); a cut one is moved and then no longer kept.
        /// </summary>
        public bool Paste(IProjectNode target, int index = -1)
        {
            if (this.clipboardNode == null || target == null)
            {
                return false;
            }

            if (!this.clipboardIsCut)
            {
                return this.CopyChild(target, this.clipboardNode, index);
            }

            bool moved = this.MoveChild(target, this.clipboardNode, index);
            if (moved)
            {
                this.clipboardNode = null;
            }

            return moved;
        }

        public void ForceTopologyUpdate(IDtmProxy dtmProxy)
        {
            this.TopologyChanged?.Invoke(this, new TopologyChangedEventArgs(dtmProxy));
        }

        public bool StartTopologyScan(IDtmProxy dtmProxy)
        {
            string statusMessage = string.Empty;
            var node = dtmProxy as DtmProxy;
            bool started = false;
            foreach (FdtChannelProxy channel in node?.Channels(ref statusMessage) ?? new List<FdtChannelProxy>())
            {
                started |= this.StartTopologyScan(node, channel);
            }

            return started;
        }

        /// <summary>
        /// The channel's FDT 1.2.1 scan, else its sub-topology scan; the devices found come through <see cref="OnScanResponse"/>.
        /// </summary>
        public bool StartTopologyScan(IDtmProxy dtmProxy, IFdtChannelProxy channel)
        {
            var channelProxy = channel as FdtChannelProxy;
            if (channelProxy == null || channelProxy.Parent != dtmProxy || !this.EnsureIsInitialized(dtmProxy))
            {
                return false;
            }

            this.TopologyScanState = new TopologyScanState();
            if (channelProxy.Channel is IFdtChannelScan scan)
            {
                return scan.ScanRequest(Guid.NewGuid().ToString(), string.Empty);
            }

            bool scanned = channelProxy.ScanChannelTopology();
            if (scanned)
            {
                this.AfterTopologyScan?.Invoke(this, new AfterTopologyScanEventArgs(dtmProxy));
            }

            return scanned;
        }

        public event EventHandler<AfterTopologyScanEventArgs> AfterTopologyScan;

        public IUiMenuManager MenuManager
        {
            get { return this.menuManager ?? (this.menuManager = new UiMenuManager(this)); }
        }

        public event EventHandler<DTMStateChangedExEventArgs> DtmStateChangedEx;

        internal void OnDtmStateChanged(IProjectNode node)
        {
            this.DtmStateChangedEx?.Invoke(this, new DTMStateChangedExEventArgs(node));
        }

        /// <summary>
        /// The container hosts no DTM user interface itself, so there is none to close.
        /// </summary>
        public void CloseAllUiControls()
        {
        }

        public void CloseProject()
        {
            if (this.project == null)
            {
                return;
            }

            if (!this.closing)
            {
                this.PrepareToCloseProject();
            }

            foreach (DtmProxy node in this.liveDtms.Values.ToList())
            {
                this.Release(node);
            }

            this.lockedDataSets.Clear();
            this.clipboardNode = null;
            this.project = null;
            this.ProjectPath = null;
            this.closing = false;
            this.ProjectClosed?.Invoke(this, new ProjectClosedEventArgs());
        }

        public void PrepareToCloseProject()
        {
            this.closing = true;
            this.ProjectClosing?.Invoke(this, new ProjectClosingEventArgs());
            this.CloseAllUiControls();
        }

        public void CreateProject(string projectPath)
        {
            this.CloseProject();
            this.ProjectCreating?.Invoke(this, new ProjectCreatingEventArgs());
            this.project = new FdtProject(projectPath == null ? "Project" : Path.GetFileNameWithoutExtension(projectPath)) { Container = this };
            this.ProjectPath = projectPath;
            this.ProjectCreated?.Invoke(this, new ProjectCreatedEventArgs());
        }

        public void ForceProjectNodeNameChanged(IProjectNode projectNode)
        {
            this.ProjectNodeNameChanged?.Invoke(this, new ProjectNodeNameChangedEventsArgs(projectNode));
        }

        /// <summary>
        /// Creates the DTM of the node if it has none yet: as a frame does, the DTM gets its saved data (Load) and its
        /// environment, or the environment and its device type (InitNew), then the user information (Config), and
        /// the node gets the DTM's channels. False when the DTM class is not installed or the DTM refuses a step.
        /// </summary>
        public bool EnsureIsInitialized(IDtmProxy dtmProxy)
        {
            var node = dtmProxy as DtmProxy;
            if (node == null || node.SystemTag == null || node.IsRoot)
            {
                return false;
            }

            if (node.EncapsulatedObject != null)
            {
                return true;
            }

            node.Container = this;
            Type type = Type.GetType(node.TypeName, false);
            if (type == null)
            {
                node.Attach(null, DtmState.NotInstalled);
                return false;
            }

            object instance = Activator.CreateInstance(type);
            var dtm = (IDtm)instance;
            node.Attach(instance, DtmState.OK);
            this.liveDtms[node.SystemTag] = node;
            bool initialized;
            if (node.Data != null)
            {
                ((UCOMIPersistStreamInit)instance).Load(new PersistenceContainer(node.Data));
                initialized = dtm.Environment(node.SystemTag, this);
            }
            else
            {
                initialized = dtm.Environment(node.SystemTag, this) && dtm.InitNew(node.InitDocument);
            }

            if (!initialized || !dtm.Config(this.UserInformation()))
            {
                this.Release(node);
                node.Attach(null, DtmState.Error);
                return false;
            }

            this.AttachChannels(node, dtm);
            return true;
        }

        public IDtmProxy GetDtmProxyBySystemTag(string systemTag)
        {
            if (string.IsNullOrEmpty(systemTag))
            {
                return null;
            }

            return Find(this.project, systemTag) ?? (this.liveDtms.TryGetValue(systemTag, out DtmProxy live) ? live : null);
        }

        /// <summary>
        /// The DTM's parameter document (path "FDT") read by its proxy; a document without device when there is no
        /// such DTM or it gives none.
        /// </summary>
        public IDtmParameters GetParameters(string systemTag)
        {
            return new DtmParameters(this.GetDtmProxyBySystemTag(systemTag)?.GetParametersAsString());
        }

        /// <summary>
        /// Takes <paramref name="project"/> (e.g. read from a project file) as the open project; its DTMs are created when used.
        /// </summary>
        public void LoadProject(IProject project)
        {
            var loaded = project as FdtProject;
            if (loaded == null)
            {
                throw new ArgumentException("The project was not written by an FDT container.", nameof(project));
            }

            this.CloseProject();
            this.ProjectLoading?.Invoke(this, new ProjectLoadingEventArgs());
            this.project = loaded;
            SetContainer(loaded, this);
            var args = new ProjectLoadedEventArgs(true, loaded);
            if (this.ShowDtmControls)
            {
                this.ProjectLoaded?.Invoke(this, args);
            }
            else
            {
                this.ProjectLoadedSilent?.Invoke(this, args);
            }
        }

        /// <summary>
        /// Removes the DTM with the devices below it from the project, if its parent channel allows it.
        /// </summary>
        public bool RemoveChild(IDtmProxy dtmProxy)
        {
            var node = dtmProxy as DtmProxy;
            if (node == null || node.Parent == null)
            {
                return false;
            }

            if (node.Parent is FdtChannelProxy channel)
            {
                var topology = this.EnsureIsInitialized((DtmProxy)channel.Parent) ? channel.Channel as IFdtChannelSubTopology : null;
                if (topology != null && !topology.ValidateRemoveChild(node.SystemTag))
                {
                    return false;
                }

                channel.ChildList.Remove(node);
                topology?.OnRemoveChild(node.SystemTag);
            }
            else
            {
                this.project.Remove(node, true, false);
            }

            foreach (DtmProxy below in Descendants(node).Prepend(node).Reverse())
            {
                if (below.EncapsulatedObject is IDtm dtm)
                {
                    dtm.PrepareToDelete();
                }

                this.Release(below);
            }

            node.SetParent(null);
            this.project.ProjectChanged = true;
            this.OnTopologyChanged(this.project);
            return true;
        }

        public void SaveCatalog()
        {
            this.catalog.Save();
        }

        /// <summary>
        /// Each DTM of the project saves its data into its node; with a project path the project is written there.
        /// </summary>
        public void SaveProject()
        {
            if (this.project == null)
            {
                return;
            }

            this.ProjectSaving?.Invoke(this, new ProjectSavingEventArgs());
            foreach (DtmProxy node in Descendants(this.project))
            {
                this.SaveData(node);
            }

            if (this.ProjectPath != null)
            {
                using (Stream stream = File.Create(this.ProjectPath))
                {
                    FdtProject.Save(this.project, stream);
                }
            }

            this.project.ProjectChanged = false;
            this.ProjectSaved?.Invoke(this, new ProjectSavedEventArgs());
        }

        /// <summary>
        /// Looks for the installed DTMs in the background; <see cref="CatalogUpdated"/> tells when done.
        /// </summary>
        public void StartUpdateCatalog()
        {
            Task.Run(() => this.UpdateCatalog());
        }

        public void AddDtmToCatalog(string progId)
        {
            this.CatalogUpdating?.Invoke(this, new CatalogUpdatingEventArgs(this.catalog.DtmTypes.ToList()));
            var found = Syritia.Fdt.Container.DtmCatalog.Scan(AppDomain.CurrentDomain.BaseDirectory)
                .Where(type => string.Equals(type.ProgId, progId, StringComparison.OrdinalIgnoreCase)).ToList();
            this.catalog.Add(found);
            this.CatalogUpdated?.Invoke(this, new CatalogUpdatedEventArgs(this.catalog.DtmTypes, found.Count == 0 ? OperationResult.MissingDTMFile : OperationResult.Succeeded));
            this.CatalogChanged?.Invoke(this, new CatalogChangedEventArgs(this.catalog));
        }

        /// <summary>
        /// Looks for the installed DTMs in the program folder.
        /// </summary>
        public void UpdateCatalog()
        {
            this.CatalogUpdating?.Invoke(this, new CatalogUpdatingEventArgs(this.catalog.DtmTypes.ToList()));
            this.catalog.Update(AppDomain.CurrentDomain.BaseDirectory, (percent, name) => this.ProgressChanged?.Invoke(this, new ProgressChangedEventArgs(percent, name)));
            this.CatalogUpdated?.Invoke(this, new CatalogUpdatedEventArgs(this.catalog.DtmTypes));
            this.CatalogChanged?.Invoke(this, new CatalogChangedEventArgs(this.catalog));
        }

        IDtm IFdtContainer.GetDtmForSystemTag(string systemTag)
        {
            return this.GetDtmForSystemTag(systemTag);
        }

        IDtm IFdtTopology.GetDtmForSystemTag(string systemTag)
        {
            return this.GetDtmForSystemTag(systemTag);
        }

        /// <summary>
        /// The system tags of the devices on the DTM's channel <paramref name="channelPath"/> (all channels when empty).
        /// </summary>
        public string GetChildNodes(string systemTag, string channelPath)
        {
            var node = this.GetDtmProxyBySystemTag(systemTag) as DtmProxy;
            IEnumerable<FdtChannelProxy> channels = node == null ? Enumerable.Empty<FdtChannelProxy>()
                : node.ChildList.OfType<FdtChannelProxy>().Where(c => string.IsNullOrEmpty(channelPath) || c.Name == channelPath);
            return new DTMSystemTagListRoot
            {
                DtmChildList = new DtmChildList { DtmSystemTagList = TagList(channels.SelectMany(c => c.Children)) }
            }.ToString();
        }

        /// <summary>
        /// Adds a new instance of the catalog DTM whose DTM info document is <paramref name="dtmInfo"/> under the channel
        /// with the path <paramref name="parentPath"/> (the project root when empty); the new DTM's system tag, or null
        /// when there is no such DTM type or channel, or the channel refuses the DTM.
        /// </summary>
        public string CreateChild(string dtmInfo, string parentPath)
        {
            IDtmProxy type = this.catalog.DtmTypes.FirstOrDefault(t => string.Equals(t.XmlDtmInfo, dtmInfo, StringComparison.Ordinal))
                ?? this.catalog.DtmTypes.FirstOrDefault(t => string.Equals(t.XmlDtmInfo, UnwrapFdtRoot(dtmInfo), StringComparison.Ordinal));
            if (type == null || this.project == null)
            {
                return null;
            }

            IProjectNode parent = string.IsNullOrEmpty(parentPath) ? this.project : FindChannel(this.project, parentPath);
            var child = (IDtmProxy)type.Clone(true);
            return parent != null && this.AddChild(parent, child) ? child.SystemTag : null;
        }

        /// <summary>
        /// The DTM info documents of the catalog's DTMs, as the children of one <c>DtmInfoList</c> element.
        /// </summary>
        public string GetDtmInfoList()
        {
            var list = new System.Xml.Linq.XElement("DtmInfoList");
            foreach (IDtmProxy type in this.catalog.DtmTypes)
            {
                if (string.IsNullOrEmpty(type.XmlDtmInfo))
                {
                    continue;
                }

                try
                {
                    list.Add(System.Xml.Linq.XElement.Parse(type.XmlDtmInfo));
                }
                catch (System.Xml.XmlException)
                {
                    list.Add(new System.Xml.Linq.XComment("DTM info of " + type.ProgId + " is no XML document"));
                }
            }

            return new System.Xml.Linq.XDocument(list).ToString();
        }

        private static FdtChannelProxy FindChannel(DtmProxy node, string channelPath)
        {
            foreach (IProjectNode child in node.ChildList)
            {
                var channel = child as FdtChannelProxy;
                if (channel != null)
                {
                    if (string.Equals(channel.ChannelPath, channelPath, StringComparison.Ordinal))
                    {
                        return channel;
                    }

                    foreach (DtmProxy device in channel.ChildList.OfType<DtmProxy>())
                    {
                        FdtChannelProxy found = FindChannel(device, channelPath);
                        if (found != null)
                        {
                            return found;
                        }
                    }
                }
                else if (child is DtmProxy dtm)
                {
                    FdtChannelProxy found = FindChannel(dtm, channelPath);
                    if (found != null)
                    {
                        return found;
                    }
                }
            }

            return null;
        }

        /// <summary>
        /// The system tag of the DTM whose channel holds the device.
        /// </summary>
        public string GetParentNodes(string systemTag)
        {
            var node = this.GetDtmProxyBySystemTag(systemTag);
            IProjectNode parent = (node?.Parent as FdtChannelProxy)?.Parent;
            var list = new DtmParentList { DtmSystemTagList = TagList(parent == null ? Enumerable.Empty<IProjectNode>() : new[] { parent }) };
            if (parent != null)
            {
                list.DtmPrimaryParentSystemTag = new DtmPrimaryParentSystemTag { systemTag = parent.SystemTag };
            }

            return new DTMSystemTagListRoot { DtmParentList = list }.ToString();
        }

        public string GetXmlSchemaPath()
        {
            return FdtPaths.XmlSchemaPath;
        }

        /// <summary>
        /// One DTM at a time may change a data set.
        /// </summary>
        public bool LockDataSet(string systemTag)
        {
            return this.lockedDataSets.Add(systemTag);
        }

        public bool UnlockDataSet(string systemTag)
        {
            return this.lockedDataSets.Remove(systemTag);
        }

        /// <summary>
        /// The DTM asks to have its data saved: it goes into the DTM's node.
        /// </summary>
        public bool SaveRequest(string systemTag)
        {
            return this.GetDtmProxyBySystemTag(systemTag) is DtmProxy node && this.SaveData(node);
        }

        public void OnApplicationClosed(string invokeId)
        {
        }

        public void OnErrorMessage(string systemTag, string errorMessage)
        {
            Trace.TraceError("DTM {0}: {1}", this.GetDtmProxyBySystemTag(systemTag)?.Name ?? systemTag, errorMessage);
        }

        public void OnFunctionChanged(string systemTag)
        {
        }

        public void OnInvokedFunctionFinished(string invokeId, bool success)
        {
        }

        public void OnOnlineStateChanged(string systemTag, bool onlineState)
        {
            (this.GetDtmProxyBySystemTag(systemTag) as DtmProxy)?.SetOnline(onlineState);
        }

        /// <summary>
        /// Callback of an FDT-FA DTM: its process image changed (the ids of the changed parameters).
        /// </summary>
        public void OnProcessImageChanged(string systemTag, System.Collections.IEnumerator parameterIds)
        {
            this.OnProcessImageChangedEvent?.Invoke(systemTag, parameterIds);
        }

        /// <summary>
        /// Callback of an FDT-FA DTM: it answered the request for its process image.
        /// </summary>
        public void OnGetProcessImageOperationFinished(string systemTag, bool success, XmlWrapper.FdtFa.IFdtFaProcessImage processImage)
        {
            this.OnGetProcessImageOperationFinishedEvent?.Invoke(systemTag, success, success ? processImage : null);
        }

        public void OnParameterChanged(string systemTag)
        {
            if (this.project != null)
            {
                this.project.ProjectChanged = true;
            }

            IDtmProxy dtm = this.GetDtmProxyBySystemTag(systemTag);
            this.ParameterChanged?.Invoke((object)dtm ?? this, new ParameterChangedEventArgs(dtm?.GetParametersAsString()));
            this.OnProjectChanged();
        }

        public void OnPreparedToRelease(string systemTag)
        {
        }

        public void OnPreparedToReleaseCommunication(string systemTag)
        {
        }

        public void OnScanResponse(string invokeId, string response)
        {
        }

        public void OnStateChanged(string systemTag, string dtmState)
        {
        }

        /// <summary>
        /// The initialised DTM of <paramref name="node"/> saves its data into the node; false when it has no DTM.
        /// </summary>
        internal bool SaveData(DtmProxy node)
        {
            if (!(node.EncapsulatedObject is UCOMIPersistStreamInit persist))
            {
                return false;
            }

            var stream = new PersistenceContainer();
            persist.Save(stream, true);
            node.Data = stream.ToArray();
            return true;
        }

        internal void OnNodeNameChanged(IProjectNode node)
        {
            if (this.project != null)
            {
                this.project.ProjectChanged = true;
            }

            this.ForceProjectNodeNameChanged(node);
            this.OnProjectChanged();
        }

        internal void OnTopologyChanged(IProjectNode node)
        {
            this.TopologyChanged?.Invoke(this, new TopologyChangedEventArgs(node));
            this.OnProjectChanged();
        }

        /// <summary>
        /// Tells that the open project was changed (topology, parameters or a node name).
        /// </summary>
        private void OnProjectChanged()
        {
            if (this.project != null)
            {
                this.ProjectChanged?.Invoke(this, new ProjectChangedEventArgs());
            }
        }

        protected override object GetService(Type service)
        {
            return this.site?.GetService(service);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                this.CloseProject();
            }

            base.Dispose(disposing);
        }

        private IDtm GetDtmForSystemTag(string systemTag)
        {
            var node = this.GetDtmProxyBySystemTag(systemTag);
            return node != null && this.EnsureIsInitialized(node) ? (IDtm)node.EncapsulatedObject : null;
        }

        private string UserInformation()
        {
            return new FDTUserInformationRoot
            {
                FDTUserInformation = new FDTUserInformation
                {
                    projectName = this.project?.Name ?? string.Empty,
                    userName = Environment.UserName,
                    userLevel = this.userLevel,
                    oemService = this.oemService,
                    oemServiceSpecified = true
                }
            }.ToString();
        }

        /// <summary>
        /// The DTM's channels: a channel that takes devices becomes a child node (kept from the saved project when
        /// its path is there), a process data channel a signal of the DTM.
        /// </summary>
        private void AttachChannels(DtmProxy node, IDtm dtm)
        {
            var signals = new List<IDtmSignal>();
            IFdtChannelCollection channels = (dtm as IDtmChannel)?.GetChannels();
            System.Collections.IEnumerator enumerator = channels?.GetEnumerator();
            while (enumerator != null && enumerator.MoveNext())
            {
                var channel = (IFdtChannel)enumerator.Current;
                string path = channel.GetChannelPath();
                if (!(channel is IFdtChannelSubTopology))
                {
                    signals.Add(new DtmSignal(path, node));
                    continue;
                }

                FdtChannelProxy proxy = node.ChildList.OfType<FdtChannelProxy>().FirstOrDefault(c => c.Name == path);
                if (proxy == null)
                {
                    proxy = new FdtChannelProxy(path, node);
                    node.ChildList.Add(proxy);
                }

                proxy.Channel = channel;
            }

            node.SetSignals(signals);
        }

        private void Release(DtmProxy node)
        {
            if (node.EncapsulatedObject is IDtm dtm)
            {
                dtm.PrepareToRelease();
            }

            node.Attach(null, node.DtmState);
            foreach (FdtChannelProxy channel in node.ChildList.OfType<FdtChannelProxy>())
            {
                channel.Channel = null;
            }

            if (node.SystemTag != null)
            {
                this.liveDtms.Remove(node.SystemTag);
                this.lockedDataSets.Remove(node.SystemTag);
            }
        }

        private static DtmSystemTagList TagList(IEnumerable<IProjectNode> nodes)
        {
            return new DtmSystemTagList { DtmSystemTag = nodes.Select(n => new DtmSystemTag { systemTag = n.SystemTag }).ToArray() };
        }

        private static IDtmProxy Find(IProjectNode node, string systemTag)
        {
            return node == null ? null : Descendants(node).FirstOrDefault(d => string.Equals(d.SystemTag, systemTag, StringComparison.OrdinalIgnoreCase));
        }

        /// <summary>
        /// The DTM nodes below <paramref name="node"/>, parents before their devices.
        /// </summary>
        private static IEnumerable<DtmProxy> Descendants(IProjectNode node)
        {
            foreach (IProjectNode child in node.Children)
            {
                if (child is DtmProxy dtmNode)
                {
                    yield return dtmNode;
                }

                foreach (DtmProxy below in Descendants(child))
                {
                    yield return below;
                }
            }
        }

        private static void SetContainer(IProjectNode node, SyritiaFdtContainer container)
        {
            if (node is DtmProxy dtmNode)
            {
                dtmNode.Container = container;
            }

            foreach (IProjectNode child in node.Children)
            {
                SetContainer(child, container);
            }
        }
    }
}
