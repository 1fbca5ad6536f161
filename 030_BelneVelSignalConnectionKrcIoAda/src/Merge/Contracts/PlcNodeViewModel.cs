/*
 * Holds the state of one row in the PLC merge tree: the source and target device controllers with
 * their display names, the icon, the chosen merge action and the manager type.
 */
namespace BelneVel.SignalConnection.KrcIoAdapter.Merge.Contracts
{
    using BelneVel.Atoms.Device;
    using BelneVel.CoreUtil.Windows;
    using BelneVel.Merge;
    using System.Drawing;
    using System.Linq.Expressions;

    public class PlcNodeViewModel
        : NotifyPropertyChanged
    {
        private bool sourceSelected;

        public Icon Icon { get; set; }

        public ManagerType ManagerType { get; set; }

        public MergeAction MergeAction { get; set; }

        public bool SourceSelected
        {
            get
            {
                return this.sourceSelected;
            }

            set
            {
                // Only SourceSelected raises a change notification, so setting the other
                // properties after binding does not update the view.
                this.sourceSelected = value;
                this.FirePropertyChanged(() =>
                    this.SourceSelected);
            }
        }

        public IDeviceController SourceDeviceController { get; set; }

        public string SourceDisplayName { get; set; }

        public IDeviceController TargetDeviceController { get; set; }

        public string TargetDisplayName { get; set; }
    }
}
