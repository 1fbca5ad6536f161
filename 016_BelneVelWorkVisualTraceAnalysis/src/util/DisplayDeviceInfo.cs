using BelneVel.Contracts;
using BelneVel.Controls;

using DeviceInfo = BelneVel.Contracts.DeviceInfoService.DeviceInfo;
using FullDeviceInfo = BelneVel.Contracts.DeviceInfoService.FullDeviceInfo;

namespace BelneVel.WorkVisual.Trace.Analysis.util
{
    /// <summary>
    /// Wrapper class wrapping the <see cref="FullDeviceInfo"/> class
    /// in order to display user friendly device informations
    /// </summary>
    public class DisplayDeviceInfo
    {
        #region Properties

        /// <summary>
        /// Gets the display name which will be reflected into a combobox or string output
        /// </summary>
        public string DisplayName { get; set; }

        /// <summary>
        /// Gets the ip address
        /// </summary>
        public string IpAdress { get; set; }

        #endregion

        #region Constructors

        /// <summary>
        /// Constructor deliverying only a <paramref name="displayName"/>
        /// </summary>
        public DisplayDeviceInfo(string displayName)
        {
            // IpAdress stays null for instances made from a name only.
            DisplayName = displayName;
        }

        /// <summary>
        /// Constructor deliverying a <see cref="FullDeviceInfo"/>
        /// </summary>
        public DisplayDeviceInfo(FullDeviceInfo info)
        {
            // Shown as "host - name", e.g. host "ctrl1" and name "Robot1" give "ctrl1 - Robot1".
            DisplayName = info.HostName + " - " + info.Name;
            IpAdress = info.BaseAddress;
        }

        #endregion

        #region Methods



        /// <summary>
        /// Returns the <see cref="DisplayName"/> of this instance
        /// <see cref="object.ToString" />.
        /// </summary>
        public override string ToString()
        {
            return DisplayName;
        }

        public override int GetHashCode()
        {
            return DisplayName == null ? 0 : DisplayName.GetHashCode();
        }

        /// <summary>
        /// Equality compares DisplayName only, ordinally and case-sensitively, so two devices with
        /// the same host and name but different addresses count as equal.
        /// </summary>
        public override bool Equals(object obj)
        {
            if(obj is DisplayDeviceInfo)
            {
                if(((DisplayDeviceInfo)obj).DisplayName.Equals(this.DisplayName))
                {
                    return true;
                }
                
                return false;
            }

            return false;
        }

        #endregion
    }
}
