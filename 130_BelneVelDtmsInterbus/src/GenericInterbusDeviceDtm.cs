/*
 * Turns an FDCML device description into the settings and I/O channels of a generic Interbus
 * device DTM. Both Load and LoadDeviceDescriptions deserialize the stream into
 * InterbusBasedDeviceInformation, fill in implicit data with FdcmlCompleter and store the result
 * in DeviceInformation. LoadDeviceDescriptions then builds a single DeviceDescription from it.
 * Load goes on to CreateIoChannels, which walks the process data items, maps each one's access
 * path and FDCML type to a bit offset, bit length and FDT data type, and creates one channel per
 * item, plus optional aggregate bit channels. The device DTM opens no connection of its own, so
 * its connect and frame members are stubs.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.InteropServices;
using System.Xml.Serialization;

using BelneVel.Dtms.Base.Attributes;
using BelneVel.Dtms.Base.Base;
using BelneVel.Dtms.Base.Description;
using BelneVel.Dtms.Base.Enums;
using BelneVel.Dtms.Common;
using BelneVel.Dtms.Common.Xml.Fdcml;
using BelneVel.Dtms.Common.Xml.FDTDataTypesSchema;
using BelneVel.Dtms.Interbus.Resources;
using BelneVel.Dtms.Interbus.UserInterface;

using signalType = BelneVel.Dtms.Common.Xml.FDTDataTypesSchema.signalType;

namespace BelneVel.Dtms.Interbus
{
  [ResourcesAttribute(typeof(InterbusDtmResources))]
  [ComVisible(true), Guid("D0895FE3-2A1E-44f1-B08F-5D034A42C06D")]
  [DeviceDescriptionFilenamePatternAttribute(@"^.*\.xml$", "Field Device Configuration Markup Language", "*.xml")]
  [DeviceDescriptionPath("FDCML")]
  [FunctionReference(typeof(InterbusDeviceSettings))]
  [BusProtocol(BusProtocols.Interbus)]
  [SchemaPath(BusProtocols.Interbus, @"XmlSchemas\Interbus")]
  public class GenericInterbusDeviceDtm : GenericDeviceDtmBase
  {
    #region Fields

    private ushort inputByteOffset;
    private ushort outputByteOffset;

    #endregion

    #region Properties

    /// <summary>
    /// The device DTM never connects or disconnects by itself; Connected reports false and
    /// Disconnected reports true for any frame.
    /// </summary>
    public override bool CanDisconnect
    {
      get { return false; }
    }

    public override bool CanConnect
    {
      get { return false; }
    }

    [DtmVariable]
    public ushort InputByteOffset
    {
      get { return inputByteOffset; }
      // An unchanged value returns before WaitForParameterAccess, so the wait and release calls
      // always come as a pair.
      set
      {
        if (inputByteOffset == value) { return; }
        WaitForParameterAccess();
        inputByteOffset = value;
        ReleaseParameterAccess(true);
      }
    }

    [DtmVariable]
    public ushort OutputByteOffset
    {
      get { return outputByteOffset; }
      set
      {
        if (outputByteOffset == value) { return; }
        WaitForParameterAccess();
        outputByteOffset = value;
        ReleaseParameterAccess(true);
      }
    }

    /// <summary>
    /// Each get returns a new empty object, and the setter discards what it is given.
    /// </summary>
    public override Common.Xml.DTMParameterSchema.UserDefinedBus UserDefinedBus
    {
      get { return new Common.Xml.DTMParameterSchema.UserDefinedBus(); }
      set { }
    }

    internal InterbusBasedDeviceInformation DeviceInformation
    {
      get; private set;
    }

    #endregion

    #region Methods

    public override bool Connected(IXmlSerializable fieldbusFrame)
    {
      return false;
    }

    public override IXmlSerializable CreateConnectRequest()
    {
      throw new NotImplementedException();
    }

    public override IXmlSerializable CreateDisconnectRequest()
    {
      throw new NotImplementedException();
    }

    public override bool Disconnected(IXmlSerializable fieldbusFrame)
    {
      return true;
    }

    public override IXmlSerializable ParseFieldbusFrame(string fieldbusFrame)
    {
      throw new NotImplementedException();
    }

    protected override string GetDeviceDescriptionPath(DeviceDescription device)
    {
      return device.DeviceDescriptionFile;
    }

    /// <summary>
    /// Fills the FDT Interbus identification from a stored description. The device name is
    /// DtmSpecificData, which LoadDeviceDescriptions builds as
    /// "identCode/processDataLength/parameterChannelLength"; the scan in
    /// InterbusCommunicationChannel uses the same slash layout. IdentCode takes DeviceTypeId cast
    /// to byte, and LoadDeviceDescriptions sets that to 0.
    /// </summary>
    protected override IXmlSerializable GetDeviceIdentificationInformation(DeviceDescription description, Guid busProtocolId)
    {
      return new
        Common.Xml.FDTInterbusDeviceTypeIdentSchema.FDTInterbusDeviceTypeIdentRoot
        {
          DeviceIdentifications = new Common.Xml.FDTInterbusDeviceTypeIdentSchema.DeviceIdentifications
          {
            fdt_busCategory = BusProtocols.Interbus.ToGuid(),
            DeviceIdentification_IBS_PCP = new Common.Xml.FDTInterbusDeviceTypeIdentSchema.DeviceIdentification_IBS_PCP[]
            {new Common.Xml.FDTInterbusDeviceTypeIdentSchema.DeviceIdentification_IBS_PCP{
              IdManufacturer = new Common.Xml.FDTInterbusDeviceTypeIdentSchema.IdManufacturer
              {
                ibsident_manufacturerName = description.Vendor
              },
              IdSoftwareRevision = new Common.Xml.FDTInterbusDeviceTypeIdentSchema.IdSoftwareRevision
              {
                ibsident_firmwareRevision = description.Version
              },
              IdBusProtocol = new Common.Xml.FDTInterbusDeviceTypeIdentSchema.IdBusProtocol
              {
                ibsident_busProtocol = Common.Xml.FDTInterbusIdentSchema.busProtocol.protocol_IBS,
                ibsident_busProtocolSpecified = true
              },
              ibsident_idDTMSupportLevel = Common.Xml.FDTInterbusIdentSchema.idDTMSupportLevel.genericSupport,
              IdTypeID = new Common.Xml.FDTInterbusDeviceTypeIdentSchema.IdTypeID
              {
                ibsident_deviceName = description.DtmSpecificData
              },
              IdentCode = new Common.Xml.FDTInterbusDeviceTypeIdentSchema.IdentCode
              {
                ibsident_identCode = (byte)description.DeviceTypeId
              }
            }}
          }
        };
    }

    protected override bool InitializeParameters(DeviceDescription description)
    {
      return true;
    }

    /// <summary>
    /// DeviceInformation has to be assigned before CreateIoChannels, because that method reads it
    /// instead of taking a parameter. The change is announced only after the channels exist.
    /// </summary>
    protected override bool Load(Stream stream, DeviceDescription device)
    {
      var information
        = SerializerHelper
        .Deserialize<InterbusBasedDeviceInformation>(stream);
      FdcmlCompleter.CreateImplicitData(information);
      DeviceInformation = information;
      CreateIoChannels();
      ParameterChanged.Notify();
      return true;
    }

    /// <summary>
    /// Also replaces DeviceInformation as a side effect and returns a list of exactly one
    /// description. If LoadIconToSquare16 yields null for the named icon, the icon comes from
    /// DtmIconFactory for the bus protocols. Type, manufacturer and sub-type ids are fixed at 0.
    /// </summary>
    protected override IEnumerable<DeviceDescription> LoadDeviceDescriptions(Stream stream, string path)
    {
      var information = SerializerHelper.Deserialize<InterbusBasedDeviceInformation>(stream);
      FdcmlCompleter.CreateImplicitData(information);
      DeviceInformation = information;
      var descriptions = new List<DeviceDescription>();
      var dtm = information.GetDtmInfo();
      var deviceIconName = information.GetDeviceIconName();
      var xml = information.GetInterbus();
      var busProtocols = new[] {
        new BusProtocol(BusProtocols.Interbus, ChannelTypes.Required)
      };
      descriptions.Add(new DeviceDescription
      {
        BusProtocols = busProtocols,
        Date = dtm.GetDate(),
        DeviceIcon = LoadIconToSquare16(deviceIconName) ?? DtmIconFactory.GetDtmIcon(busProtocols),
        DeviceIconName = deviceIconName,
        DeviceTypeId = 0,
        DeviceDescriptionFile = path,
        DtmSpecificData = string.Format("{0}/{1}/{2}",
          xml.CfgItemList.GetIdCode(),
          xml.CfgItemList.GetProcessDataLength(),
          xml.CfgItemList.GetParameterChannelLength()),
        ManufacturerId = 0,
        Name = dtm.GetDeviceName(),
        SubDeviceTypeId = 0,
        Vendor = dtm.GetVendorName(),
        Version = dtm.GetVersion(),
        Variants = new Dictionary<string, string> { }
      });
      return descriptions;
    }

    /// <summary>
    /// Creates one channel per process data item and then, for each direction, possibly one extra
    /// binary channel covering all single-bit Bool items. A missing Interbus section, item list or
    /// item array ends the method with no channels and before notifications are suspended.
    /// SuspendNotifications and ResumeNotifications wrap all channel creation.
    /// </summary>
    private void CreateIoChannels()
    {
      var deviceInformation = DeviceInformation.GetInterbus();
      if (deviceInformation == null) { return; }
      var processDataItemList = deviceInformation.ProcessDataItemList;
      if (processDataItemList == null) { return; }
      var processDataItems = processDataItemList.ProcessDataItems;
      if (processDataItems == null) { return; }
      var dtmInfo = deviceInformation.GetDtmInfo();
      var vendor = dtmInfo.GetVendorName();
      var version = dtmInfo.GetVersion();
      var modificationDate = dtmInfo.GetDate();
      SuspendNotifications();
      uint numberOfLogicalInputs = 0;
      uint numberOfLogicalOutputs = 0;
      // Despite the names, these hold the largest single item bit length seen per direction, not a
      // sum.
      uint inputBitByteLength = 0;
      uint outputBitByteLength = 0;
      foreach (var processDataItem in processDataItems)
      {
        var bitOffset = GetBitOffset(processDataItem.AccessPath);
        var bitLength = GetBitLength(processDataItem.DataType);
        var dataType = GetDataType(processDataItem.DataType);
        var signalType = GetSignalType(processDataItem.Direction);
        // The first label becomes the channel name, so every item needs at least one label.
        var name = processDataItem.Labels[0].Value;
        var channel = (InterbusIOChannel)Channels.CreateChannel(typeof(InterbusIOChannel), name);
        // Items whose direction maps to Unknown still get a channel but count toward neither
        // aggregate.
        if (signalType == BelneVel.Dtms.Common.Xml.FDTDataTypesSchema.signalType.input)
        {
          if (bitLength > inputBitByteLength)
          {
            inputBitByteLength = bitLength;
          }
          // Only FDCML Bool maps to bitString (see GetDataType); Bitstring items map to binary and
          // are not counted as logical bits.
          if (dataType == BelneVel.Dtms.Common.Xml.FDTDataTypesSchema.dataType.bitString)
          {
            ++numberOfLogicalInputs;
          }
        }
        if (signalType == BelneVel.Dtms.Common.Xml.FDTDataTypesSchema.signalType.output)
        {
          if (bitLength > outputBitByteLength)
          {
            outputBitByteLength = bitLength;
          }
          if (dataType == BelneVel.Dtms.Common.Xml.FDTDataTypesSchema.dataType.bitString)
          {
            ++numberOfLogicalOutputs;
          }
        }
        channel.Initialize(
          vendor,
          version,
          modificationDate,
          processDataItem.UniqueId,
          signalType,
          dataType,
          bitOffset,
          bitLength);
      }
      // An aggregate input channel is added only when the Bool count exceeds the widest input
      // item. Example: three 1-bit Bool inputs give count 3 and max 1, and 3 > 1 creates "I_X3
      // Bit", binary, offset 0, length 3. Eight Bools next to a 16-bit input word give 8 > 16
      // false, so no aggregate is made.
      if (numberOfLogicalInputs > 0 && numberOfLogicalInputs > inputBitByteLength)
      {
        var name = string.Format("I_X{0} Bit", numberOfLogicalInputs);
        var channel = (InterbusIOChannel)Channels.CreateChannel(typeof(InterbusIOChannel), name);
        channel.Initialize(
          vendor,
          version,
          modificationDate,
          name,
          signalType.input,
          dataType.binary,
          0,
          numberOfLogicalInputs);
      }
      // Same rule as for inputs, giving a name such as "O_X2 Bit" for two Bool outputs when no
      // output item is wider than 2 bits.
      if (numberOfLogicalOutputs > 0 && numberOfLogicalOutputs > outputBitByteLength)
      {
        var name = string.Format("O_X{0} Bit", numberOfLogicalOutputs);
        var channel = (InterbusIOChannel)Channels.CreateChannel(typeof(InterbusIOChannel), name);
        channel.Initialize(
          vendor,
          version,
          modificationDate,
          name,
          signalType.output,
          dataType.binary,
          0,
          numberOfLogicalOutputs);
      }
      ResumeNotifications();
    }

    /// <summary>
    /// Matches on the full runtime type name of dataType.Value, so renaming or moving an FDCML type
    /// class drops it into the default case. Both single-bit kinds give 1, and OctetStringN gives
    /// N*8 bits. Any unlisted type throws ArgumentException, which stops CreateIoChannels.
    /// </summary>
    private uint GetBitLength(DataType dataType)
    {
      switch (dataType.Value.GetType().ToString())
      {
        case "BelneVel.Dtms.Common.Xml.Fdcml.Bool":
          return 1;

        case "BelneVel.Dtms.Common.Xml.Fdcml.Bitstring":
          return 1;

        case "BelneVel.Dtms.Common.Xml.Fdcml.OctetString1":
          return 8;

        case "BelneVel.Dtms.Common.Xml.Fdcml.OctetString2":
          return 16;

        case "BelneVel.Dtms.Common.Xml.Fdcml.OctetString4":
          return 32;

        case "BelneVel.Dtms.Common.Xml.Fdcml.OctetString8":
          return 64;

        case "BelneVel.Dtms.Common.Xml.Fdcml.OctetString16":
          return 128;

        case "BelneVel.Dtms.Common.Xml.Fdcml.Unsigned8":
        case "BelneVel.Dtms.Common.Xml.Fdcml.Integer8":
        case "BelneVel.Dtms.Common.Xml.Fdcml.Bitstring8":
          return 8;

        case "BelneVel.Dtms.Common.Xml.Fdcml.Unsigned16":
        case "BelneVel.Dtms.Common.Xml.Fdcml.Integer16":
        case "BelneVel.Dtms.Common.Xml.Fdcml.Bitstring16":
          return 16;

        case "BelneVel.Dtms.Common.Xml.Fdcml.Unsigne32":
        case "BelneVel.Dtms.Common.Xml.Fdcml.Unsigned32":
        case "BelneVel.Dtms.Common.Xml.Fdcml.Integer32":
        case "BelneVel.Dtms.Common.Xml.Fdcml.Bitstring32":
          return 32;

        case "BelneVel.Dtms.Common.Xml.Fdcml.Unsigned64":
        case "BelneVel.Dtms.Common.Xml.Fdcml.Integer64":
        case "BelneVel.Dtms.Common.Xml.Fdcml.Bitstring64":
          return 64;

        default:
          throw new ArgumentException("dataType");
      }
    }

    /// <summary>
    /// The access path is read as "byte.bit", and the offset is byte*8+bit. Example: "2.3" gives
    /// 2*8+3 = 19. A path without a dot raises IndexOutOfRangeException, and non-numeric parts make
    /// uint.Parse throw.
    /// </summary>
    private uint GetBitOffset(string accessPath)
    {
      var parts = accessPath.Split(new[] { '.' });
      return uint.Parse(parts[0]) * 8 + uint.Parse(parts[1]);
    }

    /// <summary>
    /// Uses the same type-name matching as GetBitLength. Bool becomes bitString, every bit and
    /// octet string becomes binary, and UnsignedN and IntegerN become unsigned and int_1. Unlisted
    /// types throw ArgumentException.
    /// </summary>
    private dataType GetDataType(DataType dataType)
    {
      switch (dataType.Value.GetType().ToString())
      {
        case "BelneVel.Dtms.Common.Xml.Fdcml.Bool":
          return BelneVel.Dtms.Common.Xml.FDTDataTypesSchema.dataType.bitString;

        case "BelneVel.Dtms.Common.Xml.Fdcml.Bitstring":
        case "BelneVel.Dtms.Common.Xml.Fdcml.OctetString1":
        case "BelneVel.Dtms.Common.Xml.Fdcml.OctetString2":
        case "BelneVel.Dtms.Common.Xml.Fdcml.OctetString4":
        case "BelneVel.Dtms.Common.Xml.Fdcml.OctetString8":
        case "BelneVel.Dtms.Common.Xml.Fdcml.OctetString16":
        case "BelneVel.Dtms.Common.Xml.Fdcml.Bitstring8":
        case "BelneVel.Dtms.Common.Xml.Fdcml.Bitstring16":
        case "BelneVel.Dtms.Common.Xml.Fdcml.Bitstring32":
        case "BelneVel.Dtms.Common.Xml.Fdcml.Bitstring64":
          return BelneVel.Dtms.Common.Xml.FDTDataTypesSchema.dataType.binary;

        case "BelneVel.Dtms.Common.Xml.Fdcml.Unsigned8":
        case "BelneVel.Dtms.Common.Xml.Fdcml.Unsigned16":
        case "BelneVel.Dtms.Common.Xml.Fdcml.Unsigned32":
        case "BelneVel.Dtms.Common.Xml.Fdcml.Unsigned64":
          return BelneVel.Dtms.Common.Xml.FDTDataTypesSchema.dataType.unsigned;

        case "BelneVel.Dtms.Common.Xml.Fdcml.Integer8":
        case "BelneVel.Dtms.Common.Xml.Fdcml.Integer16":
        case "BelneVel.Dtms.Common.Xml.Fdcml.Integer32":
        case "BelneVel.Dtms.Common.Xml.Fdcml.Integer64":
          return BelneVel.Dtms.Common.Xml.FDTDataTypesSchema.dataType.int_1;

        default:
          throw new ArgumentException("dataType");
      }
    }

    /// <summary>
    /// Any direction other than Input or Output becomes Unknown instead of throwing.
    /// </summary>
    private signalType GetSignalType(ProcessDataItemDirection processDataItemDirection)
    {
      switch (processDataItemDirection)
      {
        case ProcessDataItemDirection.Input:
          return BelneVel.Dtms.Common.Xml.FDTDataTypesSchema.signalType.input;

        case ProcessDataItemDirection.Output:
          return BelneVel.Dtms.Common.Xml.FDTDataTypesSchema.signalType.output;

        default:
          return BelneVel.Dtms.Common.Xml.FDTDataTypesSchema.signalType.Unknown;
      }
    }

    #endregion
  }
}
