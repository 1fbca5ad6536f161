namespace BelneVel.SignalConnection.XmlGeneration.Providers
{
  using Common;
  using Common.KrcSpecific;
  using System.Collections.Generic;

  #region Methods

  /// <summary>
  /// Programmable focusing provider: child signals keep their own bit offset as memory and bus
  /// offset. No per-device base or alignment is applied, so offsets must already be unique across
  /// devices.
  /// </summary>
  public class ProgrammableFocusingProvider : IBusAddressProvider
  {
    #region Public Methods and Operators

    /// <summary>
    ///   Returns the absolute addresses of the signals in the Memory map of the robot controller.
    /// </summary>
    /// <returns>
    ///   The calculated absolute addresses of all signals.
    /// </returns>
    /// <param name="busInstance">The bus instance for which to retrieve the addresses.</param>
    /// <param name="xmlGeneration">The xml generation service.</param>
    public IDictionary<IFdtSignal, IBusAddress> GetAddresses(IXmlGenerationService xmlGeneration, IBusInstance busInstance)
    {
      var result = new Dictionary<IFdtSignal, IBusAddress>();

      foreach (var child in busInstance.CommunicationDtm.DtmChildren)
      {
        foreach (var signal in xmlGeneration.GetSignals(child))
        {
          var fdtSignal = new BusAddress
          {
            MemoryOffset = (ulong)signal.Address.TotalBitOffset,
            BitLength = (ushort)signal.GetBitWidth(),
            Direction = signal.IOType,
            Owner = busInstance
          };

          fdtSignal.BusOffset = fdtSignal.MemoryOffset;
          result.Add(signal, fdtSignal);
        }
      }

      return result;
    }

    #endregion
  }

  #endregion
}
