/*
 * Handles double-clicks in the tree grid. A node record expands or collapses itself. A signal
 * record toggles and selects its parent record, but only when its own collection holds more than
 * 15 records. Any other record is ignored.
 */
using System.Windows.Controls;
using System.Windows.Input;
using Infragistics.Windows.DataPresenter;
using LanviTix.FieldBus.Extensions;
using LanviTix.FieldBus.Interfaces;
using LanviTix.FieldBus.UI.IoMapping.Interface;


namespace LanviTix.FieldBus.UI.IoMapping.View
{
    public partial class IoTreePanel : UserControl
    {
        public IoTreePanel()
        {
            InitializeComponent();
        }

        private void DataRecordPresenter_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            // Node records are handled here and return early, so the signal branch below runs only
            // for records that are not nodes.
            if (xamTreeGrid.ActiveRecord is DataRecord dataRecord &&
                dataRecord.DataItem is ITreeNodeWrapper { Data: INode })
            {
                xamTreeGrid.ActiveRecord.IsExpanded = !xamTreeGrid.ActiveRecord.IsExpanded;
                return;
            }

            if (xamTreeGrid.ActiveRecord is DataRecord signalRecord &&
                signalRecord.DataItem is ITreeNodeWrapper { Data: ISignal })
            {
                const int Threshold = 15;
                // The count covers the records in the same collection as the active signal. With
                // 16 siblings the parent toggles; with 15 or fewer a double-click on a signal does
                // nothing.
                if (xamTreeGrid.ActiveRecord.ParentCollection.Count > Threshold)
                {
                    xamTreeGrid.ActiveRecord.ParentDataRecord.IsExpanded = !xamTreeGrid.ActiveRecord.ParentDataRecord.IsExpanded;
                    xamTreeGrid.ActiveRecord.ParentDataRecord.IsSelected = true;
                }
            }
        }
    }
}
