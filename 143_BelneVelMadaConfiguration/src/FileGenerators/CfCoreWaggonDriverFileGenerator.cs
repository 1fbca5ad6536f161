/*
 * Builds the CFCoreWaggonDriverConfig.xml document for a device controller and registers it, with
 * a manifest, in the file model. The input is a set of waggon driver channels keyed by ID, each
 * split into input and output entries. GenerateMadaFile creates the file object, and FillDocument
 * writes a version element followed by one WaggonDriver element per channel.
 * GenerateChannelEntries turns each entry into an Offset element and collects the distinct devices
 * it touched. For the channel with ID "100", GenerateAdditionalOffsets uses those devices to add a
 * global AdditionalOffsets block. Variable names come from the generated ENI document when it
 * loads, and from the entry itself otherwise.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using BelneVel.Atoms.Device;
using BelneVel.AtomsServices.Algorithms.Topology;
using BelneVel.CodeGeneration;
using BelneVel.MadaConfiguration.Database;
using BelneVel.MadaConfiguration.Exceptions;
using BelneVel.MadaConfiguration.Interfaces;
using BelneVel.MadaConfiguration.Parsing;
using JetBrains.Annotations;

namespace BelneVel.MadaConfiguration.FileGenerators
{
    public class CfCoreWaggonDriverFileGenerator : MadaFileGenerator
    {
        /// <summary>
        /// Created on the first RDC channel and attached to that channel's WaggonDriver element.
        /// Because it is an instance field, later RDC channels handled by the same instance append
        /// to this same element rather than getting their own.
        /// </summary>
        private XElement _additionalOffsets;

        public CfCoreWaggonDriverFileGenerator(IMadaFileGeneratorFactory madaFileGeneratorFactory, IMadaFileModel madaFileFileModel, IParametersFactory parametersFactory, IEnvironmentContext environmentContext)
            : base(madaFileGeneratorFactory, madaFileFileModel, parametersFactory, environmentContext) { }

        public virtual string GenerateMadaFile(IDictionary<string, IDictionary<ChannelIoType, IList<WaggonDriverEntry>>> waggonDriverChannels, IPlatformModel platformModel)
        {
            
            Logger.Info("Starting generation of 'CFCoreWaggonDriverConfig.xml' for device controller '{0}'.",
                        DeviceController.DisplayName);
            // The finally block undoes the indentation, so the log stays balanced even if
            // FillDocument throws. The success message is reached only when no exception escaped.
            Logger.Indent();
            try
            {
                var cfCoreWaggonDriverConfigFile = new CFCoreWaggonDriverConfigFile(@"Config:\User\Common\Mada\CFCoreWaggonDriverConfig.xml");

                FillDocument(cfCoreWaggonDriverConfigFile.Document, waggonDriverChannels, platformModel);
                cfCoreWaggonDriverConfigFile.Manifest = new ExternalFileManifest
                {
                    ElementType = "Config",
                    ActionParameter = @"Config:\User\Common\Mada\CFCoreWaggonDriverConfig.xml",
                    AdditionType = ExternalFileAdditionType.Add
                };

                MadaFileModel.AddFile(cfCoreWaggonDriverConfigFile);
            }
            finally
            {
                Logger.Unindent();
            }
            Logger.Info("Successfully generated '{0}' for device controller '{1}'.", @"Mada\CFCoreWaggonDriverConfig.xml",
                        DeviceController.DisplayName);

            return @"Mada\CFCoreWaggonDriverConfig.xml";
        }

        private static bool IsRdc(KeyValuePair<string, IDictionary<ChannelIoType, IList<WaggonDriverEntry>>> channel)
        {
            // This is an exact string comparison: only the ID "100", which GetComment describes as
            // the resolver digital converter, triggers the additional offsets block.
            return channel.Key.Equals("100");
        }

        private void FillDocument(
            [NotNull] XDocument document,
            IDictionary<string, IDictionary<ChannelIoType, IList<WaggonDriverEntry>>> waggonDriverChannels,
            IPlatformModel platformModel)
        {
            if (document == null) throw new ArgumentNullException("document");

            // The version element is appended before any WaggonDriver element, so it becomes the
            // first child of the root.
            VersionElement version = GetVersion(DeviceController);
            document.Root.Add(version.ToXElement());

            XDocument eniFile = null;
            try
            {
                // If loading the ENI document throws, the error is logged and eniFile stays null.
                // Generation continues, and GetOffsetElement then falls back to each entry's own
                // variable name.
                eniFile = WaggonDriverFileGeneratorHelper.GetEniFile(platformModel);
            }
            catch (Exception e)
            {
                Logger.Error("CfCoreWaggonDriver generator. Failed to load generated ecatms_config.xml!!!", e.Message);
            }

            foreach (var channel in waggonDriverChannels)
            {

                var xWaggonDriver = new XElement("WaggonDriver", new XAttribute("ID", channel.Key));
                document.Root.Add(xWaggonDriver);

                var comment = GetComment(channel.Key);
                xWaggonDriver.Add(new XComment(comment));

                // GenerateChannelEntries fills this list with each distinct topology device of
                // this channel, in first-seen order; the RDC offsets are then built from it.
                var devices = new List<IFieldBusNode>();
                GenerateChannelEntries(devices, channel, xWaggonDriver, eniFile);
                if (IsRdc(channel))
                {
                    GenerateAdditionalOffsets(devices, xWaggonDriver);
                }
            }
        }

        private void GenerateAdditionalOffsets(IList<IFieldBusNode> devices, XElement wd)
        {
            if (_additionalOffsets == null)
            {
                _additionalOffsets = new XElement("AdditionalOffsets", new XAttribute("type", "global"));
                wd.Add(_additionalOffsets);
            }

            // An existing Input child is reused, so repeated calls add to a single list.
            var xInput = _additionalOffsets.Element("Input");
            if (xInput == null)
            {
                xInput = new XElement("Input");
                _additionalOffsets.Add(xInput);
            }

            // With no devices, the AdditionalOffsets element and its empty Input element are still
            // left in the document before returning.
            if (devices.Count <= 0)
            {
                return;
            }

            // Collects the distinct parent nodes of the devices, and all devices must sit under
            // exactly one parent. For example, two drives under one bus pass, while drives under
            // two different parents throw MadaConfigException.
            var buses = new List<IFieldBusNode>();
            foreach (var device in devices)
            {
                if (!buses.Contains(device.ParentNode))
                {
                    buses.Add(device.ParentNode);
                }
            }

            if (buses.Count > 1 || buses.Count <= 0)
            {
                throw new MadaConfigException("More than one buss is not possible here !");
            }

            var topology = MadaServices.GetControllerBusTopology(DeviceController);
            foreach (var device in devices)
            {
                // Each device gets an Offset with a fixed variable name and description. Only the
                // vendor ID, product code and topology occurrence vary, so two identical drives
                // differ only in their Occurrence value.
                IEtherCatTopologyNode node = topology.GetTopologyNode(device);

                xInput.Add(new XElement("Offset",
                new XAttribute("VendorID", device.FieldBusDescription.VendorId),
                new XAttribute("ProductCode", device.FieldBusDescription.ProductCode),
                new XAttribute("VarName", "FSoE-Drive In.Command"),
                new XAttribute("Occurrence", node.Occurrence),
                new XAttribute("WDVarDescription", "RDC-Global-Data")));
            }
        }

        private void GenerateChannelEntries(
            List<IFieldBusNode> devices,
            KeyValuePair<string, IDictionary<ChannelIoType, IList<WaggonDriverEntry>>> channel,
            XElement waggonDriverElement, XDocument eniXDocument)
        {
            // Io types are processed in enum order, so the Input and Output elements appear in a
            // stable order whatever the dictionary's order. Any io type other than Input or Output
            // throws.
            foreach (var waggonDriverChanVal in channel.Value.OrderBy(chval => chval.Key))
            {
                XElement xIo;
                switch (waggonDriverChanVal.Key)
                {
                    case ChannelIoType.Input:
                        xIo = new XElement("Input");
                        break;
                    case ChannelIoType.Output:
                        xIo = new XElement("Output");
                        break;
                    default:
                        throw new MadaConfigException("ChannelIoType is not valid");
                }

                waggonDriverElement.Add(xIo);

                var topology = MadaServices.GetControllerBusTopology(DeviceController);
                foreach (var waggonDriverEntry in waggonDriverChanVal.Value)
                {
                    IFieldBusDescription fieldBusDesc = waggonDriverEntry.FieldBusDescription;
                    // The topology node supplies both the occurrence written to the Offset and the
                    // auto-increment address used to find the variable in the ENI document.
                    IEtherCatTopologyNode node = topology.GetTopologyNode(fieldBusDesc);

                    int occurance = node.Occurrence;

                    XElement offset = GetOffsetElement(waggonDriverEntry, occurance, eniXDocument, node.AutoIncrementAddress);
                    xIo.Add(offset);

                    // Each device is recorded once, even when several entries belong to it.
                    if (!devices.Contains(node.Device))
                    {
                        devices.Add(node.Device);
                    }
                }
            }
        }

        private String GetComment(string key)
        {
            // Known channel IDs get a fixed German description. Any other ID, e.g. "130", gets
            // "Auto generated WaggonDriver for a device with the id 130".
            switch (key)
            {
                case "124":
                    return "FEBO-Positionssignal (feedback from outside)";
                case "106":
                    return "KPP-Supply Daten-Kanal 1 von KPP";
                case "101":
                    return "KSP-Daten-Kanaele von KSP";
                case "100":
                    return "CCFRDC3 Resolver Digital Converter";
                default:
                    return string.Format("Auto generated WaggonDriver for a device with the id {0}", key);
            }
        }

        private XElement GetOffsetElement(WaggonDriverEntry driverEntry, int occurance, XDocument eniXDocument, UInt16 autoIncrementAddress)
        {
            var offsetElement = new XElement("Offset");
            uint vendorId = driverEntry.FieldBusDescription.VendorId;
            uint productCode = driverEntry.FieldBusDescription.ProductCode;
            // The ENI lookup is used only when the channel variable has entry attributes and the
            // ENI document loaded. Otherwise the entry's own VariableName is written.
            var varName = driverEntry.ChannelVariable.HasEntryAttributes && eniXDocument != null
                ? WaggonDriverFileGeneratorHelper.GetVariableNameFromEniFile(driverEntry, eniXDocument, autoIncrementAddress)
                : driverEntry.ChannelVariable.VariableName;
            offsetElement.Add(new XAttribute("VendorID", vendorId));
            offsetElement.Add(new XAttribute("ProductCode", productCode));
            offsetElement.Add(new XAttribute("VarName", varName));
            offsetElement.Add(new XAttribute("Occurrence", occurance));

            return offsetElement;
        }
    }
}
