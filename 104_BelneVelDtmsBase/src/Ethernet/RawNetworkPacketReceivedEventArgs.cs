namespace BelneVel.Dtms.Base.Ethernet
{
  using System;

  /// <summary> Argumente für verschicktes Packet </summary>
  public class RawNetworkPacketReceivedEventArgs : EventArgs {
    /// <summary> Bytes des Packets </summary>
    public byte[] Data { get; private set; }

    /// <summary> Initializes a new instance of the <see cref="RawNetworkPacketReceivedEventArgs"/> class. </summary>
    private RawNetworkPacketReceivedEventArgs() {
    }

    /// <summary> Erstellt ein neues Objekt des Types <see cref="RawNetworkPacketReceivedEventArgs"/> </summary>
    internal RawNetworkPacketReceivedEventArgs(byte[] data) {
      // The array is stored without copying, so every handler sees the same buffer.
      this.Data = data;
    }
  }
}
