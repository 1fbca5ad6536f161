using System;
using System.Linq;
using BelneVel.Atoms.Device;
using BelneVel.CodeGeneration;
using BelneVel.MadaConfiguration.Database;
using System.Xml.Linq;

namespace BelneVel.MadaConfiguration.FileGenerators
{
  /// <summary>
  /// Resolves channel variable names against the EtherCAT network description written for the
  /// controller, falling back to the model's own name whenever the lookup fails.
  /// </summary>
  public class WaggonDriverFileGeneratorHelper
  {
    /// <summary>
    /// Searches in the current platform model file generated for the ENI files. For each of them, tries to read a child
    /// xml node with device info which contains VENDORID, PRODUCTCODE and AUTOINCADDRESS. To make this operation faster
    /// checks the ones that matches with the parameters of the function.
    /// </summary>
    /// <param name="driverEntry">The motion driver that contains description of the device and the channel variable.</param>
    /// <param name="eniXmlDocument">The eni file for that controller.</param>
    /// <param name="autoIncrementAddress">The auto increment address of the waggon.</param>
    public static string GetVariableNameFromEniFile(WaggonDriverEntry driverEntry, XDocument eniXmlDocument, ushort autoIncrementAddress)
    {
      // Without a channel variable or bus description there is neither a fallback name nor a
      // device key to search, so an empty string is returned.
      if (driverEntry == null || driverEntry.ChannelVariable == null || driverEntry.FieldBusDescription == null)
      {
        return string.Empty;
      }

      if (eniXmlDocument == null)
      {
        return driverEntry.ChannelVariable.VariableName;
      }

      XElement device = GetDeviceFromEni(eniXmlDocument, driverEntry.FieldBusDescription.VendorId, driverEntry.FieldBusDescription.ProductCode, autoIncrementAddress);
      if (device == null)
      {
        return driverEntry.ChannelVariable.VariableName;
      }

      XElement entryXElement = device.Descendants("Entry").Where(
            entryElement => CompareEniEntryWithChannelVariable(entryElement, driverEntry.ChannelVariable)).FirstOrDefault();
      if (entryXElement == null)
      {
        return driverEntry.ChannelVariable.VariableName;
      }

      XElement variableNameXElement = entryXElement.Element("Name");
      if (variableNameXElement == null)
      {
        return driverEntry.ChannelVariable.VariableName;
      }

      // When the entry's parent element has a name, the result is qualified with it, for example
      // "Inputs" and "Ch1" give "Inputs.Ch1".
      string variablePrefix = string.Empty;
      if (entryXElement.Parent != null)
      {
        XElement prefix = entryXElement.Parent.Element("Name");
        if (prefix != null)
        {
          variablePrefix = prefix.Value;
        }
      }

      if (!string.IsNullOrEmpty(variablePrefix))
      {
        return string.Concat(variablePrefix, ".", variableNameXElement.Value);
      }

      return variableNameXElement.Value;
    }

    /// <summary>
    /// Gets the eni xml document. 
    /// </summary>
    public static XDocument GetEniFile(IPlatformModel platformModel)
    {
      if (platformModel == null)
      {
        return null;
      }

      // The network description is recognised only by "ecatms_config.xml" appearing in the
      // deployment parameter; the first match wins.
      IBuildResult eniBuildResult = platformModel.BuildResults.FirstOrDefault(generatedFile => generatedFile.DeploymentDescription.ActionParameter.Contains("ecatms_config.xml"));
      if (eniBuildResult == null)
      {
        return null;
      }

      // Loads from disk, so an unreadable or malformed file raises here rather than returning
      // null.
      return XDocument.Load(eniBuildResult.TargetPath);
    }

