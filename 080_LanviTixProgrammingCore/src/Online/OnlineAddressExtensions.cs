/*
 * Builds and splits online addresses of the form "host;ip". The ';' separates a host name from an
 * IP address, and either side may be empty. Parsing only splits on the separator and does not
 * check either part.
 */
using System;
using System.Net;

namespace LanviTix.ProgrammingCore.Online
{
    public static class OnlineAddressExtensions
    {
        private const char Separator = ';';

        public static string CreateOnlineAddress(string hostName, string baseAddress)
        {
            if (string.IsNullOrEmpty(hostName))
            {
                hostName = baseAddress;
            }

            return $@"{hostName}{Separator}{baseAddress}";
        }

        public static string CreateOnlineAddress(string address)
        {
            if (string.IsNullOrEmpty(address))
            {
                return null;
            }

            // Exactly one separator means the value is already in host;ip form and it is returned
            // as is. "a;b;c" splits into three parts and falls through to the checks below.
            if (address.Split(Separator).Length == 2)
            {
                return address;
            }

            if (IPAddress.TryParse(address, out _))
            {
                return $@"{Separator}{address}";
            }

            try
            {
                return $@"{address}{Separator}";
            }
            catch
            {
                return null;
            }
        }

        public static string GetHostName(this string onlineAddress) => onlineAddress.Split(Separator)[0];

        public static string GetIpAddress(this string onlineAddress)
        {
            var parts = onlineAddress.Split(Separator);
            if (parts.Length <= 1)
            {
                return string.Empty;
            }

            return parts[1];
        }

        public static string GetValidAddress(this string krlExecutorOnlineAddress)
        {
            if (string.IsNullOrEmpty(krlExecutorOnlineAddress))
            {
                return "";
            }

            var parts = krlExecutorOnlineAddress.Split(Separator);
            if (parts.Length == 2)
            {
                if (string.IsNullOrEmpty(parts[0]))
                {
                    return parts[1];
                }

                return parts[0];
            }
            else
            {
                return krlExecutorOnlineAddress;
            }
        }
    }
}
