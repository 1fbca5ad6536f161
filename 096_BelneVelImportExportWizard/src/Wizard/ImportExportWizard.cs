/*
 * Hosts a Windows Forms wizard dialog that swaps pages inside placeholderPanel as the user moves
 * through an import/export filter. It starts on a StartPage listing the providers, and choosing
 * one sets ActiveFilter, whose StateChanged event triggers UpdateUI. NextPage, PreviousPage and
 * Finish each remember the old page and call into the filter. They then take the filter's
 * CurrentPage, or an ErrorPage built from any exception, and refresh through UpdatePage and
 * UpdateUI. UpdateUI derives every button's state from the filter and shows any unmet precondition
 * as a warning on the start page. Services, the object store and icons are fetched lazily and
 * cached in fields.
 */
#region Using Directives

using System;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Drawing;
using System.Globalization;
using System.Linq;
using System.Windows.Forms;
using Syritia.ObjectStore;
using Syritia.UIFramework;
using BelneVel.AtomsServices;
using BelneVel.Atoms.KinematicMachine;
using BelneVel.Atoms.Device;
using BelneVel.CoreUtil.ExceptionHandling;
using BelneVel.Interfaces.ImportExportWizard;
using BelneVel.SafetyConfig.WorkVisualImpl;
using BelneVel.AtomsServicesInterfaces;

#endregion

namespace BelneVel.ImportExportWizard.Wizard
{
    [ToolboxItem(false)]
    public partial class ImportExportWizard : Form
    {
        #region Fields

        /// <summary>
        /// The context to access the active device controller.
        /// </summary>
        private readonly IContext DeviceControllerContext;

        // Brief:
        // Keep a reference to the owner of this UI.
        private readonly ImportExportComponent component;

        // Brief:
        // The current filter that is used.
        private IImportExportFilter activeFilter;

        // Brief:
        // The current diplayed wizard page.
        private Control currentPage;

        // Brief:
        // A cached error icon to avoid recreating it all the time.
        private Bitmap errorIcon;

        // Brief:
        // Cached reference to the object store.
        private IObjectStore objectStore;

        // Brief:
        // The start page.
        private StartPage startPage;

        // Brief:
        // A cached warning icon to avoid recreating it all the time.
        private Bitmap warningIcon;

        // Access to the Atoms services.
        private IAtomsServices atomsServices;

        #endregion

        #region Construction

        /// <summary>
        /// Create a new ImportExportWizard.
        /// </summary>
        public ImportExportWizard(ImportExportComponent cmp)
        {
            // InitializeComponent must run first because the next lines use placeholderPanel, and
            // UpdateUI sets the designer-created buttons.
            InitializeComponent();

            DeviceControllerContext = ImportExportComponent.UIFramework.GetContext("BelneVel.ActiveDeviceController");
            component = cmp;
            // Building the StartPage assigns its binding source's DataSource, which raises
            // OnSelectedFilterChanged and can already set ActiveFilter for the current provider.
            // The startPage field is still null during that call, so the UpdateUI there skips the
            // warning, and the UpdateUI below fills it in.
            startPage = new StartPage(this);
            currentPage = startPage;
            placeholderPanel.Controls.Add(currentPage);
            currentPage.Dock = DockStyle.Fill;
            UpdateUI();

            // Format the first tabstop for better accessibility
            placeholderPanel.TabIndex = 0;
        }

        #endregion

        #region Properties

        /// <summary>
        /// Retrieve or set the current filter.
        /// </summary>
        public IImportExportFilter ActiveFilter
        {
            get => activeFilter;
            set
            {
                // Reassigning the same filter does nothing, so it cannot subscribe StateChanged
                // twice.
                if (activeFilter == value) return;
                // The old filter is detached before the swap so its state changes no longer
                // refresh this form.
                if (activeFilter != null) activeFilter.StateChanged -= OnFilterStateChanged;
                activeFilter = value;
                // Clearing the filter returns before UpdateUI. Restart and SetImportExportFilter
                // refresh the UI themselves afterwards, and CloseWizard closes the form.
                if (activeFilter == null) return;
                // The window title is the component's DisplayNames entry for the format name if
                // one exists, otherwise the format name looked up as a resource string.
                if (component.DisplayNames.ContainsKey(activeFilter.FormatName))
                    Text = component.DisplayNames[activeFilter.FormatName];
                else
                    Text = component.CommonResourceService.GetString(activeFilter.FormatName);
                if (activeFilter != null) activeFilter.StateChanged += OnFilterStateChanged;
                UpdateUI();
            }
        }

