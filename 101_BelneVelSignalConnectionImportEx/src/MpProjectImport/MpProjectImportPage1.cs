/*
 * Lets the user pick a project file to import, a target device controller and a PLC option
 * identifier, and writes each choice straight into the shared MpProjectImportFilter. UpdateUi
 * fills the file box, rebuilds both combo boxes from the filter's lists and reselects the filter's
 * current values. It then calls RefreshWarning, which shows a notice when the filter reports a
 * MultiProg project for the chosen controller. The change handlers push each new selection back
 * into the filter.
 */
namespace BelneVel.SignalConnection.ImportExportWizards.MpProjectImport
{
    using System;
    using System.ComponentModel;
    using System.Windows.Forms;

    using BelneVel.Atoms;
    using BelneVel.Atoms.Device;

    [ToolboxItem(false)]
    public partial class MpProjectImportPage1 : UserControl
    {
        private readonly MpProjectImportFilter filter;

        /// <summary>
        /// Leaves the filter unset; only the filter constructor fills the controls.
        /// </summary>
        public MpProjectImportPage1()
        {
            this.InitializeComponent();
        }

        public MpProjectImportPage1(MpProjectImportFilter filter)
            : this()
        {
            this.filter = filter;

            this.UpdateUi();
        }

        /// <summary>
        /// Wraps a controller so the combo box shows its DisplayName while still holding the
        /// controller for the selection.
        /// </summary>
        private class ComboBoxItem
        {
            public ComboBoxItem(IDeviceController deviceController)
            {
                this.DeviceController = deviceController;
            }

            public IDeviceController DeviceController { get; private set; }

            public override string ToString()
            {
                return this.DeviceController.DisplayName;
            }
        }

        private void MpProjectImportPage1Load(object sender, EventArgs e)
        {
        }

        private void RefreshWarning()
        {
            IDeviceController controller = null;
            ComboBoxItem selectedItem = this.controllerComboBox.SelectedItem as ComboBoxItem;
            if (selectedItem != null)
            {
                controller = selectedItem.DeviceController;
            }

            // With no selection, or a controller the filter reports without a MultiProg project,
            // the notice is hidden.
            if (null == controller || !this.filter.ContainsMultiProgProject(controller))
            {
                this.pictureWarning.Visible = false;
                this.labelWarning.Visible = false;
                return;
            }

            // The message comes from the common resource service, with the controller's display
            // name inserted.
            this.labelWarning.Text = string.Format(this.filter.Factory.CommonResourceService.GetString("MPAdapter.MultiprogProject.ControllerWithProject"), controller.DisplayName);
            this.pictureWarning.Visible = true;
            this.labelWarning.Visible = true;
        }

        private void UpdateUi()
        {
            this.filenametextbox.Text = this.filter.FileName;

            this.controllerComboBox.Items.Clear();
            foreach (var deviceController in this.filter.DeviceControllers)
            {
                var item = new ComboBoxItem(deviceController);
                this.controllerComboBox.Items.Add(item);

                // Matching is by reference against the filter's controller. The combo box is
                // sorted, so the item itself is selected rather than a position.
                if (deviceController == this.filter.SelectedDeviceController)
                {
                    this.controllerComboBox.SelectedItem = item;
                }
            }

            this.versionComboBox.Items.Clear();
            foreach (var identifier in this.filter.PlcOptionIdentifiers)
            {
                this.versionComboBox.Items.Add(identifier);
            }

            for (int i = 0; i < this.versionComboBox.Items.Count; i++)
            {
                if ((string)this.versionComboBox.Items[i] == this.filter.SelectedPlcOptionIdentifier)
                {
                    this.versionComboBox.SelectedIndex = i;
                    break;
                }
            }

            // When the filter's identifier is not in the list, the first entry in sorted order is
            // chosen, and the change handler stores it in the filter. For example, identifiers
            // "V2" and "V1" with "V3" selected end with "V1".
            if (this.versionComboBox.SelectedIndex < 0 && this.versionComboBox.Items.Count > 0)
            {
                this.versionComboBox.SelectedIndex = 0;
            }

            this.RefreshWarning();
        }

        private void BrowsebuttonClick(object sender, EventArgs e)
        {
            if (this.openFileDialog1.ShowDialog() == DialogResult.OK)
            {
                this.filter.FileName = this.openFileDialog1.FileName;
            }

            // Runs even if the dialog is cancelled, and rebuilds the whole page from the filter,
            // including both combo boxes.
            this.UpdateUi();
        }

        private void ControllerComboBoxSelectedValueChanged(object sender, EventArgs e)
        {
            this.RefreshWarning();

            // Clearing the selection also clears the filter's controller.
            ComboBoxItem selectedItem = this.controllerComboBox.SelectedItem as ComboBoxItem;
            if (selectedItem == null)
            {
                this.filter.SelectedDeviceController = null;
                return;
            }

            this.filter.SelectedDeviceController = selectedItem.DeviceController;
        }

        private void FilenametextboxTextChanged(object sender, EventArgs e)
        {
            this.filter.FileName = this.filenametextbox.Text;
        }

        private void VersionComboBoxSelectedValueChanged(object sender, EventArgs e)
        {
            string newValue = this.versionComboBox.SelectedItem as string;
            // A cleared selection leaves the filter's identifier as it was.
            if (newValue == null)
            {
                return;
            }

            this.filter.SelectedPlcOptionIdentifier = newValue;
        }
    }
}
