/*
 * Builds a default CabCtrl XML template in which every operation is present but switched off. The
 * driver, bus and bit offset are mostly placeholders for the user to fill in. CreateDefaultXml,
 * also reached through CreateDocument, assembles a Version element, the cabinet information and an
 * Operations element. For KRC versions 9.0 and above, Operations holds only PowerDownByPLC; older
 * versions also get UserInterface, ControlOuterFan and Retrofit. The KRC version is read from the
 * environment context on each call.
 */
using System;
using System.Collections.Generic;
using System.Xml.Linq;
using BelneVel.MadaConfiguration.Interfaces;
using BelneVel.MadaConfiguration.Parsing;
using BelneVel.MadaConfiguration.Properties;

namespace BelneVel.MadaConfiguration.FileGenerators
{
    public class DefaultCabCtrlCreator : XmlMadaFile, IDefaultXmlCreator
    {
        private readonly IEnvironmentContext _environmentContext;
        private const string TrafoTempNode = "TrafoTemp";
        private const string ControlOuterFanNode = "ControlOuterFan";
        private const string ClimateDeviceNode = "ClimateDevice";
        private const string RetroFitNode = "Retrofit";
        private const string UserInterfaceNode = "UserInterface";
        private const string PowerDownByPlcNode = "PowerDownByPLC";

        public DefaultCabCtrlCreator(IEnvironmentContext environmentContext)
        {
            _environmentContext = environmentContext;
        }

        /// <summary>
        /// Returns whether the specified KRC version has KRC5 multi view or not (version number <![CDATA[>]]>= 9.0).
        /// </summary>
        /// <param name="krcVersion"></param>
        /// <returns></returns>
        public static bool IsKrc5Version(Version krcVersion)
        {
            // System.Version ranks a missing component below zero, so 9.0.0 and 9.1 both count as
            // KRC5 while 8.6.3 does not.
            return krcVersion >= new Version(9, 0);
        }


        public XDocument CreateDefaultXml()
        {
            var xElementCabinetInfo = GetCabinetInfo();
            // PowerDownByPLC is always the first child of Operations, whatever the KRC version.
            var operationsXelements = new List<XElement>() { GetPowerDownByPlc() };
            if (!IsKrc5Version(_environmentContext.KrcVersion))
            {
                operationsXelements.Add(GetUserInterface());
                operationsXelements.Add(GetControlOuterFan());
                operationsXelements.Add(GetRetroFit());
            }
            var operationsXelement = new XElement("Operations", operationsXelements);

            XElement cabCtrlNode = CreateRootElement("CabCtrl", new FilePathProvider().GetPath(ConfigFiles.CabCtrl), "CabCtrlUser.xsd");
            cabCtrlNode.Add(GetVersion(), xElementCabinetInfo, operationsXelement);

            var xDoc = new XDocument(new XDeclaration("1.0", "utf-8", null),
                                     cabCtrlNode);
            // AddAfterSelf needs a parent, so the help comment can only be inserted after
            // operationsXelement has been added to cabCtrlNode. It ends up directly after
            // Operations.
            operationsXelement.AddAfterSelf(new XComment(Resources.CabCtrlHelpText));
            return xDoc;
        }

        private XElement GetCabinetInfo()
        {
            var xAttribute = new XAttribute("kind", "KRC4_STANDARD");
            var xCabinet = new XElement("Cabinet", xAttribute);
            var xCInfo = new XElement("CabinetInformation", xCabinet);
            // The comment listing the allowed cabinet kinds is inserted before Cabinet, which
            // already has CabinetInformation as its parent. KRC4_STANDARD is the default kind
            // written.
            xCabinet.AddBeforeSelf(new XComment("KRC4_STANDARD, KRC4_COMPACT_SR, KRC4_COMPACT_LBR, KRC4_SMALLSIZE, KRC4_MIDSIZE, KRC4_EXTENDED"));
            return xCInfo;
        }

        private XElement GetPowerDownByPlc()
        {
            // "DriverName", "BusName" and "?" are written literally, for the user to replace.
            var xInputElement = new XElement("Input",
                new XAttribute("driver", "DriverName"),
                new XAttribute("bus", "BusName"),
                new XAttribute("bitOffset", "?"));
            var xOutputElement = new XElement("Output",
                new XAttribute("driver", "DriverName"),
                new XAttribute("bus", "BusName"),
                new XAttribute("bitOffset", "?"));
            var userInterfaceNode = new XElement(PowerDownByPlcNode,
                                                 new XAttribute("activated", "off"), xInputElement, xOutputElement);
            // The German comment states that the function takes 8 bits of input data and 8 bits of
            // output data. It is inserted before Input, which already has a parent.
            xInputElement.AddBeforeSelf(new XComment("Diese Funktion belegt 8 Bit Eingangsdaten und 8 Bit Ausgangsdaten."));
            return userInterfaceNode;
        }

        private XElement GetUserInterface()
        {
            var xOutputElement = new XElement("Output",
                new XAttribute("driver", "DriverName"),
                new XAttribute("bus", "BusName"),
                new XAttribute("bitOffset", "?"));
            var userInterfaceNode = new XElement(UserInterfaceNode,
                                                 new XAttribute("activated", "off"), xOutputElement);
            xOutputElement.AddBeforeSelf(new XComment("Diese Funktion belegt 9 Byte (72 Bit) Ausgangsdaten."));
            return userInterfaceNode;
        }

        private XElement GetControlOuterFan()
        {
            // ControlOuterFan has no activated flag; instead, monitoring is switched off for both
            // of its sources.
            var trafoTempElement = new XElement(TrafoTempNode, new XAttribute("monitoring", "off"));
            var climateDeviceElement = new XElement(ClimateDeviceNode, new XAttribute("monitoring", "off"));
            var controlOuterFanElement = new XElement(ControlOuterFanNode, trafoTempElement, climateDeviceElement);

            return controlOuterFanElement;
        }

        private XElement GetRetroFit()
        {
            // Unlike the other operations, Retrofit is prefilled with a concrete driver, a bus and
            // bit offset 208, but it stays deactivated.
            var xInputElement = new XElement("Input",
                new XAttribute("driver", "ECatIODriver"),
                new XAttribute("bus", "SYS-X44"),
                new XAttribute("bitOffset", 208));

            var retrofitElement = new XElement(RetroFitNode, new XAttribute("activated", "off"), xInputElement);
            xInputElement.AddBeforeSelf(new XComment("Diese Funktion belegt 8 Bit Eingangsdaten."));
            return retrofitElement;
        }

        private XElement GetVersion()
        {
            var xInfo = new XElement("Info", new XAttribute("Version", GetKrcVersion()));
            // The schema version is fixed at 200 and the label is empty; only the Info version
            // follows the KRC version.
            var xSchema = new XElement("Schema", new XAttribute("Version", 200));
            var xVersion = new XElement("Version", new XAttribute("Label", string.Empty), xInfo, xSchema);
            return xVersion;
        }

        private string GetKrcVersion()
        {
            // Only major and minor are written, e.g. version 8.6.3 gives "LANDALIA V8.6".
            return "LANDALIA V" + _environmentContext.KrcVersion.Major + "." + _environmentContext.KrcVersion.Minor;
        }

        #region XmlMadaFile members

        /// <summary>
        /// Delegates to CreateDefaultXml, so the XmlMadaFile document is always the default
        /// template.
        /// </summary>
        public override XDocument CreateDocument()
        {
            return CreateDefaultXml();
        }
        #endregion
    }
}
