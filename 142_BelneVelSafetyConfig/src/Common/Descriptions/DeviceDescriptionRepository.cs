/*
 * Loads safety device descriptions from a tree of signed XML files and hands them out by vendor,
 * product and revision, or by device CRC. The constructor scans each subdirectory of the
 * SafeDevDescr folder and reads its container file. For each Device entry it checks the
 * container's XML signature and creates a lightweight DeviceDescription holding the paths and
 * expected CRC blocks of the device file and of the resource file chosen for the current language.
 * The device and resource files are parsed only on first lookup, where their CRCs, names and IDs
 * are checked against the container before groups, parameters, bitstreams, tags and signal packets
 * are filled in. Schema validation events from every reader clear one shared flag, which each
 * parse pass resets at its start and tests at its end.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Xml;
using System.Xml.Schema;
using BelneVel.CoreUtil.Attributes;
using BelneVel.SafetyConfig.Common.Descriptions.Model;
using BelneVel.SafetyConfig.Repositories.ParameterInfoRepositories;
using BelneVel.SafetyConfig.Repositories.ParameterInfoRepositories.DevUserSettings;
using BelneVel.Interfaces.Safety;

namespace BelneVel.SafetyConfig.Common.Descriptions
{
  /// <summary>
  /// Repository class for device description XML files.
  /// Parses the device description files and provides access to them.
  /// </summary>
  [ExcludeFromAutomaticTest]
  [SuppressMessage("BelneVel.Optimize.Meaningful", "CC1001:NamedConstantDefinedMorethanOnce", Justification = "String constants are defined for code readability and are not necessary duplicates.")]
  public class DeviceDescriptionRepository : IDeviceDescriptionRepository
  {
    /// <summary>
    /// Constant which defines the sub directory containing devices
    /// </summary>
    public const string DevDescriptionDirectoryName = "SafeDevDescr";

    /// <summary>
    /// Constant which defines the file containing container file name
    /// </summary>
    internal const string DevDescriptionContainerFileName = "SafeDevContainer.xml";

    /// <summary>
    /// Constant which defines the schema of landalia device description base file.
    /// </summary>
    internal const string SchemaLandaliaDevDescription = "BelneVel.SafetyConfig.Common.Descriptions.Schemas.LandaliaDevDescr.xsd";

    /// <summary>
    /// Constant which defines the schema of landalia device description container file.
    /// </summary>
    internal const string SchemaLandaliaDevDescriptionContainer =
      "BelneVel.SafetyConfig.Common.Descriptions.Schemas.LandaliaDevDescrContainer.xsd";

    /// <summary>
    /// Constant which defines the schema of landalia device description resource file.
    /// </summary>
    internal const string SchemaLandaliaDevDescriptionResource =
      "BelneVel.SafetyConfig.Common.Descriptions.Schemas.LandaliaDevDescrResource.xsd";

    /// <summary>
    /// Constant which defines the schema of xml signatures.
    /// </summary>
    internal const string SchemaXmldsig = "BelneVel.SafetyConfig.Common.Descriptions.Schemas.xmldsig-core-schema.xsd";

    /// <summary>
    /// List of all device description objects.
    /// </summary>
    private readonly IEnumerable<DeviceDescription> deviceDescriptions;

    /// <summary>
    /// Used number format information
    /// </summary>
    private readonly NumberFormatInfo numberFormat;

    /// <summary>
    /// True when the last validation was successful
    /// </summary>
    private bool validationSuccessful;

    /// <summary>
    /// Initializes a new instance of the <see cref="DeviceDescriptionRepository"/> class.
    /// </summary>
    /// <param name="devDescriptionBaseDirectory">Base directory which contains the device directories.</param>
    /// <param name="currentLanguage">The current language.</param>
    /// <param name="defaultLanguage">The default language alias.</param>
    public DeviceDescriptionRepository(string devDescriptionBaseDirectory, CultureInfo currentLanguage,
                                       string defaultLanguage)
    {
      if(devDescriptionBaseDirectory == null)
      {
        throw new ArgumentNullException("devDescriptionBaseDirectory");
      }

      if(currentLanguage == null)
      {
        throw new ArgumentNullException("currentLanguage");
      }

      if(defaultLanguage == null)
      {
        throw new ArgumentNullException("defaultLanguage");
      }

      // CheckDirParam is applied to the base directory only. The SafeDevDescr subdirectory below
      // it is checked later by GetDeviceDescriptionDirectories, which throws a
      // SafetyConfigException if that folder does not exist.
      SCHelpers.CheckDirParam(devDescriptionBaseDirectory, "devDescriptionBaseDirectory");

      // The created culture is not stored. The call only puts the default language name through
      // culture creation, so any exception it raises for that name stops construction before any
      // file is read.
      CultureInfo.CreateSpecificCulture(defaultLanguage);
      // The invariant number format makes decimal attributes such as bitLength or crc parse the
      // same way whatever the machine culture is. The instance methods use it directly, and the
      // static parsers receive it as their nf argument.
      numberFormat = NumberFormatInfo.InvariantInfo;

      // GetDeviceDescriptionDirectories and Init are both lazy iterators, so nothing is read at
      // this point. The directory checks and container parsing run only when ToList below
      // enumerates them.
      IEnumerable<string> deviceDescriptionDirectories =
        GetDeviceDescriptionDirectories(Path.Combine(devDescriptionBaseDirectory, DevDescriptionDirectoryName));

      // ToList runs the whole chain once and keeps the resulting objects. Without it, each later
      // query would re-enumerate Init, re-read all container files and produce new
      // DeviceDescription instances, so the IsLoaded state set by ParseDeviceXml would be lost
      // between calls. Exceptions from a missing directory, a missing container file or a bad
      // container therefore surface from the constructor.
      deviceDescriptions = Init(deviceDescriptionDirectories, currentLanguage, defaultLanguage).ToList();
    }

    /// <summary>
    /// Returns a specific device description defined for the given combination of vendor and product ID and revision.
    /// </summary>
    /// <param name="vendorId">The vendor ID.</param>
    /// <param name="productId">The product ID.</param>
    /// <param name="revision">The revision.</param>
    /// <returns>Device description defined for the given combination of vendor and product ID</returns>
    [return: CanBeNull]
    public DeviceDescription GetDevice(uint vendorId, uint productId, uint revision)
    {
      // Stays null when no description matches the vendor and product. In that case the method
      // returns null without parsing anything.
      DeviceDescription result = null;

      // Candidates are selected by vendor and product only, and the revision decides among them
      // below. Only container data is needed for this, so unloaded descriptions are not parsed
      // yet.
      List<DeviceDescription> deviceCandidates =
        deviceDescriptions.Where(devDescr => devDescr.IsDeviceType(vendorId, productId)).ToList();

      if(deviceCandidates.Count > 0)
      {
        // Hold the best lower revision and the best higher revision seen so far while the
        // candidates are scanned.
        DeviceDescription previousDev = null;
        DeviceDescription subsequentDev = null;

        // => choose a device description depending on the revision.
        // This means that either the device with an equal revision has been found
        // or there is a device description available which contains an older revision
        // but has a name that deviates from the specification "DeviceName_Vxy" or doesn't contain this string.
        foreach(DeviceDescription devDescr in deviceCandidates)
        {
          // An exact revision match ends the search at once and wins over any lower or higher
          // entry.
          if(devDescr.Revision.Equals(revision))
          {
            result = devDescr;
            break;
          }

          // Among lower revisions, the highest one below the request is kept. Example: for
          // candidates with revisions 1, 3 and 7 and a requested revision of 5, previousDev ends
          // at 3 and subsequentDev ends at 7.
          if(devDescr.Revision < revision)
          {
            // prefer the device description with the closest lower revision number
            if(previousDev == null)
            {
              previousDev = devDescr;
            }
            else if(devDescr.Revision > previousDev.Revision)
            {
              previousDev = devDescr;
            }
          }
          else if(devDescr.Revision > revision)
          {
            // prefer the device description with the closest upper revision number
            if(subsequentDev == null)
            {
              subsequentDev = devDescr;
            }
            else if(devDescr.Revision < subsequentDev.Revision)
            {
              subsequentDev = devDescr;
            }
          }
        }

        if(result == null)
        {
          // Without an exact match, the closest lower revision is preferred, and the closest
          // higher one is used only when no lower one exists. In the example above, revision 3 is
          // returned; a request for revision 0 would return revision 1.
          result = previousDev ?? subsequentDev;
        }
      }

      // Only the chosen description is parsed, and only on first access. Failures inside
      // ParseDeviceXml reach the caller as a SafetyConfigException.
      if((result != null) && !result.IsLoaded)
      {
        ParseDeviceXml(result);
      }

      return result;
    }

    /// <summary>
    /// Returns a specific device description defined for the given combination of vendor and product ID and crc.
    /// </summary>
    /// <param name="vendorId">The vendor ID.</param>
    /// <param name="productId">The product ID.</param>
    /// <param name="deviceCrc">The device CRC.</param>
    /// <returns>Device description defined for the given combination of vendor and product ID and CRC</returns>
    public DeviceDescription GetDeviceByCrc(uint vendorId, uint productId, uint deviceCrc)
    {
      // Unlike the revision lookup, the CRC is stored in the device file, so each unloaded vendor
      // and product candidate is fully parsed before it can be compared. One broken candidate file
      // makes the whole lookup throw.
      IEnumerable<DeviceDescription> deviceCandidates1 =
        deviceDescriptions.Where(devDescr => devDescr.IsDeviceType(vendorId, productId));

      List<DeviceDescription> deviceCandidates = new List<DeviceDescription>();

      foreach(DeviceDescription devDescr in deviceCandidates1)
      {
        if(!devDescr.IsLoaded)
        {
          ParseDeviceXml(devDescr);
        }

        // DeviceStruct.CRC is the deviceCRC attribute of the SafeGridData element, which
        // ParseDeviceXml stores when it loads the file.
        if(devDescr.DeviceStruct.CRC == deviceCrc)
        {
          deviceCandidates.Add(devDescr);
        }
      }

      // Returns a description only for a unique match. Zero matches and two or more descriptions
      // with the same CRC both give null.
      return deviceCandidates.Count != 1 ? null : deviceCandidates[0];
    }

    /// <summary>
    /// Verifies and gets the device description directories.
    /// </summary>
    /// <param name="deviceDescriptionRootDirectory">The device description root directory.</param>
    /// <returns>Enumerable list of device description directories</returns>
    private static IEnumerable<string> GetDeviceDescriptionDirectories(string deviceDescriptionRootDirectory)
    {
      // A missing root folder is fatal here; it does not produce an empty repository.
      if(!Directory.Exists(deviceDescriptionRootDirectory))
      {
        throw new SafetyConfigException("Device description directory does not exist: " + deviceDescriptionRootDirectory);
      }

      // A container file placed directly in the root is only traced as a warning. The root is
      // never treated as a device directory, because only its subdirectories are enumerated below.
      if(File.Exists(Path.Combine(deviceDescriptionRootDirectory, DevDescriptionContainerFileName)))
      {
        SCHelpers.Trace.WriteLine(TraceEventType.Warning,
                                  "Unexpected container file " + DevDescriptionContainerFileName + " in directory " +
                                  deviceDescriptionRootDirectory +
                                  ". All description files in this directory will be ignored.");
      }

      // Only subdirectories are considered, and loose files in the root are not read.
      // Directory.GetDirectories does not guarantee a sort order, so the order of descriptions in
      // the repository follows whatever the file system returns.
      string[] directories = Directory.GetDirectories(deviceDescriptionRootDirectory);
      foreach(string directory in directories)
      {
        // Each subdirectory must hold its own container file, and one subdirectory without it
        // aborts the whole enumeration. Because this method is an iterator, the exception appears
        // while the constructor materialises the list.
        if(!File.Exists(Path.Combine(directory, DevDescriptionContainerFileName)))
        {
          throw new SafetyConfigException("Device description directory " + directory +
                                          " does not contain the container file: " + DevDescriptionContainerFileName);
        }
        yield return directory;
      }
    }

    /// <summary>
    /// Gets <see cref="XmlNode"/> of the resources for given language.
    /// </summary>
    /// <param name="resList">The resource list.</param>
    /// <param name="language">The current language.</param>
    /// <returns>DevDescription resource node</returns>
    private static XmlNode GetResourceNode(IEnumerable resList, string language)
    {
      // Matches the language attribute case-insensitively and returns the first hit, or null when
      // nothing matches. The caller uses that null to step down its language fallback chain.
      return resList.Cast<XmlNode>().FirstOrDefault(node => language.Equals(node.GetAttributeValue("language"), StringComparison.OrdinalIgnoreCase));
    }

    /// <summary>
    /// Parses the parameters of device and language resource file and creates group parameters.
    /// </summary>
    /// <param name="devNode">Parameter node of device file.</param>
    /// <param name="resNode">Parameter node of language file.</param>
    /// <param name="group">Group which contains these parameters.</param>
    /// <param name="nf">Used number format info</param>
    /// <exception cref="XmlSchemaException"/>
    /// <exception cref="Exception"/>
    private static void ParseParameters(XmlNode devNode, XmlNode resNode, Group group, NumberFormatInfo nf)
    {
      var parameters = new List<IParameterInfo>();

      // Device and resource Parameter nodes are paired purely by position: the i-th parameter of
      // the device file takes its label, unit and description from the i-th parameter of the
      // resource file. Both files must therefore list parameters in the same order.
      XmlNodeList parameterNodesDev = devNode.GetNodes("Parameter");
      XmlNodeList parameterNodesRes = resNode.GetNodes("Parameter");

      if(parameterNodesDev.Count != parameterNodesRes.Count)
      {
        throw new XmlSchemaException("Different number of parameters in device and language file");
      }

      for(int idx = 0; idx < parameterNodesDev.Count; ++idx)
      {
        ParameterStruct par;
        par = new ParameterStruct();
        XmlNode parameterNodeDev = parameterNodesDev[idx];
        XmlNode parameterNodeRes = parameterNodesRes[idx];

        // 1. read common infos
        par.UniqueId = parameterNodeDev.GetAttributeValue("id");
        // Non-numeric bitLength or bitOffset values make uint.Parse throw. ParseDeviceXml turns
        // that into a LoadingDevDescriptionFailed exception.
        par.BitLength = uint.Parse(parameterNodeDev.GetAttributeValue("bitLength"), nf);
        // Offsets in the file count from the start of the parameter data. Adding
        // SafetyConfigConstants.SafeGridCrcBitLength moves them behind the bits reserved at the
        // start, matching the StartCRCOffset and DataLength that ParseDeviceXml sets in bytes.
        // Example: a bitOffset of 8 becomes 8 + SafeGridCrcBitLength.
        par.BitOffset = uint.Parse(parameterNodeDev.GetAttributeValue("bitOffset"), nf) +
                        SafetyConfigConstants.SafeGridCrcBitLength;
        string tag = parameterNodeDev.ReadOptStringAttr("tag");
        par.Label = parameterNodeRes.GetAttributeValue("name");

        // fill in unit parameter (optional) 
        par.Unit = parameterNodeRes.ReadOptStringAttr("unit");
        par.Description = parameterNodeRes.ReadOptStringAttr("description");

        // data type (common)
        var dataType = CreateDataType(parameterNodeDev.GetAttributeValue("dataType"));
        // The type is decided once from the dataType attribute and drives both the enumeration
        // check and the choice of range class. Unknown type names throw an XmlSchemaException.
        par.Type = dataType;

        // fill in enum parameters
        XmlNodeList enumNodesDev = parameterNodeDev.GetNodes("EnumParameter");
        // Read for every parameter but used only on the range branch, so an enumeration parameter
        // may lack it.
        XmlNode rangeEntryDev = parameterNodeDev.SelectSingleNode("RangeParameter");
        XmlNodeList enumNodes = parameterNodeRes.GetNodes("EnumName");
        // Resource EnumName entries pair with device EnumParameter entries by position. A range
        // parameter must therefore have no EnumName entries in the resource file, and an
        // enumeration needs exactly one name per value.
        if(enumNodesDev.Count != enumNodes.Count)
        {
          throw new XmlSchemaException("Different number of Enums and Enum names in device and language file");
        }

        IParameterInfo parameter;
        // Any EnumParameter child makes this parameter an enumeration. Only parameters without one
        // are read as ranges.
        if(enumNodesDev.Count > 0)
        {
          // is enumeration parameter
          AssertEnumDataType(dataType, par);

          List<IEnumValue> enumValues = new List<IEnumValue>();
          for(int enumIdx = 0; enumIdx < enumNodesDev.Count; ++enumIdx)
          {
            EnumParameterStruct enumeration;
            enumeration = new EnumParameterStruct();
            XmlNode enumNodeDev = enumNodesDev[enumIdx];
            XmlNode enumNodeRes = enumNodes[enumIdx];
            // Enum values are decimal in the invariant format, unlike container IDs, which may
            // also be written in hexadecimal.
            enumeration.Value = uint.Parse(enumNodeDev.GetAttributeValue("enumValue"), nf);

            // isDefault is required and must read true or false; bool.Parse ignores case. The flag
            // is stored as 1 or 0.
            enumeration.Default = (bool.Parse(enumNodeDev.GetAttributeValue("isDefault"))) ? 1 : 0;
            var enumTag = enumNodeDev.ReadOptStringAttr("tag");

            //fill in enum names
            enumeration.Label = enumNodeRes.GetAttributeValue("name");

            // collect the enum dependency "enable" names
            var enableArray =
              (from XmlNode var in enumNodeDev.GetNodes("EnableParameterRef") select var.GetAttributeValue("parameterRef")).ToList();

            // collect the enum dependency "disable" names
            var disableArray =
              (from XmlNode var in enumNodeDev.GetNodes("DisableParameterRef") select var.GetAttributeValue("parameterRef")).ToList();

            // Both counts come from the same lists that are handed to EnumValue below, so the
            // stored numbers and the name lists agree.
            enumeration.DisableParamNum = (uint)disableArray.Count;
            enumeration.ForceEnableParamNum = (uint)enableArray.Count;

            EnumValue enumeratorValue;
            enumeratorValue = new EnumValue(enumeration, new ReadOnlyCollection<string>(enableArray),
                                                            new ReadOnlyCollection<string>(disableArray), enumTag);

            enumValues.Add(enumeratorValue);
          }
          
          // The enumeration parameter keeps its group, the filled struct, and its values in file
          // order.
          parameter = new ParameterEnum(group, par, new ReadOnlyCollection<IEnumValue>(enumValues));
        }
        else
        {
          // not an enumeration parameter -> range parameter

          // (dataType doesn't have to be checked again)
          parameter = CreateTypedParameterRange(par, dataType, rangeEntryDev, group, nf);
        }

        // The tag is set after construction on both branches, so enumeration and range parameters
        // take the tag attribute the same way.
        parameter.Tag = tag;

        parameters.Add(parameter);
      }
      
      // The group receives its parameters only after all of them have been parsed, so a failure in
      // any parameter aborts before the group is filled.
      group.SetParameters(parameters);
    }

    /// <summary>
    /// Checks whether is valid data type for device parameter enumeration values.
    /// </summary>
    /// <param name="dataType">Device parameter enumeration data type.</param>
    /// <param name="parStruc">The parameter strucure of device parameter.</param>
    /// <exception cref="XmlSchemaException"/>
    private static void AssertEnumDataType(Type dataType, ParameterStruct parStruc)
    {
      // Only uint, bool and byte are accepted for enumerations. INT, FLOAT and DOUBLE parameters
      // must use a RangeParameter instead.
      if(dataType != typeof (uint) && dataType != typeof (bool) && dataType != typeof (byte))
      {
        throw new XmlSchemaException(
          string.Format(CultureInfo.InvariantCulture,
                        "Invalid data type '{0}' found in enumeration parameter with id '{1}'.", dataType,
                        parStruc.UniqueId));
      }
    }

    /// <summary>
    /// Creates the typed range parameter.
    /// </summary>
    /// <param name="parStruc">The parameter struc.</param>
    /// <param name="dataType">Type of the data.</param>
    /// <param name="rangeEntry">The range entry.</param>
    /// <param name="group">The group.</param>
    /// <param name="nf">Used number format info</param>
    /// <returns>the created typed range parameter</returns>
    private static Parameter CreateTypedParameterRange(ParameterStruct parStruc, Type dataType, XmlNode rangeEntry,
                                                       Group group, NumberFormatInfo nf)
    {
      Parameter result;

      // Get common attributes
      string minValue = rangeEntry.GetAttributeValue("minValue");
      // The range attributes are read as strings first and parsed per type below. A value that
      // does not fit the type, such as 300 for a BYTE, throws an OverflowException.
      string maxValue = rangeEntry.GetAttributeValue("maxValue");
      string stepRange = rangeEntry.GetAttributeValue("stepRange");
      string defaultValue = rangeEntry.GetAttributeValue("defaultValue");


      // BYTE and UINT parameters both build a ParameterURange, and INT builds a ParameterSRange.
      if(dataType == typeof (byte))
      {
        result = new ParameterURange(group, parStruc, byte.Parse(minValue, nf), byte.Parse(maxValue, nf),
                                     byte.Parse(stepRange, nf), byte.Parse(defaultValue, nf));
      }
      else if(dataType == typeof (uint))
      {
        result = new ParameterURange(group, parStruc, uint.Parse(minValue, nf), uint.Parse(maxValue, nf),
                                     uint.Parse(stepRange, nf), uint.Parse(defaultValue, nf));
      }
      else if(dataType == typeof (int))
      {
        result = new ParameterSRange(group, parStruc, int.Parse(minValue, nf), int.Parse(maxValue, nf),
                                     int.Parse(stepRange, nf), int.Parse(defaultValue, nf));
      }
      else if(dataType == typeof (float))
      {
        // For FLOAT and DOUBLE, the step is parsed as an int and passed before min and max,
        // whereas the integer ranges take it after them. A fractional stepRange such as 0.5 throws
        // a FormatException.
        result = new ParameterFloatRange(group, parStruc, int.Parse(stepRange, nf), float.Parse(minValue, nf),
                                         float.Parse(maxValue, nf), float.Parse(defaultValue, nf));
      }
      else if(dataType == typeof (double))
      {
        result = new ParameterDoubleRange(group, parStruc, int.Parse(stepRange, nf), double.Parse(minValue, nf),
                                          double.Parse(maxValue, nf), double.Parse(defaultValue, nf));
      }
      else
      {
        // BOOL reaches this branch, so a boolean parameter is valid only as an enumeration.
        throw new XmlSchemaException(string.Format("Data type {0} not supported!", dataType));
      }

      return result;
    }

    /// <summary>
    /// Creates <see cref="Type"/> instance from the string name.
    /// </summary>
    /// <param name="dataTypeAsString">The data type as string.</param>
    /// <returns>Instance of type</returns>
    private static Type CreateDataType(string dataTypeAsString)
    {
      Type result;

      // Matching is exact and case-sensitive, so values such as "uint" or "Uint" fall to the
      // default branch and throw.
      switch(dataTypeAsString)
      {
        case "BOOL":
          result = typeof (bool);
          break;
        case "FLOAT":
          result = typeof (float);
          break;
        case "DOUBLE":
          result = typeof (double);
          break;
        case "INT":
          result = typeof (int);
          break;
        case "UINT":
          result = typeof (uint);
          break;
        case "BYTE":
          result = typeof (byte);
          break;
        default:
          throw new XmlSchemaException("Data type " + dataTypeAsString + " not supported!");
      }

      return result;
    }

    /// <summary>
    /// Parses the tags for identification of device.
    /// </summary>
    /// <param name="devNode">The dev node.</param>
    /// <param name="resNode">The resource node.</param>
    /// <param name="devDescription">The dev description.</param> 
    /// <exception cref="XmlSchemaException"/>
    /// <exception cref="Exception"/>
    private static void ParseTags(XmlNode devNode, XmlNode resNode, DeviceDescription devDescription)
    {
      List<Tag> tags = new List<Tag>();
      XmlNodeList tagDevNodes = devNode.GetNodes("Tag");
      XmlNodeList tagNodes = resNode.GetNodes("Tag");

      // tagCounter walks the resource Tag list separately from i, because only device tags with
      // hasResource consume a resource entry. Example: device tags A (hasResource true), B (no
      // attribute) and C (true) take resource entries 0 and 1 for A and C, while B gets an empty
      // name.
      int tagCounter = 0;
      for(int i = 0; i < tagDevNodes.Count; ++i)
      {
        string name;
        XmlNode currentTagDevNode = tagDevNodes[i];

        string type = currentTagDevNode.GetAttributeValue("type");
        string value = currentTagDevNode.GetAttributeValue("value");

        bool hasResource = false;
        // hasResource is optional and a missing attribute counts as false. When present, it must
        // parse as true or false.
        if(currentTagDevNode.Attributes != null)
        {
          XmlAttribute hasResourceAtr = currentTagDevNode.Attributes["hasResource"];
          hasResource = (hasResourceAtr != null) && bool.Parse(hasResourceAtr.Value);
        }

        if(hasResource)
        {
          // Too few resource tags is an error, while surplus resource tags are left unused.
          if(tagCounter >= tagNodes.Count)
          {
            throw new XmlSchemaException("Missing tag(s) in device resource file!");
          }

          name = tagNodes[tagCounter++].GetAttributeValue("name");
        }
        else
        {
          name = string.Empty;
        }

        tags.Add(new Tag(type, value, name));
      }

      devDescription.SetTags(tags);
    }

    /// <summary>
    /// Creates a new instance of <see cref="XmlReaderSettings"/>.
    /// </summary>
    /// <returns>XML reading parameters</returns>
    private XmlReaderSettings GetXmlReaderSettings()
    {
      // This form adds only the signature and container schemas and is used for the container
      // file.
      return GetXmlReaderSettings(null);
    }

    /// <summary>
    /// Creates a new instance of <see cref="XmlReaderSettings"/>.
    /// </summary>
    /// <param name="schemaResource">The schema resource.</param>
    /// <returns>XML reading parameters</returns>
    private XmlReaderSettings GetXmlReaderSettings(string schemaResource)
    {
      // Every reader built here validates against schemas and also reports warnings, so both
      // errors and warnings reach OnValidation and fail the current parse pass.
      XmlReaderSettings settings = new XmlReaderSettings
                                     {
                                       ValidationType = ValidationType.Schema,
                                       IgnoreComments = true,
                                       IgnoreWhitespace = true
                                     };
      settings.ValidationFlags |= XmlSchemaValidationFlags.ReportValidationWarnings;

      // The signature and container schemas are registered for every reader, whichever file is
      // being read.
      settings.Schemas.Add("http://www.w3.org/2000/09/xmldsig#", DescriptionParserHelper.GetSchema(SchemaXmldsig));
      settings.Schemas.Add("http://www.landalia.com/safedevdescr",
                           DescriptionParserHelper.GetSchema(SchemaLandaliaDevDescriptionContainer));

      // Device and resource files get their own schema on top of the two shared ones. The
      // container reader passes null and skips this step.
      if(!string.IsNullOrEmpty(schemaResource))
      {
        settings.Schemas.Add(string.Empty, DescriptionParserHelper.GetSchema(schemaResource));
      }

      // OnValidation is an instance handler, so these settings tie validation results to this
      // repository's validationSuccessful flag.
      settings.ValidationEventHandler += OnValidation;

      return settings;
    }

    /// <summary>
    /// Initializes the specified device description directories.
    /// </summary>
    /// <param name="deviceDescriptionDirectories">The device description directories.</param>
    /// <param name="currLanguage">The current language.</param>
    /// <param name="defaultLang">The default language.</param>
    /// <returns>Device descriptions</returns>
    private IEnumerable<DeviceDescription> Init(IEnumerable<string> deviceDescriptionDirectories, CultureInfo currLanguage,
                          string defaultLang)
    {
      // go through all devices in devices directory (SafeDevDescr)
      foreach(var deviceDescriptionDir in deviceDescriptionDirectories)
      {
        // Each container is fully parsed when its directory is reached, before any of its
        // descriptions are yielded. An exception in one container ends the enumeration, and with
        // it the constructor.
        IEnumerable<DeviceDescription> deviceDescriptions = ParseContainerXml(deviceDescriptionDir, currLanguage, defaultLang);
        foreach(DeviceDescription deviceDescription in deviceDescriptions)
        {
          yield return deviceDescription;
        }
      }
    }

    /// <summary>
    /// Called when a XML schema validation error occurs.
    /// </summary>
    /// <param name="sender">The sender.</param>
    /// <param name="e">The argument containing details about the validation error.</param>
    private void OnValidation(object sender, ValidationEventArgs e)
    {
      // Only clears the flag and writes a trace. The parse method that reset the flag decides at
      // its end whether to throw, so validation events do not stop loading by themselves.
      validationSuccessful = false;
      SCHelpers.Trace.WriteLine(TraceEventType.Warning, "XML Validation Error: {0}", e.Message);
    }

    /// <summary>
    /// Parses the bitstreams of a device description xml file.
    /// </summary>
    /// <param name="devNode">Device node of xml file.</param>
    /// <param name="devDescription">Device description object.</param>
    /// <exception cref="XmlSchemaException"/>
    /// <exception cref="Exception"/>
    private void ParseBitstreams(XmlNode devNode, DeviceDescription devDescription)
    {
      List<Bitstream> bitstreams = new List<Bitstream>();
      var bitstreamNodes = devNode.GetNodes("Bitstream");

      foreach(XmlNode bitstreamNode in bitstreamNodes)
      {
        // data is a hex string with two characters per byte.
        string data = bitstreamNode.GetAttributeValue("data");

        // transform hex string into byte array
        uint length = (uint)data.Length / 2;
        // The byte count is half the character count, rounded down by integer division. "A1B2C3"
        // gives 3 bytes, and a trailing odd character is not converted.
        var byteArray = new byte[length];
        for(var i = 0; i < length; i++)
        {
          // Convert.ToByte with base 16 accepts upper or lower case digits and throws a
          // FormatException on any other character.
          byteArray[i] = Convert.ToByte(data.Substring(i * 2, 2), 16);
        }

        var bitstream = new Bitstream(byteArray)
                          {
                            BitLength = uint.Parse(bitstreamNode.GetAttributeValue("bitLength"), numberFormat),
                            BitOffset =
                              uint.Parse(bitstreamNode.GetAttributeValue("bitOffset"), numberFormat) +
                              SafetyConfigConstants.SafeGridCrcBitLength,
                            UniqueId = bitstreamNode.GetAttributeValue("id")
                          };
        // DataLength is the byte count that BitsToBytes derives from bitLength, and the hex data
        // must supply exactly that many bytes or the description is rejected. The bitstream offset
        // is shifted by SafeGridCrcBitLength, just as parameter offsets are.
        bitstream.DataLength = SCHelpers.BitsToBytes(bitstream.BitLength);

        if (length != bitstream.DataLength)
        {
          throw new XmlSchemaException(
            string.Format(CultureInfo.InvariantCulture, "DeviceDescription error in '{0}': Bitstream data length invalid!", devDescription.DevDescriptionPath));
        }

        bitstream.Tag = bitstreamNode.ReadOptStringAttr("tag");

        bitstreams.Add(bitstream);
      }

      devDescription.SetBitstreams(bitstreams);

    }

    /// <summary>
    /// Parses the dev description container XML.
    /// </summary>
    /// <param name="devDescriptionDirectory">Directory name of device description.</param>
    /// <param name="currentLanguage">The current language.</param>
    /// <param name="defaultLanguage">The default language.</param>
    /// <exception cref="XmlSchemaException"/>
    /// <exception cref="Exception"/>
    private IEnumerable<DeviceDescription> ParseContainerXml(string devDescriptionDirectory, CultureInfo currentLanguage,
                                            string defaultLanguage)
    {
      string filename = Path.Combine(devDescriptionDirectory, DevDescriptionContainerFileName);
      XmlReader devContainerReader = null;
      XmlDocument doc = new XmlDocument();

      // Reset before loading so that only validation events from this container's reader count.
      validationSuccessful = true;
      var descriptions = new List<DeviceDescription>();
      try
      {
        XmlReaderSettings settings = GetXmlReaderSettings();
        devContainerReader = XmlReader.Create(filename, settings);
        doc.PreserveWhitespace = true;
        // Load pulls the whole file through the validating reader. Schema problems are reported to
        // OnValidation during the load but are acted on only after all devices have been read.
        doc.Load(devContainerReader);

        // The container elements live in a namespace, so the XPath queries below need the sdd
        // prefix bound to it.
        XmlNamespaceManager nsmgr = new XmlNamespaceManager(doc.NameTable);
        nsmgr.AddNamespace("sdd", "http://www.landalia.com/safedevdescr");

        // validate signature
        if(!XmlCheck.CheckXmlSignature(doc))
        {
          // A failed signature check is traced and raised as a SafetyViolation. The general catch
          // below still wraps it in a new SafetyConfigException that carries the file name, with
          // the violation as the inner exception.
          SCHelpers.Trace.WriteLine(TraceEventType.Error, "Xml signature check of the device description container file failed!");
          throw new SafetyConfigException(SafetyConfigExceptionType.SafetyViolation);
        }

        XmlElement root = doc.DocumentElement;
        if(root == null)
        {
          throw new XmlSchemaException("No root node in container file found!");
        }

        XmlNodeList deviceNodes = root.SelectNodes("sdd:Device", nsmgr);

        if(deviceNodes == null)
        {
          throw new XmlSchemaException("No device node in container file found!");
        }

        foreach(XmlNode currDevice in deviceNodes)
        {
          string vendorIdString = currDevice.GetAttributeValue("vendorID");
          string productIdString = currDevice.GetAttributeValue("productID");
          string revisionString = currDevice.GetAttributeValue("revision");

          // Vendor, product and revision may be written in decimal or as 0x-prefixed hex, and
          // ParseDeviceId handles both forms.
          uint vendorId = ParseDeviceId(vendorIdString);
          uint productId = ParseDeviceId(productIdString);
          uint revision = ParseDeviceId(revisionString);

          // devDescrPath is relative to the device directory. Only the path is stored here; the
          // file is opened later by ParseDeviceXml.
          string deviceDescrFilename = Path.Combine(devDescriptionDirectory, currDevice.GetAttributeValue("devDescrPath"));

          XmlNodeList crcs = currDevice.SelectNodes("sdd:CRCBlock", nsmgr);

          if(crcs == null)
          {
            throw new XmlSchemaException("No crc node in container file found!");
          }

          // The decimal CRC values listed under the Device element are kept for the later CRC
          // check of the device file.
          uint[] crcArray = new uint[crcs.Count];
          for(int i = 0; i < crcs.Count; i++)
          {
            crcArray[i] = uint.Parse(crcs[i].GetAttributeValue("crc"), numberFormat);
          }

          XmlNodeList resources = currDevice.SelectNodes("sdd:Resource", nsmgr);

          if(resources == null)
          {
            throw new XmlSchemaException("No resource node in container file found!");
          }


          // Builds a space-separated list of every language the container offers, such as "de en
          // fr". It is stored on the description whichever language is chosen.
          string availableLanguages = string.Empty;
          foreach(XmlNode resource in resources)
          {
            if(availableLanguages.Length > 0)
            {
              availableLanguages += " ";
            }

            availableLanguages += resource.GetAttributeValue("language");
          }

          // determine current language resource file
          string language = currentLanguage.Name;
          // Language fallback tries the full culture name, then the part before its first hyphen,
          // then the default language, all compared case-insensitively. For de-AT the entries
          // de-AT, de and the default are tried; a name without a hyphen, such as de, goes
          // straight from de to the default.
          XmlNode resourceNode = GetResourceNode(resources, language);
          if(resourceNode == null)
          {
            int end = language.IndexOf("-", StringComparison.Ordinal);
            if((end == -1) || ((resourceNode = GetResourceNode(resources, language.Substring(0, end))) == null))
            {
              resourceNode = GetResourceNode(resources, defaultLanguage);
              if(resourceNode == null)
              {
                // Finding no language at all is a schema error for the whole container, not just
                // for this device.
                throw new XmlSchemaException("No default language file found for device: " + deviceDescrFilename);
              }
            }
          }

          // The chosen resource path is relative to the device directory, like the device path.
          string resFilename = Path.Combine(devDescriptionDirectory,
                                            resourceNode.GetAttributeValue("devDescrResourcePath"));

          // The CRC blocks inside the chosen Resource element belong to that language's resource
          // file and are checked against it in ParseDeviceXml.
          crcs = resourceNode.SelectNodes("sdd:CRCBlock", nsmgr);

          if(crcs == null)
          {
            throw new XmlSchemaException("No crc node in container file found!");
          }

          uint[] crcArrayRes = new uint[crcs.Count];
          for(int i = 0; i < crcs.Count; i++)
          {
            crcArrayRes[i] = uint.Parse(crcs[i].GetAttributeValue("crc"), numberFormat);
          }

          // Only identity, paths and expected CRCs are stored. The description stays unloaded
          // until GetDevice or GetDeviceByCrc parses it.
          var deviceDescription = new DeviceDescription(new VendorClass(vendorId), productId, revision, deviceDescrFilename,
                                                        resFilename, availableLanguages, crcArray, crcArrayRes);

          descriptions.Add(deviceDescription);
        }

        // Validation is judged only after every device entry has been read, so any event from
        // OnValidation fails the whole container even if all entries parsed.
        if(!validationSuccessful)
        {
          throw new XmlSchemaException("Validation of LANDALIA device description container file failed!");
        }
      }
      catch(IOException ex)
      {
        // I/O errors and all other failures are both wrapped in a SafetyConfigException that names
        // the container file and keeps the original as the inner exception. The two branches
        // differ only in the second argument passed to WriteException.
        SafetyConfigException newEx = new SafetyConfigException(
          string.Format(CultureInfo.InvariantCulture,
                        "Error on reading LANDALIA safe device description container file: {0}", filename), ex);
        SCHelpers.Trace.WriteException(newEx, false);
        throw newEx;
      }
      catch(Exception ex)
      {
        SafetyConfigException newEx = new SafetyConfigException(
          string.Format(CultureInfo.InvariantCulture,
                        "Error on reading LANDALIA safe device description container file: {0}", filename), ex);
        SCHelpers.Trace.WriteException(newEx, true);
        throw newEx;
      }
      finally
      {
        // The reader is closed on every path, including failures, which releases the file.
        if(devContainerReader != null)
        {
          devContainerReader.Close();
        }
      }

      return descriptions;
    }

    /// <summary>
    /// Parses the device ID.
    /// </summary>
    /// <param name="value">The device Id.</param>
    /// <returns>the device Id or Identifier</returns>
    private uint ParseDeviceId(string value)
    {
      // The 0x prefix is detected case-insensitively, so 0X1A2B is treated as hex as well.
      if(value.ToLowerInvariant().StartsWith("0x"))
      {
        string input = value.Substring(2);

        // Short hex input is left-padded with zeros to eight digits, so 0x1A2B becomes 00001A2B
        // and yields the four bytes that ToUInt32 reads. Longer input is not shortened.
        if(input.Length < 8)
        {
          for(; (8 - input.Length) > 0; input = input.Insert(0, "0")) { }
        }

        byte[] tmpBytes = SCHelpers.ConvertFromHexString(input);
        // The converted bytes are reversed before BitConverter reads them in the machine's byte
        // order.
        Array.Reverse(tmpBytes);

        return BitConverter.ToUInt32(tmpBytes, 0);
      }

      // Without the prefix, the value must be a plain decimal number in the invariant format.
      return uint.Parse(value, numberFormat);
    }

    /// <summary>
    /// Parses the device description XML file and load its information into the device description
    /// </summary>
    /// <param name="devDescription">Device description object.</param>
    /// <exception cref="XmlSchemaException"/>
    /// <exception cref="Exception"/>
    private void ParseDeviceXml(DeviceDescription devDescription)
    {
      // Stays true unless the try block runs to its end. The code after finally uses it to turn
      // swallowed errors into a single LoadingDevDescriptionFailed exception.
      bool failed = true;

      XmlReader devReader = null;
      XmlReader resReader = null;

      // The shared flag is reset for this pass. Events from both readers and from the later
      // Validate call can clear it.
      validationSuccessful = true;
      try
      {
        //Load Device Description
        XmlReaderSettings settings = GetXmlReaderSettings(SchemaLandaliaDevDescription);
        // The device reader validates against the device schema plus the two shared schemas.
        devReader = XmlReader.Create(devDescription.DevDescriptionPath, settings);
        XmlDocument devDoc = new XmlDocument();
        devDoc.PreserveWhitespace = true;
        devDoc.Load(devReader);
        
        // Check Crc
        if(!XmlCheck.CheckXmlCrc(devDoc, devDescription.CrcArray))
        {
          // The device file must match the CRC blocks listed for it in the container. A mismatch
          // is a SafetyViolation, which the SafetyConfigException catch below rethrows unchanged.
          string msg = string.Format(CultureInfo.InvariantCulture, "Xml CRC check of a device description file failed: {0}", devDescription.DevDescriptionPath);
          SCHelpers.Trace.WriteLine(TraceEventType.Error, msg);
          throw new SafetyConfigException(SafetyConfigExceptionType.SafetyViolation);
        }

        //Load Device Resource
        settings = GetXmlReaderSettings(SchemaLandaliaDevDescriptionResource);
        // The resource file is the language file chosen in ParseContainerXml, and it is loaded
        // with its own schema.
        resReader = XmlReader.Create(devDescription.DevDescriptionResPath, settings);
        XmlDocument resDoc = new XmlDocument();
        resDoc.PreserveWhitespace = true;
        resDoc.Load(resReader);

        // Check Crc
        if(!XmlCheck.CheckXmlCrc(resDoc, devDescription.ResDescriptionCrcArray))
        {
          string msg = string.Format(CultureInfo.InvariantCulture, "Xml CRC check of a device description resource file failed: {0}", devDescription.DevDescriptionResPath);
          SCHelpers.Trace.WriteLine(TraceEventType.Error, msg);
          throw new SafetyConfigException(SafetyConfigExceptionType.SafetyViolation);
        }

        // Validates the loaded resource document again through the same handler, so any errors
        // found here clear validationSuccessful just as reader events do.
        resDoc.Validate(OnValidation);

        var root = devDoc.DocumentElement;
        if(root == null)
        {
          throw new XmlSchemaException("No root node in device description file found!");
        }

        var resRoot = resDoc.DocumentElement;
        if(resRoot == null)
        {
          throw new XmlSchemaException("No root node in device description resource file found!");
        }

        // get file names
        string filename = root.GetAttributeValue("fileName");
        string resFilename = resRoot.GetAttributeValue("fileName");

        // Each file names itself in the fileName attribute of its root, and that name must equal
        // the actual file name ignoring case. A file stored under another name is rejected.
        bool isFileNameCorrect = filename.Equals(Path.GetFileName(devDescription.DevDescriptionPath), StringComparison.OrdinalIgnoreCase);
        bool isResFileNameCorrect = resFilename.Equals(Path.GetFileName(devDescription.DevDescriptionResPath), StringComparison.OrdinalIgnoreCase);
        
        if (!isFileNameCorrect || !isResFileNameCorrect)
        {
          throw new SafetyConfigException("Device description file name does not belong to xml file!");
        }

        // The vendor ID comes from the device file, while the vendor name and comment come from
        // the resource file.
        uint vendorId =
          ParseDeviceId(DescriptionParserHelper.GetSingleNode(root, "Vendor").GetAttributeValue("id"));

        // Also get the name and comment of the vendor
        XmlNode vendor = DescriptionParserHelper.GetSingleNode(resRoot, "Vendor");
        devDescription.Vendor.Name = vendor.GetAttributeValue("name");
        devDescription.Vendor.Comment = vendor.ReadOptStringAttr("comment");

        XmlNodeList deviceNodes = root.GetNodes("Device");
        XmlNodeList deviceResNodes = resRoot.GetNodes("Device");

        // Device elements in the two files are paired by position, like groups and parameters.
        if(deviceNodes.Count != deviceResNodes.Count)
        {
          throw new SafetyConfigException("Device description file and resource file do not define the same number of devices.");
        }

        // Each Device element writes into the same description object, so with several elements
        // the values of the last one remain.
        for(int deviceIdx = 0; deviceIdx < deviceNodes.Count; ++deviceIdx)
        {
          XmlNode deviceNode = deviceNodes[deviceIdx];
          XmlNode deviceResNode = deviceResNodes[deviceIdx];

          // get the device tag from <DeviceName tag=""/>
          devDescription.Tag = deviceNode.ReadOptStringAttr("tag");


          // The first child of the Device element is read as the node holding productID, revision
          // and the optional landaliaNumber, which defaults to 0. That node must therefore come
          // first.
          XmlNode landaliaVersionNode = deviceNode.FirstChild;

          // get Vendor ID ,product ID and Revision
          uint productId =
            ParseDeviceId(DescriptionParserHelper.GetAttributeValue(landaliaVersionNode, "productID"));
          uint revision =
            ParseDeviceId(DescriptionParserHelper.GetAttributeValue(landaliaVersionNode, "revision"));

          uint landaliaNumber =
            ParseDeviceId(DescriptionParserHelper.ReadOptStringAttr(landaliaVersionNode, "landaliaNumber", "0"));

          bool vendorOk = vendorId.Equals(devDescription.Vendor.Id);
          bool productOk = productId.Equals(devDescription.ProductId);
          bool revisionOk = revision.Equals(devDescription.Revision);
          devDescription.LandaliaNumber = landaliaNumber;
          
          // The device file must name the same vendor, product and revision as the container entry
          // that pointed to it; otherwise the description is rejected.
          if(!(vendorOk && productOk && revisionOk))
          {
            throw new XmlSchemaException(
              "Different vendor id, product id or revision in container and device description");
          }

          var deviceStruct = devDescription.DeviceStruct;

          // startCrcOffset is the size in bytes of the SafeGridCrcBitLength bits. It serves both
          // as StartCRCOffset and as the base that DataLength is added to.
          uint startCrcOffset = SCHelpers.BitsToBytes(SafetyConfigConstants.SafeGridCrcBitLength);
          deviceStruct.StartCRCOffset = startCrcOffset;
          deviceStruct.Type = deviceResNode.GetAttributeValue("name");
          deviceStruct.Comment = deviceResNode.ReadOptStringAttr("description");

          // get device CRC
          XmlNode deviceChildNode = deviceNode.GetSingleNode("SafeGridData");
          // deviceCRC is the value that GetDeviceByCrc later compares against.
          deviceStruct.CRC = uint.Parse(deviceChildNode.GetAttributeValue("deviceCRC"), numberFormat);


          // get plausibility Check ProgID and key
          XmlNode plausibilityChildNode = deviceChildNode.SelectSingleNode("PlausibilityCheckComponent");
          // The plausibility check is optional and is set only when its element exists.
          if(plausibilityChildNode != null)
          {
            devDescription.PlausibilityCheck = new PlausibilityCheck(
              plausibilityChildNode.GetAttributeValue("progID"),
              plausibilityChildNode.GetAttributeValue("key"));
          }

          // 1. get Communication(signalpackets)
          XmlNodeList commNodes = deviceNode.GetNodes("Communication");
          XmlNodeList commResNodes = deviceResNode.GetNodes("Communication");

          if(commNodes.Count != commResNodes.Count)
          {
            throw new XmlSchemaException(
              "Different number of communication blocks in device and language file");
          }

          // Communication blocks become Standard packets whose signals are SafeIOSignal elements
          // under a SafetyProtocols list. The diagnostics blocks below use IOSignal and Protocols
          // instead.
          List<SignalPacket> signalPackets = new List<SignalPacket>();
          for(int idx = 0; idx < commNodes.Count; ++idx)
          {
            // fill in the signal packets
            signalPackets.Add(ParseSignalPacket(devDescription, "SafeIOSignal", "SafetyProtocols",
              SignalPacketType.Standard, commNodes[idx], commResNodes[idx]));
          }
          devDescription.SignalPackets = new ReadOnlyCollection<SignalPacket>(signalPackets);

          // 2. get Diagnostics(signalpackets)
          commNodes = deviceNode.GetNodes("Diagnostics");
          commResNodes = deviceResNode.GetNodes("Diagnostics");

          if(commNodes.Count != commResNodes.Count)
          {
            throw new XmlSchemaException(
              "Different number of diagnostics blocks in device and language file");
          }

          List<SignalPacket> diagPackets = new List<SignalPacket>();
          for(int idx = 0; idx < commNodes.Count; ++idx)
          {
            // fill in the signal packets
            diagPackets.Add(ParseSignalPacket(devDescription, "IOSignal", "Protocols",
              SignalPacketType.Diagnostics, commNodes[idx], commResNodes[idx]));
          }
          devDescription.DiagnosticPackets = new ReadOnlyCollection<SignalPacket>(diagPackets);

          XmlNode paramNodeDev = deviceNode.SelectSingleNode("Parameters");
          XmlNode paramNodeRes = deviceResNode.SelectSingleNode("Parameters");

          // When Parameters is absent from both files, the data length is just the reserved start
          // area.
          if((paramNodeDev == null) && (paramNodeRes == null))
          {
            // no parameters
            deviceStruct.DataLength = startCrcOffset;
          }
          else
          {
            // Otherwise the data length is dataLen from the device file plus startCrcOffset. For
            // example, dataLen 12 gives 12 + startCrcOffset.
            deviceStruct.DataLength = uint.Parse(paramNodeDev.GetAttributeValue("dataLen"), numberFormat) +
                                      startCrcOffset;
          }

          // Groups, bitstreams and tags are parsed only when the data length exceeds
          // startCrcOffset. With dataLen 0, the lists are set empty even though a Parameters
          // element exists.
          if(deviceStruct.DataLength > startCrcOffset)
          {
            //device has some parameters, so parse them
            //parse device and language file
            ParseGroups(paramNodeDev, paramNodeRes, devDescription);
            ParseBitstreams(paramNodeDev, devDescription);
            ParseTags(paramNodeDev, paramNodeRes, devDescription);
          }
          else
          {
            // device has no parameters => set empty lists
            devDescription.SetGroups(new List<Group>());
            devDescription.SetBitstreams(new List<Bitstream>());
            devDescription.SetTags(new List<Tag>());
          }

          // The adjusted struct is assigned back so that StartCRCOffset, Type, Comment, CRC and
          // DataLength take effect on the description.
          devDescription.DeviceStruct = deviceStruct;

          // Checked for each Device element before IsLoaded is set, so a validation event leaves
          // the description unloaded.
          if(!validationSuccessful)
          {
            throw new XmlSchemaException("Validation of LANDALIA device description file failed!");
          }

          devDescription.IsLoaded = true;
        }

        failed = false;
      }
      catch(SafetyConfigException)
      {
        // SafetyConfigExceptions, such as CRC, file name or device count mismatches, pass through
        // unchanged and leave the method before the final throw.
        throw;
      }
      catch(XmlSchemaException xmlEx)
      {
        // Schema errors and all other parse errors are only traced here and are not rethrown. The
        // caller sees the generic LoadingDevDescriptionFailed exception thrown after finally,
        // without the original as inner exception.
        SCHelpers.Trace.WriteLine(TraceEventType.Error, "Error on reading LANDALIA safe device description files: '{0}' , '{1}'",
          devDescription.DevDescriptionPath, devDescription.DevDescriptionResPath);
        SCHelpers.Trace.WriteException(xmlEx, false);
      }
      catch(Exception ex)
      {
        SCHelpers.Trace.WriteLine(TraceEventType.Error, "Error on reading LANDALIA safe device description files: '{0}' , '{1}'",
          devDescription.DevDescriptionPath, devDescription.DevDescriptionResPath);
        SCHelpers.Trace.WriteException(ex, true);
      }
      finally
      {
        // Both readers are closed however the try block ends.
        if(devReader != null)
        {
          devReader.Close();
        }
        if(resReader != null)
        {
          resReader.Close();
        }
      }

      if(failed)
      {
        throw new SafetyConfigException(SafetyConfigExceptionType.LoadingDevDescriptionFailed);
      }
    }

    /// <summary>
    /// Parses the groups of device file and language file.
    /// </summary>
    /// <param name="devNode">The device node.</param>
    /// <param name="resNode">The resource node.</param>
    /// <param name="devDescription">The device description.</param>
    /// <exception cref="XmlSchemaException"/>
    /// <exception cref="Exception"/>
    private void ParseGroups(XmlNode devNode, XmlNode resNode, DeviceDescription devDescription)
    {
      List<Group> groups = new List<Group>();

      XmlNodeList groupNodes = devNode.GetNodes("Group");
      XmlNodeList groupResNodes = resNode.GetNodes("Group");

      // Groups are paired by position between the device file and the language file.
      if(groupNodes.Count != groupResNodes.Count)
      {
        throw new XmlSchemaException("Different number of groups in device and language file");
      }

      for(int idx = 0; idx < groupNodes.Count; ++idx)
      {
        XmlNode groupNode = groupNodes[idx];
        XmlNode groupResNode = groupResNodes[idx];

        string groupDescription = groupResNode.ReadOptStringAttr("description");
        string tag = groupNode.ReadOptStringAttr("tag");

        // A Picture element in the resource group is rejected with a NotSupportedException, which
        // ParseDeviceXml reports as LoadingDevDescriptionFailed.
        if(groupResNode.SelectSingleNode("Picture") != null)
        {
          throw new NotSupportedException("Picture element is not supported.");
        }

        string groupId = groupNode.GetAttributeValue("id");
        // The group's position in the file becomes its index, so reordering groups in the files
        // changes their indexes.
        var group = new Group(groupResNode.GetAttributeValue("name"), groupId,
                                     (uint)idx, groupDescription) {Tag = tag};

        // Parameters are parsed into the group before the group is added to the list.
        ParseParameters(groupNode, groupResNode, group, numberFormat);

        groups.Add(group);
      }

      devDescription.SetGroups(groups);
    }

    /// <summary>
    /// Parses the signal packet of device an language file.
    /// </summary>
    /// <param name="devDescription">The device description.</param>
    /// <param name="signalElementName">Name of the signal element.</param>
    /// <param name="protocolElementName">Name of the protocol element.</param>
    /// <param name="signalPacketType">Type of the signal packet.</param>
    /// <param name="devNode">The device node.</param>
    /// <param name="resNode">The resource node.</param>
    /// <exception cref="XmlSchemaException"/>
    private SignalPacket ParseSignalPacket(DeviceDescription devDescription, string signalElementName,
                                           string protocolElementName, SignalPacketType signalPacketType,
                                           XmlNode devNode, XmlNode resNode)
    {
      // Name and comment come from the resource node, and all layout attributes come from the
      // device node.
      string name = resNode.ReadOptStringAttr("name");
      string comment = resNode.ReadOptStringAttr("description");
      string inputName = devNode.ReadOptStringAttr("inputName");
      string outputName = devNode.ReadOptStringAttr("outputName");
      uint inputOffset = devNode.ReadOptUintAttr("inputOffset");
      uint outputOffset = devNode.ReadOptUintAttr("outputOffset");
      // Input and output data lengths are byte counts and bound the signal bit offsets checked
      // below.
      uint inputDataLength = uint.Parse(devNode.GetAttributeValue("inputDataLen"), numberFormat);
      uint outputDataLength = uint.Parse(devNode.GetAttributeValue("outputDataLen"), numberFormat);
      string tag = devNode.ReadOptStringAttr("tag");

      // The caller chooses the protocol list element: SafetyProtocols for communication and
      // Protocols for diagnostics. It must contain at least one Protocol.
      XmlNodeList protocolNodes = devNode.GetSingleNode(protocolElementName).SelectNodes("Protocol");

      if((protocolNodes == null) || (protocolNodes.Count == 0))
      {
        throw new XmlSchemaException(string.Format(numberFormat,
                                                    "No bus protocol specified in signal packet '{0}'.", name));
      }

      List<SafeProtocol> protocols = new List<SafeProtocol>();
      for(int protIdx = 0; protIdx < protocolNodes.Count; ++protIdx)
      {
        try
        {
          // The text of each Protocol element must name a SafeProtocol member, with case taken
          // into account. Any parse failure is rethrown as an XmlSchemaException naming the packet
          // and the text.
          SafeProtocol protocol = (SafeProtocol)Enum.Parse(typeof(SafeProtocol), protocolNodes[protIdx].FirstChild.Value);
          protocols.Add(protocol);
        }
        catch(Exception)
        {
          throw new XmlSchemaException(string.Format(numberFormat,
                                                     "Unknown bus protocol in signal packet '{0}': '{1}'",
                                                     name, protocolNodes[protIdx].FirstChild.Value));
        }
      }

      // create signal packet
      SignalPacket packet = new SignalPacket(devDescription, name, comment, signalPacketType,
                                             inputName, inputOffset, inputDataLength,
                                             outputName, outputOffset, outputDataLength,
                                             protocols, tag);

      // fill in IO signals
      List<IOSignal> signalList = new List<IOSignal>();
      // Signals are paired by position, and the caller supplies the element name.
      XmlNodeList ioSignalNodesDev = devNode.GetNodes(signalElementName);
      XmlNodeList ioSignalNodesRes = resNode.GetNodes(signalElementName);

      if(ioSignalNodesDev.Count != ioSignalNodesRes.Count)
      {
        throw new XmlSchemaException(
          string.Format(CultureInfo.InvariantCulture,
                        "Different number of I/O signals in device ({0}) and language file ({1})", 
                        ioSignalNodesDev.Count, ioSignalNodesRes.Count));
      }

      for(int signalIdx = 0; signalIdx < ioSignalNodesDev.Count; ++signalIdx)
      {
        XmlNode signalNodeDev = ioSignalNodesDev[signalIdx];
        XmlNode signalNodeRes = ioSignalNodesRes[signalIdx];

        // Direction and signal data type are parsed ignoring case, unlike protocol names.
        SignalDirection direction =
          (SignalDirection)Enum.Parse(typeof(SignalDirection), signalNodeDev.GetAttributeValue("direction"), true);
        int bitOffset = int.Parse(signalNodeDev.GetAttributeValue("bitOffset"), numberFormat);
        SignalDataType datatype =
          (SignalDataType)Enum.Parse(typeof(SignalDataType), signalNodeDev.GetAttributeValue("dataType"), true);

        // Each signal keeps a link to its packet.
        var newSignal = new IOSignal(direction, bitOffset, datatype)
                          {
                            ParentPacket = packet,
                            Name = signalNodeRes.GetAttributeValue("name"),
                            Description = signalNodeRes.ReadOptStringAttr("description"),
                            LandaliaSignalType = signalNodeDev.ReadOptStringAttr("landaliaSignalType"),
                            Tag = signalNodeDev.ReadOptStringAttr("tag")
                          };

        // An input signal must end inside its buffer: BitOffset plus BitSize may not exceed the
        // data length times 8. With inputDataLen 2 there are 16 bits, so an 8-bit signal at offset
        // 12 ends at 20 and is rejected, while one at offset 8 fits exactly.
        if (newSignal.Direction == SignalDirection.In)
        {
          if (newSignal.BitOffset + newSignal.BitSize > (inputDataLength * 8))
          {
            throw new XmlSchemaException(
              string.Format(numberFormat,
                            "Bit offset {0} of input signal '{1}' (size {2} bits) does not match input buffer size ({3} bits).",
                            newSignal.BitOffset, newSignal.Name, newSignal.BitSize, inputDataLength * 8));
          }
        }
        else
        {
          // Any direction other than In is checked against the output buffer.
          if (newSignal.BitOffset + newSignal.BitSize > (outputDataLength * 8))
          {
            throw new XmlSchemaException(
              string.Format(numberFormat,
                            "Bit offset {0} of output signal '{1}' (size {2} bits) " +
                            "does not match output buffer size ({3} bits).",
                            newSignal.BitOffset, newSignal.Name, newSignal.BitSize, outputDataLength * 8));
          }
        }

        signalList.Add(newSignal);
      }
      // The list is attached only after every signal has passed the bounds check.
      packet.SetSignalList(signalList);

      return packet;
    }
  }
}
