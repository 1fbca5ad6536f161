using System;
using System.ComponentModel;
using Syritia.Fdt.Container.XmlWrapper;

namespace Syritia.Fdt.Container
{
    /// <summary>
    /// The FDT frame application with its project and DTM catalog.
    /// </summary>
    public interface ISyritiaFdtContainer : IDisposable
    {
        event EventHandler<CatalogUpdatingEventArgs> CatalogUpdating;

        event EventHandler<CatalogUpdatedEventArgs> CatalogUpdated;

        event EventHandler<CatalogChangedEventArgs> CatalogChanged;

        event EventHandler<ProjectCreatedEventArgs> ProjectCreated;

        event EventHandler<ProjectLoadedEventArgs> ProjectLoaded;

        event EventHandler<ProjectLoadedEventArgs> ProjectLoadedSilent;

        event EventHandler<ProjectCreatingEventArgs> ProjectCreating;

        event EventHandler<ProjectSavingEventArgs> ProjectSaving;
        event EventHandler<ProjectLoadingEventArgs> ProjectLoading;

        /// <summary>A DTM reported a change of its process image (FDT-FA).</summary>
        event ProcessImageChangedDelegate OnProcessImageChangedEvent;

        /// <summary>A DTM answered the request for its process image (FDT-FA).</summary>
        event GetProcessImageOperationFinishedDelegate OnGetProcessImageOperationFinishedEvent;

        /// <summary>
        /// Looks for the DTM classes with that ProgId in the program folder and adds those not in the catalog yet;
        /// raises the catalog events like a full update.
        /// </summary>
        void AddDtmToCatalog(string progId);

        event EventHandler<ProjectSavedEventArgs> ProjectSaved;

        /// <summary>
        /// The state of the topology scan last started, to which the scanning DTM reports its progress.
        /// </summary>
        TopologyScan.States.IScanState TopologyScanState { get; }

        event EventHandler<ProjectClosingEventArgs> ProjectClosing;

        event EventHandler<ProjectClosedEventArgs> ProjectClosed;

        event EventHandler<ProjectNodeNameChangedEventsArgs> ProjectNodeNameChanged;

        event EventHandler<TopologyChangedEventArgs> TopologyChanged;

        /// <summary>Raised when a topology scan has put the devices it found into the project.</summary>
        event EventHandler<AfterTopologyScanEventArgs> AfterTopologyScan;

        event EventHandler<ParameterChangedEventArgs> ParameterChanged;

        event EventHandler<ProjectChangedEventArgs> ProjectChanged;

        IDtmCatalog DtmCatalog { get; }

        bool IsWorkInProgress { get; set; }

        bool ShowDtmControls { get; set; }

        IProject Project { get; }

        ISite Site { get; }

        bool AddChild(IProjectNode parent, IDtmProxy child);

        /// <summary>
        /// Adds <paramref name="child"/> below the project or a channel at <paramref name="index"/> (at the end when -1).
        /// </summary>
        bool AddChild(IProjectNode parent, IDtmProxy child, int index);

        /// <summary>
        /// Adds a copy of <paramref name="child"/> (with the devices below it) below <paramref name="parent"/>.
        /// </summary>
        bool CopyChild(IProjectNode parent, IDtmProxy child, int index);

        /// <summary>
        /// Moves <paramref name="child"/> (with the devices below it) below <paramref name="parent"/>.
        /// </summary>
        bool MoveChild(IProjectNode parent, IDtmProxy child, int index);

        /// <summary>
        /// Keeps <paramref name="dtmProxy"/> to be copied by the next <see cref="Paste"/>.
        /// </summary>
        void Copy(IDtmProxy dtmProxy);

        /// <summary>
        /// Keeps <paramref name="dtmProxy"/> to be moved by the next <see cref="Paste"/>.
        /// </summary>
        void Cut(IDtmProxy dtmProxy);

        /// <summary>
        /// Pastes the DTM copied or cut last below <paramref name="target"/> at <paramref name="index"/> (at the end when -1).
        /// </summary>
        bool Paste(IProjectNode target, int index = -1);

        /// <summary>
        /// The DTM copied or cut last, or null.
        /// </summary>
        IDtmProxy ClipboardNode { get; }

        /// <summary>
        /// Tells the views that the node's tree (e.g. its shown channels) changed.
        /// </summary>
        void ForceTopologyUpdate(IDtmProxy dtmProxy);

        /// <summary>
        /// Asks each channel of the DTM for the devices on its bus; false when none can scan.
        /// </summary>
        bool StartTopologyScan(IDtmProxy dtmProxy);

        /// <summary>
        /// Asks the channel <paramref name="channel"/> of the DTM for the devices on its bus.
        /// </summary>
        bool StartTopologyScan(IDtmProxy dtmProxy, IFdtChannelProxy channel);

        /// <summary>
        /// The standard menu entries of a node, enabled as the node's DTM allows.
        /// </summary>
        IUiMenuManager MenuManager { get; }

        /// <summary>
        /// Tells that the state of a DTM (online, modified) changed.
        /// </summary>
        event EventHandler<DTMStateChangedExEventArgs> DtmStateChangedEx;

        void CloseAllUiControls();

        void CloseProject();

        void PrepareToCloseProject();

        void CreateProject(string projectPath);

        void ForceProjectNodeNameChanged(IProjectNode projectNode);

        bool EnsureIsInitialized(IDtmProxy dtmProxy);

        IDtmProxy GetDtmProxyBySystemTag(string systemTag);

        /// <summary>
        /// The parameter document of the DTM with <paramref name="systemTag"/>.
        /// </summary>
        IDtmParameters GetParameters(string systemTag);

        void LoadProject(IProject project);

        bool RemoveChild(IDtmProxy dtmProxy);

        void SaveCatalog();

        void SaveProject();

        void StartUpdateCatalog();

        /// <summary>
        /// Tells how far a long operation such as the catalog update has come.
        /// </summary>
        event EventHandler<ProgressChangedEventArgs> ProgressChanged;
    }
}
