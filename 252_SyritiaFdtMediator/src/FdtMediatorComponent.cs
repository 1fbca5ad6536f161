using System;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Runtime.Serialization;
using BelneVel.Dtms.Common.Xml.FDTUserInformationSchema;
using Syritia.Components;
using Syritia.Fdt.Container;

namespace Syritia.Fdt.Mediator
{
    /// <summary>
    /// The FDT mediator component: keeps the FDT container of the solution (offered as the service
    /// <see cref="ISyritiaFdtContainer"/>) with the DTM catalog, opens, saves and closes its project files, and creates
    /// further containers on the same catalog; the project files are read and written for others by the service
    /// <see cref="IStorageHandler"/>.
    /// </summary>
    public class FdtMediatorComponent : SyritiaComponent, IFdtMediator2, IServiceProvider, IFdtMediatorDeactivatedMenuEntry
    {
        private readonly StorageHandler storageHandler = new StorageHandler();
        private DtmCatalog catalog;
        private SyritiaFdtContainer container;

        public ActiveControlType ActiveControl { private get; set; }

        public bool DTMCatalogShowGroupBars
        {
            get { return false; }
        }

        public bool InteractiveMode { private get; set; }

        public bool IsProjectChanged
        {
            get { return this.Container.Project != null && this.Container.Project.ProjectChanged; }
        }

        public bool IsProjectOpen
        {
            get { return this.Container.Project != null; }
        }

        public string ProjectFileExtension
        {
            get { return ".fdt"; }
        }

        public string ProjectFilePath { get; private set; }

        public IProjectNode SelectedNode { private get; set; }

        public bool UniqueNamesAlwaysOn { private get; set; }

        public bool UseUniqueNames { get; set; }

        public string XmlSchemaDirectory
        {
            get { return FdtPaths.XmlSchemaPath; }
        }

        /// <summary>
        /// The container of the solution, created on first use.
        /// </summary>
        public SyritiaFdtContainer Container
        {
            get { return this.container ?? (this.container = (SyritiaFdtContainer)this.CreateFdtContainer(UserLevel.Engineer, this.Site)); }
        }

        private DtmCatalog Catalog
        {
            get { return this.catalog ?? (this.catalog = DtmCatalog.Load()); }
        }

        public bool CloseProject()
        {
            this.Container.CloseProject();
            this.ProjectFilePath = null;
            return this.Container.Project == null;
        }

        /// <summary>
        /// A container for <paramref name="site"/> on the mediator's DTM catalog; its DTMs are configured for the user level
        /// (none: observer, any other: planning engineer, the manufacturer's own levels as its service).
        /// </summary>
        public ISyritiaFdtContainer CreateFdtContainer(UserLevel level, ISite site)
        {
            bool oemService = level == UserLevel.Vendor || level == UserLevel.Internal;
            return new SyritiaFdtContainer(site, level == UserLevel.None ? userLevel.observer : userLevel.planningEngineer, oemService, this.Catalog);
        }

        /// <summary>
        /// True when the program folder holds a DTM device type the catalog does not list.
        /// </summary>
        public bool IsNewDTMInstalled()
        {
            return DtmCatalog.Scan(AppDomain.CurrentDomain.BaseDirectory).Any(installed => !this.Catalog.DtmTypes.Any(
                known => known.ClassId == installed.ClassId && known.XmlDtmInfo == installed.XmlDtmInfo));
        }

        public bool NewProject()
        {
            this.Container.CreateProject(null);
            this.ProjectFilePath = null;
            return this.Container.Project != null;
        }

        /// <summary>
        /// Opens a project file; false when there is none or it holds no FDT project.
        /// </summary>
        public bool OpenProject(string projectFilePath)
        {
            if (!File.Exists(projectFilePath))
            {
                return false;
            }

            IProject project;
            try
            {
                using (Stream stream = File.OpenRead(projectFilePath))
                {
                    project = FdtProject.Load(stream);
                }
            }
            catch (SerializationException)
            {
                return false;
            }
            catch (InvalidCastException)
            {
                return false;
            }

            this.Container.LoadProject(project);
            this.Container.ProjectPath = projectFilePath;
            this.ProjectFilePath = projectFilePath;
            return true;
        }

        /// <summary>
        /// The DTMs save their data and the project is written to the file, which becomes the project's file.
        /// </summary>
        public void SaveProject(string projectFilePath)
        {
            this.Container.ProjectPath = projectFilePath;
            this.Container.SaveProject();
            this.ProjectFilePath = projectFilePath;
        }

        public void SaveProject(Stream stream)
        {
            string path = this.Container.ProjectPath;
            this.Container.ProjectPath = null;
            try
            {
                this.Container.SaveProject();
            }
            finally
            {
                this.Container.ProjectPath = path;
            }

            FdtProject.Save(this.Container.Project, stream);
        }

        /// <summary>
        /// Looks for the installed DTMs now and keeps the catalog for the next run.
        /// </summary>
        public void SilentUpdateCatalog(bool silent)
        {
            this.Container.UpdateCatalog();
            this.Container.SaveCatalog();
        }

        /// <summary>
        /// The mediator switches off no context menu entry of a DTM: all stay as the DTM and the user's rights allow.
        /// </summary>
        public System.Collections.Generic.ICollection<string> GetDeactivatedMenuEntriesforDtm(string progId)
        {
            return new System.Collections.Generic.List<string>();
        }

        object IServiceProvider.GetService(Type serviceType)
        {
            if (serviceType == typeof(IStorageHandler))
            {
                return this.storageHandler;
            }

            return serviceType == typeof(ISyritiaFdtContainer) ? this.Container : null;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                this.container?.Dispose();
            }

            base.Dispose(disposing);
        }
    }
}
