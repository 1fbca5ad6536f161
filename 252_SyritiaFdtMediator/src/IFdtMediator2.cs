using System.ComponentModel;
using System.IO;
using Syritia.Fdt.Container;

namespace Syritia.Fdt.Mediator
{
    /// <summary>
    /// The FDT mediator service: opens, saves and closes the FDT project of the solution and keeps the DTM catalog.
    /// </summary>
    public interface IFdtMediator2
    {
        ActiveControlType ActiveControl { set; }

        bool DTMCatalogShowGroupBars { get; }

        bool InteractiveMode { set; }

        bool IsProjectChanged { get; }

        bool IsProjectOpen { get; }

        string ProjectFileExtension { get; }

        string ProjectFilePath { get; }

        IProjectNode SelectedNode { set; }

        bool UniqueNamesAlwaysOn { set; }

        bool UseUniqueNames { get; set; }

        string XmlSchemaDirectory { get; }

        /// <summary>
        /// Closes the open project; true when it is closed.
        /// </summary>
        bool CloseProject();

        ISyritiaFdtContainer CreateFdtContainer(UserLevel userLevel, ISite site);

        bool IsNewDTMInstalled();

        /// <summary>
        /// Creates a new, unsaved project; true when it is created.
        /// </summary>
        bool NewProject();

        bool OpenProject(string projectFilePath);

        void SaveProject(string projectFilePath);

        void SaveProject(Stream stream);

        void SilentUpdateCatalog(bool silent);
    }
}
