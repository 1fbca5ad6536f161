namespace BelneVel.Dtms.Common.Devicenet
{
    using System;

    /// <summary>
    /// One DeviceNet slave as a gateway master sees it: its name, MAC id, whether it is active and
    /// whether the master goes on with a warning when the slave does not answer.
    /// Two settings are equal when name, MAC id and active state are.
    /// </summary>
    public class DevicenetDeviceSetting
    {
        public string DeviceName { get; set; }

        public UInt16 MacId { get; set; }

        public bool IsActive { get; set; }

        public bool ContinueWithWarning { get; set; }

        public override bool Equals(object obj)
        {
            var other = obj as DevicenetDeviceSetting;
            return other != null && string.Equals(DeviceName, other.DeviceName) && MacId == other.MacId && IsActive == other.IsActive;
        }

        public override int GetHashCode()
        {
            return ((DeviceName?.GetHashCode() ?? 0) * 397) ^ (MacId << 1) ^ (IsActive ? 1 : 0);
        }
    }
}
