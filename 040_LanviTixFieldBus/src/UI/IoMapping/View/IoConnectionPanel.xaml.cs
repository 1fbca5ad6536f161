/*
 * Code-behind that only loads the panel's XAML markup through InitializeComponent when the control
 * is constructed.
 */
using System.Windows.Controls;
using System.Windows.Input;
using Infragistics.Windows.DataPresenter;

namespace LanviTix.FieldBus.UI.IoMapping.View
{
    public partial class IoConnectionPanel : UserControl
    {
        public IoConnectionPanel()
        {
            InitializeComponent();
        }

        private void DataRecordPresenter_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
        }
    }
}
