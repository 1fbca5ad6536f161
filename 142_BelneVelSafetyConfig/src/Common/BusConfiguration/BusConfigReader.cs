/*
 * Turns three kinds of bus configuration into read-only lists of BusConfigDeviceData: an EtherCAT
 * XML stream, EtherNet/IP field bus nodes, and a PROFIsafe device configuration. The EtherCAT path
 * loads the XML and computes one byte offset that is added to every output buffer. It then walks
 * each Slave element, reading identity numbers and buffer bit offsets through one of two private
 * helpers: one for slaves with TxPdo/RxPdo entries, one for slaves with Recv/Send entries. The
 * other two paths build at most one device from constants and settings. The class holds no state
 * between calls.
 */
namespace BelneVel.SafetyConfig.Common.BusConfiguration
{
  using System;
  using System.Collections.Generic;
  using System.Collections.ObjectModel;
  using System.Diagnostics;
  using System.Diagnostics.CodeAnalysis;
  using System.Globalization;
  using System.IO;
  using System.Linq;
  using System.Xml;
  using System.Xml.XPath;

  using BelneVel.Atoms;
  using BelneVel.Atoms.Device;
  using BelneVel.CoreUtil.Attributes;
  using BelneVel.SafetyBusconfigService.Domain;


  public static class BusConfigReader
  {
    [SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity", Justification = "Guideline violation approved by the reviewer.")]
    [ExcludeFromAutomaticTest("This method cannot be tested. Every Readmethod needs a valid fieldbus driver content")]
    internal static ReadOnlyCollection<BusConfigDeviceData> GetEtherCatBusConfigDevices(Stream busConfiguration)
    {
      if (busConfiguration == null)
      {
        throw new ArgumentNullException("busConfiguration");
      }

      var xmlDocument = new XmlDocument();
      xmlDocument.Load(busConfiguration);
      // Only an EtherCATConfig root is read; any other root skips this block and ends in the
      // ArgumentException at the bottom.
      if (xmlDocument.DocumentElement.Name == "EtherCATConfig")
      {
        var busConfigDeviceList = new List<BusConfigDeviceData>();

        try
        {
          var navigator = xmlDocument.CreateNavigator();
          // XPath cannot match default-namespace elements without a prefix, so the root's xmlns
          // value is bound to "ec" and every query below uses that prefix.
          XmlAttribute namespaceAttribute = xmlDocument.DocumentElement.Attributes["xmlns"];
          var myNamespace = (namespaceAttribute != null) ? namespaceAttribute.Value : String.Empty;

          var nsmgr = new XmlNamespaceManager(xmlDocument.NameTable);
          nsmgr.AddNamespace("ec", myNamespace);

          XPathNavigator tmpNavigator;
          var slaveBufferOffset = 0;
          tmpNavigator = navigator.SelectSingleNode("ec:EtherCATConfig/ec:Config/ec:ProcessImage/ec:Inputs/ec:ByteSize", nsmgr);
          if (tmpNavigator != null)
          {
            // The byte size of the input process image plus 10 becomes the base for all output
            // buffers; for example, ByteSize 32 gives 42 bytes, so the helpers add 336 bits to
            // each output bit offset. If the node is missing, the offset stays 0 and only a
            // warning is traced.
            slaveBufferOffset = tmpNavigator.ValueAsInt + 10;
          }
          else
          {
            SCHelpers.Trace.WriteLine(TraceEventType.Warning, "Could not get bus output offset from bus configuration: {0}", SafetyConfigConstants.BusDriverNameEtherCat);
          }

          XPathNodeIterator slaveSelectorIterator = navigator.Select("/ec:EtherCATConfig/ec:Config/ec:Slave", nsmgr);
          // Each Slave element yields exactly one device, in document order, even when it has no
          // process data.
          while (slaveSelectorIterator.MoveNext())
          {
            var device = new BusConfigDeviceData();

            XPathNavigator currentPos = slaveSelectorIterator.Current;

            tmpNavigator = currentPos.SelectSingleNode("ec:Info/ec:Name", nsmgr);
            try
            {
              // Only the text after the first colon is kept: "A:B:C" becomes "B:C", and a name
              // without a colon is used whole.
              int index = tmpNavigator.Value.IndexOf(":", 0, StringComparison.Ordinal);
              if (index != -1)
              {
                device.Name = tmpNavigator.Value.Substring(index + 1);
              }
              else
              {
                device.Name = tmpNavigator.Value;
              }
            }
            catch (Exception)
            {
              throw new SafetyConfigException(
                String.Format(CultureInfo.InvariantCulture, "Invalid GUID in bus slave: '{0}'", tmpNavigator.Value));
            }

            tmpNavigator = currentPos.SelectSingleNode("ec:Info/ec:AutoIncAddr", nsmgr);
            // These four values must be present and written as plain decimal integers; otherwise
            // the lookup or the parse throws, and the outer catch logs the failure and rethrows
            // it.
            device.AutoIncAddr = UInt32.Parse(tmpNavigator.Value, CultureInfo.InvariantCulture);

            tmpNavigator = currentPos.SelectSingleNode("ec:Info/ec:VendorId", nsmgr);
            device.VendorId = UInt32.Parse(tmpNavigator.Value, CultureInfo.InvariantCulture);

            tmpNavigator = currentPos.SelectSingleNode("ec:Info/ec:ProductCode", nsmgr);
            device.ProductId = UInt32.Parse(tmpNavigator.Value, CultureInfo.InvariantCulture);

            tmpNavigator = currentPos.SelectSingleNode("ec:Info/ec:RevisionNo", nsmgr);
            device.Revision = UInt32.Parse(tmpNavigator.Value, CultureInfo.InvariantCulture);
            
            IList<BusDeviceBufferData> inputList;
            IList<BusDeviceBufferData> outputList;

            tmpNavigator = currentPos.SelectSingleNode("ec:ProcessData", nsmgr);
            if (tmpNavigator != null)
            {
              XPathNodeIterator tpdoIterator = tmpNavigator.Select("ec:TxPdo", nsmgr);
              XPathNodeIterator rpdoIterator = tmpNavigator.Select("ec:RxPdo", nsmgr);

              // When a slave has no TxPdo and no RxPdo, its buffers come from Recv (inputs) and
              // Send (outputs) children with BitStart values instead.
              if (tpdoIterator.Count == 0 && rpdoIterator.Count == 0)
              {
                inputList = GetBufferDataFromDummyConfig(tmpNavigator, "Recv", nsmgr, 0);
                outputList = GetBufferDataFromDummyConfig(tmpNavigator, "Send", nsmgr, slaveBufferOffset);
              }
              else
              {
                // TxPdo entries map to the Inputs process image and RxPdo entries to Outputs; only
                // the outputs are shifted by slaveBufferOffset.
                inputList = GetBufferDataFromEtherCatConfig(navigator, device, tpdoIterator, "Inputs", nsmgr, 0);
                outputList = GetBufferDataFromEtherCatConfig(navigator, device, rpdoIterator, "Outputs", nsmgr, slaveBufferOffset);
              }
            }
            else
            {
              // A slave without ProcessData still gets a device, with empty buffer lists.
              inputList = new List<BusDeviceBufferData>();
              outputList = new List<BusDeviceBufferData>();
            }

            device.Input = new ReadOnlyCollection<BusDeviceBufferData>(inputList);
            device.Output = new ReadOnlyCollection<BusDeviceBufferData>(outputList);
            busConfigDeviceList.Add(device);
          }
        }
        catch (Exception)
        {
          // Any failure while reading slaves is traced as an error, then rethrown unchanged, so
          // the caller gets either a complete list or no list at all.
          SCHelpers.Trace.WriteLine(TraceEventType.Error, "Error on reading EtherCAT bus configuration: {0}", SafetyConfigConstants.BusDriverNameEtherCat);
          throw;
        }

        return new ReadOnlyCollection<BusConfigDeviceData>(busConfigDeviceList);
      }

      throw new ArgumentException("Unknown bus configuration root element: " + xmlDocument.DocumentElement.Name);
    }

    /// <summary>
    /// Returns null, not an empty list, when there is no EtherNet/IP node, no Devices node, no safe
    /// device, or the one safe device is inactive. More than one safe device throws.
    /// </summary>
    internal static ReadOnlyCollection<BusConfigDeviceData> GetEthernetIpBusConfigDevices(IEnumerable<IFieldBusNode> busConfiguration)
    {
      if (busConfiguration == null)
      {
        throw new ArgumentNullException("busConfiguration");
      }

      // Only the first node whose bus category matches the EtherNet/IP id is used.
      var ethernetIpNode = busConfiguration.FirstOrDefault(b => b.FieldBusDescription.BusCategoryValue == SafetyConfigConstants.EtherNetIPGuid);
      IPropertiesNode devicesNode = ethernetIpNode?.PropertiesRoot.GetNode("Devices");
      if (devicesNode == null)
      {
        return null;
      }

      var safetyDevices = devicesNode.Nodes.Where(n => n.GetValue<bool>("IsSafeDevice")).ToList();
      if (safetyDevices.Count == 0)
      {
        return null;
      }

      if (safetyDevices.Count > 1)
      {
        throw new SafetyConfigException("More than one safety device found for EtherNet/IP.");
      }

      var safetyDevice = safetyDevices[0];
      if (!safetyDevice.GetValue<bool>("IsActive"))
      {
        return null;
      }

      // The single device gets fixed vendor, product and revision numbers, and AutoIncAddr and
      // Type stay 0. Its one input and one output buffer start at offset 0, and their sizes come
      // from the InputByteSize and OutputByteSize settings.
      return new List<BusConfigDeviceData>(1)
      {
        new BusConfigDeviceData
        {
          Name = safetyDevice.GetValue<string>("DeviceName"),
          VendorId = SafetyConfigConstants.EtherNetIPDeviceVendorId,
          ProductId = SafetyConfigConstants.EtherNetIPDeviceProductId,
          Revision = SafetyConfigConstants.EtherNetIPDeviceRevision,
          Input = new List<BusDeviceBufferData> { new BusDeviceBufferData(string.Empty, 0, (ushort)safetyDevice.GetValue<uint>("InputByteSize")) }.AsReadOnly(),
          Output = new List<BusDeviceBufferData> { new BusDeviceBufferData(string.Empty, 0, (ushort)safetyDevice.GetValue<uint>("OutputByteSize")) }.AsReadOnly()
        }
      }.AsReadOnly();
    }

    /// <summary>
    /// Produces an empty list, not null, when PROFIsafe is off; otherwise it produces one device
    /// that carries the configured input and output offsets.
    /// </summary>
    internal static ReadOnlyCollection<BusConfigDeviceData> GetProfinetKrcDevice(IProfiSafeDeviceConfiguration profiSafeDeviceConfiguration)
    {
      if (profiSafeDeviceConfiguration == null)
      {
        throw new ArgumentNullException("profiSafeDeviceConfiguration");
      }

      var profiSafeMode = profiSafeDeviceConfiguration.ProfiSafeMode;
      var profiSafeRevision = profiSafeDeviceConfiguration.Revision;

      if (profiSafeMode == ProfiSafeMode.NoProfiSafe)
      {
        return new List<BusConfigDeviceData>().AsReadOnly();
      }

      var busConfigDeviceList = new List<BusConfigDeviceData>();

      var bufferInput = new BusDeviceBufferData(string.Empty, 0);
      var bufferOutput = new BusDeviceBufferData(string.Empty, 0);

      // The override subtype carries DevInputOffset and DevOutputOffset. Both buffers are unnamed
      // at offset 0 and keep the default UserDataSize of ushort.MaxValue, because the two-argument
      // constructor is used.
      var device = new BusConfigDeviceDataWithSignalpacketOffsetOverride
      {
        Name = "ProfiNet Device",
        AutoIncAddr = 0,
        VendorId = SafetyConfigConstants.ProfiNetDeviceVendorId,
        ProductId = SafetyConfigConstants.ProfiNetDeviceProductId,
        Revision = (uint)profiSafeRevision,
        Input = new List<BusDeviceBufferData> { bufferInput }.AsReadOnly(),
        Output = new List<BusDeviceBufferData> { bufferOutput }.AsReadOnly(),
        Type = GetProfiSafeModeFlag(profiSafeMode),
        DevInputOffset = (uint)profiSafeDeviceConfiguration.InputOffset,
        DevOutputOffset = (uint)profiSafeDeviceConfiguration.OutputOffset
      };
      busConfigDeviceList.Add(device);

      return busConfigDeviceList.AsReadOnly();
    }

    /// <summary>
    /// Each matching Recv or Send child becomes one unnamed buffer whose offset is BitStart plus
    /// additionalOffset bytes in bits; for example, BitStart 16 with offset 42 gives 16 + 336 =
    /// 352. A child without BitStart makes the lookup throw.
    /// </summary>
    private static IList<BusDeviceBufferData> GetBufferDataFromDummyConfig(
      XPathNavigator currentSlavePos,
      string slaveBufferName,
      XmlNamespaceManager nsmgr,
      int additionalOffset)
    {
      XPathNodeIterator bufferSubtree = currentSlavePos.Select("ec:" + slaveBufferName, nsmgr);
      var resultList = new List<BusDeviceBufferData>();
      while (bufferSubtree.MoveNext())
      {
        XPathNavigator tmpPos = bufferSubtree.Current.SelectSingleNode("ec:BitStart", nsmgr);
        int bitOffs = tmpPos.ValueAsInt + (additionalOffset * 8);
        resultList.Add(new BusDeviceBufferData(string.Empty, bitOffs));
      }

      return resultList;
    }

    /// <summary>
    /// Resolves each PDO to its bit offset in the process image by matching a variable named
    /// "DeviceName.PdoName.EntryName". PDOs that lack an Sm attribute, a name, an entry name, or a
    /// matching variable are skipped without any error.
    /// </summary>
    private static List<BusDeviceBufferData> GetBufferDataFromEtherCatConfig(
      XPathNavigator pathNav,
      BusConfigDeviceData device,
      XPathNodeIterator pdoIterator,
      string processImageSubElement,
      XmlNamespaceManager nsmgr,
      int additionalOffset)
    {
      var resultList = new List<BusDeviceBufferData>();

      while (pdoIterator.MoveNext())
      {
        if (pdoIterator.Current.SelectSingleNode("@Sm", nsmgr) != null)
        {
          XPathNavigator pdoNameNode = pdoIterator.Current.SelectSingleNode("ec:Name", nsmgr);
          // Only the first Entry's name is used to build the variable name, so each PDO yields at
          // most one buffer.
          XPathNavigator entryNameNode = pdoIterator.Current.SelectSingleNode("ec:Entry/ec:Name", nsmgr);
          if (pdoNameNode != null && entryNameNode != null)
          {
            string variableName = device.Name + "." + pdoNameNode.Value + "." + entryNameNode.Value;
            // The name is turned into an XPath literal, because device or PDO names may contain
            // apostrophes that would break a plain quoted string.
            variableName = GetXPathLiteral(variableName);

            // processImageSubElement picks the Inputs or the Outputs section, so a TxPdo is only
            // looked up among input variables and an RxPdo among output variables.
            XPathNavigator bitOffsNode = pathNav.SelectSingleNode("ec:EtherCATConfig/ec:Config/ec:ProcessImage/ec:" + processImageSubElement + "/ec:Variable[ec:Name=" + variableName + "]/ec:BitOffs", nsmgr);
            if (bitOffsNode != null)
            {
              int bitOffs = bitOffsNode.ValueAsInt + (additionalOffset * 8);
              // The buffer is named after the PDO, not the full variable, and its offset is the
              // variable's BitOffs plus additionalOffset * 8.
              resultList.Add(new BusDeviceBufferData(pdoNameNode.Value, bitOffs));
            }
          }
        }
      }

      return resultList;
    }

    private static byte GetProfiSafeModeFlag(ProfiSafeMode profiSafeMode)
    {
      switch (profiSafeMode)
      {
        case ProfiSafeMode.ProfiSafe24:
        case ProfiSafeMode.ProfiSafe24IPara:
          return 0;
        case ProfiSafeMode.ProfiSafe261:
        case ProfiSafeMode.ProfiSafe261Ipara:
          return 0x60;
      }

      // Reached only for modes not listed above, such as NoProfiSafe, which GetProfinetKrcDevice
      // filters out before calling.
      throw new InvalidOperationException(string.Format("Unexpected {0}:{1}", "ProfiSafeMode", profiSafeMode));
    }

    private static string GetXPathLiteral(string value)
    {
      if (!value.Contains("'"))
      {
        return "'" + value + "'";
      }
      else
      {
        // An apostrophe cannot be escaped inside an XPath string, so the value is split around it
        // with concat: "a'b" becomes concat('a', "'", 'b'). For a trailing apostrophe, "a'" first
        // gives concat('a', "'", ''), and the Replace removes the empty last part, giving
        // concat('a', "'").
        return ("concat('" + value.Replace("'", "', \"'\", '") + "')").Replace(", ''", string.Empty);
      }
    }
  }
}
