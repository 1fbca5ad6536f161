using LanviTix.ProgrammingCore.Online;

namespace LanviTix.ProgrammingCore.Services
{
    /// <summary>
    /// The online address helpers of <see cref="OnlineAddressExtensions"/> as extension methods on the typed address.
    /// </summary>
    public static class OnlineAddressServiceExtensions
    {
        /// <summary>
        /// The online address ("host;ip") for an address typed by the user (a host name or an IP address).
        /// </summary>
        public static string CreateOnlineAddress(this string address) => OnlineAddressExtensions.CreateOnlineAddress(address);

        /// <summary>
        /// The online address ("host;ip") of a controller chosen by IP address and host name.
        /// </summary>
        public static string CreateOnlineAddress(this string ipAddress, string hostName) => OnlineAddressExtensions.CreateOnlineAddress(hostName, ipAddress);
    }
}
