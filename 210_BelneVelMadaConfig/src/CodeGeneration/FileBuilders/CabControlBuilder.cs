/*
 * Keeps the cabinet control XML file in step with the cabinet control parameters.
 * DoPreBuildActions loads the existing file, or builds a default document with every section off,
 * and stores it in a field. Build, which needs that field, then writes the on/off state of trafo
 * temperature monitoring, retrofit and climate device monitoring into it and saves it for
 * overwrite after export. Both steps return at once when the parameter provider is not
 * initialized.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using BelneVel.Atoms.Device;
using BelneVel.CodeGeneration;
using BelneVel.MadaConfig.CodeGeneration.Interfaces;

namespace BelneVel.MadaConfig.CodeGeneration.FileBuilders
{
    public class CabControlBuilder : IFileBuilder
    {
        private const string TrafoTempNode = "TrafoTemp";
        private const string ControlOuterFanNode = "ControlOuterFan";
        private const string ClimateDeviceNode = "ClimateDevice";
        private const string RetroFitNode = "Retrofit";
        private const string MonitoringAttribute = "monitoring";

        private const string UserInterfaceNode = "UserInterface";
        private const string PowerDownByPlcNode = "PowerDownByPLC";
        private readonly ICabCtrlParametersProvider cabCtrlParamProvider;
        private readonly IFilePathProvider filePathProvider;
        private readonly IExternalFileProvider fileProvider;
        /// <summary>
        /// Set in DoPreBuildActions and read by the Configure methods in Build. Calling Build first
        /// would find it null.
        /// </summary>
        private XDocument document;

        public CabControlBuilder(IExternalFileProvider fileProvider, ICabCtrlParametersProvider cabCtrlParamProvider, IFilePathProvider filePathProvider)
        {
            this.fileProvider = fileProvider;
            this.cabCtrlParamProvider = cabCtrlParamProvider;
            this.filePathProvider = filePathProvider;
        }

        public void Build(IPlatformModel model)
        {
            if (!cabCtrlParamProvider.IsCabCtrlInitialized()) return;

            ConfigureControlOuterFan();
            ConfigureRetroFit();
            ConfigureClimateDevice();

            // The file is saved to the same cabinet control path it was read from, marked to
            // overwrite after export.
            model.AddBuildResults(new List<IBuildResult> { fileProvider.SaveExternalFile(document, filePathProvider.GetPath(ConfigFiles.CabCtrl), ExternalFileAdditionType.OverwriteAfterExport, true) });
        }

        private void ConfigureClimateDevice()
        {
            // The element is found anywhere in the tree by local name, so namespaces are ignored.
            // SingleOrDefault throws if two match, and a missing element gives null, so the
            // attribute call then throws.
            document.Descendants().Where(e => e.Name.LocalName == ClimateDeviceNode).SingleOrDefault().SetAttributeValue(MonitoringAttribute, cabCtrlParamProvider.ClimateDeviceMonitoring ? "on" : "off");
        }

        private void ConfigureRetroFit()
        {
            document.Descendants().Where(e => e.Name.LocalName == RetroFitNode).SingleOrDefault().SetAttributeValue("activated", cabCtrlParamProvider.RetroFitActivated ? "on" : "off");
        }

        private void ConfigureControlOuterFan()
        {
            // ControlOuterFan is located by local name, but TrafoTemp is taken as its direct child
            // with a plain, namespace-free name.
            document.Descendants().Where(e => e.Name.LocalName == ControlOuterFanNode).SingleOrDefault().Element(TrafoTempNode).SetAttributeValue(MonitoringAttribute, cabCtrlParamProvider.TrafoTempMonitoring ? "on" : "off");
        }

        public void DoPreBuildActions(IPlatformModel model)
        {
            if (!cabCtrlParamProvider.IsCabCtrlInitialized()) return;

            document = fileProvider.GetXmlDocument(filePathProvider.GetPath(ConfigFiles.CabCtrl));
            // A missing file leads to building a fresh default document, so Build always has a
            // tree to edit.
            if (document == null) PrepareNewCabCntrl(model);
        }

        private void PrepareNewCabCntrl(IPlatformModel model)
        {
            XNamespace xsi = "http://www.w3.org/2001/XMLSchema-instance";
            XAttribute xmlns = new XAttribute(XNamespace.Xmlns + "xsi", "http://www.w3.org/2001/XMLSchema-instance");
            // The root carries the xsi namespace declaration and a noNamespaceSchemaLocation
            // pointing at the cabinet control user schema.
            XAttribute xsdLocation = new XAttribute(xsi + "noNamespaceSchemaLocation", "/Roboter/Config/System/Common/Schemes/CabCtrlUser.xsd");
            // Despite its name, this variable holds the Operations element. Its children are
            // PowerDownByPLC, UserInterface, ControlOuterFan and Retrofit, in that order.
            XElement controlOuterFan = new XElement("Operations", new XElement[] {
                GetPowerDownByPlc(),
                GetUserInterface(),
                GetControlOuterFan(),
                GetRetroFit()
            });

            XElement rootNode = new XElement(
                "CabCtrl",
                xsdLocation,
                xmlns,
                GetVersion(model),
                controlOuterFan
            );

            document = new XDocument(
                new XDeclaration("1.0", "UTF-8", "true"),
                new XElement(rootNode
            ));
        }

        private XElement GetPowerDownByPlc()
        {            
            // Each I/O entry gets fixed driver, bus and bitOffset text, and the section starts
            // deactivated.
            XElement input = new XElement("Input",
                new XAttribute("driver", "DriverName"),
                new XAttribute("bus", "BusName"),
                new XAttribute("bitOffset", "?"));
            XElement output = new XElement("Output",
                new XAttribute("driver", "DriverName"),
                new XAttribute("bus", "BusName"),
                new XAttribute("bitOffset", "?"));

            return new XElement(PowerDownByPlcNode, new XAttribute("activated", "off"), input, output);
        }

        private XElement GetUserInterface()
        {
            XElement output = new XElement("Output",
                new XAttribute("driver", "DriverName"),
                new XAttribute("bus", "BusName"),
                new XAttribute("bitOffset", "?"));

            return new XElement(UserInterfaceNode, new XAttribute("activated", "off"), output);
        }

        private XElement GetControlOuterFan()
        {
            XElement trafoTemp = new XElement(TrafoTempNode, new XAttribute(MonitoringAttribute, "off"));
            XElement climateDevice = new XElement(ClimateDeviceNode, new XAttribute(MonitoringAttribute, "off"));
            // TrafoTemp and ClimateDevice are both created here with monitoring off, so the
            // Configure methods later find each exactly once.
            return new XElement(ControlOuterFanNode, new XElement[] {
                trafoTemp,
                climateDevice
            });
        }

        private XElement GetRetroFit()
        {
            // Retrofit differs from the other sections in that its input has a concrete driver,
            // bus and numeric bit offset.
            XElement input = new XElement("Input",
                new XAttribute("driver", "ECatIODriver"),
                new XAttribute("bus", "SYS-X44"),
                new XAttribute("bitOffset", 208));

            return new XElement(RetroFitNode, new XAttribute("activated", "off"), input );
        }

        private XElement GetVersion(IPlatformModel model)
        {
            // The Info version comes from the model's controller version; the schema version is
            // fixed at 100.
            XElement info = new XElement("Info", new XAttribute("Version", model.Profile.ControllerVersion));
            XElement schema = new XElement("Schema", new XAttribute("Version", 100));
            return new XElement("Version", new XAttribute("Label", string.Empty), info, schema);
        }
    }
}
