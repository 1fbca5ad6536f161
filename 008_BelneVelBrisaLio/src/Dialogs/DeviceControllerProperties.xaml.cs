using System.Windows;

namespace BelneVel.BrisaLio.Dialogs
{
    /// <summary>
    /// Dialog showing the firmware version and the number of digital inputs and outputs of a
    /// device controller; its data context is a <see cref="DeviceControllerPropertiesViewModel"/>.
    /// </summary>
    public partial class DeviceControllerProperties : Window
    {
        public DeviceControllerProperties()
        {
            this.InitializeComponent();
        }

        private void OkButton_OnClick(object sender, RoutedEventArgs e)
        {
            this.DialogResult = true;
        }
    }
}
