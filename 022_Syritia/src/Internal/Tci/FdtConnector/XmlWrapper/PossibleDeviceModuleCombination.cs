/*
 * Represents one allowed combination of vendor, device, module and optional submodule type ids,
 * read from or written to a PossibleDeviceModuleCombination XML element. The ids are set only in
 * constructors and cannot change afterwards; Clone copies them through the copy constructor. The
 * programmatic constructors set any id not taken as a parameter to an empty string and only log a
 * trace error for a null or empty id, storing it as given. Reading from XML is stricter for
 * moduleTypeId, which must be present and non-empty, while an absent vendor or submodule id
 * becomes an empty string. When writing, empty vendor and submodule ids are left out, so such
 * objects read back with the same empty values.
 */
using System;
using System.Xml;
using System.Resources;
using Syritia.Fdt.Container;
using Syritia.Tci.FdtConnector.XmlWrapper;
using System.Diagnostics;

namespace Syritia.Internal.Tci.FdtConnector.XmlWrapper
{
  /// <summary>
  /// No equality members are defined here, so two instances holding the same ids compare by
  /// reference.
  /// </summary>
  public class PossibleDeviceModuleCombination : AbstractBaseElement, ICloneable
  {
    /// <summary>
    /// An empty string means no vendor id; WriteInstanceToXml omits the attribute in that case.
    /// </summary>
    private readonly string vendorTypeId;
    private readonly string deviceTypeId;
    private readonly string moduleTypeId;
    /// <summary>
    /// Same convention as vendorTypeId: empty means absent and is not written.
    /// </summary>
    private readonly string submoduleTypeId;

    public string VendorTypeId => this.vendorTypeId;

    public string DeviceTypeId => this.deviceTypeId;

    public string ModuleTypeId => this.moduleTypeId;

    public string SubmoduleTypeId => this.submoduleTypeId;

    /// <summary>
    /// Creates a instance of a possible Device Module Combination.
    /// </summary>
    /// <param name="deviceTypeId">The deviceTypeId.</param>
    /// <param name="moduleTypeId">The moduleTypeId.</param>
    public PossibleDeviceModuleCombination(ResourceManager resourceManager, string deviceTypeId, string moduleTypeId) : base(resourceManager)
    {
      // With this constructor vendor and submodule are always empty, so the written element
      // carries only deviceTypeId and moduleTypeId.
      this.vendorTypeId = "";
      this.submoduleTypeId = "";

      this.deviceTypeId = deviceTypeId;
      // Validation only writes a trace error and does not throw, so a null or empty id is kept and
      // the object is still built.
      if ((this.deviceTypeId == null) || (this.deviceTypeId.Length < 1))
      {
        TraceWrapper.WriteMessageToLog(traceSource, resourceManager, "ArgumentNullException.DeviceTypeId", TraceEventType.Error);
      }
      
      this.moduleTypeId = moduleTypeId;
      if ((this.moduleTypeId == null) || (this.moduleTypeId.Length < 1))
      {
        TraceWrapper.WriteMessageToLog(traceSource, resourceManager, "ArgumentNullException.ModuleTypeId", TraceEventType.Error);
      }
    }

    /// <summary>
    /// Creates a instance of a possible Device Module Combination.
    /// </summary>
    /// <param name="vendorTypeId">The vendorTypeId.</param>
    /// <param name="deviceTypeId">The deviceTypeId.</param>
    /// <param name="moduleTypeId">The moduleTypeId.</param>
    public PossibleDeviceModuleCombination(ResourceManager resourceManager, string vendorTypeId, string deviceTypeId, string moduleTypeId) : base(resourceManager)
    {
      // Only the submodule is defaulted here; vendorTypeId must be supplied, though a null or
      // empty value is only logged.
      this.submoduleTypeId = "";

      this.vendorTypeId = vendorTypeId;
      if ((this.vendorTypeId == null) || (this.vendorTypeId.Length < 1))
      {
        TraceWrapper.WriteMessageToLog(traceSource, resourceManager, "ArgumentNullException.VendorTypeId", TraceEventType.Error);
      }

      this.deviceTypeId = deviceTypeId;
      if ((this.deviceTypeId == null) || (this.deviceTypeId.Length < 1))
      {
        TraceWrapper.WriteMessageToLog(traceSource, resourceManager, "ArgumentNullException.DeviceTypeId", TraceEventType.Error);
      }

      this.moduleTypeId = moduleTypeId;
      if ((this.moduleTypeId == null) || (this.moduleTypeId.Length < 1))
      {
        TraceWrapper.WriteMessageToLog(traceSource, resourceManager, "ArgumentNullException.ModuleTypeId", TraceEventType.Error);
      }
    }

