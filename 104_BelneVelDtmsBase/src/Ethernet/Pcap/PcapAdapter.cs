/*
 * Base for pcap driver factories that list usable network adapters. Subclasses supply the driver
 * name and version checks, while the shared Adapters getter joins two sources. It first maps
 * upper-case Ids of Ethernet interfaces that have an IPv4 address to their MAC addresses with the
 * .NET network API. It then walks the pcap device list and wraps only the devices whose name
 * suffix matches one of those Ids, passing each the wrapper created in the constructor.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Net.NetworkInformation;
using System.Net.Sockets;
using System.Runtime.InteropServices;

using BelneVel.Dtms.Base.Ethernet.WinPcap;

namespace BelneVel.Dtms.Base.Ethernet.Pcap
{
    public abstract class PcapAdapter : INetworkAdapterFactory
    {
        protected PcapAdapter()
        {
            PcapWrapper = new PcapWrapper();
        }

        public ReadOnlyCollection<INetworkAdapter> Adapters
        {
            get
            {
                IDictionary<string, PhysicalAddress> macAddresses = new Dictionary<string, PhysicalAddress>();
                List<INetworkAdapter> pcapAdapters = new List<INetworkAdapter>();

                // When the driver check fails, the getter returns an empty collection without
                // calling pcap.
                if (EthernetHelper.IsRequiredDriverInstalled(this))
                {
                    // Collect network mac addresses with Microsoft API.
                    foreach (var netIf in NetworkInterface.GetAllNetworkInterfaces())
                    {
                        // Speed is in bits per second, so only links of at least 10 Mbit/s
                        // qualify.
                        if ((netIf.NetworkInterfaceType == NetworkInterfaceType.Ethernet) &&
                            (netIf.Speed >= 10000000L))
                        {
                            foreach (var addrInfo in netIf.GetIPProperties().UnicastAddresses)
                            {
                                if (addrInfo.Address.AddressFamily == AddressFamily.InterNetwork)
                                {
                                    string adapterName = netIf.Id.ToUpper();

                                    // NOTE:
                                    // The call of netIf.GetPhysicalAddress() is very expensive because the
                                    // hardware addresses are looked up in the system,
                                    // this is why we filter the interface by the IP and then get the MAC address.
                                    if (!macAddresses.ContainsKey(adapterName))
                                    {
                                        macAddresses.Add(adapterName, netIf.GetPhysicalAddress());
                                    }

                                    // One IPv4 address is enough to qualify the interface, so its
                                    // remaining addresses are skipped.
                                    break;
                                }
                            }
                        }
                    }

                    // Collect network devices with pcap API.
                    IntPtr alldevs = PcapWrapper.FindAllDevices()?.AllDevices ?? IntPtr.Zero;
                    IntPtr adapterPtr = alldevs;
                    // A null FindAllDevices result becomes IntPtr.Zero, so this walk is skipped.
                    while (adapterPtr != IntPtr.Zero)
                    {
                        PcapIf adapterInfo = Convert<PcapIf>(adapterPtr);
                        string name = Marshal.PtrToStringAnsi(adapterInfo.name);
                        int nameLen = string.IsNullOrEmpty(name) ? 0 : name.Length;
                        // Names shorter than 38 characters, including null or empty ones, are
                        // skipped, because the lookup key is the last 38 characters of the name,
                        // upper-cased.
                        if (nameLen >= 38)
                        {
                            string key = name?.Substring(nameLen - 38).ToUpper();
                            if (macAddresses.ContainsKey(key))
                            {
                                pcapAdapters.Add(new WinPcap.WinPcapNetworkAdapter(
                                    adapterInfo,
                                    macAddresses[key],
                                    PcapWrapper));
                            }
                        }

                        adapterPtr = adapterInfo.next;
                    }

                    // The native list is released right after the walk, so anything needed from it
                    // must be read inside the loop.
                    PcapWrapper.FreeAllDevices(alldevs);
                }

                return new ReadOnlyCollection<INetworkAdapter>(pcapAdapters);
            }
        }

        public abstract Version DriverVersion { get; }

        public abstract Version MinimumDriverVersion { get; }

        public abstract string DriverName { get; }

        protected IWinPcapWrapper PcapWrapper { get; }

        internal static T Convert<T>(IntPtr ptr)
        {
            return (T)Marshal.PtrToStructure(ptr, typeof(T));
        }
    }
}
