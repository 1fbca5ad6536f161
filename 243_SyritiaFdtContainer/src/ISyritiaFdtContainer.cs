using System;
using System.ComponentModel;
using Syritia.Fdt.Container.XmlWrapper;

namespace Syritia.Fdt.Container
{
    /// <summary>
    /// The FDT frame application with its project and DTM catalog.
    /// </summary>
    public interface ISyritiaFdtContainer
    {
        event EventHandler<CatalogUpdatedEventArgs> CatalogUpdated;

        event EventHandler<ProjectCreatedEventArgs> ProjectCreated;

        event EventHandler<ProjectLoadedEventArgs> ProjectLoaded;

        event EventHandler<ProjectLoadedEventArgs> ProjectLoadedSilent;

        IDtmCatalog DtmCatalog { get; }

        IProject Project { get; }

        ISite Site { get; }

        void AddChild(IProjectNode parent, IDtmProxy child);

        void CloseProject();

        void CreateProject(string projectPath);

        bool EnsureIsInitialized(IDtmProxy dtmProxy);

        IDtmProxy GetDtmProxyBySystemTag(string systemTag);

        void LoadProject(IProject project);

        bool RemoveChild(IDtmProxy dtmProxy);

        void SaveCatalog();

        void SaveProject();

        void StartUpdateCatalog();
    }
}
