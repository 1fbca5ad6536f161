/*
 * Wraps a device's full info record as a tree node under a parent, labelled with the device host
 * name and exposing that same record as its node object.
 */
using BelneVel.AtomsServices;
using BelneVel.Contracts;
using BelneVel.CoreUtil.Windows;
using BelneVel.OnlineServicesFacade;
using BelneVel.WorkOnline.ViewModel;

namespace BelneVel.WorkOnlineWorkVisual.ViewModel
{
    internal sealed class UnloadedRepositoryViewModel : NodeViewModel
    {
        public UnloadedRepositoryViewModel(ParentNodeViewModel parent, IDispatcher dispatcher, Contracts.DeviceInfoService.FullDeviceInfo deviceInfo) : base(parent, dispatcher)
        {
            DeviceInfo = deviceInfo;

            DisplayName = DeviceInfo.HostName;
        }

        public Contracts.DeviceInfoService.FullDeviceInfo DeviceInfo { get; private set; }

        /// <summary>
        /// Returns the record given at construction, so code that reads the node object gets the
        /// device info itself.
        /// </summary>
        public override object NodeObject
        {
            get { return DeviceInfo; }
        }
    }
}
