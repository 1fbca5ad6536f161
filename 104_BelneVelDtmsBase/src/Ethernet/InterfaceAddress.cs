namespace BelneVel.Dtms.Base.Ethernet
{
  using System;
  using System.Net;
  using System.Runtime.InteropServices;

  using BelneVel.Dtms.Base.Ethernet.WinPcap;
  using BelneVel.CoreUtil.IO.Extension;
  using JetBrains.Annotations;

  /// <summary>
  /// Beschreibt eine Netzwerkadresse
  /// </summary>
  internal class InterfaceAddress : INetworkAddress
  {

    /// <summary>
    /// Initializes a new instance of the <see cref="InterfaceAddress"/> class.
    /// </summary>
    /// <param name="address">
    /// Die address.
    /// </param>
    internal InterfaceAddress(IntPtr address)
    {
      // The pointer must refer to a native PcapAddress; its fields are themselves pointers to
      // socket addresses.
      var addr = Convert<PcapAddress>(address);

      this.UnicastAddress = ToIp(addr.addr);
      this.BroadCast = ToIp(addr.broadaddr);
      this.SubnetMask = ToIp(addr.netmask);
      this.Gateway = ToIp(addr.dstaddr);
    }

    /// <summary> Unicast-Adresse </summary>
    [NotNull]
    public IPAddress UnicastAddress { get; }

    /// <summary> Broadcast-Adresse </summary>
    [CanBeNull]
    public IPAddress BroadCast { get; private set; }

    /// <summary> Gatewayadresse </summary>
    [CanBeNull]
    public IPAddress Gateway { get; private set; }

    /// <summary> Subnetzmaske </summary>
    [CanBeNull]
    public IPAddress SubnetMask { get; private set; }

    /// <summary> Caste auf den gewünschten Objekttypen </summary>
    private static
      T Convert<T>(IntPtr ptr) {
      return (T)Marshal.PtrToStructure(ptr, typeof(T));
    }

    /// <summary> Parst die SocketAdresse </summary>
    [CanBeNull]
    private static
      IPAddress ToIp(IntPtr address) {
      // Each part is optional in the native data, so a null pointer gives null.
      if (address.ToInt() == 0) {
        return null;
      }

      var structure = Convert<WinPcap.SocketAddress>(address);
      switch (structure.family) {
        case 2: // IPv4
          // The bytes are read in host order, which is little-endian on Windows and matches what
          // IPAddress(long) expects.
          return new IPAddress(BitConverter.ToUInt32(structure.data, 0));
        // Family 10 is read as a sockaddr_in6, whose 16 address bytes start at offset 8.
        case 10:
          var bytes = new byte[16];
          Marshal.Copy(IntPtr.Add(address, 8), bytes, 0, 16);
          return new IPAddress(bytes);
        default:
          return null;
      }
    }
  }
}
