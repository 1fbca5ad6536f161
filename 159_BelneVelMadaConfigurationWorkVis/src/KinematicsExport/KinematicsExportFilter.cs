/*
 * Drives a four-step export wizard for kinematic machines, tools or generic objects from the
 * current cell: start page, element selection, export path and result. The host calls NextPage,
 * PreviousPage, Finish and Cancel, and each step change runs SetPage, which lazily creates a
 * KinematicsExportModel and puts the matching WPF page into a reused ElementHost. StateChanged is
 * then raised so the host re-reads the CanDo flags, and the model forwards its own changes through
 * FireStateChanged. Finish exports through the model, moves to the result page and reloads the
 * catalog in the open solution when it was the export target.
 */
using Syritia.ObjectStore;
using Syritia.ObjectStore.Model;
using BelneVel.AtomsServicesInterfaces;
using BelneVel.Interfaces.ImportExportWizard;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Forms;
using System.Windows.Forms.Integration;

namespace BelneVel.MadaConfiguration.WorkVisual.KinematicsExport
{
    public class KinematicsExportFilter : IImportExportFilter
    {
        private readonly IServiceProvider serviceProvider;

        private ElementHost elementHost;
        private KinematicsExportModel viewModel;
        private bool finished;

        public ExportTypeFilters Filter { get; set; }

        public KinematicsExportFilter(IServiceProvider serviceProvider, ExportTypeFilters filter)
        {
            this.Filter = filter;
            this.serviceProvider = serviceProvider;
            // The start page has no hosted control, so CurrentPage stays null until NextPage runs
            // SetPage.
            State = ExporterState.StartPage;

            if (viewModel == null)
            {
                IAtomsServices atomsServices = (IAtomsServices)serviceProvider.GetService(typeof(IAtomsServices));
                viewModel = new KinematicsExportModel(serviceProvider, this, atomsServices.TheCell, Filter);
                // Every model property change re-raises StateChanged so the wizard buttons are
                // evaluated again.
                viewModel.PropertyChanged += (sender, args) => FireStateChanged();
            }
        }

        #region IImportExporterState members

        public bool CanDoFinish
        {
            // Finish is offered only on the path page, and only when the model finds the target
            // directory.
            get { return State == ExporterState.SelectExportPath && viewModel.CanDoFinish(); }
        }

        public bool CanDoNext
        {
            get
            {
                // On the selection page, Next needs at least one checked node in the tree.
                if (State == ExporterState.SelectElements && !viewModel.CanDoNext()) return false;
                if (State == ExporterState.SelectControllers)
                {
                    if (viewModel == null || viewModel.Controllers == null)
                        return false;
                }

                // After a successful Finish, Next stays disabled on every page except the start
                // page.
                return State == ExporterState.StartPage || !IsFinished;
            }
        }

        public bool CanDoPrevious
        {
            get
            {
                if (State == ExporterState.StartPage)
                    return false;
                // When the wizard was opened with preselected objects in Parameters, going back
                // from the selection page to the start page is blocked.
                if (State == ExporterState.SelectElements && Parameters != null)
                    return false;
                return State != ExporterState.Finished;
            }
        }

        public Control CurrentPage => elementHost;

        public string FormatName
        {
            get
            {
                // The first matching flag wins, so a filter that contains All reports the generic
                // name even when other flags are also set; a filter with none of the three flags
                // throws.
                if ((Filter & ExportTypeFilters.All) == ExportTypeFilters.All)
                    return "GenericObjectExport";
                if ((Filter & ExportTypeFilters.Machines) == ExportTypeFilters.Machines)
                    return "KinematicMachineExport";
                if ((Filter & ExportTypeFilters.Tools) == ExportTypeFilters.Tools)
                    return "ToolExport";

                throw new ArgumentOutOfRangeException();

            }
        }

        public bool IsFinished
        {
            get { return finished; }
            private set
            {
                finished = value;
                // StateChanged fires on every assignment, even when the value stays the same.
                FireStateChanged();
            }
        }

        public bool IsLastPage => State == ExporterState.SelectExportPath;

        public object[] Parameters { get; set; }

        public ImportExportPrecondition Precondition => ImportExportPrecondition.CellIsRequired;

        internal ExporterState State { get; set; }

        public event EventHandler StateChanged;