        /// <summary>
        /// Determine whether the filter is ready to finish.
        /// </summary>
        public bool CanDoFinish => ActiveFilter != null && ActiveFilter.CanDoFinish;

        /// <summary>
        /// Return the enabled / disabled state of the cancel button.
        /// </summary>
        public bool CanDoClose
        {
            get
            {
                // A filter that does not implement ISupportCancel can always be closed; any other
                // filter decides through CanCancel.
                var cancel = ActiveFilter as ISupportCancel;
                return cancel == null || cancel.CanCancel;
            }
        }

        /// <summary>
        /// Return the enabled / disabled state of the next button.
        /// </summary>
        public bool CanDoNext
        {
            get
            {
                // An error page blocks moving forward whatever the filter reports.
                if (IsErrorPage) return false;
                if (ActiveFilter == null) return false;

                // Each precondition is combined with the filter's own CanDoNext. None, StartPage
                // and any unlisted value rely on the filter alone.
                switch (ActiveFilter.Precondition)
                {
                    case ImportExportPrecondition.None:
                    case ImportExportPrecondition.StartPage:
                        return ActiveFilter.CanDoNext;
                    case ImportExportPrecondition.ProjectOpen:
                        return ProjectOpen && ActiveFilter.CanDoNext;
                    case ImportExportPrecondition.ProjectClosed:
                        return !ProjectOpen && ActiveFilter.CanDoNext;
                    case ImportExportPrecondition.ActiveDeviceControllerSet:
                        // ActiveDeviceController is non-null only for ImportExportFilterBase
                        // filters whose component has a selected controller, so other filter types
                        // never pass this case.
                        return ActiveDeviceController != null && ActiveFilter.CanDoNext;
                    case ImportExportPrecondition.ProjectOpenOrActiveDeviceControllerSet:
                        // Passes only when no controller is active and a project is open.
                        // Otherwise UpdateUI shows the matching no-active-controller or
                        // project-open warning.
                        return ActiveDeviceController == null && ProjectOpen && ActiveFilter.CanDoNext;
                    case ImportExportPrecondition.ActiveDeviceControllerSetAndKinemaricsMachineAvailable:
                        // The && short-circuits, so KinematicMachineAvailable, which dereferences
                        // ActiveDeviceController, is evaluated only once a controller is present.
                        return ActiveDeviceControllerSet && KinematicMachineAvailable && ActiveFilter.CanDoNext;
                    case ImportExportPrecondition.ProjectOpenWithValidFirmwareVersion:
                        return IsProjectOpenWithValidFirmwareVersion && ActiveFilter.CanDoNext;
                    case ImportExportPrecondition.ProjectHasDeviceControllerAndIsActiveDeviceControllerNotSet:
                        return ProjectHasDeviceControllerAndIsNotActive && ActiveFilter.CanDoNext;
                    default:
                        return ActiveFilter.CanDoNext;
                }
            }
        }

        // returns true if the current atoms device controller provides a valid fw version
        private bool IsProjectOpenWithValidFirmwareVersion => AtomsServices.LocalDeviceController != null
            && ProjectOpen && !string.IsNullOrEmpty(AtomsServices.LocalDeviceController.FirmwareVersion);

        /// <summary>
        /// True when the cell has at least one device controller and the filter has no selected
        /// controller. A null cell or null controller list yields false.
        /// </summary>
        private bool ProjectHasDeviceControllerAndIsNotActive =>
            AtomsServices.TheCell?.DeviceControllers != null &&
            AtomsServices.TheCell.DeviceControllers.Any() &&
            ActiveDeviceController == null;

        /// <summary>
        /// Return the enabled / disabled state of the previous button.
        /// </summary>
        public bool CanDoPrevious => ActiveFilter != null && ActiveFilter.CanDoPrevious;

        /// <summary>
        /// Determine whether to run the wizard with invisibles dialog
        /// </summary>
        public bool SilentRun { get; set; }

        /// <summary>
        /// Determine whether the filter is finished.
        /// </summary>
        public bool IsFinished => !IsErrorPage && (ActiveFilter != null && ActiveFilter.IsFinished);

        /// <summary>
        /// Determine whether this is the last page.
        /// </summary>
        public bool IsLastPage => !IsErrorPage && ActiveFilter != null && ActiveFilter.IsLastPage;

        /// <summary>
        /// Gets the Providers.
        /// </summary>
        public BindingList<ImportExportFilterProvider> Providers => component.Providers;

        #endregion

        #region Private Properties

        private bool ActiveDeviceControllerSet
        {
            get
            {
                return ActiveDeviceController != null;
            }
        }

