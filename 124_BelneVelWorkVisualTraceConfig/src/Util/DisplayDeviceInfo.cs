/*
 * Wraps a device for display in a list. Its text is the host name and device name joined by " - ",
 * with the base address kept as IpAdress. Equality, hashing and ToString all go by that text.
 */
using BelneVel.Contracts.DeviceInfoService;

namespace BelneVel.WorkVisual.Trace.Config.Util
{
    public class DisplayDeviceInfo
    {
        public DisplayDeviceInfo(string displayName)
        {
            DisplayName = displayName;
        }

        public DisplayDeviceInfo(FullDeviceInfo info)
        {
            DisplayName = info.HostName + " - " + info.Name;
            IpAdress = info.BaseAddress;
        }

        public string DisplayName { get; set; }

        public string IpAdress { get; set; }

        public override string ToString()
        {
            return DisplayName;
        }

        public override bool Equals(object obj)
        {
            var info = obj as DisplayDeviceInfo;
            return info != null && info.DisplayName.Equals(DisplayName);
        }

        public override int GetHashCode()
        {
            // Equal objects share a DisplayName, so hashing it keeps GetHashCode consistent with
            // Equals. IpAdress is used only when the name is null.
            if (DisplayName != null)
            {
                return DisplayName.GetHashCode();
            }

            return IpAdress == null ? 0 : IpAdress.GetHashCode();
        }
    }
}
