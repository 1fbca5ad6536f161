/*
 * Reads and writes named variables inside a DTM's parameter XML through IDtmProxy. Each call
 * parses the full parameter string afresh; setters change the matching variable's attribute and
 * write the whole document back with SetParameters, so every set is a complete round trip. Getters
 * return null when the variable path or name is absent, while setters require both to exist.
 */
using Syritia.Fdt.Container;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using System.Xml.Linq;

namespace BelneVel.SignalConnection.ImportExportWizards.CP5614Import
{
  internal static class Extensions
  {
    /// <summary>
    /// Element names must carry these exact namespaces to match.
    /// </summary>
    private static readonly XNamespace dtmParameterSchema = "x-schema:DTMParameterSchema.xml";
    private static readonly XNamespace fdtDataTypesSchema = "x-schema:FDTDataTypesSchema.xml";

    internal static string GetSlaveName(this IDtmProxy proxy)
    {
      return proxy.GetValue("SlaveName");
    }

    internal static uint GetSlaveNumber(this IDtmProxy proxy)
    {
      string value = proxy.GetValue("SlaveNumber");
      if (value != null)
      {
        // Parses with the current culture and throws on non-numeric or negative text; an absent
        // variable gives 0.
        return uint.Parse(value);
      }

      return 0;
    }

    internal static void SetLdbFileContent(this IDtmProxy proxy, IEnumerable<byte> ldbFileContent)
    {
      proxy.SetBinaryValue("LdbFileContent", ldbFileContent);
    }

    internal static void SetLdbFileName(this IDtmProxy proxy, string ldbFileName)
    {
      proxy.SetStringValue("LdbFileName", ldbFileName);
    }

    internal static void SetMasterUsed(this IDtmProxy proxy, bool masterUsed)
    {
      // Stored as "True" or "False".
      proxy.SetStringValue("MasterUsed", masterUsed.ToString());
    }

    internal static void SetSlaveName(this IDtmProxy proxy, string slaveName)
    {
      proxy.SetStringValue("SlaveName", slaveName);
    }

    internal static void SetSlaveNumber(this IDtmProxy proxy, uint slaveNumber)
    {
      // Invariant culture keeps the written digits independent of the user's settings.
      proxy.SetStringValue("SlaveNumber", slaveNumber.ToString(CultureInfo.InvariantCulture));
    }

    private static string ByteArrayToString(this IEnumerable<byte> values)
    {
      StringBuilder hex = new StringBuilder();
      foreach (byte item in values)
      {
        // Two uppercase hex digits per byte: {0x0A, 0xFF} gives "0AFF".
        hex.Append(string.Format("{0:X2}", item));
      }

      return hex.ToString();
    }

    private static string GetValue(this IDtmProxy proxy, string key)
    {
      // Null-conditional steps turn a missing container into an empty sequence; within a matching
      // variable, though, every step down to the string attribute must exist.
      IEnumerable<string> query =
        from x in XDocument.Parse(proxy.GetParametersAsString()).Root.Element(dtmParameterSchema + "DtmDevice")?.Element(dtmParameterSchema + "ExportedVariables")?.Element(fdtDataTypesSchema + "DtmVariables")?.Elements(fdtDataTypesSchema + "DtmVariable") ?? Enumerable.Empty<XElement>()
        where x.Attribute("name").Value == key
        select x.Element(fdtDataTypesSchema + "Value").Element(fdtDataTypesSchema + "Variant").Element(fdtDataTypesSchema + "StringData").Attribute("string").Value;
      // With duplicate names the first in document order wins.
      var list = query as IList<string> ?? query.ToList();
      if (list.Any())
      {
        return list.First();
      }

      return null;
    }

    private static void SetBinaryValue(this IDtmProxy proxy, string key, IEnumerable<byte> value)
    {
      // Without null checks, a missing container throws NullReferenceException and an absent name
      // makes First throw InvalidOperationException.
      XDocument document = XDocument.Parse(proxy.GetParametersAsString());

      (from x in document.Root.Element(dtmParameterSchema + "DtmDevice").Element(dtmParameterSchema + "ExportedVariables").Element(fdtDataTypesSchema + "DtmVariables").Elements(fdtDataTypesSchema + "DtmVariable")
       where x.Attribute("name").Value == key
       select x.Element(fdtDataTypesSchema + "Value").Element(fdtDataTypesSchema + "Variant").Element(fdtDataTypesSchema + "BinaryVariable")).First().SetAttributeValue("binData", value.ByteArrayToString());

      proxy.SetParameters(document.ToString());
    }

    private static void SetStringValue(this IDtmProxy proxy, string key, string value)
    {
      // Same lookup as SetBinaryValue but targets the StringData element's string attribute.
      XDocument document = XDocument.Parse(proxy.GetParametersAsString());

      (from x in document.Root.Element(dtmParameterSchema + "DtmDevice").Element(dtmParameterSchema + "ExportedVariables").Element(fdtDataTypesSchema + "DtmVariables").Elements(fdtDataTypesSchema + "DtmVariable")
       where x.Attribute("name").Value == key
       select x.Element(fdtDataTypesSchema + "Value").Element(fdtDataTypesSchema + "Variant").Element(fdtDataTypesSchema + "StringData")).First().SetAttributeValue("string", value);

      proxy.SetParameters(document.ToString());
    }
  }
}
