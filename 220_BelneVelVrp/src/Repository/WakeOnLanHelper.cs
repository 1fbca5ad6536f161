using System;
using System.Net;
using System.Net.NetworkInformation;
using System.Net.Sockets;

namespace BelneVel.Vrp.Repository
{
	/// <summary>
	/// Wakes a sleeping device by a wake-on-LAN "magic packet".
	/// </summary>
	public static class WakeOnLanHelper
	{
		/// <summary>
		/// Sends the magic packet (6 bytes 0xFF, then the MAC address 16 times) by UDP.
		/// </summary>
		/// <param name="macAddress">The MAC address of the device to wake.</param>
		/// <param name="broadcastAddress">The address to send to, e.g. "255.255.255.255".</param>
		/// <param name="port">The UDP port (7 or 9).</param>
		/// <param name="ttl">The time to live of the packet.</param>
		public static void BroadcastWakeOnLanPackage(PhysicalAddress macAddress, string broadcastAddress, int port, int ttl)
		{
			byte[] mac = macAddress.GetAddressBytes();
			byte[] packet = new byte[6 + 16 * mac.Length];
			for (int i = 0; i < 6; i++)
			{
				packet[i] = 0xFF;
			}
			for (int i = 0; i < 16; i++)
			{
				Buffer.BlockCopy(mac, 0, packet, 6 + i * mac.Length, mac.Length);
			}

			using (var client = new UdpClient())
			{
				client.EnableBroadcast = true;
				client.Ttl = (short)ttl;
				client.Send(packet, packet.Length, new IPEndPoint(IPAddress.Parse(broadcastAddress), port));
			}
		}
	}
}
