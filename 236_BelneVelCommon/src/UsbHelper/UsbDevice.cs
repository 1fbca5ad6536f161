namespace BelneVel.Common.UsbHelper
{
    /// <summary>
    /// A USB storage device attached to the computer.
    /// </summary>
    public class UsbDevice
    {
        public UsbDevice(string driveLetter, string serialNumber)
        {
            this.DriveLetter = driveLetter;
            this.SerialNumber = serialNumber;
        }

        public string DriveLetter { get; }

        public string SerialNumber { get; }
    }
}