        private bool KinematicMachineAvailable
        {
            get
            {
                // This throws if no controller is active, so both callers check
                // ActiveDeviceControllerSet first.
                return ActiveDeviceController.ActiveDevices.OfType<IKinematicMachine>().Any();
            }
        }

        // provides the currently active atoms device controller (only supported for specific ImportExportFilterBase derivates)
        private IDeviceController ActiveDeviceController
        {
            get
            {
                // Only ImportExportFilterBase exposes a component with a selected controller;
                // every other filter type reports none.
                if (ActiveFilter is ImportExportFilterBase)
                    return (ActiveFilter as ImportExportFilterBase).Component.SelectedController;

                return null;
            }
        }

        /// <summary>
        /// The icon is loaded on first use. If GetIcon returns null, the lookup repeats on the next
        /// access because ?? sees null again.
        /// </summary>
        private Bitmap ErrorIcon => errorIcon ?? (errorIcon = GetIcon("WindowFailure.Icon"));

        private IObjectStore ObjectStore => objectStore ?? (objectStore = component.ObjectStore);

        private IAtomsServices AtomsServices => atomsServices ?? (atomsServices = component.GetService<IAtomsServices>());

        /// <summary>
        /// Without an object store this is false, so project-open checks fail instead of throwing.
        /// </summary>
        private bool ProjectOpen => ObjectStore != null && ObjectStore.Solution.IsOpen;

        private Bitmap WarningIcon => warningIcon ?? (warningIcon = GetIcon("WindowWarning.Icon"));

        private bool IsErrorPage
        {
            get
            {
                return currentPage != null && currentPage is ErrorPage;
            }
        }

        #endregion


        #region Eventhandling

        /// <summary>
        /// All navigation buttons are hidden while the filter's Finish runs, so none can be clicked
        /// mid-run. UpdateUI at the end sets them again from the filter's new state.
        /// </summary>
        public void Finish()
        {
            var oldPage = currentPage;

            if (ActiveFilter != null)
            {
                try
                {
                    ButtonNext.Visible = false;
                    ButtonFinish.Enabled = false;
                    ButtonFinish.Visible = false;
                    ButtonCancel.Visible = false;
                    ButtonClose.Visible = false;
                    ButtonPrevious.Visible = false;
                    ActiveFilter.Finish();
                    currentPage = ActiveFilter.CurrentPage;
                }
                catch (Exception exception)
                {
                    // Any exception replaces currentPage with an ErrorPage. IsErrorPage then
                    // disables Next and forces IsFinished and IsLastPage to false.
                    SetErrorPage(exception);
                }
            }

            // If the filter returned the same page, UpdatePage removes that control and adds it
            // back.
            UpdatePage(oldPage, currentPage);
            UpdateUI();
        }

        public void NextPage()
        {
            // The check is repeated here because Enter and a list double-click reach NextPage
            // without going through the button's Enabled state.
            if (!CanDoNext)
            {
                return;
            }
            var oldPage = currentPage;

            if (ActiveFilter != null)
            {
                try
                {
                    ActiveFilter.NextPage();
                    // If ActiveFilter became null during the filter's NextPage, the method returns
                    // before touching pages or buttons.
                    if (ActiveFilter == null)
                    {
                        return;
                    }
                    currentPage = ActiveFilter.CurrentPage;
                }
                catch (Exception exception)
                {
                    SetErrorPage(exception);
                }
            }

            UpdatePage(oldPage, currentPage);
            UpdateUI();
        }

        public void PreviousPage()
        {
            var oldPage = currentPage;

            if (ActiveFilter != null)
            {
                try
                {
                    // On an error page, Previous does not step the filter back; it only redisplays
                    // the filter's current page, which leaves the error behind.
                    if (!IsErrorPage) ActiveFilter.PreviousPage();
                    currentPage = ActiveFilter.CurrentPage;
                }
                catch (Exception exception)
                {
                    SetErrorPage(exception);
                }
            }

            // When the filter reports no current page, the start page is shown so the panel is not
            // left empty here.
            if (currentPage == null) currentPage = startPage;

            UpdatePage(oldPage, currentPage);
            UpdateUI();
        }

        /// <summary>
        /// Each restart builds a new StartPage rather than reusing the old one. Its construction
        /// can select the current provider again at once through OnSelectedFilterChanged.
        /// </summary>
        public void Restart()
        {
            if (ActiveFilter != null)
            {
                ActiveFilter.Cancel();
            }

            var oldPage = currentPage;

            ActiveFilter = null;
            currentPage = startPage = new StartPage(this);

            UpdatePage(oldPage, currentPage);
            UpdateUI();
        }

