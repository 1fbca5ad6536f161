/*
 * Wraps one device description as a list entry for the controller selection list. It exposes a
 * 64×64 icon chosen from the device type string, and raises change notification when the wrapped
 * device info is replaced.
 */
namespace BelneVel.RuntimeTools.RobotExchange.RobotExchangeWizard.ViewModels
{
    using System.Windows;
    using System.Windows.Interop;
    using System.Windows.Media;
    using System.Windows.Media.Imaging;
    using BelneVel.Contracts.DeviceInfoService;
    using BelneVel.Controls.Wizard.Contracts;
    using BelneVel.CoreUtil.Windows;
    using BelneVel.RuntimeTools.RobotExchange.RobotExchangeWizard.View;
    using BelneVel.RuntimeTools.Resources;

    [ViewType(typeof(ControllerSelectionListItemView))]
    public class ControllerSelectionListItemViewModel : NotifyPropertyChanged
    {
        #region Fields

        /// <summary>
        /// Backing field for FullDeviceInfo; it may be null, and ControllerImage then falls back to
        /// the standard icon.
        /// </summary>
        private FullDeviceInfo fullDeviceInfo;

        #endregion Fields

        public ControllerSelectionListItemViewModel(FullDeviceInfo deviceinfo)
        {
            FullDeviceInfo = deviceinfo;
        }

        #region Properties

        /// <summary>
        /// Gets the image of the controller.
        /// </summary>
        /// <value>
        /// The image of the controller.
        /// </value>
        public ImageSource ControllerImage
        {
            get
            {
                // Only the exact, case-sensitive type string "KRC4 SR" picks the compact icon. A
                // null device or any other type, such as "KRC4", gets the standard KR_C4 icon.
                var icon = FullDeviceInfo != null && FullDeviceInfo.Type == "KRC4 SR" ? RuntimeToolsResources.KR_C4_compact : RuntimeToolsResources.KR_C4;
                // A new bitmap is built from the icon handle on every read, scaled to 64×64
                // pixels. Int32Rect.Empty uses the whole icon.
                return Imaging.CreateBitmapSourceFromHIcon(icon.Handle, Int32Rect.Empty, BitmapSizeOptions.FromWidthAndHeight(64, 64));
            }
        }

        /// <summary>
        /// Gets or sets the Device Info.
        /// </summary>
        public FullDeviceInfo FullDeviceInfo
        {
            get
            {
                return fullDeviceInfo;
            }
            set
            {
                // Assigning the same reference again raises no notification.
                if (fullDeviceInfo == value)
                {
                    return;
                }
                fullDeviceInfo = value;
                // Only FullDeviceInfo is announced. Bindings to ControllerImage are not told that
                // the icon may have changed.
                FirePropertyChanged(() => FullDeviceInfo);
            }
        }

        #endregion Properties
    }
}
