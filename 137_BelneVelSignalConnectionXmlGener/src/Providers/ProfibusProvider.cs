/*
 * Assigns controller memory bit offsets to the signals of every slave below the first network
 * child of the bus master. Two starting bit positions are read from the master's parameter XML:
 * one for inputs from the TxPdoList and one for outputs from the RxPdoList. Each slave's signals
 * are placed relative to the current position for their direction. After each slave, both
 * positions move on by that slave's summed signal widths, rounded up to a multiple of 16 bits, so
 * slaves follow one another in separate input and output blocks.
 */
namespace BelneVel.SignalConnection.XmlGeneration.Providers
{
  using Syritia.Fdt.Container;
  using Syritia.SignalConnection;
  using Common;
  using Common.KrcSpecific;
  using System;
  using System.Collections.Generic;
  using System.Globalization;
  using System.Linq;
  using System.Xml.Linq;

  #region Methods

  [System.CLSCompliant(false)]
  public class ProfibusProvider : IBusAddressProvider
  {
    #region Static Fields

    /// <summary>
    /// Namespaces used by GetBitOffset: the DTM schema for the outer elements, the EtherCAT schema
    /// for the PDO list and its entries, and the FDT data type schema for the bitPosition
    /// attribute.
    /// </summary>
    private static readonly XNamespace DtmParameterSchema = "x-schema:DTMParameterSchema.xml";
    private static readonly XNamespace EcatParameterSchema = "x-schema:FDTEtherCATParameterSchema.xml";
    private static readonly XNamespace FdtParameterSchema = "x-schema:FDTDataTypesSchema.xml";

    #endregion

    #region Public Methods and Operators

    /// <summary>
    ///   Returns the absolute addresses of the signals in the Memory map of the robot controller.
    /// </summary>
    /// <param name="xmlGeneration">The xml generation service.</param>
    /// <param name="busInstance">The bus instance for which to retrieve the addresses.</param>
    /// <returns>
    ///   The calculated absolute addresses of all signals.
    /// </returns>
    public IDictionary<IFdtSignal, IBusAddress> GetAddresses(IXmlGenerationService xmlGeneration, IBusInstance busInstance)
    {
      var result = new Dictionary<IFdtSignal, IBusAddress>();

      var parameters = busInstance.CommunicationDtm.GetParametersAsString();
      // Both bases are in bits. GetBitOffset returns 0 when no PDO in the list matches, and that
      // block then starts at bit 0.
      var inputBase = GetBitOffset(parameters, "TxPdoList", 0x1A00);
      var outputBase = GetBitOffset(parameters, "RxPdoList", 0x1600);

      var networkChildren = busInstance.CommunicationDtm.Children;
      // With no network child there are no slaves, so an empty map is returned; the parameter XML
      // has still been parsed by this point.
      if (networkChildren == null || networkChildren.Count == 0)
      {
        return result;
      }

      var slaveSet = networkChildren[0].Children;
      foreach (IDtmProxy child in slaveSet)
      {
        var slaveInOffset = 0;
        var slaveOutOffset = 0;

        foreach (var signal in xmlGeneration.GetSignals(child))
        {
          var fdtSignal = new BusAddress { Owner = busInstance, Direction = signal.IOType, BitLength = (ushort)signal.GetBitWidth() };

          switch (signal.IOType)
          {
            case IOType.Input:
              fdtSignal.MemoryOffset = (ulong)inputBase + (ulong)signal.Address.TotalBitOffset;
              // Widths are summed, not taken from the highest offset, so the next slave's base
              // grows by the total signal width of this slave.
              slaveInOffset += fdtSignal.BitLength;
              break;
            case IOType.Output:
              fdtSignal.MemoryOffset = (ulong)outputBase + (ulong)signal.Address.TotalBitOffset;
              slaveOutOffset += fdtSignal.BitLength;
              break;
            default:
              // Any direction other than Input or Output aborts the whole calculation.
              throw new ArgumentException("signal.IOType");
          }

          fdtSignal.BusOffset = fdtSignal.MemoryOffset;
          result.Add(signal, fdtSignal);
        }

        // Rounds up to a multiple of 16 within 24 bits: 20 gives 35 & 0xFFFFF0 = 32, 16 stays 16,
        // and 0 stays 0, so a slave without signals of one direction leaves that base unchanged.
        slaveInOffset = (slaveInOffset + 15) & 0xFFFFF0;
        slaveOutOffset = (slaveOutOffset + 15) & 0xFFFFF0;
        inputBase += slaveInOffset;
        outputBase += slaveOutOffset;
      }

      return result;
    }

    #endregion

    #region Methods

    /// <summary>
    /// Gets the offset from the parameters.
    /// </summary>
    /// <param name="parameters">The parameters as string.</param>
    /// <param name="pdoList">The name of the item.</param>
    /// <param name="pdoIndex">Index of the pdo.</param>
    /// <returns>The offset the literal.</returns>
    private static int GetBitOffset(string parameters, string pdoList, int pdoIndex)
    {
      // Element returns null for a missing child, so a missing step anywhere in this path throws
      // instead of yielding 0.
      var pdos = XDocument.Parse(parameters).Root.Element(DtmParameterSchema + "DtmDevice").Element(DtmParameterSchema + "BusInformation").Element(
          DtmParameterSchema + "UserDefinedBus").Element(EcatParameterSchema + "EtherCAT").Element(EcatParameterSchema + pdoList).Elements(EcatParameterSchema + "Pdo").ToList();

      var result = 0;
      for (var pdoListIndex = 0; pdoListIndex < pdos.Count; pdoListIndex++)
      {
        // odIndex is compared with the decimal text of the index: for 0x1A00 the first pass looks
        // for "6656" and the next for "6657", trying as many indices as there are Pdo entries.
        var currentIndex = pdoIndex + pdoListIndex;
        var bitPositionsList = pdos.Where(pdo => pdo.Attribute("odIndex").Value == currentIndex.ToString(CultureInfo.InvariantCulture)).Select(p => p.Attribute(FdtParameterSchema + "bitPosition")).ToList();
        var bitPositions = bitPositionsList.FirstOrDefault();
        // A match is used only when exactly one Pdo has that index and it carries a bitPosition
        // attribute; otherwise the next index is tried.
        if (bitPositionsList.Count == 1 && bitPositions != null)
        {
          result = int.Parse(bitPositions.Value);
          break;
        }
      }

      return result;
    }

    #endregion
  }

  #endregion
}
