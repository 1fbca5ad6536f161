/*
 * Shows the first wizard page of the Multiprog export: a sorted drop-down of device controllers
 * and two radio buttons that choose between project export and catalog export. When it is built it
 * reads the filter's controller list, current selection and export type once. After that it writes
 * each user change straight back to the filter, whose setters raise the filter's StateChanged
 * event.
 */
using System;
using BelneVel.Atoms.Device;

namespace BelneVel.SignalConnection.ImportExportWizards.MpProjectExport
{
    /// <summary>
    /// page class for selecting target and for selecting target format
    /// </summary>
    public partial class MpExportPage : VerifiableUserControl
    {
        /// <summary>
        /// Wraps a controller so that the combo box, which shows each item's ToString, lists the
        /// controller's DisplayName while the selected item still gives back the controller itself.
        /// </summary>
        private class ComboBoxItem
        {
            public ComboBoxItem(IDeviceController deviceController)
            {
                DeviceController = deviceController;
            }

            public IDeviceController DeviceController
            {
                get;
                private set;
            }

            public override string ToString()
            {
                return DeviceController.DisplayName;
            }
        }

        /// <summary>
        /// creates a new instance of the MpExportPage class.
        /// </summary>
        public MpExportPage()
        {
            //
            // Required for Windows Form Designer support
            //
            InitializeComponent();
        }

        /// <summary>
        /// creates a new instance of the MpExportPage class.
        /// </summary>
        public MpExportPage(MpProjectExportFilter filter)
            : this()
        {
            // The filter must be stored before UpdateUi runs, because selecting an item there
            // raises SelectedValueChanged, and that handler writes to the filter.
            this.filter = filter;
            UpdateUi();
            UpdateExportType();
        }

        #region methods

        /// <summary>
        /// Changing the format also swaps the filter's page list through its ExportType setter.
        /// Clearing the path and options name stops values chosen under the earlier format from
        /// being carried into the new one.
        /// </summary>
        private void ExportAsCatalogClicked(object sender, EventArgs e)
        {
            filter.ExportType = MultiprogExportType.ExportAsCatalog;
            filter.ExportFilePath = string.Empty;
            filter.OptionsName = string.Empty;
        }

        private void ExportMultiprogProjectClicked(object sender, EventArgs e)
        {
            filter.ExportType = MultiprogExportType.ExportMultiprogProject;
            filter.ExportFilePath = string.Empty;
            filter.OptionsName = string.Empty;
        }

        /// <summary>
        /// A null selection is passed on as null, which leaves the filter with no controller and so
        /// blocks its page validation paths that need one.
        /// </summary>
        private void OnControllerComboBoxSelectedValueChanged(object sender, EventArgs e)
        {
            var item = controllerComboBox.SelectedItem as ComboBoxItem;
            if (item == null)
            {
                filter.SelectedDeviceController = null;
            }
            else
            {
                filter.SelectedDeviceController = item.DeviceController;
            }
        }

        /// <summary>
        /// Only brings the radio buttons in line with the filter. Setting Checked does not raise
        /// the Click handlers, so the path and options name are not reset here. It returns early
        /// when the page was built without a filter.
        /// </summary>
        private void UpdateExportType()
        {
            if (filter == null)
            {
                return;
            }
            
            if (filter.ExportType == MultiprogExportType.ExportAsCatalog)
            {
                exportAsCatalog.Checked = true;
            }
            else
            {
                exportMultiprogProject.Checked = true;
            }
        }

        /// <summary>
        /// Rebuilds the list from the filter and reselects the filter's current controller by
        /// equality. Because the combo box is sorted, items follow their display names and not the
        /// filter's list order. If nothing matches, no item is selected and the filter's selection
        /// is left untouched.
        /// </summary>
        private void UpdateUi()
        {
            controllerComboBox.Items.Clear();
            ComboBoxItem selectedItem = null;
            foreach (IDeviceController controller in filter.DeviceControllers)
            {
                var item = new ComboBoxItem(controller);
                controllerComboBox.Items.Add(item);

                if (Equals(controller, filter.SelectedDeviceController))
                {
                    selectedItem = item;
                }
            }

            if (selectedItem != null)
            {
                controllerComboBox.SelectedItem = selectedItem;
            }
        }
        #endregion methods
    }
}
