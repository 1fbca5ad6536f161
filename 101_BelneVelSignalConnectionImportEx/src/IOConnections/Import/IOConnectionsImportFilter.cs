using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Syritia.Fdt.Container;
using Syritia.ObjectStore;
using Syritia.UIFramework;
using BelneVel.Atoms;
using BelneVel.Atoms.Device;
using BelneVel.CoreUtil.ExceptionHandling;
using BelneVel.CoreUtil.Logging;
using BelneVel.SignalConnection.ImportExportWizards.IOConnections.Exchange.Data;
using BelneVel.SignalConnection.ImportExportWizards.IOConnections.Exchange;
using BelneVel.SignalConnection.ImportExportWizards.IOConnections;
using BelneVel.SignalConnection.Common;
using Syritia.SignalConnection;
using BelneVel.VisualConfig.Mediator;
using BelneVel.Interfaces.ImportExportWizard;

namespace BelneVel.SignalConnection.ImportExportWizards.IOConnections.Import
{

    /// <summary>
    /// A wizard filter for import of IO connections from a file.
    /// </summary>
    public class IOConnectionsImportFilter : IImportExportFilter
    {
        /// <summary>
        /// Because this is static, the chosen file name is shared by all instances and survives
        /// into the next wizard run.
        /// </summary>
        private static string fileName;

        private readonly IContext activeControllerContext;
        private readonly List<IDeviceController> deviceControllers;
        private readonly ImportExportWizardsComponent factory;
        private readonly List<UserControl> pages;

        private bool clearExistingConnections;
        private int currentPageIndex;
        private Bitmap errorIcon;
        private IDeviceController selectedDeviceController;
        #region IImportExportFilter Members

        /// <summary>
        /// Initializes a new instance of the <see cref="IOConnectionsImportFilter"/> class.
        /// </summary>
        /// <param name="creator">The component.</param>
        public IOConnectionsImportFilter(ImportExportWizardsComponent creator)
        {
            factory = creator;

            activeControllerContext = factory.UIFramework != null
                                          ? factory.UIFramework.GetContext("BelneVel.ActiveDeviceController")
                                          : null;
            if (activeControllerContext == null)
            {
                return;
            }

            if (factory.ObjectStore == null)
            {
                return;
            }

            var cell = factory.AtomsServices.TheCell;
            if (cell == null || cell.DeviceControllers == null)
            {
                return;
            }

            deviceControllers = new List<IDeviceController>();
            // Controllers marked out of date are excluded from the choice.
            deviceControllers.AddRange(from c in cell.DeviceControllers where !c.IsOutOfDate select c);
            // The active controller is preferred even if it is out of date and therefore missing
            // from DeviceControllers. Otherwise the first controller is used, or null if the list
            // is empty.
            SelectedDeviceController = activeControllerContext.Value as IDeviceController
                                       ?? deviceControllers.FirstOrDefault();
            // By default, existing connections are removed before importing.
            clearExistingConnections = true;

            pages = new List<UserControl> { new IOConnectionsImportPage1(this) };
            currentPageIndex = -1;
            CurrentPage = null;
            IsFinished = false;
        }

        /// <summary>
        /// Occurs when the visual state of the wizard has changed.
        /// </summary>
        public event EventHandler StateChanged;

        /// <summary>
        /// Returns the name of the file format, used for example for a translation of the fil
        /// format instance file name.
        /// </summary>
        /// <value>The name of the format.</value>
        public string FormatName
        {
            get { return "IOConnectionsImport"; }
        }

        /// <summary>
        /// Returns a value indicating whether it is possible to go to the previous page of the wizard.
        /// </summary>
        /// <returns><c>true</c> if it is possoble to go to the previous page of the wizard;<c>false</c> otherwise.</returns>
        public bool CanDoPrevious
        {
            get { return currentPageIndex > -1 && !IsFinished; }
        }

