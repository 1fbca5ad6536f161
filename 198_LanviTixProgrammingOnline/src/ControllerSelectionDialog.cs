/*
 * Lets the user pick a controller from the online device selection and returns its base address
 * and host name. The constructor asks the device watcher to probe and takes the selection service
 * from the component framework. Select then reads whichever device that service reports as
 * selected.
 */
using Syritia.Components;
using BelneVel.Contracts.DeviceInfoService;
using BelneVel.KrcOnline.OnlineSelection;
using BelneVel.Online;
using LanviTix.ProgrammingCore.Online;
using LanviTix.ProgrammingCore.Simulation;
using System.ComponentModel.Composition;

namespace LanviTix.Programming.Online
{
    [Export(typeof(IControllerSelectionDialog))]
    internal class ControllerSelectionDialog : IControllerSelectionDialog
    {

        private readonly IOnlineSelection onlineSelection;

        [ImportingConstructor]
        public ControllerSelectionDialog([Import(AllowDefault = true)]ISyritiaComponentFramework componentFramework)
        {
            // Without a framework no service is fetched, so onlineSelection stays null and every
            // Select call returns false with both outputs null.
            if (componentFramework == null) return;
            var onlineDevices = componentFramework.GetService(typeof(IOnlineDevices)) as IOnlineDevices;
            onlineDevices?.AllDeviceWatcher?.Probe();
            onlineSelection = componentFramework.GetService(typeof(IOnlineSelection)) as IOnlineSelection;
        }

        public bool Select(out string baseAddress, out string hostName)
        {
            baseAddress = null;
            hostName = null;
            var deviceInfo = onlineSelection?.GetSelectedDeviceInfo();
            if (deviceInfo == null) return false;
            baseAddress = deviceInfo.BaseAddress;
            hostName = deviceInfo.HostName;
            return true;
        }
    }
}