    /// <summary>
    /// Reads the device information for the eni file and checks if the vendor id, the product code and the auto increment
    /// address defined in that device are the same as the one passed as parameter.
    /// </summary>
    /// <param name="eniXmlDocument">The eni file for that controller.</param>
    /// <param name="vendorId">The vendor id of the device to search.</param>
    /// <param name="productCode">The product code of the device to search.</param>
    /// <param name="autoIncrementAddress">The auto incremente address of the device to search.</param>
    private static XElement GetDeviceFromEni(XDocument eniXmlDocument, uint vendorId, uint productCode, ushort autoIncrementAddress)
    {
      // Any parse failure and also more than one matching device make SingleOrDefault or
      // Int32.Parse throw, and both cases are swallowed into a null result, which callers treat as
      // "not found".
      try
      {
        XElement compareDevice =
            eniXmlDocument.Descendants("Info").SingleOrDefault(xel =>
            {
              XElement vendorIdElement = xel.Element("VendorId");
              XElement productCodeElement = xel.Element("ProductCode");
              XElement autoIncrementAddrElement = xel.Element("AutoIncAddr");
              if (vendorIdElement == null || productCodeElement == null || autoIncrementAddrElement == null)
              {
                return false;
              }

              // Values are parsed as decimal Int32; hex text or values above Int32.MaxValue throw
              // and end the search with null.
              int compareVendorId = Int32.Parse(vendorIdElement.Value);
              int compareProductCode = Int32.Parse(productCodeElement.Value);
              int compareAutoIncAddr = Int32.Parse(autoIncrementAddrElement.Value);

              return compareVendorId == vendorId && compareProductCode == productCode && compareAutoIncAddr == autoIncrementAddress;
            });

        // The Info element sits inside the device element, so its parent is returned to allow
        // searching the device's entries.
        return compareDevice == null ? null : compareDevice.Parent;
      }
      catch (Exception)
      {
        return null;
      }
    }
    
    /// <summary>
    /// Compares a channel variable with an eni file entry. This comparing is made based on the index and subindex.
    /// </summary>
    /// <param name="entryElement">The element inside the eni XML file with the entry index and subindex.</param>
    /// <param name="channelVariable">The channel variable to compare.</param>
    private static bool CompareEniEntryWithChannelVariable(XElement entryElement, IChannelVariable channelVariable)
    {
      if (entryElement.Parent == null)
      {
        return false;
      }

      // The process-data object index sits on the entry's parent, the entry index and subindex on
      // the entry itself; all comparisons ignore case.
      XElement ioIndexElement = entryElement.Parent.Element("Index");
      if (ioIndexElement == null || !string.Equals(ioIndexElement.Value, channelVariable.IoIndex, StringComparison.OrdinalIgnoreCase))
      {
        return false;
      }

      XElement eniEntryIndexElement = entryElement.Element("Index");
      if (eniEntryIndexElement == null || !string.Equals(eniEntryIndexElement.Value, channelVariable.EntryIndex, StringComparison.OrdinalIgnoreCase))
      {
        return false;
      }

      // An empty subindex on the channel variable matches any subindex in the file.
      if (!string.IsNullOrEmpty(channelVariable.EntrySubIndex))
      {   
        XElement eniEntrySubIndexElement = entryElement.Element("SubIndex");
        if (eniEntrySubIndexElement == null || !string.Equals(eniEntrySubIndexElement.Value, channelVariable.EntrySubIndex, StringComparison.OrdinalIgnoreCase))
        {
          return false;
        }
      }

      return true;
    }
  }

  /// <summary>
  /// Immutable value holder pairing a bus description with a channel and its variable.
  /// </summary>
  [System.Diagnostics.DebuggerDisplay("FieldBusDescription={FieldBusDescription}, ChannelTypeId={ChannelTypeId}, ChannelIndex={ChannelIndex}")]
  public class WaggonDriverEntry
  {
    public WaggonDriverEntry(IFieldBusDescription fieldBusDescription, string channelTypeId, int channelIndex, IChannelVariable channelVariable)
    {
      FieldBusDescription = fieldBusDescription;
      ChannelTypeId = channelTypeId;
      ChannelIndex = channelIndex;
      ChannelVariable = channelVariable;
    }

    public int ChannelIndex { get; private set; }

    public string ChannelTypeId { get; private set; }

    public IChannelVariable ChannelVariable { get; private set; }

    public IFieldBusDescription FieldBusDescription { get; private set; }
  }

}
