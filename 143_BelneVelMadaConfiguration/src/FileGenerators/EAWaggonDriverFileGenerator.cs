using System;
using System.Collections.Generic;
using System.Globalization;
using System.Xml.Linq;
using JetBrains.Annotations;
using BelneVel.Atoms.Device;
using BelneVel.AtomsServices.Algorithms.Topology;
using BelneVel.AtomsServices.Interfaces;
using BelneVel.CodeGeneration;
using BelneVel.MadaConfiguration.Database;
using BelneVel.MadaConfiguration.Exceptions;
using BelneVel.MadaConfiguration.Interfaces;
using BelneVel.MadaConfiguration.Parsing;

namespace BelneVel.MadaConfiguration.FileGenerators
{
    /// <summary>
    /// <para>Generator for eniCAT based waggon.dat</para>
    /// <para>
    /// The WaggonDriverConfig.xml defines a section called WaggonDriver which is referenced by a fieldbus device configuration entry in the $CONFIG.DAT, e.g.:
    /// $FBD[17].BUSNAME="CfCoreWaggonDriver"
    /// The bus name has to have similarity with the WaggonDriver id from the WaggonDriverConfig.xml that contains the IO-mapping.
    /// This file contains the fieldbus device parameters, but no mapping on process level.
    /// </para>
    /// <para>
    /// Note that in contrast to CfCore waggon driver, this generator gets its input from MADA.db
    /// whereas the CFCore driver gets it from CFCase.Development.xml.
    /// </para>
    /// </summary>
    public class EAWaggonDriverFileGenerator : MadaFileGenerator
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="EAWaggonDriverFileGenerator" /> class.
        /// </summary>
        /// <param name="madaFileGeneratorFactory">Provides subgenerator instances.</param>
        /// <param name="madaFileFileModel">The mada file model to add generated content to.</param>
        /// <param name="parametersFactory">A factory for retrieving function parameters for calculating values needed in the waggon.dat</param>
        /// <param name="environmentContext">Context to provide information about the generation environment.</param>
        public EAWaggonDriverFileGenerator(IMadaFileGeneratorFactory madaFileGeneratorFactory, IMadaFileModel madaFileFileModel, IParametersFactory parametersFactory, IEnvironmentContext environmentContext) : base(madaFileGeneratorFactory, madaFileFileModel, parametersFactory, environmentContext)
        {
        }

        /// <summary>
        /// List of waggonDriverExtenders, cf. <see cref="IWaggonDriverExtender" />
        /// Is filled after construction by autofac.
        /// </summary>
        public IList<IWaggonDriverExtender> WaggonDriverExtenders { get; internal set; }

        /// <summary>
        /// The waggon driver file is generated through constant values and with variables get set by various other configurations
        /// that stem from the controller- and robot structure built into the LHC and the TeachPad.
        /// </summary>
        /// <param name="platformModel">Needed for access to the eni_cat.xml</param>
        public void GenerateMadaFile(IPlatformModel platformModel)
        {
            // Keyed by IO driver id, then by the swapped channel IO type; each list keeps channels
            // in tree walk order, which later decides the FastMeasureChannel numbering.
            var waggonDriverChannels = new Dictionary<string, IDictionary<ChannelIoType, IList<WaggonDriverEntry>>>();

            var controllerBus = MadaServices.GetControllerBus(DeviceController);
            if (controllerBus == null)
            {
                // The return only runs if the throw helper ever returns without throwing; the
                // recursion below needs a non-null root node.
                GeneratorExceptions.ThrowControllerBusNotFound(DeviceController);
                return;
            }

            // The dictionary must be complete before writing, because each WaggonDriver element is
            // built from one full driver entry.
            FillWaggonDriverChannels(waggonDriverChannels, controllerBus);

            WriteDataToFile(waggonDriverChannels, platformModel);
        }

