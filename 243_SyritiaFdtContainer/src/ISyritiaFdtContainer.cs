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

        event EventHandler<ProjectSavedEventArgs> ProjectSaved;

        event EventHandler<ProjectClosingEventArgs> ProjectClosing;

        event EventHandler<ProjectClosedEventArgs> ProjectClosed;

        event EventHandler<ProjectNodeNameChangedEventsArgs> ProjectNodeNameChanged;

        event EventHandler<TopologyChangedEventArgs> TopologyChanged;

        event EventHandler<ParameterChangedEventArgs> ParameterChanged;

        event EventHandler<ProjectChangedEventArgs> ProjectChanged;

        IDtmCatalog DtmCatalog { get; }

        bool IsWorkInProgress { get; set; }

        bool ShowDtmControls { get; set; }

        IProject Project { get; }

        ISite Site { get; }

        bool AddChild(IProjectNode parent, IDtmProxy child);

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
