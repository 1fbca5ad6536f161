namespace BelneVel.SignalConnection.XmlGeneration.Providers
{
  using Common;
  using Common.KrcSpecific;
  using System.Collections.Generic;

  #region Methods

  /// <summary>
  /// Varan provider: only signals of the communication DTM itself are addressed, not its children.
  /// Each keeps its own bit offset as both memory and bus offset, with no base or alignment added.
  /// </summary>
  public class VaranProvider : IBusAddressProvider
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

      var busInstanceDtm = busInstance.CommunicationDtm;

      foreach (var signal in xmlGeneration.GetSignals(busInstanceDtm))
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

      return result;
    }

    #endregion
  }

  #endregion
}
