namespace BelneVel.Dtms.EtherCat
{
    /// <summary>
    /// Auto-increment addresses of EtherCAT slaves: the first slave on the bus has address 0, the next 0xFFFF (-1),
    /// and so on.
    /// </summary>
    internal static class AutoIncAddressExtensions
    {
        /// <summary>
        /// Gets the position of the slave on the bus (0 for the first slave) from its auto-increment address.
        /// </summary>
        /// <param name="autoIncAddress">The auto-increment address.</param>
        /// <returns>The bus position.</returns>
        internal static ushort ToBusPosition(this ushort autoIncAddress)
        {
            return unchecked((ushort)(-autoIncAddress));
        }
    }
}
