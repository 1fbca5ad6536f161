using System;
using System.ComponentModel;
using System.Windows.Forms.Integration;
using BelneVel.Interfaces.ImportExportWizard;
using BelneVel.BrisaLio.ConvertAszWizard;

namespace BelneVel.BrisaLio.ConvertAszWizard
{
    /// <summary>
    /// diese Klasse ist der Filter für den Aszprojekt-Import.
    /// </summary>
    public class ConvertAszProjectFilter : IImportExportFilter
    {
        /// <summary>
        /// The wizard only moves StartPage → SelectAszPage → FinishPage and back. Only
        /// SelectAszPage can finish, and FinishPage is reached after a conversion.
        /// </summary>
        internal enum WizardStates
        {
            StartPage,
            SelectAszPage,
            FinishPage
        }

        private WizardStates curState;
        private readonly BrisaLioComponent brisaLio;
        private ElementHost wizardPageContainer;
        /// <summary>
        /// Created lazily on first use. Close and the start page drop it, so the next page that
        /// needs it gets a fresh host.
        /// </summary>
        ElementHost WizardPageContainer
        {
            get
            {
                if (wizardPageContainer == null)
                {
                    wizardPageContainer = new ElementHost();
                    wizardPageContainer.AutoSize = true;
                    wizardPageContainer.Dock = System.Windows.Forms.DockStyle.Fill;
                }
                return wizardPageContainer;
            }
        }

        /// <summary>
        /// Only drops the reference. CurrentPage then returns null until SetPage creates a new host
        /// through WizardPageContainer.
        /// </summary>
        private void DisposeWizardPageContainer()
        {
            wizardPageContainer = null;
        }

        private readonly ConvertAszViewModel viewModel;

        /// <summary>
        /// Der Konstruktor.
        /// </summary>
        /// <param name="brisaLio"> Die Hauptkomponente, welche die Asz-Datei konvertiert und öffnet. </param>
        public ConvertAszProjectFilter(BrisaLioComponent brisaLio)
        {
            this.brisaLio = brisaLio;
            viewModel = new ConvertAszViewModel();
            // Every view model change, such as a file being selected or validity changing, is
            // passed on as StateChanged so the host asks CanDoFinish and the other flags again.
            viewModel.PropertyChanged += ViewModelPropertyChanged;
        }

        private void ViewModelPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            FireStateChanged();
        }

        /// <summary>
        /// Wird aufgerufen, wenn sich der Status ändert.
        /// Untersützt werden dabei die Properties CanDoFinish, CanDoNext, CanDoPrevious, CurrentPage
        /// </summary>
        public event EventHandler StateChanged;

        /// <summary>
        /// Gibt an, ob das derzeitige Paket vollständig ist und ein <see cref="Finish"/> durchgeführt werden
        /// kann.
        /// </summary>
        public bool CanDoFinish
        {
            get
            {
                // Finish needs the selection page and a source file that existed when it was
                // chosen.
                return curState == WizardStates.SelectAszPage && viewModel.IsValid;
            }
        }

        /// <summary>
        /// Gibt an, ob eine Weiterschalten ab der jetzigen Seite möglich ist.
        /// </summary>
        public bool CanDoNext
        {
            get
            {
                return curState != WizardStates.FinishPage;
            }
        }

        /// <summary>
        /// Gibt an, ob ein Wechsel auf die vorige Seite möglich ist.
        /// </summary>
        public bool CanDoPrevious
        {
            get
            {
                // No step back from FinishPage, because by then the project has already been
                // converted and opened.
                return curState != WizardStates.StartPage && curState != WizardStates.FinishPage;
            }
        }

        /// <summary>
        /// Gibt die aktuell derzeitige Seite an.
        /// </summary>
        public System.Windows.Forms.Control CurrentPage => wizardPageContainer;

        /// <summary>
        /// Der Name dieses Import/Export-Filters.
        /// </summary>
        public string FormatName => nameof(ConvertAszProjectFilter);

        /// <summary>
        /// Gibt an, ob bei einem Nextpage auch ein Finish ausgeführt werden muss. Diese Eigenschaft wird aktiv
        /// verwendet, um die Texte des GUI's auf Finish zu ändern und nicht mehr auf Next um den Benutzer damit
        /// auf die Finishaktion hinzuweisen.
        /// </summary>
        public bool IsFinished { get; private set; }

        /// <summary>
        /// Gibt an, ob die gerade aufgerufene Seite bereits die letzte Seite mit den Formulareingaben ist.
        /// </summary>
        public bool IsLastPage { get; private set; }