        public void Cancel()
        {
            Close();
        }

        public void Close()
        {
            // Dropping the model and the host here makes the next SetPage build a fresh model,
            // with a new default path and a new node tree.
            State = ExporterState.StartPage;
            IsFinished = false;
            viewModel = null;
            elementHost = null;
        }

        public void Finish()
        {
            // Export either returns true or throws, so on failure the wizard stays on the path
            // page and the exception goes to the caller.
            if (viewModel.Export())
            {
                IsFinished = true;
                // Moves from SelectExportPath to Finished, which shows the result page.
                NextPage();
                // If catalog is already in solution, reload it to have the exported object in the object tree
                ReloadCatalog();
            }
        }

        public void NextPage()
        {
            switch (State)
            {
                case ExporterState.StartPage:
                    State = ExporterState.SelectElements;
                    break;
                case ExporterState.SelectElements:
                    State = ExporterState.SelectExportPath;
                    break;
                case ExporterState.SelectExportPath:
                    State = ExporterState.Finished;
                    break;
                default:
                    // Next from Finished is not a valid step and throws.
                    throw new ArgumentOutOfRangeException();
            }
            SetPage();
            FireStateChanged();
        }

        public void PreviousPage()
        {
            switch (State)
            {
                case ExporterState.StartPage:
                    return;
                case ExporterState.SelectElements:
                    State = ExporterState.StartPage;
                    break;
                case ExporterState.SelectExportPath:
                    State = ExporterState.SelectElements;
                    break;
                case ExporterState.Finished:
                    // Previous from the result page goes back to the start page, not to the path
                    // page.
                    State = ExporterState.StartPage;
                    break;
                default:
                    throw new ArgumentOutOfRangeException();
            }
            SetPage();
            FireStateChanged();
        }

        #endregion IImportExporterState members

        public void FireStateChanged()
        {
            if (StateChanged != null)
                StateChanged(this, EventArgs.Empty);
        }

        private void ReloadCatalog()
        {
            IObjectStore objectStore = serviceProvider.GetService(typeof(IObjectStore)) as IObjectStore;
            if (objectStore != null)
            {
                IDictionary<string, ICatalog> catalogs = objectStore.Solution.Catalogs;
                // A catalog is reloaded only when it has the exported name and its connection
                // string equals the export path; a catalog with the same name stored elsewhere is
                // left alone.
                if (catalogs.ContainsKey(viewModel.ExportedCatalogName))
                {
                    var catalog = catalogs[viewModel.ExportedCatalogName];
                    if (((Syritia.Internal.ObjectStore.Model.AutomationRoot)catalog).ConnectionString == viewModel.ExportPath)
                    {
                        // Catalog is already in solution => force re-load
                        objectStore.Solution.RemoveCatalog(catalog);
                        objectStore.Solution.AddCatalog(viewModel.ExportPath);
                    }
                }

            }
        }

        private void SetPage()
        {
            if (viewModel == null)
            {
                IAtomsServices atomsServices = (IAtomsServices)serviceProvider.GetService(typeof(IAtomsServices));
                viewModel = new KinematicsExportModel(serviceProvider, this, atomsServices.TheCell, Filter);
                viewModel.PropertyChanged += (sender, args) => FireStateChanged();
            }

            FrameworkElement newView;

            switch (State)
            {
                case ExporterState.StartPage:
                    elementHost = null;
                    return;
                case ExporterState.SelectElements:
                    // The node tree is rebuilt every time this page is entered, so earlier checks
                    // are discarded and the preselection from Parameters is applied again.
                    viewModel.InitializeControllers(Parameters);
                    newView = new SelectElementsPage();
                    break;
                case ExporterState.SelectExportPath:
                    newView = new SelectExportPathPage();
                    break;
                case ExporterState.Finished:
                    newView = new KinematicsExportResultPage();
                    break;
                default:
                    throw new ArgumentOutOfRangeException();
            }
            var exportPage = newView;
            exportPage.DataContext = viewModel;

            // One ElementHost serves all pages and only its child is swapped, so the host keeps
            // showing the same control object.
            if (elementHost == null)
            {
                elementHost = new ElementHost();
            }
            elementHost.Child = exportPage;
            elementHost.AutoSize = true;
            elementHost.Dock = DockStyle.Fill;
        }
    }
}
