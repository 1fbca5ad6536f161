/*
 * Diagram data for one controller node, built from its FullDeviceInfo and placed in the cell group
 * whose key matches its SubGraphKey. It supplies a display name and an icon chosen by device type.
 * It tracks an unavailable flag and a tooltip with change notification, and passes the remove
 * command to the parent view model.
 */
using System.Drawing;
using System.Windows.Input;
using System.Windows.Interop;
using System.Windows.Media;
using System.Windows.Media.Imaging;

using BelneVel.CoreUtil.Windows.Input;
using BelneVel.Contracts.DeviceInfoService;
using BelneVel.KrcOnline.Properties;

namespace BelneVel.KrcOnline.CellDefinitionEditor.ViewModel
{
    public class ControllerNodeViewModel : NodeViewModel
    {
        private ICommand removeControllerCommand;
        private bool unavailable;
        private string unavailableToolTip;

        public ControllerNodeViewModel(FullDeviceInfo deviceInfo, OnlineCellDefinitionViewModel parent)
            : this(deviceInfo, parent, null)
        {
        }

        /// <summary>
        /// deviceInfo must not be null because it is read at once. Example: with groupId null and
        /// CellId "C1", SubGraphKey is "C1", so the node sits in the group whose Key is "C1"; a
        /// given groupId overrides the cell from the device info.
        /// </summary>
        public ControllerNodeViewModel(FullDeviceInfo deviceInfo, OnlineCellDefinitionViewModel parent, string groupId)
            : base(parent)
        {
            DeviceInfo = deviceInfo;

            Text = deviceInfo.GetDisplayName();
            Key = deviceInfo.Id;
            IsSubGraph = false;
            SubGraphKey = groupId ?? deviceInfo.CellId;
        }
        public FullDeviceInfo DeviceInfo { get; private set; }

        public virtual ImageSource ImageSource
        {
            get
            {
                // Only the type "KRC4 SR" selects the compact icon; every other type, and a
                // missing DeviceInfo, gets the standard one. A new bitmap is created on each read.
                Icon icon = DeviceInfo != null && DeviceInfo.Type == "KRC4 SR" ? Resources.KR_C4_compact : Resources.KR_C4;
                return Imaging.CreateBitmapSourceFromHIcon(icon.Handle, System.Windows.Int32Rect.Empty, BitmapSizeOptions.FromEmptyOptions());
            }
        }

        public ICommand RemoveControllerCommand
            => removeControllerCommand ?? (removeControllerCommand = new RelayCommand(o => RemoveControllerFromCell()));

        public bool Unavailable
        {
            get => unavailable;
            set
            {
                // An unchanged value raises no notification, and UnavailableToolTip below follows
                // the same rule.
                if (unavailable == value)
                {
                    return;
                }

                bool oldValue = unavailable;
                unavailable = value;
                // ReSharper disable once ExplicitCallerInfoArgument
                RaisePropertyChanged(nameof(Unavailable), oldValue, value);
            }
        }

        public string UnavailableToolTip
        {
            get => unavailableToolTip;
            set
            {
                if (unavailableToolTip == value)
                {
                    return;
                }

                string oldValue = unavailableToolTip;
                unavailableToolTip = value;
                // ReSharper disable once ExplicitCallerInfoArgument
                RaisePropertyChanged(nameof(UnavailableToolTip), oldValue, value);
            }
        }

        private void RemoveControllerFromCell()
        {
            Parent.RemoveControllerNode(this);
        }
    }
}