        private void AddWaggonDriverExtenderOffsets(string waggonDriverId, XElement driverElement)
        {
            // The extender list is set after construction, so it can still be null here; in that
            // case no extra offsets are added.
            if (WaggonDriverExtenders == null)
            {
                return;
            }

            foreach (var extender in WaggonDriverExtenders)
            {
                foreach (var additionalOffset in extender.AddOffsets(waggonDriverId))
                {
                    // Validation comes before the duplicate check because IsExistingEntry calls
                    // VarName.Equals, which would throw on a null VarName.
                    AssertValidElement(additionalOffset);

                    // Offsets already written from the database win, so an extender cannot add a
                    // second copy of the same offset.
                    if (IsExistingEntry(driverElement, additionalOffset))
                    {
                        continue;
                    }

                    // create XML element for wagonDriverOffset
                    var offsetElement = new XElement("Offset");
                    offsetElement.Add(new XAttribute("VendorID", additionalOffset.VendorID));
                    offsetElement.Add(new XAttribute("ProductCode", additionalOffset.ProductCode));
                    offsetElement.Add(new XAttribute("VarName", additionalOffset.VarName));
                    offsetElement.Add(new XAttribute("Occurrence", additionalOffset.Occurrence));
                    offsetElement.Add(new XAttribute("Length", additionalOffset.Length));

                    // Any type other than Input goes to Output; None cannot reach this line
                    // because AssertValidElement rejects it.
                    var offsetElementName = additionalOffset.Type == WaggonDriverOffsetType.Input ? "Input" : "Output";
                    var ioElement = driverElement.Element(offsetElementName);

                    if (ioElement == null)
                    {
                        // When created here the element is appended, not put first, so with only
                        // extender outputs the Output element can come before a later Input.
                        ioElement = new XElement(offsetElementName);
                        driverElement.Add(ioElement);
                    }

                    // add entry to document
                    ioElement.Add(offsetElement);
                }
            }
        }

        private void AssertValidElement([NotNull] WaggonDriverOffset offsetElement)
        {
            if (offsetElement == null)
            {
                throw new ArgumentNullException(nameof(offsetElement));
            }

            // IsExistingEntry and the element name choice treat None as Output, so it is rejected
            // here rather than filed under Output.
            if (offsetElement.Type == WaggonDriverOffsetType.None)
            {
                throw new InvalidOperationException("Offset element must have a valid Type");
            }

            if (string.IsNullOrEmpty(offsetElement.VarName))
            {
                throw new InvalidOperationException("VarName must not be empty");
            }
        }

