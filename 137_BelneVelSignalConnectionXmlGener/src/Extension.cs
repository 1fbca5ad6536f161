/*
 * Extension helpers for XML generation: mapping IOType to SignalDirection, collecting gateway DTMs
 * of one fieldbus below a communication DTM, and reading exported variables from a DTM's parameter
 * XML. The XML lookups qualify every element with one of the two schema namespaces declared here.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using Syritia.Fdt.Container;
using Syritia.SignalConnection;
using BelneVel.CoreUtil;
using BelneVel.SignalConnection.Common;
using BelneVel.SignalConnection.Common.KrcSpecific;
using BelneVel.SignalConnection.XmlGeneration.Configuration;
using SignalDirection = BelneVel.Krl.CodeGeneration.PredefinedDataTypes.SignalDirection;

namespace BelneVel.SignalConnection.XmlGeneration
{
    internal static class Extension
    {
        /// <summary>
        /// Elements in the DTM parameter XML are namespace-qualified, so a lookup by local name
        /// alone would find nothing.
        /// </summary>
        private static readonly XNamespace fdtDataTypesSchema = "x-schema:FDTDataTypesSchema.xml";
        private static readonly XNamespace dtmParameterSchema = "x-schema:DTMParameterSchema.xml";

        /// <summary>
        /// Only Input and Output have a SignalDirection; any other value throws ArgumentException
        /// naming it.
        /// </summary>
        internal static SignalDirection ToDirection(this IOType ioType)
        {
            switch (ioType)
            {
                case IOType.Input:
                    return SignalDirection.Input;
                case IOType.Output:
                    return SignalDirection.Output;
                default:
                    throw new ArgumentException("ioType = " + ioType);
            }
        }

        /// <summary>
        /// Looks at the grandchildren of the communication DTM, that is, the children of each
        /// project node. It adds those on the given fieldbus, then recurses into every grandchild
        /// whether it matched or not. Gateways nested behind devices of another fieldbus are
        /// therefore found too, each listed before its own descendants.
        /// </summary>
        internal static List<IDtmProxy> GetGateways(this IDtmProxy communicationDtm, Fieldbus fieldbus)
        {
            var ret = new List<IDtmProxy>();

            if (communicationDtm.Children != null)
            {
                foreach (IProjectNode childNode in communicationDtm.Children)
                {
                    if (childNode.Children != null)
                    {
                        foreach (IDtmProxy dtmProxy in childNode.Children)
                        {
                            if (dtmProxy.GetFieldbus() == fieldbus)
                            {
                                ret.Add(dtmProxy);
                            }
                            ret.AddRange(dtmProxy.GetGateways(fieldbus));
                        }
                    }
                }
            }

            return ret;
        }

        /// <summary>
        /// Returns the value of the exported DTM variable named key, or null if none matches or the
        /// exported variables section is missing.
        /// </summary>
        internal static string GetValue(this IDtmProxy proxy, string key, bool isEnum = false)
        {
            // The null-conditional chain with the empty-sequence fallback turns a missing
            // DtmDevice, ExportedVariables or DtmVariables section into no candidates. Among the
            // DtmVariable elements, the first whose name attribute equals key wins.
            XElement xElement = (XDocument.Parse(proxy.GetParametersAsString())
               .Root.Element(dtmParameterSchema + "DtmDevice")?.Element(dtmParameterSchema + "ExportedVariables")
               ?.Element(fdtDataTypesSchema + "DtmVariables")?.Elements(fdtDataTypesSchema + "DtmVariable") ?? Enumerable.Empty<XElement>())
               .Where(x => x.Attribute("name").Value == key)
               .Select(x => x.Element(fdtDataTypesSchema + "Value").Element(fdtDataTypesSchema + "Variant"))
               .FirstOrDefault();

            // Plain variables store their text in the StringData string attribute; when isEnum is
            // set, the name of the selected EnumeratorEntry is returned instead.
            if(xElement != null)
            {
                if (!isEnum)
                {
                    return xElement.Element(fdtDataTypesSchema + "StringData").Attribute("string").Value;
                }
                return xElement.Element(fdtDataTypesSchema + "EnumeratorVariable").Element(fdtDataTypesSchema + "Variable").Element(fdtDataTypesSchema + "EnumeratorEntry").Attribute("name").Value;
            }

            return null;
        }
    }
}