        /// <summary>
        /// Returns a value indicating whether it is possible to go to the next page of the wizard.
        /// </summary>
        /// <returns><c>true</c> if it is possoble to go to the next page of the wizard;<c>false</c> otherwise.</returns>
        public bool CanDoNext
        {
            get
            {
                if (currentPageIndex < -1)
                {
                    return false;
                }
                // With a single page, Next is possible only from -1, because Validate treats -1 as
                // valid and -1 < 0. On page 0 the check 0 < 0 fails.
                return currentPageIndex < pages.Count - 1 && Validate();
            }
        }

        /// <summary>
        /// Returns a value indicating whether it is possible to finish the wizard.
        /// </summary>
        /// <returns><c>true</c> if it is last page of the wizard;<c>false</c> otherwise.</returns>
        public bool CanDoFinish
        {
            get { return !IsFinished && IsLastPage && Validate(); }
        }

        /// <summary>
        /// Returns a value indicating whether the Wizard already shows the last page.
        /// </summary>
        /// <returns><c>true</c> if the last page is shown; <c>false</c> otherwise.</returns>
        public bool IsLastPage
        {
            get
            {
                // With the single page, this is true only at index 0.
                return pages != null && currentPageIndex == pages.Count - 1;
            }
        }

        /// <summary>
        /// Returns the control to be shown for the current page.
        /// </summary>
        /// <returns>The control.</returns>
        public Control CurrentPage { get; private set; }

        /// <summary>
        /// Returns a value indicating whether the use of the Wizard is already finished.
        /// </summary>
        /// <returns><c>true</c> if use of the Wizard is finished; <c>false</c> otherwise.</returns>
        public bool IsFinished { get; private set; }

        /// <summary>
        /// Parameters given to the Wizard when it is started.
        /// </summary>
        /// <returns>Object array with parameters, or <c>null</c> if no parameters are given.</returns>
        public object[] Parameters { get; set; }

        /// <summary>
        /// Returns the precondition which has to be met to activate this wizard.
        /// </summary>
        public ImportExportPrecondition Precondition
        {
            get { return ImportExportPrecondition.AtLeastOneDeviceController; }
        }

        /// <summary>
        /// For internal use only.
        /// Go to next page of the Wizard.
        /// </summary>
        public void NextPage()
        {
            currentPageIndex++;
            if (currentPageIndex < pages.Count)
            {
                CurrentPage = pages[currentPageIndex];
            }
            else
            {
                currentPageIndex = -1;
                CurrentPage = null;
            }
        }

        /// <summary>
        /// For internal use only.
        /// Go to previous page of the Wizard.
        /// </summary>
        public void PreviousPage()
        {
            currentPageIndex--;
            if (currentPageIndex > -1)
            {
                CurrentPage = pages[currentPageIndex];
            }
            else
            {
                currentPageIndex = -1;
                CurrentPage = null;
            }
        }

        /// <summary>
        /// For internal use only.
        /// Close without any feedback to user or writing anything in files.
        /// </summary>
        public void Close()
        {
            currentPageIndex = -1;
        }

        /// <summary>
        /// For internal use only.
        /// Cancel the filter.
        /// </summary>
        public void Cancel()
        {
            currentPageIndex = -1;
        }

        /// <summary>
        /// For internal use only.
        /// Do the import and update the <see cref="CurrentPage"/> and <see cref="IsFinished"/>
        /// properties.
        /// </summary>
        public void Finish()
        {
            // Finish makes the selected controller the active one.
            if (!Equals(activeControllerContext.Value, SelectedDeviceController))
            {
                activeControllerContext.Value = SelectedDeviceController;
            }

            // The value is read again after assigning it, so the import runs only if the context
            // now actually holds the selected controller.
            if (Equals(activeControllerContext.Value, SelectedDeviceController))
            {
                // Exceptions from loading or importing propagate, leaving IsFinished false and the
                // current page unchanged.
                var data = ConnectionsData.Load(FileName);
                var importer = new Importer();
                var service = factory.GetService<ISignalConnectionService>();
                importer.Import(data, ClearExistingConnections, SelectedDeviceController, service, (IConnectionToolPersistence)service);
                if (importer.Errors.Count == 0)
                {
                    CurrentPage = new IOConnectionsImportSuccessPage();
                }
                else
                {
                    foreach (MessageInfo i in importer.Errors)
                    {
                        // Each import error is logged before the error page is shown.
                        MessageLogger.WriteError("General", i.MessageKey, i.MessageResource, i.MessageArguments.Cast<object>().ToArray());
                    }

                    CurrentPage = new IOConnectionsImportErrorPage { Icon = ErrorIcon };
                }

                // The view is closed and reopened after every import attempt, whether or not it
                // produced errors.
                var visualConfig = factory.GetService<IVisualConfig>();
                visualConfig.CloseView();
                visualConfig.OpenView();
            }
            else
            {
                CurrentPage = new IOConnectionsImportErrorPage { Icon = ErrorIcon };
            }
            IsFinished = true;
        }
        #endregion