    /// <summary>
    /// Creates a instance of a possible Device Module Combination.
    /// </summary>
    /// <param name="vendorTypeId">The vendorTypeId.</param>
    /// <param name="deviceTypeId">The deviceTypeId.</param>
    /// <param name="moduleTypeId">The moduleTypeId.</param>
    /// <param name="submoduleTypeId">The submoduleTypeId.</param>
    public PossibleDeviceModuleCombination(ResourceManager resourceManager, string vendorTypeId, string deviceTypeId, string moduleTypeId, string submoduleTypeId) : base(resourceManager)
    {
      // All four ids come from the caller; each failing check is logged on its own and
      // construction still completes.
      this.vendorTypeId = vendorTypeId;
      if ((this.vendorTypeId == null) || (this.vendorTypeId.Length < 1))
      {
        TraceWrapper.WriteMessageToLog(traceSource, resourceManager, "ArgumentNullException.VendorTypeId", TraceEventType.Error);
      }

      this.deviceTypeId = deviceTypeId;
      if ((this.deviceTypeId == null) || (this.deviceTypeId.Length < 1))
      {
        TraceWrapper.WriteMessageToLog(traceSource, resourceManager, "ArgumentNullException.DeviceTypeId", TraceEventType.Error);
      }

      this.moduleTypeId = moduleTypeId;
      if ((this.moduleTypeId == null) || (this.moduleTypeId.Length < 1))
      {
        TraceWrapper.WriteMessageToLog(traceSource, resourceManager, "ArgumentNullException.ModuleTypeId", TraceEventType.Error);
      }

      this.submoduleTypeId = submoduleTypeId;
      if ((this.submoduleTypeId == null) || (this.submoduleTypeId.Length < 1))
      {
        TraceWrapper.WriteMessageToLog(traceSource, resourceManager, "ArgumentNullException.SubmoduleTypeId", TraceEventType.Error);
      }
    }

    /// <summary>
    /// Creates a instance of a possible device and module combination from an XmlReader.
    /// </summary>
    /// <param name="xmlReader">The XmlReader that contains the possible device and module combination.</param>
    public PossibleDeviceModuleCombination(ResourceManager resourceManager, XmlReader xmlReader) : base(resourceManager, xmlReader)
    {
      // Attribute names are matched case-sensitively, and an absent vendorTypeId becomes an empty
      // string so WriteInstanceToXml omits it again.
      this.vendorTypeId = xmlReader.GetAttribute("vendorTypeId");
      if (this.vendorTypeId == null)
      {
        this.vendorTypeId = "";
      }

      this.deviceTypeId = xmlReader.GetAttribute("deviceTypeId");
      // A missing deviceTypeId is only logged, so the field can stay null after reading.
      if ((this.deviceTypeId == null) || (this.deviceTypeId.Length < 1))
      {
        TraceWrapper.WriteMessageToLog(traceSource, resourceManager, "ArgumentNullException.DeviceTypeId", TraceEventType.Error);
      }
      this.moduleTypeId = xmlReader.GetAttribute("moduleTypeId");
      // moduleTypeId is the only id whose absence aborts reading, and no trace entry is written
      // before this throw.
      if ((this.moduleTypeId == null) || (this.moduleTypeId.Length < 1))
      {
        throw new ArgumentNullException("moduleTypeId");
      }

      // For an element with only deviceTypeId="D" and moduleTypeId="M", the result is vendor "",
      // device "D", module "M" and submodule "".
      this.submoduleTypeId = xmlReader.GetAttribute("submoduleTypeId");
      if (this.submoduleTypeId == null)
      {
        this.submoduleTypeId = "";
      }
    }

    /// <summary>
    /// Copy constructor.
    /// </summary>
    /// <param name="possibleDeviceModuleCombination">The PossibleDeviceModuleCombination that has to be cloned.</param>
    public PossibleDeviceModuleCombination(PossibleDeviceModuleCombination possibleDeviceModuleCombination) : base(possibleDeviceModuleCombination)
    {
      // Each id is copied through GetClonedString, so the copy carries the same four values as the
      // source.
      this.vendorTypeId = AbstractBaseElement.GetClonedString(possibleDeviceModuleCombination.VendorTypeId);
      this.deviceTypeId = AbstractBaseElement.GetClonedString(possibleDeviceModuleCombination.DeviceTypeId);
      this.moduleTypeId = AbstractBaseElement.GetClonedString(possibleDeviceModuleCombination.ModuleTypeId);
      this.submoduleTypeId = AbstractBaseElement.GetClonedString(possibleDeviceModuleCombination.SubmoduleTypeId);
    }

    /// <summary>
    /// Write the element to an XmlWriter.
    /// </summary>
    /// <param name="xmlWriter">The XmlWriter to write to.</param>
    public override void WriteInstanceToXml(XmlWriter xmlWriter)
    {
      xmlWriter.WriteStartElement("PossibleDeviceModuleCombination");
      // Vendor and submodule attributes are emitted only when non-empty, matching the reader's
      // defaulting of absent attributes to empty strings; deviceTypeId and moduleTypeId are
      // written in every case.
      if (!string.IsNullOrEmpty(this.vendorTypeId))
      {
        xmlWriter.WriteAttributeString("vendorTypeId", null, this.vendorTypeId);
      }
      xmlWriter.WriteAttributeString("deviceTypeId", null, this.deviceTypeId);
      xmlWriter.WriteAttributeString("moduleTypeId", null, this.moduleTypeId);
      if (!string.IsNullOrEmpty(submoduleTypeId))
      {
        xmlWriter.WriteAttributeString("submoduleTypeId", null, this.submoduleTypeId);
      }
      xmlWriter.WriteEndElement();
    }


    /// <summary>
    /// Returns a copy of this class.
    /// </summary>
    /// <returns>A copy of this class.</returns>
    public override object Clone()
    {
      return new PossibleDeviceModuleCombination(this);
    }

  }
}
