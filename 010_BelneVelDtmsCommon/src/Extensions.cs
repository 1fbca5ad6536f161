namespace BelneVel.Dtms.Common
{
    using System.IO;
    using System.Net.NetworkInformation;

    /// <summary>
    /// Small helpers the readers of the XML and binary files share.
    /// </summary>
    public static class Extensions
    {
        /// <summary>
        /// The all-zero MAC address of a device whose address is not known yet.
        /// </summary>
        public static readonly PhysicalAddress EmptyAddress = new PhysicalAddress(new byte[6]);

        /// <summary>
        /// The interned copy of the string, so that repeated values share one instance.
        /// </summary>
        public static string Intern(this string value)
        {
            return value == null ? null : string.Intern(value);
        }

        public static byte[] ReadBytes(this BinaryReader reader, uint count)
        {
            return reader.ReadBytes(checked((int)count));
        }
    }
}
