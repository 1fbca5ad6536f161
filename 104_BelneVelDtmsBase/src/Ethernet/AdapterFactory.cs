namespace BelneVel.Dtms.Base.Ethernet
{
    using BelneVel.Dtms.Base.Ethernet.NPcap;
    using BelneVel.Dtms.Base.Ethernet.WinPcap;

    /// <summary>
    /// Klasse, um einen Adapter zu erstellen
    /// </summary>
    public static class AdapterFactory
  {
    /// <summary> Ermittelt einen Netzwerk-Adapter </summary>
    public static INetworkAdapterFactory GetAdapter() {
      // WinPcap
      INetworkAdapterFactory factory = new WinPcapAdapter();
      // The drivers are tried in a fixed order and the first one installed wins; null means none
      // qualifies.
      if (EthernetHelper.IsRequiredDriverInstalled(factory)) {
        return factory;
      }

      // WinPcap auf Windows 10
      factory = new Win10PcapAdapter();
      if (EthernetHelper.IsRequiredDriverInstalled(factory)) {
        return factory;
      }

      // nPcap
      factory = new NPcapAdapter();
      if (EthernetHelper.IsRequiredDriverInstalled(factory)) {
        return factory;
      }

      return null;
    }
  }
}
