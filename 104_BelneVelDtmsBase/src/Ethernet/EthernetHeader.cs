namespace BelneVel.Dtms.Base.Ethernet {
  using System;
  using System.Net.NetworkInformation;

  /// <summary> Ethernet-Header </summary>
  [CLSCompliant(false)]
  public struct EthernetHeader {
    /// <summary> Eigene Kopie der Daten </summary>
    private byte[] Data;

    /// <summary> Übertragungslänge des Headers </summary>
    public int Length {
      get {
        return this.Data.Length;
      }
    }

    /// <summary> Erstellt ein neues Objekt des Types <see cref="EthernetHeader"/> </summary>
    public EthernetHeader(byte[] data) {
      // VLAN
      var length = 14;
      // Bytes 12–13 equal to 0x8100 mark a VLAN tag, which makes the header 18 bytes long.
      if (data[12] == 129 && data[13] == 0) {
        length = 18;
      }

      // The header is copied so later changes to the frame buffer do not affect it; a default
      // struct has null Data.
      this.Data = new byte[length];
      Array.Copy(data, this.Data, length);
    }

    /// <summary> Quelle </summary>
    public PhysicalAddress Source {
      get {
        return EthernetHelper.CreatePhysicalAddress(this.Data, 6);
      }
    }

    /// <summary> Ziel </summary>
    public PhysicalAddress Destination {
      get {
        return EthernetHelper.CreatePhysicalAddress(this.Data, 0);
      }
    }

    /// <summary> Ethernet-Typ </summary>
    public EtherType EtherType {
      get {
        return EthernetHelper.GetEtherType(this.Data);
      }
    }

    /// <summary> Ermittelt ob virtuelle LAN genutzt wird </summary>
    public bool UsesVirtualLan {
      get {
        return this.Data[12] == 129 && this.Data[13] == 0;
      }
    }

    /// <summary> Liest die VLAN-Id aus </summary>
    public int VlanId {
      get {
        if (!this.UsesVirtualLan) {
          return -1;
        }

        // The VLAN id is the low 12 bits of bytes 14–15; -1 means the frame has no tag.
        return ((this.Data[14] & 0xF) << 8) + (this.Data[15] & 0xFF);
      }
    }

    /// <summary> Liest die VLAN-Priorität aus </summary>
    public int Priority {
      get {
        if (!this.UsesVirtualLan) {
          return -1;
        }

        // The top three bits of byte 14 are the priority.
        return this.Data[14] >> 5;
      }
    }

    /// <summary> Erzeugt einen neuen Ethernet-Header ohne VLAN-Tag </summary>
    /// <param name="etherType">Der Ethernet-Typ</param>
    public EthernetHeader(PhysicalAddress source, PhysicalAddress destination, EtherType etherType) {
      if (source == null) {
        throw new ArgumentNullException("source");
      }

      if (destination == null) {
        // A null destination throws ArgumentException, not ArgumentNullException.
        throw new ArgumentException("destination");
      }

      var data = new byte[14];
      destination.GetAddressBytes().CopyTo(data, 0);
      source.GetAddressBytes().CopyTo(data, 6);
      etherType.CopyTo(data, 12);
      this.Data = data;
    }

    /// <summary> Erzeugt einen neuen Ethernet-Header mit VLAN-Tag </summary>
    /// <param name="priority">Die niedrigsten 3 Bit geben die Priorität an</param>
    /// <param name="vlanId">Die niedrigsten 12 Bit geben die VlanId an</param>
    /// <param name="etherType">Der Ethernet-Typ</param>
    public EthernetHeader(PhysicalAddress source, PhysicalAddress destination, byte priority, ushort vlanId, EtherType etherType) {
      if (source == null) {
        throw new ArgumentNullException("source");
      }

      if (destination == null) {
        throw new ArgumentException("destination");
      }

      // Priorities 0–7 are accepted, as the field holds three bits.
      if (priority > 7) {
        throw new ArgumentException("priority > 7");
      }

      if (vlanId > 0xFFF) {
        throw new ArgumentException("vlanId > 0xFFF");
      }

      var data = new byte[18];
      destination.GetAddressBytes().CopyTo(data, 0);
      source.GetAddressBytes().CopyTo(data, 6);
      ((EtherType)0x8100).CopyTo(data, 12);
      // Byte 14 = priority<<5 | high 4 bits of vlanId: priority 2 with id 0x123 gives 0x41 0x23.
      data[14] = priority;
      data[14] <<= 5;
      data[14] |= (byte)(vlanId >> 8);
      data[15] = (byte)vlanId;
      etherType.CopyTo(data, 16);
      this.Data = data;
    }

    /// <summary> Gibt die Bytes als Puffer zurück </summary>
    public byte[] ToArray() {
      // A new copy is returned so callers cannot change the stored header.
      var data = new byte[this.Length];
      this.Data.CopyTo(data, 0);
      return data;
    }

    /// <summary> Weist die Daten einem anderen Puffer zu </summary>
    public void CopyTo(byte[] data, int offset) {
      if (data == null) {
        throw new ArgumentNullException("data");
      }

      // Throws if fewer than Length bytes remain after offset.
      this.Data.CopyTo(data, offset);
    }

  }
}
