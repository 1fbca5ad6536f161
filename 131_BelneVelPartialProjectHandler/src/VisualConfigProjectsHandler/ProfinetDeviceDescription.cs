/*
 * Reads and rewrites the XML parameter strings of a Profinet device DTM. The static methods parse
 * a parameter string and find elements through GetElement's backslash-separated paths. They then
 * either read a DTM variable, such as the device-stack flag or "ArId", or edit the tree and return
 * the whole document serialized again. A DTM variable is a child element of DtmVariables found by
 * its "name" attribute, and its value sits in the "string" attribute of its StringData descendant.
 * An instance holds a snapshot: InitializeParameters captures the network, timing and watchdog
 * settings from one parameter string, and UpdateProfinetDeviceConfiguration later writes that
 * snapshot into another.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using Syritia.Fdt.Container;
using BelneVel.CoreUtil.Logging;
using BelneVel.Dtms.Common.Helpers;
using BelneVel.PartialProjectHandler.Shared;

namespace BelneVel.PartialProjectHandler.VisualConfigProjectsHandler
{
  public class ProfinetDeviceDescription : DeviceDescriptionBase
  {
    /// <summary>
    /// GetElement resolves these paths segment by segment. Each segment matches the first
    /// descendant at any depth, not only a direct child, and case is ignored.
    /// </summary>
    private const string DtmVariablesElementPath = "DtmDevice\\ExportedVariables\\DtmVariables";
    private const string StringDataElementPath = "Value\\Variant\\StringData";
    private const string ChannelReferencesElementPath = "DtmDevice\\ChannelReferences";

    internal IDtmProxy DtmProxy { get; set; }
    /// <summary>
    /// InitializeParameters fills this and the next two properties.
    /// UpdateProfinetDeviceConfiguration parses NetworkConfiguration, so it must be set before that
    /// call.
    /// </summary>
    internal string NetworkConfiguration { get; set; }
    internal XElement TimingProperties { get; set; }
    internal string WatchDogFactor { get; set; }

    /// <summary>
    /// Set attribute UseDeviceStack to False.
    /// </summary>
    public static string DisableProfinetDeviceStack(string parameters)
    {
      var rootDocument = XDocument.Parse(parameters);
      var rootElement = rootDocument.Root;
      // false.ToString() writes "False", which IsProfinetDeviceStackActive reads back as false
      // through bool.Parse.
      SetDtmVariableValue(GetElement(rootElement, DtmVariablesElementPath), ProfinetDeviceHelper.UseDeviceStackDtmVariableName, false.ToString());
      // The channel references are also cut down to their first child node.
      CleanUpChannelReferences(rootElement);
      return rootDocument.ToString();
    }

    /// <summary>
    /// Inject Profinet device stack parameters from newParameters into parameters.
    /// 
    /// In XML <paramref name="newParameters"/> following excerpts are exchanged in <paramref name="parameters"/>
    /// 
    /// DtmVariablesElementPath -> StringDataElementPath -> @value
    /// </summary>
    public static string ExchangeDeviceStackParameters(string newParameters, string parameters)
    {
      if (newParameters == null)
      {
        throw new ArgumentNullException(nameof(newParameters));
      }

      if (parameters == null)
      {
        throw new ArgumentNullException(nameof(parameters));
      }

      var rootDocument = XDocument.Parse(parameters);
      var rootElement = rootDocument.Root;
      var dtmVariablesElement = GetElement(rootElement, DtmVariablesElementPath);
      var newRootDocument = XDocument.Parse(newParameters);
      var newRootElement = newRootDocument.Root;
      // Only the variables named in DeviceStackParameters are swapped, and every other variable in
      // parameters stays as it was. Each listed name must exist in both documents, or
      // GetDtmVariableElement throws.
      ExchangeDtmVariable(GetElement(newRootElement, DtmVariablesElementPath), dtmVariablesElement, ProfinetDeviceHelper.DeviceStackParameters.ToList());
      // The whole ChannelReferences element of parameters is replaced by the one from
      // newParameters, not merged with it.
      ExchangeChannelReferences(newRootElement, rootElement);
      return rootDocument.ToString();
    }

    /// <summary>
    /// Return the AR ID of Profinet device stack.
    /// </summary>
    internal static int GetProfinetUserId(string parameters)
    {
      var rootElement = XDocument.Parse(parameters).Root;
      var dtmVariablesElement = GetElement(rootElement, DtmVariablesElementPath);
      foreach (var dtmVariableElement in dtmVariablesElement.Elements())
      {
        var attribute = dtmVariableElement.Attribute("name");
        // Unlike the name lookups used for exchanging and setting variables, this match is ordinal
        // and case-sensitive.
        if (attribute != null && string.CompareOrdinal("ArId", attribute.Value) == 0)
        {
          attribute = GetElement(dtmVariableElement, StringDataElementPath).Attribute("string");
          // A missing "string" attribute gives -1, while a value that is not an integer makes
          // int.Parse throw.
          return attribute != null ? int.Parse(attribute.Value) : -1;
        }
      }
      // The result is also -1 when no variable is named "ArId".
      return -1;
    }

    /// <summary>
    /// Return some default parameter that configures Profinet device stack.
    /// </summary>
    public static string GetProfinetDeviceStackAsString(string parameters)
    {
      if (string.IsNullOrEmpty(parameters))
      {
        // Null or empty input is returned unchanged instead of failing in XDocument.Parse.
        return parameters;
      }
      var rootElement = XDocument.Parse(parameters).Root;
      var element = GetElement(rootElement, DtmVariablesElementPath);
      return element.ToString();
    }

    /// <summary>
    /// Checks whether the parameters describe 
    /// a configured Profinet device stack.
    /// </summary>
    public static bool IsProfinetDeviceStackActive(string parameters)
    {
      var rootElement = XDocument.Parse(parameters).Root;
      var dtmVariablesElement = GetElement(rootElement, DtmVariablesElementPath);
      foreach (var dtmVariableElement in dtmVariablesElement.Elements())
      {
        var attribute = dtmVariableElement.Attribute("name");
        if (attribute != null && string.CompareOrdinal(ProfinetDeviceHelper.UseDeviceStackDtmVariableName, attribute.Value) == 0)
        {
          attribute = GetElement(dtmVariableElement, StringDataElementPath).Attribute("string");
          // bool.Parse accepts "True" or "False" in any case and throws on any other text. A
          // missing attribute counts as inactive.
          return attribute != null && bool.Parse(attribute.Value);
        }
      }
      return false;
    }

    /// <summary>
    /// Removes the value of 'PartnerConnections' from the parameter string.
    /// </summary>
    internal static void RemoveAllPartnerConnections(IDtmProxy dtm)
    {
      var document = XDocument.Parse(dtm.GetParametersAsString());
      var root = document.Root;
      if (root == null)
      {
        return;
      }

      // ToList collects the matches before any removal, so the tree is not changed while
      // Descendants is still being enumerated.
      var partnerConnectionsNodes = root.Descendants().Where(x =>
          string.Equals(x.Name.LocalName, "PartnerConnections", StringComparison.OrdinalIgnoreCase)).ToList();

      foreach (var node in partnerConnectionsNodes)
      {
        node.Remove();
      }

      // The parameters are written back to the DTM only when at least one node was removed, so an
      // unchanged document causes no SetParameters call.
      if (partnerConnectionsNodes.Any())
      {
        dtm.SetParameters(document.ToString());
      }
    }

    /// <summary>
    /// Inject network configuration, timing properties and WatchdogFactor in XML 
    /// from any valid description according to the XSDs.
    /// </summary>
    internal static string UpdateProfinetDeviceConfiguration(string currentParameters, ProfinetDeviceDescription deviceDescription)
    {
      var currentDoc = XDocument.Parse(currentParameters);
      //DeviceList
      var deviceList = GetElement(currentDoc.Root, "DtmDevice\\BusInformation\\UserDefinedBus\\DeviceList");
      var networkConfiguration = GetElement(deviceList, "Network");
      // Only the attributes of the stored Network element are copied. SetAttributeValue overwrites
      // attributes with the same name and adds new ones. Attributes found only in the current
      // document are kept, and child elements are left alone.
      var sourceVersionAttributes = XElement.Parse(deviceDescription.NetworkConfiguration).Attributes();
      //Set the attributes of the target element
      foreach (var attribute in sourceVersionAttributes)
      {
        networkConfiguration.SetAttributeValue(attribute.Name, attribute.Value);
      }
      // deviceList is reused as a cursor that moves down to Device and later to SubModule.
      deviceList = GetElement(deviceList, "Device");
      var timingProperties = GetElement(deviceList, "TimingProperties");
      ReplaceTimingProperties(timingProperties, deviceDescription);
      //WatchdogProperties
      if (!string.IsNullOrEmpty(deviceDescription.WatchDogFactor))
      {
        // The watchdog factor is written only when the snapshot has one, and it goes into the
        // first SubModule found beneath the Device.
        deviceList = GetElement(deviceList, "AR\\ModuleList\\Module\\SubModuleList\\SubModule");
        deviceList.SetAttributeValue("watchdogFactor", deviceDescription.WatchDogFactor);
      }
      return currentDoc.ToString();
    }

    /// <summary>
    /// Parse parameters string and set privat class memebers.
    /// </summary>
    internal void InitializeParameters(string parameters)
    {
      // Any failure, such as bad XML or a missing element, is swallowed. Properties assigned
      // before the failing step keep their new values and the rest keep their earlier ones; for
      // example, a missing SubModule leaves WatchDogFactor unchanged.
      try
      {
        var deviceListElement = GetElement(XDocument.Parse(parameters).Root, "DtmDevice\\BusInformation\\UserDefinedBus\\DeviceList");
        NetworkConfiguration = GetElement(deviceListElement, "Network").ToString();
        deviceListElement = GetElement(deviceListElement, "Device");
        TimingProperties = GetElement(deviceListElement, "TimingProperties");
        deviceListElement = GetElement(deviceListElement, "AR\\ModuleList\\Module\\SubModuleList\\SubModule");
        var xAttribute = deviceListElement.Attribute("watchdogFactor");
        WatchDogFactor = xAttribute?.Value;
      }
      catch (Exception)
      {
      }
    }

    private static void CleanUpChannelReferences(XElement rootElement)
    {
      var channelReferencesElement = GetElement(rootElement, ChannelReferencesElementPath);
      // Only the first child node survives, and it may be any kind of node. RemoveAll also drops
      // the element's attributes.
      var rtChannelReferenceElement = channelReferencesElement.FirstNode;
      channelReferencesElement.RemoveAll();
      channelReferencesElement.Add(rtChannelReferenceElement);
    }

    private static void ExchangeChannelReferences(XElement newRootElement, XElement rootElement)
    {
      var newChannelReferencesElement = GetElement(newRootElement, ChannelReferencesElementPath);
      var channelReferencesElement = GetElement(rootElement, ChannelReferencesElementPath);
      channelReferencesElement.ReplaceWith(newChannelReferencesElement);
    }

    private static void ExchangeDtmVariable(XElement newDtmVariablesElement, XElement dtmVariablesElement, List<string> dtmVariableNames)
    {
      // Names are handled in list order. The first missing name throws, and the replacements made
      // before it stay in the tree.
      dtmVariableNames.ForEach(name => ExchangeDtmVariable(newDtmVariablesElement, dtmVariablesElement, name));
    }

    private static void ExchangeDtmVariable(XElement newDtmVariablesElement, XElement dtmVariablesElement, string dtmVariableName)
    {
      var newDtmVariableElement = GetDtmVariableElement(newDtmVariablesElement, dtmVariableName);
      var dtmVariableElement = GetDtmVariableElement(dtmVariablesElement, dtmVariableName);
      // The matched variable element in the target is replaced as a whole, including its
      // StringData value.
      dtmVariableElement.ReplaceWith(newDtmVariableElement);
    }

    private static XElement GetDtmVariableElement(XElement dtmVariablesElement, string dtmVariableName)
    {
      foreach (var dtmVariableElement in dtmVariablesElement.Elements())
      {
        var attribute = dtmVariableElement.Attribute("name");
        // This comparison is exact and case-sensitive, unlike GetElement's case-insensitive
        // element names. The first match wins.
        if (attribute != null && dtmVariableName == attribute.Value)
        {
          return dtmVariableElement;
        }
      }
      throw new InvalidOperationException("XML description of profinet device parameters does not contain dtm-variable \"" + dtmVariableName + "\"");
    }

    private static XElement GetElement(XElement parentElement, string elementPath)
    {
      var elementNames = elementPath.Split('\\');
      foreach (var name in elementNames)
      {
        // Each search starts from the previous match, so "A\B" finds the first B anywhere beneath
        // the first A in document order, even when a later A holds a closer B.
        parentElement = parentElement.Descendants().FirstOrDefault(x => string.Equals(x.Name.LocalName, name, StringComparison.OrdinalIgnoreCase));
        if (parentElement == null)
        {
          // The message names the whole path, not the segment that failed.
          throw new InvalidOperationException("XML description of profinet device parameters does not contain element \"" + elementPath + "\"");
        }
      }
      return parentElement;
    }

    private static int GetSendClockValue(XElement timingPropertiesElement)
    {
      try
      {
        var attribute = timingPropertiesElement.Attribute("sendClockFactor");
        if (attribute != null)
          return int.Parse(attribute.Value);
      }
      catch (Exception e)
      {
        DebugLogger.WriteError(e);
      }
      // The result is 0 when the attribute is absent, when it is not an integer, or when the
      // element is null, since the NullReferenceException is caught and logged.
      return 0;
    }

    private static void ReplaceTimingProperties(XElement newSettings, ProfinetDeviceDescription existingSettings)
    {
      // newSettings is the TimingProperties element of the current document, and existingSettings
      // holds the stored snapshot.
      var newClockValue = GetSendClockValue(existingSettings.TimingProperties);
      // Traces: a snapshot factor of 32 makes the snapshot replace the current element whatever it
      // holds. Snapshot 16 with current 32 keeps the current element. Snapshot 16 with current 8
      // makes the snapshot replace it. A factor of 0 from a missing attribute follows the same
      // checks.
      if (newClockValue == 32)
      {
        newSettings.ReplaceWith(existingSettings.TimingProperties);
        return;
      }
      var originalSendClockValue = GetSendClockValue(newSettings);
      if (originalSendClockValue == 32)
      {
        //We don't overwrite timings properties if they are already set
        return;
      }
      newSettings.ReplaceWith(existingSettings.TimingProperties);
    }

    private static void SetDtmVariableValue(XElement dtmVariablesElement, string dtmVariableName, string value)
    {
      foreach (var dtmVariableElement in dtmVariablesElement.Elements())
      {
        var attribute = dtmVariableElement.Attribute("name");
        if (attribute != null && dtmVariableName == attribute.Value)
        {
          // The value goes into the "string" attribute of the variable's StringData element, and
          // SetAttributeValue creates that attribute if it is absent.
          GetElement(dtmVariableElement, StringDataElementPath).SetAttributeValue("string", value);
          return;
        }
      }
      // The name must match exactly, so a variable whose name differs only in case makes this
      // throw.
      throw new InvalidOperationException("XML description of profinet device parameters does not contain dtm-variable \"" + dtmVariableName + "\"");
    }
  }
}
