/*
 * Picks the two-octet subnet prefixes, such as "172.17.", for a robot network's non-real-time and
 * real-time system networks. DetermineSubnets first records, in usedSubnets, the KLI subnets taken
 * from controllers' base addresses and any shared-memory subnets. It then collects each
 * controller's SYS_NRT or SYS_RT address, either from KNet host tables or from the dictionaries
 * passed in, and groups the valid ones by prefix. DetermineSubnet keeps a single free prefix or
 * the free default. Otherwise ResolveConflict takes the first free variation, the free default, or
 * a prefix generated by OffsetSubnet. Each choice is reported through the message handler.
 */
namespace BelneVel.RoboTeam.XmlFileHelper
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Text;
    using System.Text.RegularExpressions;

    using BelneVel.AtomsServices;
    using BelneVel.RoboTeam.CodeGeneration;
    using BelneVel.RoboTeam.FileModel.KSS82;
    using BelneVel.RoboTeam.Interfaces;

    using Atoms.Device;

    internal class KNetIpHandler : IKNetIpHandler
    {
        public const string IpPattern =
            @"(?:(?:25[0-5]|2[0-4]\d|[01]?\d\d?)\.){3}(?:25[0-5]|2[0-4]\d|[01]?\d\d?)";

        public const string LeadingIpPattern =
            @"\A(?:(?:25[0-5]|2[0-4]\d|[01]?\d\d?)\.){3}(?:25[0-5]|2[0-4]\d|[01]?\d\d?)\z";

        /// <summary>
        /// KliName, NrtName and RtName key the usedSubnets entries. NrtName and RtName are also the
        /// host names searched in each KNet host table, and KnetXml only appears in messages.
        /// </summary>
        private const string KliName = "KLI";
        private const string KnetXml = "KNet.xml";
        private const string NrtName = "SYS_NRT";
        private const string RtName = "SYS_RT";

        /// <summary>
        /// Prefixes already taken, grouped by network kind. Every check scans all lists, so a
        /// prefix held under any key counts as used.
        /// </summary>
        private readonly Dictionary<string, List<string>> usedSubnets = new Dictionary<string, List<string>>();
        /// <summary>
        /// Set only by the KNet overload of DetermineSubnets and read by GetIpAdresses.
        /// </summary>
        private Dictionary<IDeviceController, KNetWrapper> kNetWrappers;
        /// <summary>
        /// Used so messages can name the network; DetermineSubnets assigns it before any message is
        /// built.
        /// </summary>
        private IRobotsNetwork network;

        /// <summary>
        /// Defaults use the same "a.b." form with a trailing dot that GetSubnet returns, so they
        /// compare directly with found prefixes.
        /// </summary>
        private string sysNrtDefaultSubnet = "172.17.";
        private string sysRtDefaultSubnet = "172.16.";

        public string NrtSubnet { get; private set; }
        public string RtSubnet { get; private set; }

        public string SysNrtDefaultSubnet
        {
            get { return this.sysNrtDefaultSubnet; }
            set { this.sysNrtDefaultSubnet = value; }
        }

        public string SysRtDefaultSubnet
        {
            get { return this.sysRtDefaultSubnet; }
            set { this.sysRtDefaultSubnet = value; }
        }

        /// <summary>
        /// Reads addresses from the SYS_NRT and SYS_RT hosts of each controller's KNet. Order
        /// matters here. KLI and shared-memory subnets are registered before NRT is chosen, and NRT
        /// is registered before RT is chosen, so RT cannot get the prefix NRT took.
        /// </summary>
        public void DetermineSubnets(RoboTeamBuildMessageHandler mh, IRobotsNetwork robotsNetwork, Dictionary<IDeviceController, KNetWrapper> kNets, params string[] sharedMemoryNets)
        {
            this.network = robotsNetwork;
            this.kNetWrappers = kNets;
            this.GetKliSubnets(mh, robotsNetwork);
            this.GetWindowsSubnets(mh, sharedMemoryNets);

            var nrtIps = this.GetIpAdresses(NrtName);
            var rtIps = this.GetIpAdresses(RtName);

            var nrtSubnets = this.GetSubnets(nrtIps, NrtName, mh);
            var rtSubnets = this.GetSubnets(rtIps, RtName, mh);

            this.NrtSubnet = this.DetermineSubnet(nrtSubnets, this.SysNrtDefaultSubnet, NrtName, mh);
            this.usedSubnets.Add(NrtName, new List<string> { this.NrtSubnet });

            this.RtSubnet = this.DetermineSubnet(rtSubnets, this.SysRtDefaultSubnet, RtName, mh);
            this.usedSubnets.Add(RtName, new List<string> { this.RtSubnet });
        }

        /// <summary>
        /// Same flow as the KNet overload, but addresses come straight from the two dictionaries,
        /// and entries with an empty address are dropped.
        /// </summary>
        public void DetermineSubnets(RoboTeamBuildMessageHandler mh, IRobotsNetwork robotsNetwork, Dictionary<IDeviceController, string> realTimeIps, Dictionary<IDeviceController, string> nonRealTimeIps, params string[] sharedMemoryNets)
        {
            this.network = robotsNetwork;
            this.GetKliSubnets(mh, robotsNetwork);
            this.GetWindowsSubnets(mh, sharedMemoryNets);

            var nrtIps = this.GetIpAdressWrapper(nonRealTimeIps);
            var rtIps = this.GetIpAdressWrapper(realTimeIps);

            var nrtSubnets = this.GetSubnets(nrtIps, NrtName, mh);
            var rtSubnets = this.GetSubnets(rtIps, RtName, mh);

            this.NrtSubnet = this.DetermineSubnet(nrtSubnets, this.SysNrtDefaultSubnet, NrtName, mh);
            this.usedSubnets.Add(NrtName, new List<string> { this.NrtSubnet });

            this.RtSubnet = this.DetermineSubnet(rtSubnets, this.SysRtDefaultSubnet, RtName, mh);

            // After RT is chosen the registry is emptied, so a following call starts without the
            // KLI, shared-memory or NRT entries.
            this.usedSubnets.Clear();
        }

        internal static string GetSubnet(string ipAddress)
        {
            var stringValues = ipAddress.Split('.');
            var prefix = stringValues[0] + "." + stringValues[1] + ".";
            return prefix;
        }

        /// <summary>
        /// With no variations, the default is returned if no used list holds it. With exactly one
        /// variation, that prefix is returned if free. A collision in either case, or several
        /// variations, falls through to the warning and ResolveConflict. Example: if there are no
        /// SYS_RT addresses and "172.16." is already a KLI subnet, ResolveConflict has no
        /// variations and finds the default taken. It then generates "172.17.", or "172.18." if NRT
        /// already holds "172.17.".
        /// </summary>
        private string DetermineSubnet(
            Dictionary<string, List<IDeviceController>> subnetVariations,
            string defaultValue,
            string subnetName,
            RoboTeamBuildMessageHandler mh)
        {
            string subnet = string.Empty;
            var subnetConflict = false;
            StringBuilder varMessage = new StringBuilder();

            // 1. No found subnet. Use default or resolve conflict
            if (subnetVariations.Count == 0)
            {
                foreach (var uS in this.usedSubnets)
                {
                    if (uS.Value.Contains(defaultValue))
                    {
                        subnetConflict = true;
                    }
                }

                // there is no conflict. User default subnet.
                if (!subnetConflict)
                {
                    mh.AddMessage(
                        MessageTypeEnum.Info,
                        "DefaultIpSubnet",
                        defaultValue,
                        subnetName,
                        this.network.DisplayName,
                        KnetXml);

                    return defaultValue;
                }
            }

            // 2. Using found subnet
            else if (subnetVariations.Count == 1)
            {
                // Reads the single key; a dictionary offers no direct access to its only entry.
                foreach (var subnetDictionary in subnetVariations)
                {
                    subnet = subnetDictionary.Key;
                    break;
                }

                // check for conflict with faster subnet
                foreach (var uS in this.usedSubnets)
                {
                    if (uS.Value.Contains(subnet))
                    {
                        subnetConflict = true;
                    }
                }

                // there is no conflict. User found subnet.
                if (!subnetConflict)
                {
                    mh.AddMessage(
                        MessageTypeEnum.Info,
                        "UsingIpSubnet",
                        subnet,
                        subnetName,
                        this.network.DisplayName,
                        KnetXml);
                    return subnet;
                }
            }

            // 3. Multiple variations found
            else
            {
                // Several prefixes among the controllers always count as a conflict, whatever
                // usedSubnets holds.
                int longestList = 0;
                varMessage.AppendLine();
                foreach (var variation in subnetVariations)
                {
                    varMessage.AppendLine("Subnet: " + variation.Key);
                    foreach (var control in variation.Value)
                    {
                        varMessage.AppendLine("DeviceController: " + control.DisplayName);
                    }

                    if (variation.Value.Count > longestList)
                    {
                        longestList = variation.Value.Count;
                    }

                    varMessage.AppendLine();
                }
            }

            // Only the conflict paths reach this point; the free cases above have already
            // returned.
            mh.AddMessage(
                MessageTypeEnum.Warning,
                "ConflictingIpSubnets",
                subnetName,
                this.network.DisplayName,
                KnetXml);
      
            subnet = this.ResolveConflict(subnetVariations, subnetName, defaultValue, mh);
            return subnet;
        }

        /// <summary>
        /// Compares host names after ToUpperInvariant, so "sys_nrt" finds SYS_NRT. Returns null
        /// when the host table is missing or has no such host.
        /// </summary>
        private KNetHost FindKnetHost(string sysNrt, KNet kNet)
        {
            if (kNet.HostTable == null)
            {
                return null;
            }

            foreach (var host in kNet.HostTable)
            {
                if (host.Name.ToUpperInvariant().Equals(sysNrt.ToUpperInvariant()))
                {
                    return host;
                }
            }

            return null;
        }

        /// <summary>
        /// True when the prefix appears in any list, whatever its key.
        /// </summary>
        private bool FindSubnetInUsedSubnets(string subnet)
        {
            foreach (var used in this.usedSubnets)
            {
                if (used.Value.Contains(subnet))
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// A missing host yields an empty string rather than null, which GetIpAdresses filters out
        /// with one comparison.
        /// </summary>
        private string GetIpAddress(string name, KNet kNet)
        {
            var host = this.FindKnetHost(name, kNet);
            if (host != null)
            {
                return host.IpAddress;
            }

            return string.Empty;
        }

        /// <summary>
        /// Empty strings are dropped here. A null address is kept and later reported as invalid by
        /// GetSubnets.
        /// </summary>
        private Dictionary<IDeviceController, IpWrapper> GetIpAdressWrapper(Dictionary<IDeviceController, string> adresses)
        {
            var addresses = new Dictionary<IDeviceController, IpWrapper>();

            foreach (var keyValueAddresses in adresses)
            {
                var dController = keyValueAddresses.Key;

                var nrtIp = new IpWrapper
                {
                    Ip = keyValueAddresses.Value,
                };

                if (nrtIp.Ip != string.Empty)
                {
                    addresses.Add(dController, nrtIp);
                }
            }

            return addresses;
        }

        /// <summary>
        /// Looks up the named host in each controller's KNet. Controllers whose KNet lacks that
        /// host are left out of the result.
        /// </summary>
        private Dictionary<IDeviceController, IpWrapper> GetIpAdresses(string name)
        {
            var addresses = new Dictionary<IDeviceController, IpWrapper>();

            foreach (var keyValueKNets in this.kNetWrappers)
            {
                var dController = keyValueKNets.Key;
                var kNetWrapper = keyValueKNets.Value;

                var nrtIp = new IpWrapper
                {
                    Ip = this.GetIpAddress(name, kNetWrapper.KNet)
                };

                if (nrtIp.Ip != string.Empty)
                {
                    addresses.Add(dController, nrtIp);
                }
            }

            return addresses;
        }

        /// <summary>
        /// Registers the distinct prefixes of valid controller base addresses under the KLI key,
        /// even when the list is empty. The message joins them with " | ", also after the last
        /// prefix.
        /// </summary>
        private void GetKliSubnets(RoboTeamBuildMessageHandler mh, IRobotsNetwork robotsNetwork)
        {
            var kliList = new List<string>();
            foreach (var controller in robotsNetwork.GetAllControllers())
            {
                if (!this.IsValidIpAddress(controller.BaseAddress))
                {
                    continue;
                }

                var subnet = GetSubnet(controller.BaseAddress);
                if (!kliList.Contains(subnet))
                {
                    kliList.Add(subnet);
                }
            }

            var foundSubnets = new StringBuilder();
            foreach (var subnet in kliList)
            {
                foundSubnets.Append(subnet);
                foundSubnets.Append(" | ");
            }

            mh.AddMessage(MessageTypeEnum.Info, "FoundKLISubnets", foundSubnets.ToString());

            this.usedSubnets.Add(KliName, kliList);  
        }

        private Dictionary<string, List<IDeviceController>> GetSubnets(
            Dictionary<IDeviceController, IpWrapper> nrtIps,
            string name,
            RoboTeamBuildMessageHandler mh)
        {
            var nrtSubnets = new Dictionary<string, List<IDeviceController>>();

            foreach (var keyValueIps in nrtIps)
            {
                var nrtIp = keyValueIps.Value;
                var dController = keyValueIps.Key;

                nrtIp.Valid = this.IsValidIpAddress(nrtIp.Ip);

                if (!nrtIp.Valid)
                {
                    mh.AddMessage(
                        MessageTypeEnum.Warning,
                        "InvalidIPAdress",
                        name,
                        dController.DisplayName,
                        this.network.DisplayName,
                        nrtIp.Ip,
                        KnetXml);
                    continue;
                }

                var prefix = GetSubnet(nrtIp.Ip);

                if (nrtSubnets.ContainsKey(prefix))
                {
                    nrtSubnets[prefix].Add(dController);
                }
                else
                {
                    nrtSubnets.Add(prefix, new List<IDeviceController> { dController });
                }
            }

            return nrtSubnets;
        }

        /// <summary>
        /// Steps with OffsetSubnet until the prefix is in no used list. With "172.16." and
        /// "172.17." taken, "172.16." leads to "172.18.".
        /// </summary>
        private string GetUnusedSubnet(string defaultValue)
        {
            var currentTestSubnet = defaultValue;

            while (this.FindSubnetInUsedSubnets(currentTestSubnet))
            {
                currentTestSubnet = this.OffsetSubnet(currentTestSubnet);
            }

            return currentTestSubnet;
        }

        /// <summary>
        /// A null argument registers nothing, not even an empty list. Otherwise the distinct values
        /// are stored exactly as given, so they only equal found prefixes written in the same
        /// "a.b." form.
        /// </summary>
        private void GetWindowsSubnets(RoboTeamBuildMessageHandler mh, IEnumerable<string> sharedMemoryNets)
        {
            if (sharedMemoryNets == null)
            {
                return;
            }

            var sharedList = new List<string>();
            this.usedSubnets.Add("SharedMemorySubnets", sharedList);

            StringBuilder foundSubnet = new StringBuilder();

            foreach (var sharedMemory in sharedMemoryNets)
            {
                if (sharedList.Contains(sharedMemory))
                {
                    continue;
                }

                foundSubnet.Append(sharedMemory);
                foundSubnet.Append(" | ");
                sharedList.Add(sharedMemory);
            }

            mh.AddMessage(MessageTypeEnum.Info, "FoundSharedMemoryNetworkSubnets", foundSubnet.ToString());
        }

        /// <summary>
        /// Null is rejected before Regex.IsMatch, which throws ArgumentNullException on null input.
        /// </summary>
        private bool IsValidIpAddress(string addr)
        {
            if (addr == null)
            {
                return false;
            }

            return Regex.IsMatch(addr, LeadingIpPattern);
        }

        /// <summary>
        /// Advances the second octet. Past 254 it wraps to 1 and carries into the first octet,
        /// which itself wraps from 254 to 1. So "172.17." gives "172.18.", "172.254." gives
        /// "173.1.", and "254.254." gives "1.1.".
        /// </summary>
        private string OffsetSubnet(string subnet)
        {
            string[] stringValues = subnet.Split('.');

            int sec = int.Parse(stringValues[1]);

            if (sec >= 254)
            {
                sec = 1;
                int first = int.Parse(stringValues[0]);

                if (first >= 254)
                {
                    first = 1;
                }
                else
                {
                    first++;
                }

                stringValues[0] = first.ToString();
            }
            else
            {
                sec++;
            }

            stringValues[1] = sec.ToString();
            var prefix = stringValues[0] + "." + stringValues[1] + ".";

            return prefix;
        }

        /// <summary>
        /// Preference order: the first variation, in dictionary enumeration order, that no list
        /// uses; then the default if free; then a prefix generated from the default. Each outcome
        /// is reported as an Info message.
        /// </summary>
        private string ResolveConflict(Dictionary<string, List<IDeviceController>> subnetVariations, string subnetName, string defaultValue, RoboTeamBuildMessageHandler mh)
        {
            foreach (var subnetDictionary in subnetVariations)
            {
                if (this.FindSubnetInUsedSubnets(subnetDictionary.Key))
                {
                    continue;
                }

                mh.AddMessage(
                    MessageTypeEnum.Info,
                    "ResolvedUsingIpSubnet",
                    subnetName,
                    this.network.DisplayName,
                    subnetDictionary.Key,
                    KnetXml);
                return subnetDictionary.Key;
            }

            if (!this.FindSubnetInUsedSubnets(defaultValue))
            {
                mh.AddMessage(
                    MessageTypeEnum.Info,
                    "ResolvedDefaultIpSubnet",
                    subnetName,
                    this.network.DisplayName,
                    defaultValue,
                    KnetXml);
                return defaultValue;
            }

            var result = this.GetUnusedSubnet(defaultValue);
            mh.AddMessage(
                MessageTypeEnum.Info,
                "ResolvedGeneratedIpSubnet",
                subnetName,
                this.network.DisplayName,
                result,
                KnetXml);
            return result;
        }
    }
}
