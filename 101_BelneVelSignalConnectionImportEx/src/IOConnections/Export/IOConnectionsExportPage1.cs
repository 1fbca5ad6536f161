/*
 * Lets the user pick the device controller and target file for the export and mirrors both into
 * the export filter. The text box, the save dialog and the combo box each write straight to the
 * filter's properties, while UpdateUI copies the filter's current values back into the controls.
 */
namespace BelneVel.SignalConnection.ImportExportWizards.IOConnections.Export
{
    using System;
    using System.ComponentModel;
    using System.Windows.Forms;
    using BelneVel.Atoms.Device;

    [ToolboxItem(false)]
    public partial class IOConnectionsExportPage1 : UserControl
    {
        readonly IOConnectionsExportFilter filter;
        public IOConnectionsExportPage1()
        {
            InitializeComponent();
        }
        public IOConnectionsExportPage1(IOConnectionsExportFilter filter)
            : this()
        {
            this.filter = filter;

            // Fills the controls from the filter, so a file name kept from an earlier run and the
            // preselected controller show up at once.
            UpdateUI();
        }

        private void browsebutton_Click(object sender, EventArgs e)
        {
            // Cancelling the dialog keeps the current file name; the controls are refreshed either
            // way.
            DialogResult result = saveFileDialog1.ShowDialog();

            if (result == DialogResult.OK)
            {
                filter.FileName = saveFileDialog1.FileName;
            }

            UpdateUI();
        }

        private void UpdateUI()
        {
            filenametextbox.Text = filter.FileName;

            // The list is rebuilt on each call. Because the combo box is sorted, items appear
            // ordered by DisplayName, not in the filter's order.
            controllerComboBox.Items.Clear();
            foreach (IDeviceController deviceController in filter.DeviceControllers)
            {
                var cbItem = new ComboBoxItem(deviceController);
                controllerComboBox.Items.Add(cbItem);
                if (deviceController == filter.SelectedDeviceController)
                {
                    controllerComboBox.SelectedItem = cbItem;
                }
            }
        }

        private void filenametextbox_TextChanged(object sender, EventArgs e)
        {
            filter.FileName = filenametextbox.Text;
        }

        private void controllerComboBox_SelectedValueChanged(object sender, EventArgs e)
        {
            ComboBoxItem cboItem = this.controllerComboBox.SelectedItem as ComboBoxItem;

            // No selection clears the filter's controller, which makes page 1 invalid.
            if (cboItem is null)
            {
                filter.SelectedDeviceController = null;
                return;
            }

            filter.SelectedDeviceController = cboItem.DeviceController;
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
