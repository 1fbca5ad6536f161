namespace BelneVel.RoboTeam.Interfaces
{
    /// <summary>
    /// Define an interface that imports Network Addresses.
    /// </summary>
    public interface INetworkAddressImporter
    {
        /// <summary>
        /// Imports Network Addresses.
        /// </summary>
        void ImportAddresses();
    }
}