        private bool IsExistingEntry(XElement driverElement, WaggonDriverOffset additionalOffset)
        {
            // This must use the same Input/Output choice as the insertion code, or duplicates in
            // the other section would be missed.
            var offsetElementName = additionalOffset.Type == WaggonDriverOffsetType.Input ? "Input" : "Output";
            var ioElement = driverElement.Element(offsetElementName);

            if (ioElement == null)
            {
                return false;
            }

            foreach (var offsetElement in ioElement.Elements("Offset"))
            {
                var vendorId = offsetElement.Attribute("VendorID");

                // The values are compared as text in invariant culture, the same form XAttribute
                // writes, so a numeric 1 matches the attribute "1".
                if (vendorId == null || !additionalOffset.VendorID.ToString(CultureInfo.InvariantCulture).Equals(vendorId.Value))
                {
                    continue;
                }

                var productCode = offsetElement.Attribute("ProductCode");

                if (productCode == null || !additionalOffset.ProductCode.ToString(CultureInfo.InvariantCulture).Equals(productCode.Value))
                {
                    continue;
                }

                var occurrence = offsetElement.Attribute("Occurrence");

                // Occurrence separates identical devices on the bus, so the same variable on a
                // second identical module is not treated as a duplicate.
                if (occurrence == null || !additionalOffset.Occurrence.ToString(CultureInfo.InvariantCulture).Equals(occurrence.Value))
                {
                    continue;
                }

                var varName = offsetElement.Attribute("VarName");

                // The VarName comparison is ordinal and case-sensitive, so "Out1" and "out1" count
                // as different entries.
                if (varName != null && additionalOffset.VarName.Equals(varName.Value))
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Entry point function for recursion of TF controller (and whatever else is in FBD field).
        /// Finding the Wagon Driver Channels in all Field buses is a bit complex. We have to collect information from multiple places:
        /// FieldBusDevices build the top level element that constitutes the eniCAT.
        /// Branches are given through Couplers(Beckhoff terminology).
        /// The axis- and IO-modules are referenced with the LoadDescriptionId attribute.
        /// The ChannelDescriptions are given in the MADA.db in an XML format.
        /// The channel names are used to fill the Key attribute in the WaggonDriverEntries.
        /// The DrivingTechnologies given in the MADA.db are matched against the Driving Technologies read from the ETCMS_Config.xml in the RC
        /// </summary>
        /// <param name="waggonDriverChannels"></param>
        /// <param name="node"></param>
        private void FillWaggonDriverChannels(Dictionary<string, IDictionary<ChannelIoType, IList<WaggonDriverEntry>>> waggonDriverChannels, IFieldBusNode node)
        {
            // Nodes with no database info add no channels, but their children are still walked
            // below.
            var info = MadaDataBase.GetFieldBusDeviceInfo(node.FieldBusDescription);
            if (info != null)
            {
                foreach (var channel in info.Channels)
                {
                    // Channels are skipped by type id alone, so no driver entry is ever created
                    // for them on such controllers.
                    if (channel.Type.Id == "FastMeasuring" && !MadaServices.IsFastMeasuringEnabled(DeviceController))
                    {
                        // NOTE: Skip fast measurement channels on machines where it's not enabled
                        continue;
                    }

                    // NOTE: A channel must have a corresponding IO driver in MADA.db in order to be relevant for the waggon.dat.
                    foreach (var driver in MadaDataBase.GetDriversForChannel(DriverType.Io, channel.Type))
                    {
                        IDictionary<ChannelIoType, IList<WaggonDriverEntry>> entry;

                        // NOTE: DrivingTechnologies are given in MADA.db, but the IDs read from ETCMS_Config must match them!
                        if (!waggonDriverChannels.ContainsKey(driver.Id))
                        {
                            // A driver shared by several channels gets one dictionary, so all its
                            // channels go under one WaggonDriver element.
                            waggonDriverChannels.Add(driver.Id, new Dictionary<ChannelIoType, IList<WaggonDriverEntry>>());
                        }

                        entry = waggonDriverChannels[driver.Id];

                        foreach (var channelVariable in channel.ChannelVariables)
                        {
                            ChannelIoType counterpartChannelIoType;

                            // NOTE: Since WaggonDriverConfig.xml separates Inputs and Outputs in different elements,
                            // the Inputs and Outputs of embedded buses module channels have to be swapped if they are used for IO modules;
                            // because channels for embedded modules are considered inputs
                            // while in MADA.db they are considered outputs!
                            switch (channel.IoType)
                            {
                                case ChannelIoType.Input:
                                    // Input and Output are deliberately swapped; None stays None,
                                    // and AddInputsAndOutputs later throws on it.
                                    counterpartChannelIoType = ChannelIoType.Output;
                                    break;
                                case ChannelIoType.Output:
                                    counterpartChannelIoType = ChannelIoType.Input;
                                    break;
                                default:
                                    counterpartChannelIoType = ChannelIoType.None;
                                    break;
                            }

                            if (!entry.ContainsKey(counterpartChannelIoType))
                            {
                                entry.Add(counterpartChannelIoType, new List<WaggonDriverEntry>());
                            }

                            var ioEntries = entry[counterpartChannelIoType];
                            // One entry is made per channel variable and per matching driver, so a
                            // channel with two drivers appears under both.
                            var ioEntry = new WaggonDriverEntry(node.FieldBusDescription, channel.Type.Id, -1, channelVariable);
                            ioEntries.Add(ioEntry);
                        }
                    }
                }
            }

            foreach (var childNode in node.ChildNodes)
            {
                FillWaggonDriverChannels(waggonDriverChannels, childNode);
            }
        }

        private void AddInputsAndOutputs(IDictionary<ChannelIoType, IList<WaggonDriverEntry>> waggonDriverChannel, XElement driverElement, XDocument eniXDocument)
        {
            // NOTE: 1) the channel variables of a device found in the MADA homedir @ Config/Module/<ModuleName>
            //          are located in an arbitrary order.
            //       2) the Ecat file for simulated machines does not contain module driving technologies
            //       3) on real machines the Ecat file can contain references to ChannelVariables that are not in the MADA.db
            //       Consequence: WaggonDriverEntries cannot be linked to a single location (index) of a file
            var topology = MadaServices.GetControllerBusTopology(DeviceController);
            // Dictionary order decides the element order, but an Input element is still moved
            // first when it is created.
            foreach (var driverChannel in waggonDriverChannel)
            {
                string ioReference;

                if (driverChannel.Key == ChannelIoType.Input)
                {
                    ioReference = "Input";
                }
                else if (driverChannel.Key == ChannelIoType.Output)
                {
                    ioReference = "Output";
                }
                else
                {
                    // A None key here comes from a channel whose IoType was neither Input nor
                    // Output in the database.
                    throw new MadaConfigException("Unknown channel type");
                }

                // NOTE: there will be one element each for all miscellaneous IO modules
                var ioElement = driverElement.Element(ioReference);
                if (ioElement == null)
                {
                    ioElement = new XElement(ioReference);

                    // NOTE: must be the first element per WaggonDriver element
                    if (ioReference == "Input")
                    {
                        // Input goes before any Output or other child that is already there.
                        driverElement.AddFirst(ioElement);
                    }
                    else
                    {
                        driverElement.Add(ioElement);
                    }
                }

                // The index i counts entries within this driver and direction list, so C5
                // fast-measure names are numbered 1, 2, ... in collection order.
                for (var i = 0; i < driverChannel.Value.Count; ++i)
                {
                    var driverEntry = driverChannel.Value[i];
                    var vendorId = driverEntry.FieldBusDescription.VendorId;
                    var productCode = driverEntry.FieldBusDescription.ProductCode;
                    var length = driverEntry.ChannelVariable.Length;
                    // topologyNode is dereferenced below without a null check, so every collected
                    // device must exist in the controller bus topology.
                    var topologyNode = topology.GetTopologyNode(driverEntry.FieldBusDescription);

                    // NOTE: is sometimes null
                    var driverType = driverEntry.ChannelVariable.BitVarDescription;

                    // NOTE: parameter needed only with bitVarDescription. Addition missing from Entries of <Offset> blocks of .db file.
                    var bitOffset = driverEntry.ChannelVariable.BitOffset;

                    // NOTE: the variable name given in the ChannelType has to be substituted with the variable name used by the ETCMS_Config.xml
                    // if there are matching attributes (VendorId, ProductCode, Length, BitOffset).
                    string variableName;
                    // Without a loaded ENI document the database variable name is used instead of
                    // the name resolved from the ENI file.
                    if (driverEntry.ChannelVariable.HasEntryAttributes && eniXDocument != null)
                    {
                        variableName = WaggonDriverFileGeneratorHelper.GetVariableNameFromEniFile(driverEntry, eniXDocument, topologyNode.AutoIncrementAddress);
                    }
                    else
                    {
                        variableName = driverEntry.ChannelVariable.VariableName;
                    }

                    var offsetElement =
                        new XElement("Offset",
                            new XAttribute("VendorID", vendorId),
                            new XAttribute("ProductCode", productCode),
                            new XAttribute("VarName", variableName),
                            new XAttribute("Occurrence", topologyNode.Occurrence));

                    // A length of zero or less leaves the Length attribute out.
                    if (length > 0)
                    {
                        offsetElement.Add(new XAttribute("Length", length));
                    }

                    // A negative bit offset means no bit offset, so the attribute is left out;
                    // zero is still written.
                    if (bitOffset >= 0)
                    {
                        offsetElement.Add(new XAttribute("BitOffset", bitOffset));
                    }

                    if (driverType != null)
                    {
                        // On C5 controllers the database description is replaced by a numbered
                        // name, for example the third entry becomes "FastMeasureChannel 3".
                        if (driverType.Contains("FastMeasureChannel") && DeviceController.ControllerType.Contains("C5"))
                        {
                            driverType = $"FastMeasureChannel {i + 1}";
                        }

                        offsetElement.Add(new XAttribute("WDVarDescription", driverType));
                    }

                    ioElement.Add(offsetElement);
                }
            }
        }

        private void WriteDataToFile(Dictionary<string, IDictionary<ChannelIoType, IList<WaggonDriverEntry>>> channels, IPlatformModel platformModel)
        {
            // The target path must match GetPath(ConfigFiles.EaWaggonDriver) in FilePathProvider.
            var waggonDriverConfigFile = new EAWaggonDriverConfigFile(@"Config:\User\Common\Mada\EAWaggonDriverConfig.xml");
            waggonDriverConfigFile.Manifest = new ExternalFileManifest()
            {
                ElementType = "Config",
                ActionParameter = @"Config:\User\Common\Mada\EAWaggonDriverConfig.xml",
                AdditionType = ExternalFileAdditionType.MoveToConfigFolder
            };
            var xmlRoot = waggonDriverConfigFile.Document.Root;

            // The version element is added before any WaggonDriver element, so it is always the
            // first child of the root.
            var version = GetVersion(DeviceController);
            xmlRoot.Add(version.ToXElement());

            XDocument eniXDocument = null;

            // A load failure is only logged; generation goes on with a null document and falls
            // back to database variable names.
            try
            {
                eniXDocument = WaggonDriverFileGeneratorHelper.GetEniFile(platformModel);
            }
            catch (Exception ex)
            {
                this.Logger.Error("CfCoreWaggonDriver generator. Failed to load generated ecatms_config.xml!!!", ex.Message);
            }

            // NOTE: the copies of the waggon drivers, are to address the ControllerInterfaces through the process time interface of CFCore.
            foreach (var waggonDriverChannel in channels)
            {
                // The database offsets are written first so that the extenders' duplicate check
                // can see them.
                var driverElement = new XElement("WaggonDriver", new XAttribute("ID", waggonDriverChannel.Key));
                xmlRoot.Add(driverElement);

                AddInputsAndOutputs(waggonDriverChannel.Value, driverElement, eniXDocument);
                AddWaggonDriverExtenderOffsets(waggonDriverChannel.Key, driverElement);
            }

            MadaFileModel.AddFile(waggonDriverConfigFile);
        }
    }
}
