// Stand-in for the Interbus board access library (vendor driver for the remote bus master, not available here): only the members this code calls.
namespace BelneVel.Dtms.Interbus.KibsWrapper
{
    public class Device
    {
        public byte DeviceCode { get; set; }

        public int ProcessImageBitLength { get; set; }

        public byte DeviceNumber { get; set; }

        public byte SubSegmentNumber { get; set; }
    }
}
