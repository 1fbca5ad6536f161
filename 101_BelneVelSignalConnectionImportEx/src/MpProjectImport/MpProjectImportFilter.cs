/*
 * Wizard filter for importing an MP project into a device controller taken from the active cell.
 * The constructor gathers the cell's controllers, preselects the first controller and the first
 * PLC option identifier, and builds a single input page. The host moves through pages with
 * NextPage and PreviousPage, which step currentPageIndex between -1 (no page) and the last page.
 * It enables Next and Finish through Validate, and every selection setter raises StateChanged so
 * the host can query again. Finish passes the file name, controller and identifier to the
 * IMpMediator service, then shows a success page and marks the wizard finished.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Syritia.ObjectStore;
using Syritia.UIFramework;
using BelneVel.Atoms.Device;
using BelneVel.Interfaces.ImportExportWizard;
using BelneVel.SignalConnection.Common;

namespace BelneVel.SignalConnection.ImportExportWizards.MpProjectImport
{
    public class MpProjectImportFilter : IImportExportFilter
    {
        /// <summary>
        /// The order matters: the constructor preselects the first entry, and
        /// ContainsMultiProgProject tries the entries in this order.
        /// </summary>
        private readonly string[] plcOptionIdentifiers = new[] { "PROCONOS 4-1", "PROCONOS" };
        /// <summary>
        /// Static, so one file name is shared by every instance of the filter and outlives any
        /// single wizard; setting it raises StateChanged only on the instance used.
        /// </summary>
        private static string fileName;

        /// <summary>
        /// Stays null when the constructor returns at either of its first two checks, and
        /// DeviceControllers then returns null.
        /// </summary>
        private readonly List<IDeviceController> deviceControllers;
        private readonly ImportExportWizardsComponent factory;
        private readonly List<UserControl> pages = new List<UserControl>();
        private UserControl currentPage;
        /// <summary>
        /// -1 means no page is shown; valid page positions run from 0 to pages.Count - 1.
        /// </summary>
        private int currentPageIndex = -1;
        private bool finished;

        private IDeviceController selectedDeviceController;
        private string selectedPlcOptionIdentifier;

        public MpProjectImportFilter(ImportExportWizardsComponent creator)
        {
            factory = creator;
            // Each early return leaves the later fields at their defaults, including the
            // controller list; the page list stays empty.
            if (factory.UIFramework?.GetContext("BelneVel.ActiveDeviceController") == null)
            {
                return;
            }
            // ObjectStore is only tested for null here; nothing else in this class reads it.
            if (factory.ObjectStore == null)
            {
                return;
            }
            // Created before the cell checks, so a missing cell or controller collection leaves an
            // empty list rather than null.
            deviceControllers = new List<IDeviceController>();
            var cell = factory.AtomsServices.TheCell;
            if (cell == null)
            {
                return;
            }
            var controllers = cell.DeviceControllers;
            if (controllers == null)
            {
                return;
            }
            // AddRange copies the controllers into this list, so later changes to the cell's
            // collection are not seen here.
            deviceControllers.AddRange(controllers);
            // With no controllers the selection stays null, so ValidatePage1 fails and Next and
            // Finish stay disabled on the page.
            if (deviceControllers.Count != 0)
            {
                // No handler can be attached yet, so the StateChanged events raised by these
                // setters reach nobody.
                SelectedDeviceController = deviceControllers[0];
            }
            SelectedPlcOptionIdentifier = plcOptionIdentifiers[0];
            // The page receives this filter, and it is the only page, so index 0 is both the first
            // and the last page.
            pages = new List<UserControl>
            {
                new MpProjectImportPage1(this)
            };
            currentPageIndex = -1;
            currentPage = null;
            finished = false;
        }

        public event EventHandler StateChanged;

        public object[] Parameters { get; set; }

        public string FormatName
        {
            get
            {
                return "MpProjectImport";
            }
        }

        public bool CanDoPrevious
        {
            get
            {
                // True on page 0 as well; going back from there returns to index -1 with no page
                // shown.
                return currentPageIndex > -1 && !IsFinished;
            }
        }

        public bool CanDoNext
        {
            get
            {
                // With one page, Count - 1 is 0, so Next is allowed only from -1, where Validate
                // returns true. With an empty page list, -1 < -1 fails, so Next is never allowed.
                return currentPageIndex >= -1 && currentPageIndex < pages.Count - 1 && Validate();
            }
        }

        public bool CanDoFinish
        {
            get
            {
                return !IsFinished && IsLastPage && Validate();
            }
        }

        public bool IsLastPage
        {
            get
            {
                // The count check stops an empty list, where -1 == Count - 1, from being treated
                // as on its last page.
                return pages.Count != 0 && currentPageIndex == pages.Count - 1;
            }
        }

        public Control CurrentPage
        {
            get
            {
                // After Finish this returns the success page, which is not part of the pages list.
                return currentPage;
            }
        }

        public bool IsFinished
        {
            get
            {
                return finished;
            }
        }

        public ImportExportPrecondition Precondition
        {
            get
            {
                return ImportExportPrecondition.NoDeviceSelectedWhenImporting | ImportExportPrecondition.ProjectNotReadOnly | ImportExportPrecondition.PermissionToModify;
            }
        }

        public void NextPage()
        {
            // Stepping past the end resets to -1 instead of throwing: with one page, index 0
            // becomes 1 and is then reset.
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

        public void PreviousPage()
        {
            // From -1 the index drops to -2 and is reset to -1, so repeated calls stay at "no
            // page".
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
        /// Only the index is reset; currentPage and finished keep their values.
        /// </summary>
        public void Close()
        {
            currentPageIndex = -1;
        }

        public void Cancel()
        {
            currentPageIndex = -1;
        }

        public void Finish()
        {
            // Finish does not call Validate itself and imports whatever the three properties hold
            // now. If ImportProject throws, the page and the finished flag stay unchanged.
            var mediator = Helper.GetService<IMpMediator>(factory);
            mediator.ImportProject(FileName, SelectedDeviceController, SelectedPlcOptionIdentifier);

            // The index stays on the last page, so IsLastPage remains true, while finished turns
            // off CanDoPrevious and CanDoFinish.
            currentPage = new MpProjectImportSuccessPage();
            finished = true;
        }

        public string Caption
        {
            get
            {
                return "MpProjectImport";
            }
        }

        #region internal members

        internal IEnumerable<IDeviceController> DeviceControllers
        {
            get
            {
                return deviceControllers;
            }
        }

        internal ImportExportWizardsComponent Factory
        {
            get
            {
                return factory;
            }
        }

        internal string FileName
        {
            get
            {
                return fileName;
            }
            set
            {
                // Writes the static field, which changes the value seen by every other instance.
                fileName = value;
                FireStateChanged();
            }
        }

        internal IEnumerable<string> PlcOptionIdentifiers
        {
            get
            {
                return plcOptionIdentifiers;
            }
        }

        internal IDeviceController SelectedDeviceController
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

        internal string SelectedPlcOptionIdentifier
        {
            get
            {
                return selectedPlcOptionIdentifier;
            }
            set
            {
                selectedPlcOptionIdentifier = value;
                FireStateChanged();
            }
        }

        #endregion

        public bool ContainsMultiProgProject(IDeviceController controller)
        {
            // Select is evaluated lazily and stops at the first identifier that has a
            // case-insensitive match. For example, an option named "proconos" matches the second
            // entry.
            var fittingOption = plcOptionIdentifiers
                .Select(identifier => controller.Options.FirstOrDefault(x => x.Identifier.Equals(identifier, StringComparison.OrdinalIgnoreCase)))
                .FirstOrDefault(plcOption => plcOption != null);

            return fittingOption != null;
        }

        #region private members

        private void FireStateChanged()
        {
            StateChanged?.Invoke(this, EventArgs.Empty);
        }

        private bool Validate()
        {
            var index = currentPageIndex;

            // An index outside the pages, such as -1 before the first page, counts as valid; this
            // is what lets CanDoNext move from -1 to page 0.
            if (index < 0 || index >= pages.Count)
            {
                return true;
            }

            // Only index 0 has a check; any other in-range index falls through and returns false.
            var result = false;

            switch (index)
            {
                case 0:
                    result = ValidatePage1();
                    break;
            }

            return result;
        }

        private bool ValidatePage1()
        {
            // File.Exists returns false for a null or empty path, so the page cannot pass until a
            // file that exists has been chosen.
            return SelectedDeviceController != null && System.IO.File.Exists(FileName);
        }

        #endregion
    }
}
