/*
 * Represents one EtherCAT process-data channel as an FDT channel-parameter document. The document
 * is built either from a PDO entry with an optional data type or from a stored EcIoChannel record.
 * Both Initialize overloads fill the same FDTEtherCATChannelParameterRoot shape: an input gets the
 * bit position and PDO index in a TxPdoRef, an output gets them in an RxPdoRef, and the
 * object-dictionary index and subindex go into a CoEEntry. The base class reads and replaces that
 * document through ChannelParameters, and Visible reports the flag stored during initialization.
 */
using BelneVel.Dtms.Base.Base;
using BelneVel.Dtms.Common;
using BelneVel.Dtms.Common.Xml.FDTDataTypesSchema;
using BelneVel.Dtms.Common.Xml.FDTEtherCATChannelParameterSchema;
using BelneVel.Dtms.EtherCat.Ctk;
using BelneVel.Dtms.EtherCat.DeviceModel;
using iecDataType = BelneVel.Dtms.Common.Xml.FDTEtherCATChannelParameterSchema.iecDataType;
using signalType = BelneVel.Dtms.Common.Xml.FDTDataTypesSchema.signalType;

namespace BelneVel.Dtms.EtherCat
{
  /// <summary>
  /// IO Channel to EtherCAT.
  /// </summary>
  public class EtherCatIoChannel : IoChannelBase
  {
    #region ChannelParameters

    /// <summary>
    /// Holds the channel description; it stays null until an Initialize overload runs or the base
    /// class assigns it through ChannelParameters.
    /// </summary>
    internal FDTEtherCATChannelParameterRoot channelParameters;

    /// <summary>
    /// When data is null, the name and bit length come from the PDO entry and the types fall back
    /// to a one-byte BYTE; otherwise all four come from data. Only Input and Output signals get a
    /// PDO reference, so any other signal type leaves both references null.
    /// </summary>
    internal void Initialize(EcPdoEntry entry, uint bitOffset, byte pdoIndex, signalType signalType, DataType data, bool isVisible)
    {
      // DisplayName is read at this point, so the version-information name keeps the value it had
      // when Initialize was called.
      channelParameters = new FDTEtherCATChannelParameterRoot()
      {
        FDTChannel = new FDTChannel()
        {
          fdt_bitLength = data == null ? entry.BitSize : data.BitLength,
          fdt_bitLengthSpecified = true,
          fdt_signalType = signalType,
          fdt_name = data == null ? entry.Name : data.Name,
          fdt_dataType = data == null ? BelneVel.Dtms.Common.Xml.FDTDataTypesSchema.dataType.byte_1 : data.FdtType,
          iecDataType = data == null ? Common.Xml.FDTEtherCATChannelParameterSchema.iecDataType.BYTE : data.IecType,
          iecDataTypeSpecified = true,
          scale = null,
          TxPdoRef = signalType == Common.Xml.FDTDataTypesSchema.signalType.Input? new TxPdoRef()
          {
            fdt_bitPosition = bitOffset,
            fdt_index = pdoIndex
          }: null,
          RxPdoRef = signalType == Common.Xml.FDTDataTypesSchema.signalType.Output? new RxPdoRef()
          {
            fdt_bitPosition = bitOffset,
            fdt_index = pdoIndex
          }: null,
          CoEEntry = new CoEEntry()
          {
            odIndex = entry.Index,
            odSubIndex = entry.SubIndex,
          }
        },
        FDTChannelType = new FDTChannelType()
        {
          fdt_VersionInformation = new BelneVel.Dtms.Common.Xml.FDTDataTypesSchema.VersionInformation()
          {
            name = DisplayName,
          }
        }
      };

      visible = isVisible;
    }

    /// <summary>
    /// The record stores signal, data and IEC types as numbers, which are cast straight to the
    /// schema enums; a SignalType of 1 gets a TxPdoRef, 2 gets an RxPdoRef, and any other value
    /// gets neither.
    /// </summary>
    internal void Initialize(EcIoChannel ecIoChannel)
    {
      channelParameters = new FDTEtherCATChannelParameterRoot()
      {
        FDTChannel = new FDTChannel()
        {
          fdt_bitLength = ecIoChannel.BitLength,
          fdt_bitLengthSpecified = true,
          fdt_signalType = (signalType)ecIoChannel.SignalType,
          fdt_name = ecIoChannel.FdtName,
          fdt_dataType = (BelneVel.Dtms.Common.Xml.FDTDataTypesSchema.dataType)ecIoChannel.DataType,
          iecDataType = (iecDataType)ecIoChannel.IecDataType,
          iecDataTypeSpecified = true,
          scale = null,
          TxPdoRef = ecIoChannel.SignalType == 1 ? new TxPdoRef()
          {
            fdt_bitPosition = ecIoChannel.BitPosition,
            fdt_index = ecIoChannel.Index
          } : null,
          RxPdoRef = ecIoChannel.SignalType == 2 ? new RxPdoRef()
          {
            fdt_bitPosition = ecIoChannel.BitPosition,
            fdt_index = ecIoChannel.Index
          } : null,
          CoEEntry = new CoEEntry()
          {
            odIndex = ecIoChannel.OdIndex,
            odSubIndex = ecIoChannel.OdSubIndex,
          }
        },
        FDTChannelType = new FDTChannelType()
        {
          fdt_VersionInformation = new BelneVel.Dtms.Common.Xml.FDTDataTypesSchema.VersionInformation()
          {
            name = DisplayName,
          }
        }
      };

      visible = ecIoChannel.Visible;
    }

    /// <inheritdoc />
    public override bool IsSafe
    {
      // Reported as false for every EtherCAT IO channel.
      get { return false; }
    }

    /// <inheritdoc />
    protected override System.Xml.Serialization.IXmlSerializable ChannelParameters
    {
      get
      {
        return channelParameters;
      }
      set
      {
        // Any object other than an FDTEtherCATChannelParameterRoot makes this cast throw
        // InvalidCastException.
        channelParameters = (FDTEtherCATChannelParameterRoot)value;
      }
    }
    #endregion

    /// <summary>
    /// Visible.
    /// </summary>
    internal bool visible;

    /// <inheritdoc />
    public override bool Visible
    {
      get
      {
        return visible;
      }
    }
  }
}
