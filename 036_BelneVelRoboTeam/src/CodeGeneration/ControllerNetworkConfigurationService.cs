/*
 * Collects the distinct shared memory subnets of a set of controllers; RoboTeamIpHandler passes
 * the result to the KNet IP handler when determining subnets. For each controller, the Windows
 * address is taken first and then the VxWin address. Where a configured address is empty, the
 * defaults of a KNet configuration from the file model factory are used instead.
 */
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using BelneVel.RoboTeam.Interfaces;
using BelneVel.RoboTeam.XmlFileHelper;

namespace BelneVel.RoboTeam.CodeGeneration
{
    /// <summary>
    /// Evaluates the configured network parameters; controllers without configured shared memory addresses
    /// use the ones of a new KNet configuration.
    /// </summary>
    public class ControllerNetworkConfigurationService : IControllerNetworkConfigurationService
    {
        private readonly IFileModelFactory fileModelFactory;

        public ControllerNetworkConfigurationService(IFileModelFactory fileModelFactory)
        {
            this.fileModelFactory = fileModelFactory;
        }

        public string[] GetSharedMemorySubnets(IEnumerable<INetworkControllerParameters> controllerParameters)
        {
            // The defaults are read once per call; when they are null, controllers without their
            // own addresses add no subnet.
            var defaults = fileModelFactory.GetKNetConfig();
            var subnets = new List<string>();
            foreach (var parameters in controllerParameters)
            {
                AddSubnet(subnets, parameters.SharedMemoryAddressWindows, defaults != null ? defaults.GetSharedMemoryWindowsAddress() : null);
                AddSubnet(subnets, parameters.SharedMemoryAddressVxWin, defaults != null ? defaults.GetSharedMemoryVxWinAddress() : null);
            }

            return subnets.ToArray();
        }

        private static void AddSubnet(ICollection<string> subnets, string address, string defaultAddress)
        {
            var ip = string.IsNullOrEmpty(address) ? defaultAddress : address;
            // Addresses that do not match the leading IP pattern are skipped.
            if (ip == null || !Regex.IsMatch(ip, KNetIpHandler.LeadingIpPattern))
            {
                return;
            }

            var subnet = KNetIpHandler.GetSubnet(ip);
            // Keeps first-seen order without duplicates; for example, two controllers that both
            // fall back to the defaults add just the two default subnets.
            if (!subnets.Contains(subnet))
            {
                subnets.Add(subnet);
            }
        }
    }
}
