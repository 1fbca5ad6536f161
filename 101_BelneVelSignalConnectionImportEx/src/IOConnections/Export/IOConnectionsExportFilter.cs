/*
 * Drives a one-page wizard that writes the signal connections of a chosen device controller to a
 * file. The constructor copies the cell's device controllers, preselects the first and builds the
 * input page, which writes FileName and SelectedDeviceController on this filter; each write raises
 * StateChanged. Callers step through pages with NextPage and PreviousPage and poll the Can*
 * properties, which ask Validate about the current page. Finish makes the chosen controller the
 * active one, exports through the signal connection service and switches to the success page.
 */
namespace BelneVel.SignalConnection.ImportExportWizards.IOConnections.Export
{
    using System;
    using System.Collections.Generic;
    using System.Windows.Forms;
    using BelneVel.Atoms;
    using BelneVel.Atoms.Device;
    using Syritia.ObjectStore;
    using ImportExportWizards.IOConnections.Exchange;
    using BelneVel.Interfaces.ImportExportWizard;
    using Syritia.SignalConnection;
    using Syritia.UIFramework;

    using BelneVel.SignalConnection.ImportExportWizards;

    public class IOConnectionsExportFilter : IImportExportFilter
    {

        /// <summary>
        /// Static, so the chosen file name is shared by every instance and is still set when a new
        /// filter is created.
        /// </summary>
        private static string fileName;

        readonly ImportExportWizardsComponent factory;
        readonly IUIFramework2 framework;
        readonly IContext activeControllerContext;
        readonly IObjectStore objectStore;

        readonly List<IDeviceController> deviceControllers;

        readonly List<UserControl> pages;
        int currentPageIndex;
        bool finished;

        IDeviceController selectedDeviceController;


        private Control currentPage;

        /// <summary>
        /// Each early return leaves the controller list and the page list null, so nothing after
        /// that point is set up.
        /// </summary>
        public IOConnectionsExportFilter(ImportExportWizardsComponent creator)
        {
            this.factory = creator;
            framework = factory.UIFramework;
            activeControllerContext = framework?.GetContext(@"BelneVel.ActiveDeviceController");
            if (activeControllerContext is null)
            {
                return;
            };

            objectStore = factory.ObjectStore;
            if (objectStore is null)
            {
                return;
            };


            ICell cell = factory.AtomsServices.TheCell;
            if (cell is null || cell.DeviceControllers is null)
            {
                return;
            }

            deviceControllers = new List<IDeviceController>();
            deviceControllers.AddRange(cell.DeviceControllers);

            // With no controllers nothing is preselected, and page 1 cannot validate because
            // ValidatePage1 needs a selected controller.
            if (deviceControllers.Count != 0)
            {
                // Setting the property raises StateChanged, but nothing can have subscribed while
                // the constructor is still running.
                this.SelectedDeviceController = deviceControllers[0];
            }

            pages = new List<UserControl>
            {
                new IOConnectionsExportPage1(this)
            };
            // Index -1 means no page is shown yet; the first NextPage moves to page 0.
            currentPageIndex = -1;
            currentPage = null;
            finished = false;
        }

        public event EventHandler StateChanged;

        public IList<IDeviceController> DeviceControllers { get { return deviceControllers; } }

        public string FormatName { get { return @"IOConnectionsExport"; } }
        public bool CanDoPrevious { get { return currentPageIndex > -1 && !IsFinished; } }
        public bool CanDoNext
        {
            get
            {
                if (currentPageIndex < -1) { return false; }
                // With the single page, Next is possible only from -1, where Validate returns
                // true; at index 0, 0 < 0 is false, so the only way on is Finish.
                return currentPageIndex < pages.Count - 1 && Validate();
            }
        }
        public bool CanDoFinish { get { return !IsFinished && IsLastPage && Validate(); } }
        public bool IsLastPage { get { return pages != null && currentPageIndex == pages.Count - 1; } }
        public Control CurrentPage { get { return currentPage; } }
        public bool IsFinished { get { return finished; } }
        public object[] Parameters { get; set; }
        public ImportExportPrecondition Precondition { get { return ImportExportPrecondition.CompleteObjectStore; } }

        public string FileName
        {
            get { return fileName; }

            set
            {
                fileName = value;
                FireStateChanged();
            }
        }

        public IDeviceController SelectedDeviceController
        {
            get
            {
                return selectedDeviceController;
            }
            set
            {
                selectedDeviceController = value;
                FireStateChanged();
            }
        }

        /// <summary>
        /// Moving past the last page resets to -1 with no page; with one page, index 0 becomes 1,
        /// which is not below Count 1, so it resets.
        /// </summary>
        public void NextPage()
        {
            currentPageIndex++;

            if (currentPageIndex < pages.Count)
            {
                currentPage = pages[currentPageIndex];
            }
            else
            {
                currentPageIndex = -1;
                currentPage = null;
            }
        }

        /// <summary>
        /// Stepping back from page 0 lands on -1 and clears the current page.
        /// </summary>
        public void PreviousPage()
        {
            currentPageIndex--;

            if (currentPageIndex > -1)
            {
                currentPage = pages[currentPageIndex];
            }
            else
            {
                currentPageIndex = -1;
                currentPage = null;
            }
        }

        /// <summary>
        /// Close and Cancel only reset the index; currentPage and finished keep their values.
        /// </summary>
        public void Close()
        {
            this.currentPageIndex = -1;
        }

        public void Cancel()
        {
            this.currentPageIndex = -1;
        }

        public void Finish()
        {
            // The second check confirms that the context kept the assigned value. If it did not,
            // nothing is written, but the wizard still ends on the success page.
            if (activeControllerContext.Value != selectedDeviceController)
            {
                activeControllerContext.Value = SelectedDeviceController;
            }

            if (activeControllerContext.Value == SelectedDeviceController)
            {
                Exporter dataExporter = new Exporter();
                var service = Helper.GetService<ISignalConnectionService>(factory);
                // The same service object is passed twice, once cast to
                // IConnectionToolPersistence; the cast throws if the service does not implement
                // that interface.
                var exporter = dataExporter.ReadData(service, (IConnectionToolPersistence)service);

                exporter.Save(this.FileName);
            }

            currentPage = new IOConnectionsExportSuccessPage();
            // Once finished, CanDoPrevious and CanDoFinish both return false.
            finished = true;
        }

        private void FireStateChanged()
        {
            if (StateChanged != null)
            {
                StateChanged(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// Indices outside the page list count as valid, so Next is allowed from the starting -1.
        /// Page 0 needs ValidatePage1, and any other in-range index is invalid.
        /// </summary>
        private bool Validate()
        {
            int pageIndex = currentPageIndex;
            if (pageIndex < 0 || pageIndex >= pages.Count)
            {
                return true;
            }

            bool isValid = false;
            if (pageIndex == 0)
            {
                isValid = ValidatePage1();
            }
            return isValid;
        }

        /// <summary>
        /// Page 1 is complete once a controller is selected and the file name is non-empty; whether
        /// the path exists is not checked.
        /// </summary>
        private bool ValidatePage1()
        {
            return SelectedDeviceController != null && !string.IsNullOrEmpty(this.FileName);
        }
    }
}