        public void SetImportExportFilter(ImportExportFilterProvider provider)
        {
            // The old filter is unsubscribed and cleared first, so a provider that yields no
            // matching filter leaves the wizard with none.
            if (ActiveFilter != null)
            {
                ActiveFilter.StateChanged -= OnFilterStateChanged;
                ActiveFilter = null;
            }

            if (provider != null)
            {
                var source = component.GetImportExportFilter(provider);
                if (source != null)
                {
                    // The provider may yield several filters. The first whose FormatName equals
                    // the provider's is taken and the rest are ignored.
                    foreach (IImportExportFilter filter in source)
                    {
                        if (filter.FormatName == provider.FormatName)
                        {
                            ActiveFilter = filter;
                            break;
                        }
                    }
                }
            }

            if (ActiveFilter != null)
            {
                // The ActiveFilter setter has already subscribed, so removing before adding leaves
                // exactly one handler attached.
                ActiveFilter.StateChanged -= OnFilterStateChanged;
                ActiveFilter.StateChanged += OnFilterStateChanged;
            }

            UpdateUI();
        }

        /// <summary>
        /// Example: on a last page that is not finished, Next is hidden and Finish shown. Once
        /// IsFinished is true, Close replaces Cancel, and Finish and Previous are hidden.
        /// </summary>
        public void UpdateUI()
        {
            ButtonPrevious.Enabled = CanDoPrevious;
            ButtonNext.Enabled = CanDoNext;
            ButtonNext.Visible = !IsLastPage;
            ButtonFinish.Enabled = CanDoFinish;
            ButtonFinish.Visible = IsLastPage && !IsFinished;
            ButtonCancel.Visible = !IsFinished;
            ButtonCancel.Enabled = CanDoClose;
            ButtonClose.Visible = IsFinished;
            ButtonClose.Enabled = CanDoClose;
            ButtonPrevious.Visible = !IsFinished;

            // Without a filter the StartPage precondition applies, and it produces no message.
            ImportExportPrecondition precondition = ActiveFilter == null
                ? ImportExportPrecondition.StartPage
                : ActiveFilter.Precondition;

            string message;
            switch (precondition)
            {
                case ImportExportPrecondition.None:
                case ImportExportPrecondition.StartPage:
                    message = null;
                    break;

                case ImportExportPrecondition.ActiveDeviceControllerSet:
                    message = ActiveDeviceControllerSet ? null : Properties.Resources.PreconditionDeviceControllerSetActive;
                    break;

                case ImportExportPrecondition.ProjectClosed:
                    message = ProjectOpen ? Properties.Resources.PreconditionProjectClosed : null;
                    break;

                case ImportExportPrecondition.ProjectOpen:
                    message = ProjectOpen ? null : Properties.Resources.PreconditionProjectOpen;
                    break;

                case ImportExportPrecondition.ProjectOpenOrActiveDeviceControllerSet:
                    // If a controller is active, the no-active-controller warning is shown.
                    // Otherwise the project-open warning appears only when no project is open.
                    message = !ActiveDeviceControllerSet
                        ? (ProjectOpen ? null : Properties.Resources.PreconditionProjectOpen)
                        : Properties.Resources.PreconditionNoActiveDeviceController;
                    break;

                case ImportExportPrecondition.ActiveDeviceControllerSetAndKinemaricsMachineAvailable:
                    message = ActiveDeviceControllerSet && KinematicMachineAvailable ? null : Properties.Resources.PreconditionDeviceControllerSetActiveAndKinematicMachineAvailable;
                    break;

                case ImportExportPrecondition.ProjectOpenWithValidFirmwareVersion:
                    message = IsProjectOpenWithValidFirmwareVersion ? null : Properties.Resources.ProjectOpenWithFirmwareVersion;
                    break;

                case ImportExportPrecondition.ProjectHasDeviceControllerAndIsActiveDeviceControllerNotSet:
                    message = ProjectHasDeviceControllerAndIsNotActive ? null : Properties.Resources.PreconditionHasDeviceControllerAndIsNotActive;
                    break;

                default:
                    message = null;
                    break;
            }

            // startPage is null only while the first StartPage is being built, when its selection
            // events call back into UpdateUI.
            if (startPage != null)
            {
                // The warning icon appears only while there is a message, and a null message also
                // clears the label.
                startPage.Icon = message == null ? null : WarningIcon;
                startPage.Text = message;
            }

            // In a silent run the dialog closes itself once the filter reports finished, with
            // Cancel as the result.
            if (SilentRun && IsFinished)
            {
                CloseWizard(DialogResult.Cancel);
            }
        }

