namespace BelneVel.Dtms.Common.Devicenet
{
    /// <summary>
    /// One DeviceNet slave as a gateway master sees it: its name, MAC id, whether it is active and
    /// whether the master goes on with a warning when the slave does not answer.
    /// </summary>
    public class DevicenetDeviceSetting
    {
        public string DeviceName { get; set; }

        public ushort MacId { get; set; }

        public bool IsActive { get; set; }

        public bool ContinueWithWarning { get; set; }
    }
}
