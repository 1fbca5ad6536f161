/*
 * Resolves an online address ("host;ip") to a reachable IPv4 address string. An IP part that
 * parses is checked with a ping, and otherwise the host name is looked up through DNS. A
 * SocketException gets one retry.
 */
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.NetworkInformation;
using System.Net.Sockets;
using Polly;

namespace LanviTix.ProgrammingCore.Online
{
    public static class OnlineConnectionHelper
    {
        public static string GetIpFromAddressInfo(string onlineAddress)
        {
            // One retry means two attempts in all, the second 50 ms after the first. A second
            // SocketException reaches the caller, and other exception types are not retried.
            var policy = Policy.Handle<SocketException>().WaitAndRetry(1, retryAttempt => { return System.TimeSpan.FromMilliseconds(50); });

            return policy.Execute(() => { return GetIpFromAddressInfoInternal(onlineAddress); });
        }

        public static bool IsIpAddress(string onlineAddress) => IPAddress.TryParse(onlineAddress, out _);

        private static List<IPAddress> FilterAddresses(List<IPAddress> addresses) => addresses.Where(ip => ip.AddressFamily == AddressFamily.InterNetwork).ToList();

        private static string GetIpFromAddressInfoInternal(string onlineAddress)
        {
            var hostName = onlineAddress.GetHostName();
            var ipAddress = onlineAddress.GetIpAddress();
            if (IPAddress.TryParse(ipAddress, out _))
            {
                var ping = new Ping();
                var response = ping.Send(ipAddress, 200);
                if (response != null && response.Status == IPStatus.Success)
                {
                    return ipAddress;
                }

                // A failed ping is turned into a SocketException so that the retry policy runs the
                // whole lookup again.
                throw new SocketException();
            }

            var ips = Dns.GetHostEntry(hostName).AddressList.ToList();
            var apipa = IPAddress.Parse("192.168.0.1");
            var filteredIps = FilterAddresses(ips);
            // The address held in apipa is dropped only when at least one other IPv4 address
            // remains, so if it is the only result it is still returned.
            if (filteredIps.Count > 1 && filteredIps.Contains(apipa))
            {
                filteredIps.Remove(apipa);
            }

            // Returns null when DNS yields no IPv4 address.
            return filteredIps.FirstOrDefault()?.ToString();
        }
    }
}