        /// <summary>
        /// Die möglichem übergebenen Parameter in Form von folgendem Array:
        /// 0: Der Name der Quelldatei 
        /// </summary>
        public object[] Parameters
        {
            get
            {
                // Element 0 is the source file name. The getter always returns a new one-element
                // array.
                return new object[] { viewModel.SourceFileName };
            }
            set
            {
                // Only element 0 is read. Null or empty keeps the current selection, and a path
                // that does not exist makes the view model throw ArgumentException.
                var sourceFileName = value[0] as string;
                if (!string.IsNullOrEmpty(sourceFileName))
                {
                    viewModel.SourceFileName = sourceFileName;
                }
            }
        }

        public ImportExportPrecondition Precondition
        {
            // Both precondition flags are combined, so the filter declares both cases named by
            // them.
            get { return ImportExportPrecondition.PackageOpenedWithoutActiveWorkspace | ImportExportPrecondition.PackageNotOpenedWithoutActiveWorkspace; }
        }

        /// <summary>
        /// Wird aufgerufen, wenn der Abbruch des gesamten Prozesses gewünscht ist.
        /// </summary>
        public void Cancel()
        {
            Close();
        }

        /// <summary>
        /// Wird ausgeführt, wenn das gesamte Objekt geschlossen werden soll und der Wizard manuell (also nicht
        /// beim Finish) geschlossen wird.
        /// </summary>
        public void Close()
        {
            // Resets the page state but keeps the view model, so the last chosen source file is
            // still selected when the wizard is opened again.
            curState = WizardStates.StartPage;
            DisposeWizardPageContainer();
            IsLastPage = false;
            IsFinished = false;
        }

        /// <summary>
        /// Diese Methode wird ausgeführt, wenn der Benutzer die gesamte Aktion beenden und erledigen will.
        /// Tritt dabei ein Fehler auf, wird nicht fortgesetzt.
        /// </summary>
        public void Finish()
        {
            // If conversion fails, this throws and no later step runs. The wizard stays on the
            // selection page and IsFinished stays false.
            if (!brisaLio.ConvertAndOpenAszFile(viewModel.SourceFileName))
            {
                throw new InvalidOperationException(string.Format(Properties.Resources.ErrorAszConverting, viewModel.SourceFileName));
            }
            // Must run before SetPage, because FinishPage copies the file names once in its
            // constructor.
            viewModel.TargetFileName = brisaLio.AtomsServices.ObjectStore.Solution.ConnectionString;
            SetPage(WizardStates.FinishPage);
            // Set after SetPage, so the StateChanged raised inside SetPage still sees IsFinished
            // as false.
            IsFinished = true;
        }

        /// <summary>
        /// Wird aufgerufen, um den Wizard vorwärts zu schalten.
        /// </summary>
        public void NextPage()
        {
            // Calling this on FinishPage throws ArgumentOutOfRangeException, which matches
            // CanDoNext being false there.
            switch (curState)
            {
                case WizardStates.StartPage:
                    curState = WizardStates.SelectAszPage;
                    break;
                case WizardStates.SelectAszPage:
                    Finish();
                    curState = WizardStates.FinishPage;
                    FireStateChanged();
                    return;
                default:
                    throw new ArgumentOutOfRangeException();
            }
            SetPage(curState);
        }

        private void FireStateChanged()
        {
            if (StateChanged != null)
            {
                StateChanged(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// Wird aufgerufen, um den Wizard rückwärts zu schalten.
        /// </summary>
        public void PreviousPage()
        {
            // On StartPage the state stays unchanged, but SetPage still runs and raises
            // StateChanged.
            switch (curState)
            {
                case WizardStates.SelectAszPage:
                    curState = WizardStates.StartPage;
                    break;
                case WizardStates.FinishPage:
                    curState = WizardStates.SelectAszPage;
                    break;
            }
            SetPage(curState);
        }

        private void SetPage(WizardStates newPage)
        {
            // IsLastPage is true only while the selection page is shown.
            IsLastPage = false;
            switch (newPage)
            {
                case WizardStates.StartPage:
                    // The start page has no control, so CurrentPage is null there.
                    DisposeWizardPageContainer();
                    break;
                case WizardStates.SelectAszPage:
                    // A new page is built on every visit. Because it shares the one view model,
                    // the chosen file survives going back and forward.
                    var selectAszFilePage = new SelectAszFilePage();
                    selectAszFilePage.DataContext = viewModel;

                    WizardPageContainer.Child = selectAszFilePage;
                    IsLastPage = true;
                    break;
                case WizardStates.FinishPage:
                    // FinishPage takes a snapshot of the view model. Later changes to the names
                    // are not shown.
                    var finishPage = new FinishPage(viewModel);
                    WizardPageContainer.Child = finishPage;
                    break;
            }
            // Raised after the page has been replaced, so listeners read the new CurrentPage.
            FireStateChanged();
        }
    }
}
