/*
 * Opens the modal online-selection dialog and turns its outcome into a FullDeviceInfo. It returns
 * the chosen device when the dialog returns true and a node is selected, and null otherwise. The
 * parameterless overload builds the view model from the device source alone. The other overloads
 * pass null for the missing arguments and end in the four-argument overload, which also passes a
 * preselected device and the expected type and version, and builds a title from them. The
 * OnlineDevices source comes in through the constructor and is shared by every dialog opened here.
 */
using BelneVel.Online;
using BelneVel.AFApplicationCore;
using BelneVel.KrcOnline.OnlineSelection.ViewModel;
using BelneVel.KrcOnline.OnlineSelection.View;
using BelneVel.Contracts.DeviceInfoService;

namespace BelneVel.KrcOnline.OnlineSelection
{
    // is resolved by AF Core container.
    internal class OnlineSelection : IOnlineSelection
    {
        public OnlineSelection(IOnlineDevices onlineDevices)
        {
            OnlineDevices = onlineDevices;
        }

        public IOnlineDevices OnlineDevices { get; private set; }

        public FullDeviceInfo GetSelectedDeviceInfo()
        {
            var dialog = new OnlineSelectionDialog(new OnlineSelectionViewModel(OnlineDevices, TheApplication.SynchronizeInvoke));
            System.Nullable<bool> dialogResult;
            // ShowWpfDialog returns a nullable bool, and a false or null result from cancelling or
            // closing the dialog leads to null below.
            dialogResult = TheApplication.ShowWpfDialog(dialog);

            if (dialogResult == true && dialog.SelectedDeviceInfo != null)
            {
                return dialog.SelectedDeviceInfo.DeviceInfo;
            }
            else
            {
                return null;
            }
        }

        public FullDeviceInfo GetSelectedDeviceInfo(FullDeviceInfo deviceInfo)
        {
            return GetSelectedDeviceInfo(deviceInfo, null, null);
        }

        public FullDeviceInfo GetSelectedDeviceInfo(FullDeviceInfo deviceInfo, string expectedControllerType, string expectedControllerVersion)
        {
            return GetSelectedDeviceInfo(deviceInfo, null, expectedControllerType, expectedControllerVersion);
        }

        public FullDeviceInfo GetSelectedDeviceInfo(FullDeviceInfo deviceInfo, 
                                                      string localControllerName, 
                                                      string expectedControllerType, 
                                                      string expectedControllerVersion)
        {
            var vm = new OnlineSelectionViewModel(OnlineDevices, deviceInfo, TheApplication.SynchronizeInvoke,
                                                  expectedControllerType, expectedControllerVersion);

            // A null localControllerName picks the title with parameters, and any other value
            // picks the title with the hint controller.
            var title = localControllerName == null ? 
                Properties.Resources.OnlineSelectionDialogTitleWithParameters : 
                Properties.Resources.OnlineSelectionDialogTitleWithHintController;

            // The format arguments are fixed as {0} type, {1} version and {2} local name. With
            // type "T1", version "2.0" and a null name, {2} formats as empty text.
            vm.Title = string.Format(title, expectedControllerType, expectedControllerVersion, localControllerName);

            var dialog = new OnlineSelectionDialog(vm);
            System.Nullable<bool> dialogResult;
            dialogResult = TheApplication.ShowWpfDialog(dialog);

            if (dialogResult == true && dialog.SelectedDeviceInfo != null)
            {
                return dialog.SelectedDeviceInfo?.DeviceInfo;
            }
            else
            {
                return null;
            }
        }
    }
}
