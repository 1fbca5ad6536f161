/*
 * The public getters return a controller's system bus address. This is the configured address if
 * it starts with a valid IP, otherwise the network's subnet for that bus followed by "0." and the
 * controller's 1-based position in the network. GetSubnets asks the KNet IP handler once per
 * network, feeding it every member's configured addresses and the shared memory subnets, then
 * caches the non-real-time and real-time subnets. Controllers in no network get an empty string.
 */
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using BelneVel.Atoms.Device;
using BelneVel.RoboTeam.DataAccess;
using BelneVel.RoboTeam.Interfaces;
using BelneVel.RoboTeam.XmlFileHelper;

namespace BelneVel.RoboTeam.CodeGeneration
{
    /// <summary>
    /// Gives each controller of a robots network its system bus addresses: the address configured in the
    /// project where it is a valid IP address, else one in the subnet the network's configured addresses
    /// agree on (or a free default subnet), with the controller's index in the network as host part.
    /// </summary>
    public class RoboTeamIpHandler : IRoboTeamIpHandler
    {
        private readonly IControllerParametersFactory controllerParametersFactory;
        private readonly IKNetIpHandler kNetIpHandler;
        private readonly IRoboTeamServices roboTeamServices;
        private readonly RoboTeamBuildMessageHandler messageHandler;
        private readonly IControllerNetworkConfigurationService networkConfigurationService;
        /// <summary>
        /// Caches the subnets per network for the lifetime of this handler; it is never cleared, so
        /// later changes to a network's addresses are not picked up by this instance.
        /// </summary>
        private readonly Dictionary<IRobotsNetwork, string[]> subnets = new Dictionary<IRobotsNetwork, string[]>();

        internal RoboTeamIpHandler(ControllerParametersFactory controllerParametersFactory, KNetIpHandler kNetIpHandler, RoboTeamServices roboTeamServices, RoboTeamBuildMessageHandler messageHandler, IControllerNetworkConfigurationService networkConfigurationService)
        {
            this.controllerParametersFactory = controllerParametersFactory;
            this.kNetIpHandler = kNetIpHandler;
            this.roboTeamServices = roboTeamServices;
            this.messageHandler = messageHandler;
            this.networkConfigurationService = networkConfigurationService;
        }

        public string GetNonRealTimeIp(IDeviceController controller)
        {
            // Index 0 selects the non-real-time subnet, matching the order in which GetSubnets
            // stores them.
            return GetIp(controller, controllerParametersFactory.GetNetworkControllerParams(controller).SysBusNonRealTimeAddress, 0);
        }

        public string GetRealTimeIp(IDeviceController controller)
        {
            // Index 1 selects the real-time subnet.
            return GetIp(controller, controllerParametersFactory.GetNetworkControllerParams(controller).SysBusRealTimeAddress, 1);
        }

        private string GetIp(IDeviceController controller, string configured, int subnetIndex)
        {
            if (configured != null && Regex.IsMatch(configured, KNetIpHandler.LeadingIpPattern))
            {
                return configured;
            }

            var network = roboTeamServices.GetNetwork(controller);
            if (network == null)
            {
                return string.Empty;
            }

            // Example: the third controller of the network (position 2, plus base 1) gets the
            // subnet string followed by "0.3". A controller missing from the network's list gets
            // the position after the last one.
            return GetSubnets(network)[subnetIndex] + "0." + roboTeamServices.GetControllerIndexInNetwork(controller, 1);
        }

        /// <summary>
        /// The subnets are determined once per network (non-real-time first, then real-time).
        /// </summary>
        private string[] GetSubnets(IRobotsNetwork network)
        {
            string[] result;
            if (!subnets.TryGetValue(network, out result))
            {
                var realTimeIps = new Dictionary<IDeviceController, string>();
                var nonRealTimeIps = new Dictionary<IDeviceController, string>();
                var parameters = new List<INetworkControllerParameters>();
                foreach (var member in roboTeamServices.GetControllersInNetwork(network))
                {
                    var memberParameters = controllerParametersFactory.GetNetworkControllerParams(member);
                    parameters.Add(memberParameters);
                    // Missing addresses are passed as empty strings, so every member has an entry
                    // in both dictionaries.
                    realTimeIps[member] = memberParameters.SysBusRealTimeAddress ?? string.Empty;
                    nonRealTimeIps[member] = memberParameters.SysBusNonRealTimeAddress ?? string.Empty;
                }

                // Without a network configuration service, no shared memory subnets are
                // considered.
                var sharedMemoryNets = networkConfigurationService != null ? networkConfigurationService.GetSharedMemorySubnets(parameters) : new string[0];
                kNetIpHandler.DetermineSubnets(messageHandler, network, realTimeIps, nonRealTimeIps, sharedMemoryNets);
                // NrtSubnet and RtSubnet are read straight after DetermineSubnets because the KNet
                // handler holds only the subnets of the network it handled last; the cache keeps
                // each network's pair.
                result = new[] { kNetIpHandler.NrtSubnet, kNetIpHandler.RtSubnet };
                subnets.Add(network, result);
            }

            return result;
        }
    }
}
