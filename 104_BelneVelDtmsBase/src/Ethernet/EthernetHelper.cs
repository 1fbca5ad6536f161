namespace BelneVel.Dtms.Base.Ethernet {
  using System;
  using System.Linq;
  using System.Net;
  using System.Net.NetworkInformation;
  using System.Text;

  /// <summary> Hilfsklasse für Ethernet </summary>
  [CLSCompliant(false)]
  public static class EthernetHelper {
    #region Allgemeine Helfer

    /// <summary> Schreibe IP basierend auf IPv4-Adresse </summary>
    public static void Write(byte[] data, ref int addr, IPAddress value) {
      // GetAddressBytes returns 16 bytes for IPv6, which is rejected, so only 4 bytes are ever
      // written.
      byte[] byte4 = value.GetAddressBytes();
      if (byte4.Length != 4) {
        throw new ArgumentException("value is not IPv4");
      }

      data[addr++] = byte4[0];
      data[addr++] = byte4[1];
      data[addr++] = byte4[2];
      data[addr++] = byte4[3];
    }

    /// <summary> Schreibe Unsigned-Integer-Wert </summary>
    public static void Write(byte[] data, ref int addr, uint value, bool swapByteOrder) {
      // With swap set the value is written least significant byte first: 0x11223344 gives 44 33 22
      // 11; otherwise 11 22 33 44, network order.
      if (swapByteOrder) {
        data[addr++] = (byte)value;
        data[addr++] = (byte)(value >> 8);
        data[addr++] = (byte)(value >> 0x10);
        data[addr++] = (byte)(value >> 0x18);
      }
      else {
        data[addr++] = (byte)(value >> 0x18);
        data[addr++] = (byte)(value >> 0x10);
        data[addr++] = (byte)(value >> 8);
        data[addr++] = (byte)value;
      }
    }

    /// <summary> Schreibe Unsigned-Short-Wert </summary>
    public static void Write(byte[] data, ref int addr, ushort value, bool swapByteOrder) {
      if (swapByteOrder) {
        data[addr++] = (byte)value;
        data[addr++] = (byte)(value >> 8);
      }
      else {
        data[addr++] = (byte)(value >> 8);
        data[addr++] = (byte)value;
      }
    }

    /// <summary> Lese IP aus einer IPv4-Adresse </summary>
    public static
      IPAddress ReadIPAddress(byte[] data, ref int addr) {
      // Little-endian read, because the IPAddress(long) constructor expects the first address byte
      // in the lowest bits.
      return new IPAddress(ReadUint(data, ref addr, true));
    }

    /// <summary> Lese String </summary>
    public static string ReadString(Encoding encoding, byte[] data, ref int addr, int lengthInData) {
      // addr advances by the byte length, not by the number of characters decoded.
      var value = encoding.GetString(data, addr, lengthInData);
      addr = addr + lengthInData;
      return value;
    }

    /// <summary> Lese Unsigned-Short </summary>
    public static
      ushort ReadUshort(byte[] data, ref int addr, bool swapByteOrder) {
      // C# evaluates operands left to right, so the first addr++ reads the first byte; the two
      // branches rely on that order.
      return swapByteOrder
               ? (ushort)(data[addr++] + (data[addr++] << 8))
               : (ushort)((data[addr++] << 8) + data[addr++]);
    }

    /// <summary> Lese Unsigned-Integer </summary>
    public static uint ReadUint(byte[] data, ref int addr, bool swapByteOrder) {
      return swapByteOrder
               ? (uint)(data[addr++] + (data[addr++] << 8) + (data[addr++] << 16) + (data[addr++] << 24))
               : (uint)((data[addr++] << 24) + (data[addr++] << 16) + (data[addr++] << 8) + data[addr++]);
    }

    /// <summary> Schreibe Unsigned-Integer-Wert </summary>
    public static void Write(byte[] data, int addr, uint value, bool swapByteOrder) {
      // The by-value overloads copy addr into the ref version, so the caller's offset is not
      // advanced.
      Write(data, ref addr, value, swapByteOrder);
    }

    /// <summary> Schreibe Unsigned-Short-Wert </summary>
    public static void Write(byte[] data, int addr, ushort value, bool swapByteOrder) {
      Write(data, ref addr, value, swapByteOrder);
    }

    /// <summary> Schreibe IP basierend auf IPv4-Adresse </summary>
    public static void Write(byte[] data, int addr, IPAddress value) {
      Write(data, ref addr, value);
    }

    /// <summary> Lese Unsigned-Short </summary>
    public static
      ushort ReadUshort(byte[] data, int addr, bool swapByteOrder) {
      return ReadUshort(data, ref addr, swapByteOrder);
    }

    /// <summary> Lese Unsigned-Integer </summary>
    public static uint ReadUint(byte[] data, int addr, bool swapByteOrder) {
      return ReadUint(data, ref addr, swapByteOrder);
    }

    /// <summary> Lese String </summary>
    public static string ReadString(Encoding encoding, byte[] data, int addr, int lengthInData) {
      return ReadString(encoding, data, ref addr, lengthInData);
    }

    /// <summary> Liest IP aus einer IPv4-Adresse </summary>
    public static
      IPAddress ReadIPAddress(byte[] data, int addr) {
      return ReadIPAddress(data, ref addr);
    }

    /// <summary> Überträgt den Ethernet-Typen in den Puffer. </summary>
    public static void CopyTo(this EtherType etherType, byte[] data, int addr) {
      // The EtherType is always written big-endian, as in the frame: 0x0800 gives 08 00.
      data[addr++] = (byte)((ushort)etherType >> 8);
      data[addr++] = (byte)(ushort)etherType;
    }

    /// <summary> Gibt den Ethernettyp anhand des Datenblockes zurück. </summary>
    public static EtherType GetEtherType(byte[] data) {
      // 14 bytes is the plain header: 6 destination, 6 source and 2 type.
      if (data == null || data.Length < 14) {
        return EtherType.Unknown;
      }

      var type = (EtherType)ReadUshort(data, 12, false);

      // VLAN: tatsächlicher Wert in den nachfolgenden 2 Byte!
      if (type == EtherType.VLAN) {
        // A tagged frame moves the real type four bytes on, to bytes 16 and 17, and needs at least
        // 18 bytes.
        return data.Length < 18 ? EtherType.Unknown : (EtherType)ReadUshort(data, 16, false);
      }

      return type;
    }

    #endregion

    #region MAC

    /// <summary> Prüft auf gültige Parameter </summary>
    private static void CheckId(int value, string name) {
      // Each half of a MAC is 24 bits, so values range from 0 to 0xFFFFFF.
      if (value < 0) {
        throw new ArgumentException(name + " must not be negative");
      }

      if (value > 0xFFFFFF) {
        throw new ArgumentException(name + " must not exceed FF:FF:FF");
      }
    }

    /// <summary> Erstellt eine neue MAC-Adresse </summary>
    public static PhysicalAddress CreatePhysicalAddress(
      int organisationallyUniqueIdentifier, int networkControllerSpecific) {
      CheckId(organisationallyUniqueIdentifier, "organisationallyUniqueIdentifier");
      CheckId(networkControllerSpecific, "networkControllerSpecific");

      var mac = new byte[6];
      Copy(organisationallyUniqueIdentifier, mac, 0);
      Copy(networkControllerSpecific, mac, 3);
      return new PhysicalAddress(mac);
    }

    /// <summary> Kopiert eine Zahl in einen Puffer </summary>
    private static void Copy(int value, byte[] data, int index) {
      // Writes three bytes big-endian: 0x00A0B1 gives 00 A0 B1.
      data[index++] = (byte)(value >> 16);
      data[index++] = (byte)(value >> 8);
      data[index++] = (byte)value;
    }

    /// <summary> Erstellt eine neue MAC-Adresse </summary>
    public static PhysicalAddress CreatePhysicalAddress(byte[] data, int address) {
      var macBytes = new byte[6];
      Array.Copy(data, address, macBytes, 0, 6);
      // The change to address is local and has no effect on the caller.
      address += 6;
      return new PhysicalAddress(macBytes);
    }

    /// <summary> Ermittelt ob eine Adresse eine Multicast-Adresse ist </summary>
    public static bool IsMulticast(this PhysicalAddress physicalAddress) {
      // Bit 0 of the first byte is the group bit; 01:00:5E:… is multicast.
      return (physicalAddress.GetAddressBytes()[0] & 0x01) == 1;
    }

    /// <summary> Erstellt eine Zahl </summary>
    public static long ToLong(this PhysicalAddress physicalAddress) {
      // Assumes a 6-byte address; a shorter one throws IndexOutOfRange.
      var mac = physicalAddress.GetAddressBytes();
      long m = 0;
      for (int i = 0; i < 6; i++) {
        m <<= 8;
        m += mac[i];
      }

      return m;
    }

    /// <summary> Ermittelt ob eine MAC-Adresse lokal ist </summary>
    public static bool IsLocallyAdministered(this PhysicalAddress physicalAddress) {
      // Bit 1 of the first byte marks a locally administered address, such as 02:…
      return (physicalAddress.GetAddressBytes()[0] & 0x02) == 2;
    }

    /// <summary> Organisationally Unique Identifier </summary>
    public static int GetOrganisationallyUniqueIdentifier(this PhysicalAddress physicalAddress) {
      // The upper 24 of 48 bits: 00:A0:45:12:34:56 gives 0x00A045.
      return (int)(physicalAddress.ToLong() >> 24);
    }

    /// <summary> Id des Netzwerkcontrollers </summary>
    public static int GetNetworkInterfaceControllerSpecific(this PhysicalAddress physicalAddress) {
      return (int)(physicalAddress.ToLong() & 0xFFFFFF);
    }

    /// <summary> Kopiert eine MAC-Adresse einen Puffer </summary>
    public static void CopyTo(this PhysicalAddress physicalAddress, byte[] data, int index) {
      physicalAddress.GetAddressBytes().CopyTo(data, index);
    }

    #endregion

    #region NIC

    /// <summary> Netzwerkadapter anhand seines Namen lesen </summary>
    public static INetworkAdapter GetAdapterBySystemName(
      this INetworkAdapterFactory factory, string systemName) {
      if (factory == null) {
        return null;
      }

      return factory.Adapters.FirstOrDefault(adapter => adapter.SystemName == systemName);
    }

    /// <summary> Prüft die Version des NIC-Treibers </summary>
    public static bool IsRequiredDriverInstalled(this INetworkAdapterFactory factory) {
      // A missing factory or driver version counts as not installed.
      var driverVersion = factory == null ? null : factory.DriverVersion;
      return driverVersion != null && driverVersion.CompareTo(factory.MinimumDriverVersion) >= 0;
    }

    /// <summary> Verarbeitet eingehende Ethernet-Packete </summary>
    internal static bool Process(this INetworkAdapter networkAdapter, byte[] packet) {
      // Only 12 bytes are checked here; GetEtherType gives Unknown for anything under 14, which
      // passes only if Unknown is monitored.
      if (packet.Length < 12) {
        return false;
      }

      var etherType = GetEtherType(packet);
      var typeAccepted = false;
      var typesToMonitor = networkAdapter.EtherTypesToMonitor;
      // A null type list filters out everything, so nothing is passed on.
      if (typesToMonitor == null) {
        return false;
      }

      foreach (var type in typesToMonitor) {
        if (type != etherType) {
          continue;
        }

        typeAccepted = true;
        break;
      }

      if (!typeAccepted) {
        return false;
      }

      // Unless foreign traffic is wanted, only frames for this MAC, or multicasts when those are
      // enabled, pass.
      if (!networkAdapter.MonitorForeignPackets) {
        var destination = CreatePhysicalAddress(packet, 0);
        if (!destination.Equals(networkAdapter.MacAddress)) {
          if (!(networkAdapter.MonitorMulticasts && destination.IsMulticast())) {
            return false;
          }
        }
      }

      // Allem außer Eigenen übersenden
      if (!networkAdapter.MonitorOutgoingPackets) {
        // Dropping our own outgoing frames keeps sent packets from being handled again as
        // received.
        var source = CreatePhysicalAddress(packet, 6);
        if (source.Equals(networkAdapter.MacAddress)) {
          return false;
        }
      }

      return true;
    }

    /// <summary> Versendet ein Ethernet-Packet </summary>
    public static bool Send(this INetworkAdapter networkAdapter, IEthernetPacket packet) {
      if (packet == null) {
        throw new ArgumentNullException("packet");
      }

      // Short packets are zero-padded to 60 bytes, the minimum frame length without the checksum.
      var packetData = new byte[Math.Max(packet.Length, 60)];
      packet.CopyTo(packetData);
      return networkAdapter.Send(packetData);
    }
    #endregion

    /// <summary> Lese Unsigned-Short in Netzwerk-Byte-Reihenfolge </summary>
    public static ushort ReadUshort(byte[] data, ref int addr) {
      return ReadUshort(data, ref addr, false);
    }

    /// <summary> Lese Unsigned-Short in Netzwerk-Byte-Reihenfolge </summary>
    public static ushort ReadUshort(byte[] data, int addr) {
      return ReadUshort(data, ref addr, false);
    }

    /// <summary> Lese Unsigned-Integer in Netzwerk-Byte-Reihenfolge </summary>
    public static uint ReadUint(byte[] data, int addr) {
      return ReadUint(data, ref addr, false);
    }

    /// <summary> Schreibe Unsigned-Short-Wert in Netzwerk-Byte-Reihenfolge </summary>
    public static void Write(byte[] data, ref int addr, ushort value) {
      Write(data, ref addr, value, false);
    }

    /// <summary> Schreibe Unsigned-Short-Wert in Netzwerk-Byte-Reihenfolge </summary>
    public static void Write(byte[] data, int addr, ushort value) {
      Write(data, ref addr, value, false);
    }

    /// <summary> Schreibe Unsigned-Integer-Wert in Netzwerk-Byte-Reihenfolge </summary>
    public static void Write(byte[] data, int addr, uint value) {
      Write(data, ref addr, value, false);
    }
  }
}
