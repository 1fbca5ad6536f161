/*
 * Runs a partial-project export wizard as a state machine that moves from StartPage through
 * SelectControllers, SelectElements and SelectExportPath to Finished. NextPage and PreviousPage
 * change State, then SetPage builds the WPF page for that state and hosts it in a Windows Forms
 * ElementHost, which the host reads through CurrentPage. Every page shares one
 * PartialExporterModel, created on the first page that needs it and dropped by Close. StateChanged
 * tells the host to read CanDoNext, CanDoPrevious, CanDoFinish and IsLastPage again. Finish and
 * SetExportPathAndFinish run the export and, only if it succeeds, advance to the success page.
 */
using System;
using System.Windows.Controls;
using System.Windows.Forms.Integration;
using BelneVel.AtomsServices;
using BelneVel.AtomsServicesInterfaces;
using BelneVel.Interfaces.ImportExportWizard;
using BelneVel.PartialProjectHandler.Contracts;
using IWin32Window = System.Windows.Forms.IWin32Window;

namespace BelneVel.PartialProjectHandler.ExportWizard
{
    public class PartialExportFilter : IPartialImportExportFilter
    {
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        private readonly IServiceProvider serviceProvider;
        private ElementHost elementHost;

        private bool finished;
        private bool isDisposed;
        private PartialExporterModel viewModel;

        public PartialExportFilter(IServiceProvider serviceProvider)
        {
            this.serviceProvider = serviceProvider;
            State = ExporterState.StartPage;
        }

        internal enum ExporterState
        {
            StartPage,
            SelectElements,
            Finished,
            SelectExportPath,
            SelectControllers
        }

        public event EventHandler StateChanged;

        public bool CanDoFinish
        {
            // The && returns false before viewModel is touched on any other page; on
            // SelectExportPath the model already exists because SetPage created it on an earlier
            // page.
            get { return State == ExporterState.SelectExportPath && viewModel.CanDoFinish(); }
        }

        public bool CanDoNext
        {
            get
            {
                // Each page has its own gate. SelectElements asks the model, and SelectControllers
                // needs a chosen controller. Otherwise, Next stays enabled until the export has
                // finished, and it is always enabled on StartPage.
                if (State == ExporterState.SelectElements && !viewModel.CanDoNext()) return false;
                if (State == ExporterState.SelectControllers)
                {
                    if (viewModel == null || viewModel.SelectedController == null)
                        return false;
                }

                return State == ExporterState.StartPage || !IsFinished;
            }
        }

        public bool CanDoPrevious
        {
            get { return State != ExporterState.StartPage && State != ExporterState.Finished; }
        }

        public System.Windows.Forms.Control CurrentPage
        {
            get { return elementHost; }
        }

        public string FormatName
        {
            get { return "PartialExportFilter"; }
        }

        public bool IsFinished
        {
            get => finished;
            private set
            {
                // The setter raises StateChanged, so Close and a successful export both refresh
                // the host's buttons.
                finished = value;
                FireStateChanged();
            }
        }

        public bool IsLastPage
        {
            get { return (State == ExporterState.SelectExportPath); }
        }

        public object[] Parameters
        {
            // Parameters are ignored, and the getter always returns null.
            get => null;
            set { }
        }

        public ImportExportPrecondition Precondition
        {
            get { return (ImportExportPrecondition.Application | ImportExportPrecondition.Project); }
        }

        internal ExporterState State { get; set; }

        public void Cancel()
        {
            Close();
        }

        public void Close()
        {
            // This resets the wizard so the next run starts clean: the model is rebuilt by the
            // next SetPage and the host is created again.
            State = ExporterState.StartPage;
            IsFinished = false;
            viewModel = null;
            elementHost = null;
        }

        public void Finish()
        {
            // A failed export leaves the wizard on the export-path page so the user can retry.
            if (viewModel.DoExport())
            {
                IsFinished = true;
                NextPage();
            }
        }

        /// <summary>
        /// Runs the same steps as Finish but sets the location and name first, so the export can
        /// finish without that page's input.
        /// </summary>
        public void SetExportPathAndFinish(String path, String name)
        {
            viewModel.ExportLocation = path;
            viewModel.ExportName = name;
            if (!viewModel.DoExport()) return;
            IsFinished = true;
            NextPage();
        }


        public void NextPage()
        {
            switch (State)
            {
                case ExporterState.StartPage:
                    State = ExporterState.SelectControllers;
                    break;

                case ExporterState.SelectControllers:
                    State = ExporterState.SelectElements;
                    break;

                case ExporterState.SelectElements:
                    State = ExporterState.SelectExportPath;
                    break;

                case ExporterState.SelectExportPath:
                    State = ExporterState.Finished;
                    break;

                default:
                    // Finished has no next page, so calling NextPage there throws.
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

                case ExporterState.SelectControllers:
                    State = ExporterState.StartPage;
                    break;

                case ExporterState.SelectElements:
                    State = ExporterState.SelectControllers;
                    break;

                case ExporterState.SelectExportPath:
                    State = ExporterState.SelectElements;
                    break;

                // Going back from the success page restarts the wizard at StartPage rather than
                // returning to the export-path page.
                case ExporterState.Finished:
                    State = ExporterState.StartPage;
                    break;

                default:
                    throw new ArgumentOutOfRangeException();
            }
            
            SetPage();
            FireStateChanged();
        }

        public void FireStateChanged()
        {
            StateChanged?.Invoke(this, EventArgs.Empty);
        }

        protected void Dispose(bool disposing)
        {
            try
            {
                // A second Dispose returns at once, and the finally block still records the
                // instance as disposed.
                if (isDisposed)
                    return;

                if (disposing)
                    if (elementHost != null)
                        elementHost.Dispose();
            }
            finally
            {
                isDisposed = true;
            }
        }

        private void SetPage()
        {
            System.Windows.FrameworkElement page;
            switch (State)
            {
                case ExporterState.StartPage:
                    // StartPage has no WPF page, so CurrentPage returns null on this page.
                    elementHost = null;
                    return;

                case ExporterState.SelectControllers:
                    page = new SelectControllersPage();
                    break;

                case ExporterState.SelectElements:
                    // This uses the model created when the SelectControllers page was shown,
                    // because the creation step below runs only after this switch.
                    viewModel.InitControllers();
                    page = new SelectElementsPage();
                    break;

                case ExporterState.SelectExportPath:
                    page = new SelectExportLocationPage();
                    break;

                case ExporterState.Finished:
                    page = new PartialExportSuccessfulPage();
                    break;

                default:
                    throw new ArgumentOutOfRangeException();
            }
            if (viewModel == null)
            {
                var cell =
                    serviceProvider.GetServiceSafe<IAtomsServices>().TheCell;
                viewModel = new PartialExporterModel(serviceProvider, this, cell);
                // Any change in the model raises StateChanged again, so selections made in a page
                // update the wizard buttons.
                viewModel.PropertyChanged += (sender, args) => FireStateChanged();
            }

            page.DataContext = viewModel;

            // One ElementHost is reused across pages, and only its Child is swapped.
            if (this.elementHost == null)
                this.elementHost = new ElementHost();

            this.elementHost.Child = page;
            this.elementHost.AutoSize = true;
            this.elementHost.Dock = System.Windows.Forms.DockStyle.Fill;
        }
    }
}