        #endregion

        #region Overrides of Form

        protected override void OnKeyDown(KeyEventArgs e)
        {
            base.OnKeyDown(e);
            switch (e.KeyCode)
            {
                case Keys.Enter:
                    // Enter acts as Next; NextPage's own CanDoNext check makes it do nothing when
                    // Next is disabled.
                    OnButtonNextClick(ButtonNext, EventArgs.Empty);
                    break;
                case Keys.Escape:
                    // Escape closes only when cancelling is allowed, the same condition that
                    // enables the Cancel and Close buttons.
                    if (CanDoClose) OnButtonCancelClick(ButtonCancel, EventArgs.Empty);
                    break;
            }
        }

        #endregion

        #region Private and protected method
        private void OnButtonCancelClick(object sender, EventArgs e)
        {
            CloseWizard(DialogResult.Cancel);
        }

        private void OnButtonCloseClick(object sender, EventArgs e)
        {
            CloseWizard(System.Windows.Forms.DialogResult.OK);
        }

        /// <summary>
        /// Both Cancel and Close call the filter's Cancel and detach it before setting
        /// DialogResult, so Cancel is called even after the filter finished.
        /// </summary>
        private void CloseWizard(DialogResult result)
        {
            if (ActiveFilter != null)
            {
                ActiveFilter.Cancel();
                ActiveFilter = null;
            }
            DialogResult = result;
            Close();
        }

        private void OnButtonFinishClick(object sender, EventArgs e)
        {
            Finish();
            UpdateUI();
        }

        private void OnButtonNextClick(object sender, EventArgs e)
        {
            NextPage();
            UpdateUI();
        }

        private void OnButtonPreviousClick(object sender, EventArgs e)
        {
            PreviousPage();
            UpdateUI();
        }

        private Bitmap GetIcon(string name)
        {
            if (component == null) return null;
            if (component.CommonResourceService == null) return null;

            // A 32x32 icon is tried first, then the default size. The result is null if neither
            // exists or the component or its resource service is missing.
            var icon = component.CommonResourceService.GetIcon(name, 32, 32);
            if (icon == null) icon = component.CommonResourceService.GetIcon(name);
            return icon == null ? null : icon.ToBitmap();
        }

        private void OnFilterStateChanged(object sender, EventArgs e)
        {
            UpdateUI();
        }

        private void SetErrorPage(Exception e)
        {
            LocalizableException localized = e as LocalizableException;
            string error = null;

            if (localized != null)
            {
                // The resource key is MessageKey, or MessageKey@MessageResource when a resource
                // name is given; for example, key K with resource R becomes K@R.
                string key = string.IsNullOrEmpty(localized.Error.MessageResource)
                    ? localized.Error.MessageKey
                    : localized.Error.MessageKey + "@" + localized.Error.MessageResource;

                // The arguments are copied into an object array for string.Format, and a null list
                // gives zero arguments.
                int count = localized.Error.MessageArguments == null ? 0 : localized.Error.MessageArguments.Count;
                var arguments = new object[count];
                for (int index = 0; index < count; index++)
                {
                    arguments[index] = localized.Error.MessageArguments[index];
                }

                error = string.Format(CultureInfo.CurrentCulture, component.CommonResourceService.GetString(key), arguments);

                // An empty formatted text falls back to the exception's own Message, and below,
                // any exception type falls back to e.Message.
                if (string.IsNullOrEmpty(error))
                {
                    error = localized.Message;
                }
            }

            if (string.IsNullOrEmpty(error))
            {
                error = e.Message;
            }

            // This only assigns currentPage; the callers display it through UpdatePage.
            currentPage = new ErrorPage
            {
                Icon = ErrorIcon,
                Text = error,
                Cause = e,
            };
        }

        private void UpdatePage(Control lastPage, Control newPage)
        {
            // Layout is suspended across the remove and add so the panel lays out once on
            // ResumeLayout(true).
            placeholderPanel.SuspendLayout();
            if (lastPage != null)
            {
                placeholderPanel.Controls.Remove(lastPage);
            }
            if (newPage != null)
            {
                // Every caller passes currentPage as newPage, so these settings apply to the
                // control being added.
                currentPage.Dock = DockStyle.Fill;
                currentPage.Visible = true;
                placeholderPanel.Controls.Add(newPage);
            }
            placeholderPanel.ResumeLayout(true);
        }
        #endregion
    }
}
