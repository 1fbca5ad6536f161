/*
 * Builds and writes the driver configuration element for ArcLink devices. Initialize must run
 * first. It reads the network data of each child DTM under the target folder, validates the device
 * set, and sets the version values. Any device that can't be read is logged and ends generation
 * with XmlGenerationException. WriteXml writes a Driver element with the landaliaVersion
 * attribute, the optional Version and the devices. If WriteXml runs without Initialize, it writes
 * version 0 and no Version.
 */
using System;
using System.Xml;
using System.Xml.Schema;
using System.Xml.Serialization;
using Syritia.Fdt.Container;
using Jigfdt.Fdt100;
using BelneVel.CoreUtil.Logging;
using BelneVel.Dtms.Common;
using BelneVel.SignalConnection.Common;
using Syritia.Components;
using FDTProfinetIOParameterSchema = BelneVel.Dtms.Common.Xml.FDTProfinetIOParameterSchema;

namespace BelneVel.SignalConnection.XmlGeneration.DocumentObjectModels.ArcLink
{
  internal class ArcLinkXTDriverRoot : IConfigurationDom, IXmlSerializable
  {
    private readonly ArcLinkDevices arcLinkDevices = new ArcLinkDevices();

    #region Implementation of IConfigurationDom

    public void Initialize(IXmlGenerationContext context, object target)
    {
      if (context == null)
      {
        throw new ArgumentNullException("context");
      }
      if (target == null)
      {
        throw new ArgumentNullException("target");
      }

      // The target must be a DTM proxy. Any other type gives ArgumentException.
      IDtmProxy communicationFolder = target as IDtmProxy;
      if (communicationFolder == null)
      {
        throw new ArgumentException("target");
      }

      // A folder with no children skips reading and validation, but the version values below are
      // still set.
      if (communicationFolder.DtmChildren != null && communicationFolder.DtmChildren.Count != 0)
      {
        foreach (IDtmProxy dtmProxy in communicationFolder.DtmChildren)
        {
          IDtm device = dtmProxy.EncapsulatedObject as IDtm;
          if (device == null)
          {
            context.Log("XmlGeneration.CannotRetrieveInformationForDevice", MessageSeverity.Error, dtmProxy.Name);
            throw new XmlGenerationException("ArcLinkXTDriver.xml");
          }
          try
          {
            // Only the first bus information entry is read. A missing entry or null link in this
            // chain throws and is handled by the catch below.
            var network = FdtHelper.GetParameters(device).DtmDevice.BusInformation[0].UserDefinedBus.pnio_DeviceList.Network;

            var arcLinkDevice = new ArcLinkDevice()
                                  {
                                    DeviceName = dtmProxy.Name,
                                    Network = network
                                  };
            arcLinkDevices.Devices.Add(arcLinkDevice);
          }
          catch (Exception ex)
          {
            DebugLogger.WriteError(ex);
            context.Log("XmlGeneration.CannotRetrieveNetworkInformationForArcLinkDevice", MessageSeverity.Error, dtmProxy.Name);
            throw new XmlGenerationException("ArcLinkXTDriver.xml");
          }
        }

        // A failed validation stops generation even though every device was read successfully.
        if (!arcLinkDevices.Validate(context))
        {
          throw new XmlGenerationException("ArcLinkXTDriver.xml");
        }
      }
      // These values are set only after every device was read and validated, so any exception
      // above leaves them at their defaults.
      LandaliaVersion = 1U;
      Version = new Version(string.Empty, string.Empty, 600);
    }

    internal uint LandaliaVersion { get; set; }
    internal Version Version { get; set; }

    #endregion

    #region Implementation of IXmlSerializable

    /// <summary>
    /// This method is reserved and should not be used.
    /// </summary>
    public XmlSchema GetSchema()
    {
      return null;
    }

    /// <summary>
    /// This method is not supported
    /// </summary>
    /// <param name="reader">not supported</param>
    /// <exception cref="NotSupportedException">thrown everytime.</exception>
    public void ReadXml(XmlReader reader)
    {
      throw new NotSupportedException();
    }

    public void WriteXml(XmlWriter writer)
    {
      writer.WriteStartElement("Driver");
      writer.WriteStartAttribute("landaliaVersion");
      writer.WriteValue(LandaliaVersion);
      writer.WriteEndAttribute();
      // Version is written only when it was set by Initialize.
      if (Version != null)
      {
        Version.WriteXml(writer);
      }
      arcLinkDevices.WriteXml(writer);
      writer.WriteEndElement();
    }
    #endregion
  }
}
