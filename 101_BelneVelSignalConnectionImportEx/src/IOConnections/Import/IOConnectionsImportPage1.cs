/*
 * Lets the user choose the device controller, the source file and whether existing connections are
 * cleared, and writes each choice straight into the import filter. UpdateUI copies the filter's
 * current values back into the controls, and each control's handler writes its change back to the
 * filter.
 */
namespace BelneVel.SignalConnection.ImportExportWizards.IOConnections.Import
{
    using System;
    using System.ComponentModel;
    using System.Windows.Forms;
    using BelneVel.Atoms.Device;

    [ToolboxItem(false)]
    public partial class IOConnectionsImportPage1 : UserControl
    {
        private readonly IOConnectionsImportFilter filter;

        public IOConnectionsImportPage1()
        {
            InitializeComponent();
        }

        public IOConnectionsImportPage1(IOConnectionsImportFilter filter)
            : this()
        {
            this.filter = filter;

            // Loads the filter's current file name, controllers and clear flag into the controls.
            UpdateUI();
        }

        private void OnBrowseButtonClick(object sender, EventArgs e)
        {
            // Cancelling the dialog keeps the current file name; the controls are refreshed either
            // way.
            if (openFileDialog1.ShowDialog() == DialogResult.OK)
            {
                filter.FileName = openFileDialog1.FileName;
            }

            UpdateUI();
        }

        private void OnChkClearCheckedChanged(object sender, EventArgs e)
        {
            // Runs on each toggle, including when UpdateUI changes the check state.
            filter.ClearExistingConnections = chkClear.Checked;
        }

        private void OnControllerComboBoxSelectedValueChanged(object sender, EventArgs e)
        {
            ComboBoxItem cboItem = this.controllerComboBox.SelectedItem as ComboBoxItem;

            // No selection clears the filter's controller.
            if (cboItem == null)
            {
                filter.SelectedDeviceController = null;
                return;
            }

            filter.SelectedDeviceController = cboItem.DeviceController;
        }

        private void OnFilenameTextboxTextChanged(object sender, EventArgs e)
        {
            filter.FileName = filenametextbox.Text;
        }

        private void UpdateUI()
        {
            filenametextbox.Text = filter.FileName;
            // The matching item is kept and selected only after the loop. If no controller equals
            // the filter's selection, the combo box ends with no item selected.
            ComboBoxItem selectedDeviceControllerItem = null;

            this.controllerComboBox.Items.Clear();
            foreach (IDeviceController deviceController in filter.DeviceControllers)
            {
                ComboBoxItem comboBoxItem = new ComboBoxItem(deviceController);
                this.controllerComboBox.Items.Add(comboBoxItem);
                // The static Equals tolerates a null selected controller.
                if (Equals(deviceController, filter.SelectedDeviceController))
                {
                    selectedDeviceControllerItem = comboBoxItem;
                }
            }

            this.controllerComboBox.SelectedItem = selectedDeviceControllerItem;

            chkClear.Checked = filter.ClearExistingConnections;
        }

        /// <summary>
        /// Wraps a controller so the combo box shows its DisplayName while the handler can still
        /// get the controller back.
        /// </summary>
        private sealed class ComboBoxItem
        {
            public ComboBoxItem(IDeviceController deviceController)
            {
                this.DeviceController = deviceController;
            }

            public IDeviceController DeviceController { get; private set; }

            public override string ToString()
            {
                return DeviceController.DisplayName;
            }
        }
    }
}
