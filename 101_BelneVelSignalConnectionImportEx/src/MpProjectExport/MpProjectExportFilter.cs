/*
 * Drives the wizard that exports a device controller's Multiprog data, either as a whole project
 * or as a catalog. The pages sit in two lists that share the selection page and the success page.
 * The ExportType setter picks the active list, and an index into that list tracks the wizard's
 * position, with -1 meaning no page. The pages write the user's choices through the internal
 * setters, and each setter raises StateChanged. Finish runs the export through the IMpMediator
 * service, then moves the index onto the success page or, when catalog problems turn up, onto the
 * error page.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Syritia.ObjectStore;
using Syritia.UIFramework;
using BelneVel.Atoms;
using BelneVel.Atoms.Device;
using BelneVel.SignalConnection.Common;
using BelneVel.SignalConnection.KrcIoAdapter.MpAdapter;
using BelneVel.Interfaces.ImportExportWizard;

namespace BelneVel.SignalConnection.ImportExportWizards.MpProjectExport
{
    public class MpProjectExportFilter : IImportExportFilter
    {
        #region attributes

        private readonly List<VerifiableUserControl> catalogPages;
        private readonly List<IDeviceController> deviceControllers;
        /// <summary>
        /// Fixed positions within the page lists. Index 1 is the options page and index 2 the
        /// success page in both lists, but errorPageIndex 3 exists only in the catalog list.
        /// </summary>
        private readonly int errorPageIndex;
        private readonly ImportExportWizardsComponent factory;
        private readonly IUIFramework2 framework;
        private readonly int lastPageBeforeExecutionIndex;
        private readonly List<VerifiableUserControl> projectPages;
        private readonly int succesPageIndex;
        private int currentPageIndex;
        private string exportFilePath;
        private MultiprogExportType exportType;
        private string optionsName;
        /// <summary>
        /// The active list, either catalogPages or projectPages. It stays null until the
        /// constructor has built both lists, which is why GetCurrentPage checks for null.
        /// </summary>
        private List<VerifiableUserControl> pages;

        private IDeviceController selectedDeviceController;
        #endregion attributes

        /// <summary>
        /// initializes a new instance of the <see cref="MpProjectExportFilter"/>
        /// </summary>
        /// <param name="creator">the creator of the wizard component</param>
        public MpProjectExportFilter(ImportExportWizardsComponent creator)
        {
            factory = creator;
            framework = factory.UIFramework;
            deviceControllers = new List<IDeviceController>();
            // This runs the ExportType setter before the lists exist, so pages is set to null for
            // now. It must still come before MpExportPage is created below, because that page
            // reads the export type in its constructor.
            ExportType = MultiprogExportType.ExportMultiprogProject;

            var cell = factory.AtomsServices.TheCell;
            // Without a cell or a controller list the constructor stops here. pages stays null and
            // currentPageIndex keeps its default of 0, so GetCurrentPage returns null and
            // CanDoNext is false.
            if (cell == null)
            {
                return;
            }

            var objectStore = cell.DeviceControllers;
            if (objectStore == null)
            {
                return;
            }

            deviceControllers.AddRange(objectStore);
            if (deviceControllers.Count != 0)
            {
                // The first controller becomes the default before the page is built, so the page's
                // combo box can preselect it.
                SelectedDeviceController = deviceControllers[0];
            }

            // The selection page and the success page are single instances placed in both lists,
            // so input on the first page survives a change of export type.
            var catalogPage = new MpExportPage(this);
            var exportPageAfterCatalog = new MpExportCatalogOptionsPage(this) { IsLastPageBeforeExecution = true };
            var exportPageAfterProject = new MpExportProjectOptionsPage(this) { IsLastPageBeforeExecution = true };
            var successPage = new MpProjectExportSuccessPage();
            var errorPage = new MpProjectExportErrorPage();
            // The catalog list ends with the error page at index 3; the project list has only
            // three entries.
            catalogPages = new List<VerifiableUserControl>
			                  {
			                      catalogPage,
			                      exportPageAfterCatalog,
			                      successPage,
			                      errorPage
			                  };
            projectPages = new List<VerifiableUserControl>
			                  {
			                      catalogPage,
			                      exportPageAfterProject,
			                      successPage,
			                  };
            lastPageBeforeExecutionIndex = 1;
            succesPageIndex = 2;
            errorPageIndex = 3;

            // Evaluated again now that the lists exist, since the earlier call from the ExportType
            // setter ran while both lists were null.
            pages = GetCurrentPages();
            currentPageIndex = -1;
            IsFinished = false;
        }

        #region IImportExportFilter

        /// <summary>
        /// raised when a setting of the wizard is changed.
        /// </summary>
        public event EventHandler StateChanged;

        public bool CanDoFinish
        {
            // True only from the options page onward, and only while the current page reports
            // itself valid.
            get { return GetCurrentPage() != null && GetCurrentPage().IsPageValid() && IsLastPage; }
        }

        public bool CanDoNext
        {
            get
            {
                // From the start state -1 the wizard can always move on to the first page.
                if (currentPageIndex == -1)
                {
                    return true;
                }

                if (IsLastPage)
                {
                    return false;
                }

                return GetCurrentPage() != null ? GetCurrentPage().IsPageValid() : false;
            }
        }

        public bool CanDoPrevious
        {
            get { return currentPageIndex > -1 && !IsFinished; }
        }

        public Control CurrentPage
        {
            get { return GetCurrentPage(); }
        }

        public string FormatName
        {
            get { return "MpProjectExport"; }
        }

        public bool IsFinished { get; private set; }

        public bool IsLastPage
        {
            // Any index of 1 or more counts as last: the options page, and also the success and
            // error pages at 2 and 3. That is what makes CanDoNext false on them.
            get { return currentPageIndex >= lastPageBeforeExecutionIndex; }
        }

        public object[] Parameters { get; set; }

        public ImportExportPrecondition Precondition
        {
            get { return ImportExportPrecondition.AtLeastOneDeviceController; }
        }

        public void Cancel()
        {
            currentPageIndex = -1;
        }

        public void Close()
        {
            currentPageIndex = -1;
        }

        public string Caption
        {
            get { return "MpProjectExport"; }
        }

        /// <summary>
        /// export the multiprog project to the selected export file.
        /// </summary>
        public void Finish()
        {
            var mpMediator = factory.GetService<IMpMediator>();

            // When the controller has no Multiprog project, the user gets a message box and Finish
            // returns before IsFinished is set, so the wizard stays on its current page.
            if (!mpMediator.IsMultiprogProjectInController(SelectedDeviceController))
            {
                ShowNoProjectInControllerMessage();
                return;
            }

            // If the chosen controller differs from the shared active-controller context, the
            // context is switched to it. The comparison is by reference.
            IContext activeDeviceController = framework.GetContext("BelneVel.ActiveDeviceController");
            if (activeDeviceController.Value != SelectedDeviceController)
            {
                activeDeviceController.Value = SelectedDeviceController;
            }
            
            switch (ExportType)
            {
                case MultiprogExportType.ExportAsCatalog:
                    {
                        // A catalog export is checked for plausibility first, and any problem ends
                        // Finish on the error page without exporting.
                        MultiprogProblems problems = MultiprogValidator.GetPlausibilityProblems(mpMediator.Project);
                        if (problems.AnyProblems)
                        {
                            ShowError(problems);
                            return;
                        }
                        else
                        {
                            try
                            {
                                mpMediator.ExportAsCatalog(ExportFilePath, optionsName, SelectedDeviceController);
                            }
                            catch (MultiprogExportFailedException e)
                            {
                                // Only failures that carry MultiprogProblems are shown on the
                                // error page; any other exception is rethrown unchanged.
                                var p = e.Problems as MultiprogProblems;
                                if (p == null)
                                {
                                    throw;
                                }

                                ShowError(p);
                                return;
                            }
                        }
                    }
                    break;

                case MultiprogExportType.ExportMultiprogProject:
                    // The project export has no catch, so an exception thrown here leaves Finish
                    // before the success page is set.
                    mpMediator.ExportProject(ExportFilePath, SelectedDeviceController);
                    break;
            }
            currentPageIndex = succesPageIndex;
            IsFinished = true;
        }

        public void NextPage()
        {
            currentPageIndex++;
            // Example: in the three-page project list, moving on from index 2 gives 3, which
            // equals the count and wraps back to -1.
            if (currentPageIndex >= pages.Count)
            {
                //we use index -1 as the "do nothing" state
                currentPageIndex = -1;
            }
        }

        public string OptionsName
        {
            get { return optionsName; }

            set
            {
                optionsName = value;
                FireStateChanged();
            }
        }

        public void PreviousPage()
        {
            currentPageIndex--;
            // Clamps at -1, so extra calls from the start state leave the wizard where it is.
            if (currentPageIndex < -1)
            {
                currentPageIndex = -1;
            }
        }

        private void FireStateChanged()
        {
            if (StateChanged != null)
            {
                StateChanged(this, EventArgs.Empty);
            }
        }
        #endregion
        internal List<IDeviceController> DeviceControllers
        {
            get { return deviceControllers; }
        }

        private VerifiableUserControl GetCurrentPage()
        {
            // Returns null before the lists exist, for the start state -1, and for any index past
            // the end of the active list.
            if (pages == null)
            {
                return null;
            }

            if (currentPageIndex < 0 || currentPageIndex >= pages.Count)
            {
                return null;
            }

            return pages[currentPageIndex];
        }

        private List<VerifiableUserControl> GetCurrentPages()
        {
            List<VerifiableUserControl> currentPages;
            switch (exportType)
            {
                case MultiprogExportType.ExportAsCatalog:
                    currentPages = catalogPages;
                    break;

                default:
                    currentPages = projectPages;
                    break;
            }
            return currentPages;
        }

        internal string ExportFilePath
        {
            get { return exportFilePath; }
            set
            {
                exportFilePath = value;
                FireStateChanged();
            }
        }

        /// <summary>
        /// The framework's UI parent must be a Form. If that form has an owner, the owner becomes
        /// the message box's parent.
        /// </summary>
        private IWin32Window GetMainUIParent()
        {
            // use main window as parent handle for MessageDialog
            var mainWindow = (Form)framework.UIParent;
            return mainWindow.Owner ?? mainWindow;
        }

        internal MultiprogExportType ExportType
        {
            get { return exportType; }
            set
            {
                exportType = value;
                // Swaps the active list but keeps the index, so index 0 still shows the shared
                // selection page.
                pages = GetCurrentPages();
                FireStateChanged();
            }
        }

        internal ImportExportWizardsComponent Factory
        {
            get { return factory; }
        }

        private void ShowError(MultiprogProblems problems)
        {
            // Index 3 exists only in the catalog list. ShowError is called only from the catalog
            // branch of Finish, where pages is that list, so the cast finds the error page.
            currentPageIndex = errorPageIndex;
            IsFinished = true;
            var errorPage = (MpProjectExportErrorPage)GetCurrentPage();
            errorPage.ShowProblems(problems);
        }

        internal IDeviceController SelectedDeviceController
        {
            get { return selectedDeviceController; }
            set
            {
                selectedDeviceController = value;
                FireStateChanged();
            }
        }

        /// <summary>
        /// The message text and caption both come from the common resource service.
        /// </summary>
        private void ShowNoProjectInControllerMessage()
        {
            MessageBox.Show(GetMainUIParent(),
                            factory.CommonResourceService.GetString("MPAdapter.MultiprogProject.NoProjectInController"),
                            factory.CommonResourceService.GetString("MPAdapter.MultiprogProject.Export"),
                            MessageBoxButtons.OK, MessageBoxIcon.Stop);
        }
    }
}
