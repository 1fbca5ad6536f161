namespace BelneVel.Dtms.Base.Ethernet {
  using System;
  using System.Collections.Generic;
  using System.Collections.ObjectModel;
  using System.Diagnostics;
  using System.Globalization;
  using System.Net;
  using System.Net.NetworkInformation;
  using System.Runtime.InteropServices;
  using System.Text;
  using System.Threading;

  using BelneVel.Dtms.Base.HelperClasses;

  /// <summary> Fábrica para los adaptadores de red NDIS </summary>
  [CLSCompliant(false)]
  public sealed class NetworkDriverInterfaceSpecificationFactory : INetworkAdapterFactory {
    #region Private Felder

    /// <summary> Die Adapter. </summary>
    private ReadOnlyCollection<INetworkAdapter> adapters;

    #endregion

    /// <summary> NDIS-Protokolltreiber </summary>
    private const string DriverFileName = "\\\\.\\\\NdisProt";

    #region Win32 Structures

    /// <summary>
    ///   WIN32 NdisProt NDIS_PROT_QUERY_BINDING - structure to return binding info
    /// </summary>
    private struct NDISPROT_QUERY_BINDING {
      /// <summary> Binding-Index für Abfrage </summary>
      public ulong BindingIndex;

      /// <summary> Offset auf den Gerätenamen </summary>
      public ulong DeviceNameOffset;

      /// <summary> Länge des Gerätenamen </summary>
      public ulong DeviceNameLength;

      /// <summary> Offset auf die Gerätebeschreibung </summary>
      public ulong DeviceDescrOffset;

      /// <summary> Länge der Gerätebeschreibung </summary>
      public ulong DeviceDescrLength;
    }

    #endregion

    #region Win32-Funktionshandler

    /// <summary> WIN32 API Function CreateFile </summary>
    [DllImport("kernel32", SetLastError = true)]
    private static extern IntPtr CreateFile(
      string _lpFileName, uint _dwDesiredAccess, uint _dwShareMode, uint _lpSecurityAttributes, uint _dwCreationDisposition, uint _dwFlagsAndAttributes,
      uint _hTemplateFile);

    /// <summary> WIN32 API Function WriteFile </summary>
    [DllImport("kernel32", SetLastError = true)]
    private static extern bool WriteFile(
      IntPtr _hFile, byte[] _lpBuffer, int _nNumberOfBytesToWrite, out int _lpNumberOfBytesWritten, int _lpOverlapped);

    /// <summary> WIN32 API Function CloseHandle </summary>
    [DllImport("kernel32", SetLastError = true)]
    private static extern bool CloseHandle(IntPtr _hObject);

    /// <summary> WIN32 API Function DeviceIoControl </summary>
    [DllImport("kernel32", SetLastError = true)]
    private static
      extern bool DeviceIoControl(
      IntPtr _hDevice, uint _dwIoControlCode, byte[] _lpInBuffer, int _nInBufferSize, byte[] lpOutBuffer, int _nOutBufferSize, out uint _lpBytesReturned, int _lpOverlapped);

    /// <summary> WIN32 API Function ReadFile </summary>
    [DllImport("kernel32", SetLastError = true)]
    private static
      extern bool ReadFile(IntPtr hFile, byte[] buffer, int numberOfBytesToRead, out int numberOfBytesWritten, int overlapped);

    #endregion

    #region Win32-API für NDIS

    /// <summary> Zugriff über diesem Handles ist L/S </summary>
    private const uint GENERIC_READ = 0x80000000;

    /// <summary> Zugriff über diesem Handles ist L/S </summary>
    private const uint GENERIC_WRITE = 0x40000000;

    /// <summary>
    ///   Existierende Datei öffen. Tritt ein Fehler auf ist die Methode Fehlgeschlagen.
    /// </summary>
    private const uint OPEN_EXISTING = 3;

    /// <summary>
    ///   FlagsAndAttribute-Wert für CreateFile.
    /// </summary>
    private const uint FILE_FLAG_NORMAL = 0x00000080;

    /// <summary>
    ///   Win32 IO Control-Schnittstelle für NDISPROT_QUERY_BINDING-Structure
    /// </summary>
    private const uint IOCTL_NDISPROT_QUERY_BINDING = 0x12C80C;

    /// <summary>
    ///   Win32 IO Control-Schnittstelle zum Öffnen des Geräts.
    /// </summary>
    private const uint IOCTL_NDISPROT_OPEN_DEVICE = 0x12C800;

    #endregion

    #region NDIS

    /// <summary> Maximale Paketlänge </summary>
    internal const int MaxPacketLength = 1522;

    /// <summary> Minimale Paketlänge </summary>
    internal const int MinPacketLength = 60;

    #endregion

    #region NIC

    /// <summary> Represents an installed network adapter </summary>
    private class NetworkAdapter : INetworkAdapter, IDisposable {
      /// <summary> Die enthaltende NIC </summary>
      private readonly NetworkInterface NetworkInterface;

      /// <summary> Der Windows-Dateihandle </summary>
      private IntPtr FileHandle;

      /// <summary> Steuert stetige Ausführung </summary>
      private bool KeepAlive;

      /// <summary> Beendigungshandle </summary>
      private readonly DebugableEvent Terminated;

      /// <summary> Signal für Datenempfang </summary>
      private readonly DebugableEvent DataReceived;

      /// <summary> Enthält Nachrichten </summary>
      private List<byte[]> Queue = new List<byte[]>();

      /// <summary> Ermittelt ob ein /die Adapter geöffnet ist </summary>
      public bool IsOpen {
        get {
          return this.FileHandle != IntPtr.Zero;
        }
      }

      /// <summary> Öffnet den Adapter </summary>
      public bool Open() {
        // Locking on the instance serialises Open, Close and Send.
        lock (this) {
          if (this.IsOpen) {
            return true;
          }

          // CreateFile signals failure with INVALID_HANDLE_VALUE (-1), not zero, so IsOpen can
          // read true after a failed open.
          this.FileHandle = CreateFile(
            DriverFileName, GENERIC_READ + GENERIC_WRITE, 0, 0, OPEN_EXISTING, FILE_FLAG_NORMAL, 0);
          if (!this.IsOpen) {
            return false;
          }

          // The driver expects a NUL-terminated UTF-16 device name to bind to.
          var unicodeString = Encoding.Unicode.GetBytes(this.SystemName + '\0');
          uint cout;
          var success = DeviceIoControl(
            this.FileHandle, IOCTL_NDISPROT_OPEN_DEVICE, unicodeString, unicodeString.Length, null, 0, out cout, 0);

          if (success) {
            // Both events are reset before the reader starts, so no signal from an earlier run is
            // left over.
            this.KeepAlive = true;
            this.DataReceived.Reset();
            this.Terminated.Reset();
            var thread = new Thread(this.ReadPackets) {
                                                        IsBackground = true
                                                      };
            thread.Start();
            new Thread(this.ProcessPackets) { IsBackground = true }.Start();
          }
          else {
            // The handle is released when binding fails, so IsOpen turns false again.
            CloseHandle(this.FileHandle);
            this.FileHandle = IntPtr.Zero;
          }

          return success;
        }
      }

      /// <summary> Welche Ethernet-Typen d.h. Protokolle lauscht die Karte </summary>
      public IEnumerable<EtherType> EtherTypesToMonitor { get; set; }

      /// <summary> Schließt den Adapter </summary>
      public bool Close() {
        lock (this) {
          if (!this.IsOpen) {
            return true;
          }

          // Clearing KeepAlive ends the read loop; waiting on Terminated blocks until the reader
          // thread has finished.
          this.KeepAlive = false;
          var open = CloseHandle(this.FileHandle);
          if (open) {
            this.FileHandle = IntPtr.Zero;
          }

          // This waits while the lock is held, so the reader must never take this lock.
          this.Terminated.WaitOne();
          return open;
        }
      }

      /// <summary> Versendet Daten über den Adapter </summary>
      public bool Send(byte[] data) {
        if (data == null) {
          throw new ArgumentNullException("data");
        }

        // Frames longer than 1522 bytes, the largest tagged Ethernet frame, are rejected before
        // reaching the driver.
        if (data.Length > MaxPacketLength) {
          throw new ArgumentException("data.Length > " + MaxPacketLength);
        }

        int written;
        bool success;
        lock (this) {
          // The buffer is pinned for the duration of the synchronous write.
          var gch = GCHandle.Alloc(data, GCHandleType.Pinned);
          success = WriteFile(this.FileHandle, data, data.Length, out written, 0);
          gch.Free();
        }

        // A partial write counts as failure.
        return success && written == data.Length;
      }

      /// <summary> Ermittelt ob der Adapter Pakete fremder Stationen lauscht </summary>
      public bool MonitorForeignPackets { get; set; }

      /// <summary> Ermittelt ob der Adapter Multicast-Pakete lauscht </summary>
      public bool MonitorMulticasts { get; set; }

      /// <summary> Ermittelt ob der Adapter eigene ausgehende Pakete lauscht </summary>
      /// <remarks>Wird in der Regel deaktiviert da andernfalls Endlosschleifen ausgelößt werden können</remarks>
      public bool MonitorOutgoingPackets { get; set; }

      /// <summary> Windowskomponentenpfad</summary>
      public string SystemName { get; private set; }

      /// <summary> MAC-Adresse </summary>
      public System.Net.NetworkInformation.PhysicalAddress MacAddress { get; private set; }

      /// <summary> Basisadresse </summary>
      public INetworkAddress[] Addresses { get; set; }

      /// <summary> Description </summary>
      public string Description { get; private set; }

      /// <summary> Initializes a new instance of the <see cref="NetworkAdapter"/> class. </summary>
      internal NetworkAdapter(NetworkInterface networkInterface) {
        // Auto-reset events wake one waiter for each Set.
        this.Terminated = DebugableEvent.CreateAutoResetEvent(false, networkInterface.Name + " terminated.");
        this.DataReceived = DebugableEvent.CreateAutoResetEvent(false, networkInterface.Name + " data received.");
        this.NetworkInterface = networkInterface;
        this.Description = networkInterface.Description;
        // The NDIS binding name is \DEVICE\ followed by the interface GUID.
        this.SystemName = string.Format(CultureInfo.InvariantCulture, "\\DEVICE\\{0}", this.NetworkInterface.Id);
        this.MacAddress = networkInterface.GetPhysicalAddress();

        var list = new List<INetworkAddress>();
        foreach (var ipinfo in networkInterface.GetIPProperties().UnicastAddresses) {
          list.Add(new NetworkAddress(ipinfo));
        }

        this.Addresses = list.ToArray();
      }

      /// <summary> Liest eine Adresse der IP-Adresse </summary>
      public IPAddress PrimaryAddress { get; private set; }

      /// <summary> Kommunikationsloop </summary>
      private void ReadPackets() {
        var data = new byte[MaxPacketLength];
        // This handle is never freed and does not pin the buffer.
        GCHandle.Alloc(data);
        while (this.KeepAlive) {
          int read;
          // A failed or empty read is skipped and the loop tries again while KeepAlive holds.
          if (ReadFile(this.FileHandle, data, MaxPacketLength, out read, 0) && read > 0) {
            var packet = new byte[read];
            Array.Copy(data, packet, read);
            lock (this.Queue) {
              this.Queue.Add(packet);
            }

            this.DataReceived.Set();
          }
        }

        // The final Set wakes ProcessPackets so it sees KeepAlive is false and exits.
        this.DataReceived.Set();
        this.Terminated.Set();
      }

      /// <summary> Leert nach einem neuen Paket die Warteschlange </summary>
      private void ProcessPackets() {
        while (true) {
          this.DataReceived.WaitOne();
          if (!this.KeepAlive) {
            break;
          }

          // Packets go out in arrival order; one is removed only after its handlers have run.
          while (this.Queue.Count > 0) {
            byte[] data;
            lock (this.Queue) {
              data = this.Queue[0];
            }

            if (this.Process(data)) {
              if (this.PacketReceived != null) {
                // Handler exceptions are traced so one failing subscriber does not stop the queue.
                try {
                  this.PacketReceived(this, new RawNetworkPacketReceivedEventArgs(data));
                }
                catch (Exception exc) {
                  Trace.WriteLine(exc);
                }
              }
            }

            lock (this.Queue) {
              this.Queue.RemoveAt(0);
            }
          }
        }
      }

      /// <summary> Wird ausgelöst, wenn ein Paket empfangen wurde </summary>
      public event EventHandler<RawNetworkPacketReceivedEventArgs>  
        PacketReceived;

      /// <summary> Führt anwendungsdefinierte Aufgaben aus, die mit dem Freigeben von Ressourcen verbunden sind </summary>
      public void Dispose() {
        this.Dispose(true);
      }

      /// <summary> Ermittelt ob der Adapter freigegeben/verworfen ist </summary>
      public bool Disposed { get; private set; }

      /// <summary> Virtuelle Funktion Dispose</summary>
      protected virtual void Dispose(bool dispose) {
        // Repeated Dispose calls do nothing after the first.
        if (dispose && !this.Disposed) {
          this.Close();
          this.Disposed = true;
        }
      }

      /// <summary> Beschreibt den Adapter </summary>
      public override string ToString() {
        return this.Description;
      }

      /// <summary> Beschreibt eine Netzwerkadresse </summary>
      private class NetworkAddress : INetworkAddress {

        /// <summary> Unicast-Adresse </summary>
        public IPAddress UnicastAddress { get; private set; }

        #region Konstruktor

        /// <summary> Erzeugt ein neues Objekt des Types <see cref="NetworkAdapter.NetworkAddress"/> </summary>
        private NetworkAddress() {
        }

        /// <summary> Erzeugt ein neues Objekt des Types <see cref="NetworkAdapter.NetworkAddress"/> </summary>
        public NetworkAddress(UnicastIPAddressInformation info) {
          this.UnicastAddress = info.Address;
        }

        #endregion

      }

    }

    #endregion

    /// <inheritdoc />
    public
      Version DriverVersion {
      get {
        var file = CreateFile(DriverFileName, GENERIC_READ + GENERIC_WRITE, 0, 0, OPEN_EXISTING, FILE_FLAG_NORMAL, 0);
        // A zero or INVALID_HANDLE_VALUE (-1) handle is treated as no driver.
        if (file == IntPtr.Zero || file == new IntPtr(-1)) {
          return null;
        }

        // Driver öffnen um zu prüfen ob Driver vorhanden
        CloseHandle(file);
        // Opening the device only shows the driver is present, so a fixed 1.0 is reported, which
        // meets the minimum.
        return new Version(1, 0);
      }
    }

    /// <inheritdoc />
    public Version MinimumDriverVersion {
      get {
        return new Version(1, 0);
      }
    }

    /// <inheritdoc />
    public string DriverName {
      get {
        return "NDisProt";
      }
    }

    /// <inheritdoc />
    public ReadOnlyCollection<INetworkAdapter> Adapters {
      get {
        // The list is built once and cached; adapters added later are not seen.
        if (!(this.adapters is ReadOnlyCollection<INetworkAdapter> adaptors)) {
          NetworkInterface[] interfaces = NetworkInterface.GetAllNetworkInterfaces();
          var list = new List<INetworkAdapter>();
          foreach (var networkInterface in interfaces) {
            // Only Ethernet interfaces reporting at least 10 Mbit/s are listed.
            if (networkInterface.NetworkInterfaceType != NetworkInterfaceType.Ethernet
                || networkInterface.Speed < 10000000) {
              continue;
            }

            // Suche einen Adresseintrag der IPv4-Spezifikation hat
            foreach (UnicastIPAddressInformation information in networkInterface.GetIPProperties().UnicastAddresses) {
              if (information.Address.AddressFamily != System.Net.Sockets.AddressFamily.InterNetwork) {
                continue;
              }

              // Each interface is added once, and only if it has an IPv4 address.
              list.Add(new NetworkAdapter(networkInterface));
              break;
            }
          }

          adaptors = new ReadOnlyCollection<INetworkAdapter>(list);
          this.adapters = adaptors;
        }

        return adaptors;
      }
    }
  }
}
