/*
 * Serves as the Interbus communication channel, which reaches the bus through an IKibsWrapper.
 * Connect opens the wrapper at the owning InterbusCommunicationDtm's RemoteIp, and IsConnected and
 * CanConnect read the wrapper's state. Scan asks the wrapper for its device list and turns each
 * device into an FDT scan identification, returned in one final result. Error frames, parsing,
 * nested connect and disconnect, transactions, communication references and scan cancelling all
 * throw NotSupportedException.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Xml.Serialization;

using Jigfdt.Fdt100;

using BelneVel.Dtms.Base.Attributes;
using BelneVel.Dtms.Base.Base;
using BelneVel.Dtms.Base.Description;
using BelneVel.Dtms.Common;
using BelneVel.Dtms.Common.Xml.FDTInterbusScanIdentSchema;
using BelneVel.Dtms.Interbus.KibsWrapper;

namespace BelneVel.Dtms.Interbus
{
  [BusProtocol(BusProtocols.Interbus)]
  public class InterbusCommunicationChannel : CommunicationChannelBase
  {
    #region Fields

    private IKibsWrapper kibsWrapper;

    #endregion

    #region Properties

    /// <summary>
    /// A default KibsWrapper is created lazily on first get; a value assigned through the setter
    /// before then is used instead, and a later assignment replaces the current wrapper.
    /// </summary>
    internal IKibsWrapper KibsWrapper
    {
      get
      {
        return this.kibsWrapper ?? (this.kibsWrapper = new KibsWrapper.KibsWrapper());
      }
      set
      {
        kibsWrapper = value;
      }
    }

    /// <summary>
    /// The owner must be an InterbusCommunicationDtm, or the cast throws. An unset address
    /// (IPAddress.Any or IPAddress.None) sends the "ibs_ConnectionUndefined" error on every query
    /// and returns false. Otherwise connecting is allowed only while the wrapper is not connected.
    /// </summary>
    public override bool CanConnect
    {
      get
      {
        var dtm = (InterbusCommunicationDtm)Owner;
        if (dtm.RemoteIp.Equals(
          System.Net.IPAddress.Any) ||
          dtm.RemoteIp.Equals(
          System.Net.IPAddress.None))
        {
          dtm.DtmMessageNotifier.NotifyError("ibs_ConnectionUndefined");
          return false;
        }
        return !KibsWrapper.IsConnected;
      }
    }

    #endregion

    #region Methods

    public override void Connect()
    {
      var dtm = (InterbusCommunicationDtm)Owner;
      KibsWrapper.Open(dtm.RemoteIp);
    }

    public override void Disconnect()
    {
      KibsWrapper.Close();
    }

    public override bool CanDisconnect
    {
      get { return true; }
    }

    public override bool IsConnected
    {
      get { return KibsWrapper.IsConnected; }
    }

    public override bool CanAdd(IDtm dtm)
    {
      return true;
    }

    public override bool CanRemove(IDtm dtm)
    {
      return true;
    }

    [SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "1", Justification = "Intentionally left empty")]
    public override IXmlSerializable Scan(BusProtocols busProtocol)
    {
      var identifications = new List<ScanIdentification_IBS_PCP>();
      foreach (var device in KibsWrapper.GetDevices())
      {
        identifications.Add(CreateScanIdentification(device));
      }
      return
        new FDTInterbusScanIdentRoot
        {
          ScanIdentifications = new ScanIdentifications
          {
            fdt_busCategory = BusProtocols.Interbus.ToGuid(),
            ScanIdentification_IBS_PCP = identifications.ToArray(),
            resultState = resultState.final
          }
        };
    }

    [SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "0", Justification = "Intentionally left empty")]
    public override IXmlSerializable CreateErrorFrame(IXmlSerializable fieldbusFrame)
    {
      throw new NotSupportedException();
    }

    /// <summary>
    /// Builds the device name as "deviceCode/processBits/0", matching the layout of the device
    /// DTM's DtmSpecificData with a parameter length of 0. Manufacturer and firmware are empty, and
    /// the system number is fixed at 1. The byte cast of ProcessImageBitLength keeps only the low 8
    /// bits, so 300 becomes 44 in an unchecked context.
    /// </summary>
    private static ScanIdentification_IBS_PCP CreateScanIdentification(Device device)
    {
      return new ScanIdentification_IBS_PCP
      {
        IdBusProtocol = new IdBusProtocol
        {
          ibsident_busProtocol = Common.Xml.FDTInterbusIdentSchema.busProtocol.protocol_IBS
        },
        IdentCode = new IdentCode { ibsident_identCode = device.DeviceCode },
        ProcessLength = new ProcessLength { ibsident_PDLength = (byte)device.ProcessImageBitLength },
        ParamLength = new ParamLength { ibsident_PALength = 0 },
        IdTypeID = new IdTypeID { ibsident_deviceName = string.Format("{0}/{1}/0", device.DeviceCode, device.ProcessImageBitLength) },
        IdManufacturer = new IdManufacturer {
          ibsident_manufacturerName = string.Empty },
        IdSoftwareRevision = new IdSoftwareRevision {
          ibsident_firmwareRevision = string.Empty },
        IdAddress = new IdAddress
        {
          ibsident_systemNumber = 1,
          ibsident_positionNumber =
                      device.DeviceNumber,
          ibsident_segmentNumber =
                      device.SubSegmentNumber
        }
      };
    }

    public override void CancelScan()
    {
      throw new NotSupportedException();
    }

    [SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "1", Justification = "Intentionally left empty")]
    public override IXmlSerializable ParseFieldbusFrame(BusProtocols busProtocol, string fieldbusFrame)
    {
      throw new NotSupportedException();
    }

    [SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "0", Justification = "Intentionally left empty")]
    public override Guid GetCommunicationReference(IXmlSerializable fieldbusFrame)
    {
      throw new NotSupportedException();
    }

    [SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "1", Justification = "Intentionally left empty")]
    [SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "2", Justification = "Intentionally left empty")]
    public override IXmlSerializable Connect(BusProtocols busProtocol, IXmlSerializable fieldbusFrame, Guid communicationReference)
    {
      throw new NotSupportedException();
    }

    [SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "0", Justification = "Intentionally left empty")]
    public override IXmlSerializable Disconnect(IXmlSerializable fieldbusFrame)
    {
      throw new NotSupportedException();
    }

    [SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "0", Justification = "Intentionally left empty")]
    public override IXmlSerializable Transact(IXmlSerializable fieldbusFrame)
    {
      throw new NotSupportedException();
    }

    #endregion
  }
}
