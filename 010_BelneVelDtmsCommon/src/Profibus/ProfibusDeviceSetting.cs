namespace BelneVel.Dtms.Common.Profibus
{
    /// <summary>
    /// One PROFIBUS slave as a gateway master sees it: its name, bus address and whether it is active.
    /// </summary>
    public class ProfibusDeviceSetting
    {
        public string DeviceName { get; set; }

        public ushort DeviceId { get; set; }

        public bool IsActive { get; set; }
    }
}