        /// <summary>
        /// gets or sets a value indicating whether existing connections shall be removed before importing the connections.
        /// </summary>
        /// <value>
        ///   <c>true</c> if existing connections shall be removed; otherwise, <c>false</c>.
        /// </value>
        public bool ClearExistingConnections
        {
            get
            {
                return clearExistingConnections;
            }

            set
            {
                clearExistingConnections = value;
                FireStateChanged();
            }
        }

        /// <summary>
        /// gets an <see cref="IList{IDeviceController}"/> which can be used to fill the device controller name combo box on the wizard page.
        /// </summary>
        /// <remarks>
        /// contains only controllers which are not out of date
        /// </remarks>
        public IList<IDeviceController> DeviceControllers
        {
            get { return deviceControllers; }
        }

        /// <summary>
        /// gets or sets the name of the connections file which is to be imported.
        /// </summary>
        public string FileName
        {
            get
            {
                return fileName;
            }

            set
            {
                fileName = value;
                FireStateChanged();
            }
        }

        /// <summary>
        /// gets or sets the selected device controller or <c>null</c> if no <see cref="IDeviceController"/> is selected.
        /// </summary>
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
        /// gets the icon to be shown in <see cref="IOConnectionsImportErrorPage"/> when the import is finished but unsuccessful.
        /// </summary>
        private Bitmap ErrorIcon
        {
            get
            {
                // The icon is cached after the first successful lookup. A null result is not
                // cached, so the lookup runs again on the next call.
                return errorIcon ?? (errorIcon = GetIcon("WindowFailure.Icon"));
            }
        }

        /// <summary>
        /// raises the <see cref="StateChanged"/> event.
        /// </summary>
        private void FireStateChanged()
        {
            if (StateChanged != null)
            {
                StateChanged(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// gets the icon for the specific name, preferably with 32x32 pixels.
        /// </summary>
        /// <param name="name">the symbolic icon name.</param>
        /// <returns>the icon or <c>null</c> if such an icon can not be found.</returns>
        private Bitmap GetIcon(string name)
        {
            // A 32x32 icon is preferred. If none exists, the icon is requested without a size.
            var icon = factory.CommonResourceService.GetIcon(name, 32, 32)
                       ?? factory.CommonResourceService.GetIcon(name);
            return icon != null ? icon.ToBitmap() : null;
        }

        /// <summary>
        /// validates the current page.
        /// </summary>
        /// <returns><c>true</c> if the current page is valid; otherwise <c>false</c>.</returns>
        private bool Validate()
        {
            var index = currentPageIndex;
            // An index outside the page list counts as valid. This is what lets Next leave the -1
            // state.
            if (index < 0 || index >= pages.Count)
            {
                return true;
            }

            bool isValid = false;
            // Only page 0 has validation rules, so any other in-range index would be reported
            // invalid.
            switch (index)
            {
                case 0:
                    isValid = ValidatePage1();
                    break;
            }
            return isValid;
        }

        /// <summary>
        /// validates the first page.
        /// </summary>
        /// <returns><c>true</c> if the first page is valid; otherwise <c>false</c>.</returns>
        private bool ValidatePage1()
        {
            // The file's existence is checked each time validation runs, and is not checked again
            // by Finish.
            return SelectedDeviceController != null
                   && !string.IsNullOrEmpty(FileName)
                   && File.Exists(FileName);
        }
    }
}
