/*
 * Compares and transfers the parameter configuration of two DTM tree nodes during a fieldbus
 * merge. TransportInformation builds a parameter set from the source that keeps the target's tag,
 * hands signal transfer to the injected signal merger, and writes the parameters into the target.
 * GetDetailedDifferencesInformation first checks DTM identity and then the raw parameter XML, and
 * only then descends through network, devices, application relations, modules and submodules to
 * build nested DifferenceInformation entries, followed by signal differences. The caller's
 * predicate decides which difference types are reported. HasSameInformation runs the same checks
 * in the same order but stops at the first difference, and IsAinB reuses the one shared element
 * comparer.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml;
using System.Xml.Linq;
using Syritia.Fdt.Container;
using BelneVel.CoreUtil.FileComparing;
using BelneVel.CoreUtil.Logging;
using BelneVel.Dtms.Common;
using BelneVel.Dtms.Common.Helpers;
using BelneVel.Dtms.Common.Xml.DTMParameterSchema;
using BelneVel.Dtms.Common.Xml.FDTDataTypesSchema;
using BelneVel.Dtms.Common.Xml.FDTProfinetIOParameterSchema;
using Module = BelneVel.Dtms.Common.Xml.FDTProfinetIOParameterSchema.Module;
using BelneVel.FieldbusMerge.Interfaces;
using BelneVel.FieldbusMerge.Properties;
using BelneVel.FieldbusMerge.Utils;

namespace BelneVel.FieldbusMerge.Model.Common.MergeServices
{
    internal class MergeDeviceConfigurationService : IConfigMergeService
    {
        /// <summary>
        /// Namespace of the parameter XML; IsAinB combines it with the DtmDevice element name to
        /// find the device element under the document root.
        /// </summary>
        private static readonly XNamespace DtmParameterSchema = "x-schema:DTMParameterSchema.xml";
        private readonly MessageLogger logger;
        /// <summary>
        /// A single comparer instance serves every IsAinB call made by this service.
        /// </summary>
        private readonly FieldBusConfigComparer elementComparer = new FieldBusConfigComparer();
        private readonly IFieldBusSignalMerger signalMerger;
        /// <summary>
        /// Passed to each VariableLocalizedNameFinder created in GetDetailedDifferencesInformation,
        /// so all finders share one collector.
        /// </summary>
        private IResourceCollector resourceCollector;

        public MergeDeviceConfigurationService(IFieldBusSignalMerger signalMerger)
        {
            // Both diff methods skip the signal comparison when this is null.
            this.signalMerger = signalMerger;
            resourceCollector = new ResourceCollector();
            logger = new MessageLogger("General", "BelneVel.FieldbusMerge.Properties.Resources");
        }

        /// <summary>
        /// Transports the given information from source to target.
        /// </summary>
        /// <param name="action">The action that should be performed.</param>
        /// <param name="source">The source.</param>
        /// <param name="target">The target.</param>
        /// <returns>
        /// Returns false, if the information could not be transported.
        /// </returns>
        public bool TransportInformation(BelneVel.Merge.MergeAction action, IActiveDtmTreeNode source, IActiveDtmTreeNode target)
        {
            // Only the Transport action is handled; any other value throws.
            switch (action)
            {
                case Merge.MergeAction.Transport:
                    // Parameters are computed from both nodes' current XML before the signal
                    // transfer runs and before the target is updated.
                    DTMParameterRoot parameter = ProvideParameter(source, target);
                    signalMerger.TransferSignal(source as IDtmTreeNodeProxy, target as IDtmTreeNodeProxy);

                    // The result of Update is returned as is; the info message is logged whether
                    // or not the update succeeded.
                    bool success = target.Update(parameter);
                    logger.AddInfo("TransferedVariablesFromTo", source.DisplayName, target.DisplayName);
                    return success;
                default:
                    throw new ArgumentOutOfRangeException("action", action, null);
            }
        }

        /// <summary>
        /// Gets the component differences for the given 2 components.
        /// </summary>
        /// <param name="source">A node of the source.</param>
        /// <param name="target">A node of the target.</param>
        /// <returns>A list of the differences.</returns>
        public IEnumerable<IDifferenceInformation> GetDetailedDifferencesInformation(Predicate<DifferenceInformationType> filter, IActiveDtmTreeNode source, IActiveDtmTreeNode target)
        {
            // A node that is not a proxy gives null here and is treated like a node without a DTM.
            var dtmSource = source as IDtmTreeNodeProxy;
            var dtmTarget = target as IDtmTreeNodeProxy;

            // This is an iterator, so none of these checks run until the caller enumerates the
            // result.
            var xdtm = dtmSource?.DtmProxy;
            var ydtm = dtmTarget?.DtmProxy;

            // Only the target has a DTM, so it is reported as Added under the target DTM's name,
            // and nothing deeper is compared.
            if (xdtm == null && ydtm != null)
            {
                if (filter(DifferenceInformationType.Added))
                {
                    yield return new DifferenceInformation(ydtm.Name, DifferenceInformationType.Added);
                }
                yield break;
            }

            // Only the source has a DTM, so it is reported as Removed under the source DTM's name.
            if (xdtm != null && ydtm == null)
            {
                if (filter(DifferenceInformationType.Removed))
                {
                    yield return new DifferenceInformation(xdtm.Name, DifferenceInformationType.Removed);
                }
                yield break;
            }

            // Different DTM identity ends the comparison with one version entry. When both DTMs
            // are null, CheckDtm returns true and the parameters are still compared.
            if (CheckDtm(xdtm, ydtm) == false)
            {
                if (filter(DifferenceInformationType.Modified))
                {
                    yield return new DifferenceInformation(Resources.DiffResultVersion, DifferenceInformationType.Modified);
                }
                yield break;
            }

            // The lambda defers looking up the target's resource accessor until the finder needs
            // it.
            IVariableLocalizedNameFinder nameFinder = new VariableLocalizedNameFinder(() => VariableLocalizedNameFinder.GetResourceAccessor(target), resourceCollector);
            // Configuration-Status
            var targetConfig = target.GetParametersAsString();
            // Both parameter sets are read as XML strings for the cheap equality check; the parsed
            // roots are fetched only when they differ.
            var sourceConfig = source.GetParametersAsString();

            // Of course there are many differences between the configurations but
            // they are merged. So we find only modifications that are still relevant
            // now. That are the device modifications.
            if (HasSameConfig(sourceConfig, targetConfig) == false)
            {
                // Records whether a network or device difference was yielded; if none was, one
                // generic configuration entry is reported instead.
                bool bFound = false;
                var targetRoot = target.GetDtmParameterRoot();
                var sourceRoot = source.GetDtmParameterRoot();

                // Without a parsed root on either side no detailed comparison is possible, so only
                // the generic configuration entry is given.
                if (null == targetRoot || null == sourceRoot)
                {
                    if (filter(DifferenceInformationType.Modified))
                    {
                        yield return new DifferenceInformation(Resources.MergeNodeConfiguration, DifferenceInformationType.Modified);
                    }
                    yield break;
                }
                                
                // The target's network is passed first and the source's second, so the first
                // argument of each helper below always refers to the target. A missing bus entry
                // or device list propagates null, and the helper then returns null.
                var netInfo = GetNetworkModification(filter, targetRoot.DtmDevice.BusInformation.FirstOrDefault()?.UserDefinedBus?.pnio_DeviceList?.Network, sourceRoot.DtmDevice.BusInformation.FirstOrDefault()?.UserDefinedBus?.pnio_DeviceList?.Network, Resources.DiffResultNetwork, nameFinder);
                if (netInfo != null)
                {
                    bFound = true;
                    yield return netInfo;
                }
                
                // Target devices again come first; the device differences are grouped under one
                // modules heading.
                var devInfos = GetDevicesModifications(filter, targetRoot.DtmDevice.BusInformation.FirstOrDefault()?.UserDefinedBus?.pnio_DeviceList?.Device, sourceRoot.DtmDevice.BusInformation.FirstOrDefault()?.UserDefinedBus?.pnio_DeviceList?.Device, nameFinder);
                if (devInfos.Any())
                {
                    var difInfo = new DifferenceInformation(Resources.DiffResultModules, devInfos, DifferenceInformationType.Modified);
                    bFound = true;
                    yield return difInfo;
                }

                // The XML differed but no network or device field explains it, so a generic
                // Modified entry still signals the change.
                if (!bFound)
                {
                    if (filter(DifferenceInformationType.Modified))
                    {
                        yield return new DifferenceInformation(Resources.MergeNodeConfiguration, DifferenceInformationType.Modified);
                    }
                }
            }

            // Signals
            if (signalMerger != null)
            {
                // The caller's filter is passed on, and the two extra predicates accept
                // everything; ToList evaluates the differences once so Any and the wrapper use the
                // same list.
                var signalChanges = signalMerger.GetSignalDifferences(filter, dtmSource, dtmTarget, x => true, x => true).ToList();

                if (signalChanges.Any())
                {
                    yield return new DifferenceInformation(Resources.DiffResultSignals, signalChanges, DifferenceInformationType.Modified);
                }
            }
        }

        /// <summary>
        /// Determines whether both components have the same information.
        /// </summary>
        /// <param name="source">A node of the source.</param>
        /// <param name="target">A node of the target.</param>
        /// <returns>
        ///   <c>true</c> if both components have the same information.
        /// </returns>
        public bool HasSameInformation(IActiveDtmTreeNode source, IActiveDtmTreeNode target)
        {
            // Same order of checks as GetDetailedDifferencesInformation, but each one returns
            // false as soon as a difference is found.
            var dtmSource = source as IDtmTreeNodeProxy;
            var dtmTarget = target as IDtmTreeNodeProxy;

            var xdtm = dtmSource?.DtmProxy;
            var ydtm = dtmTarget?.DtmProxy;

            if (xdtm == null && ydtm != null)
            {
                return false;
            }

            if (xdtm != null && ydtm == null)
            {
                return false;
            }

            // Two missing DTMs pass this check, so the parameter XML is still compared.
            if (CheckDtm(xdtm, ydtm) == false)
            {
                return false;
            }

            var targetConfig = target.GetParametersAsString();
            var sourceConfig = source.GetParametersAsString();
            if (HasSameConfig(sourceConfig, targetConfig) == false)
            {
                return false;
            }

            if (signalMerger != null)
            {
                // Every difference type is accepted here, so any signal difference at all makes
                // the nodes unequal.
                var signalChanges = signalMerger.GetSignalDifferences(x => true, dtmSource, dtmTarget, x => true, x => true).ToList();
                if (signalChanges.Any())
                {
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// Equal when name, vendor, version and device type id all match. The null-conditional
        /// operators make two null proxies compare as equal.
        /// </summary>
        private static bool CheckDtm(IDtmProxy xdtm, IDtmProxy ydtm)
        {
            return xdtm?.Name == ydtm?.Name &&
                   xdtm?.Vendor == ydtm?.Vendor &&
                   xdtm?.Version == ydtm?.Version &&
                   xdtm?.DeviceTypeId == ydtm?.DeviceTypeId;
        }

        /// <summary>
        /// When the tags differ, a parsed copy of the source parameters is given the target's tag,
        /// so the target keeps its own tag after transport; for example source tag "A" and target
        /// tag "B" gives the source parameters with tag "B". When the tags match, the source's own
        /// parameter root is returned.
        /// </summary>
        private static DTMParameterRoot ProvideParameter(IActiveDtmTreeNode source, IActiveDtmTreeNode target)
        {
            DTMParameterRoot sourceParameter = DTMParameterRoot.Parse(source.GetParametersAsString());
            DTMParameterRoot targetParameter = DTMParameterRoot.Parse(target.GetParametersAsString());
            var sourceTag = sourceParameter.DtmDevice.fdt_tag;
            var targetTag = targetParameter.DtmDevice.fdt_tag;
            if (!string.Equals(sourceTag, targetTag))
            {
                sourceParameter.DtmDevice.fdt_tag = targetTag;
                return sourceParameter;
            }
            return source.GetDtmParameterRoot();
        }

        /// <summary>
        /// Compares modules slot by slot from 0 up to the highest slot number on either side; for
        /// maxima 3 and 5 this makes six calls for slots 0 to 5. Max throws on an empty ModuleList,
        /// so both lists need at least one module.
        /// </summary>
        private IEnumerable<IDifferenceInformation> GetApplicationRelationModifications(
            Predicate<DifferenceInformationType> filter, AR ar1, AR ar2, IVariableLocalizedNameFinder nameFinder)
        {
            // slots
            var modul1MaxSlots = ar1.ModuleList.Max(x => x.slotNumber);
            var modul2MaxSlots = ar2.ModuleList.Max(x => x.slotNumber);
            for (var i = 0; i <= Math.Max(modul1MaxSlots, modul2MaxSlots); i++)
            {
                var modInfo = GetModulModification(filter, ar1.ModuleList, ar2.ModuleList, i, nameFinder);
                if (modInfo != null)
                {
                    yield return modInfo;
                }
            }
        }

        /// <summary>
        /// Parameter differences are filtered by their own type and grouped under one parameters
        /// heading, which is yielded only if something is left.
        /// </summary>
        private IEnumerable<IDifferenceInformation> GetDeviceModifications(
            Predicate<DifferenceInformationType> filter, Device device1, Device device2, IVariableLocalizedNameFinder nameFinder)
        {
            var paramInfo = new DifferenceInformation(Resources.DiffResultParameters, GetDeviceParametersModifications(device1, device2, nameFinder).Where(x => filter(x.DiffType)), DifferenceInformationType.Modified);
            if (paramInfo.HasDifferences)
            {
                yield return paramInfo;
            }

            // application-relation
            var arInfo = GetApplicationRelationModifications(filter, device1.AR[0], device2.AR[0], nameFinder);
            foreach (var info in arInfo)
            {
                yield return info;
            }
        }

        /// <summary>
        /// Yields one entry per differing device field without filtering; GetDeviceModifications
        /// applies the filter to the DiffType of each entry.
        /// </summary>
        private IEnumerable<IDifferenceInformation> GetDeviceParametersModifications(Device device1, Device device2, IVariableLocalizedNameFinder nameFinder)
        {
            if (device1.multipleInterfaceSupported != device2.multipleInterfaceSupported)
            {
                yield return new DifferenceInformation(nameFinder.GetName(device1, "multipleInterfaceSupported"), device1.multipleInterfaceSupported, device2.multipleInterfaceSupported);
            }

            if (device1.startupMode != device2.startupMode)
            {
                yield return new DifferenceInformation(nameFinder.GetName(device1, "startupMode"), device1.startupMode, device2.startupMode);
            }

            // Identification
            if (HasIdentificationModifications(device1.Identification, device2.Identification))
            {
                // Identification differences are summarized as one entry with no old or new
                // values.
                yield return new DifferenceInformation(nameFinder.GetName(device1, "Identification"));
            }

            // device.AR.lenght
            if (device1.AR.Length != device2.AR.Length)
            {
                yield return new DifferenceInformation(nameFinder.GetName(device1, "AR"));
            }
        }

        /// <summary>
        /// Pairs devices by array index, driven by the first array. When it is longer, only its
        /// first extra index is reported as Added and the loop stops; for lengths 3 and 1, index 0
        /// is compared, index 1 yields an Added entry labelled with index 1, and index 2 is never
        /// visited. Extra devices in the second array yield nothing, and a null array on either
        /// side yields nothing.
        /// </summary>
        private IEnumerable<IDifferenceInformation> GetDevicesModifications(Predicate<DifferenceInformationType> filter, Device[] devices1, Device[] devices2, IVariableLocalizedNameFinder nameFinder)
        {
            if (devices1 != null && devices2 != null)
            {
                for (var i = 0; i < devices1.Length; i++)
                {
                    if (i >= devices2.Length)
                    {
                        // The label is the module resource text followed directly by the index,
                        // with no space between them.
                        yield return new DifferenceInformation($"{Resources.DiffResultModule}{i}", DifferenceInformationType.Added);
                        break;
                    }
                    var devInfo = GetDeviceModifications(filter, devices1[i], devices2[i], nameFinder);
                    foreach (var info in devInfo)
                    {
                        yield return info;
                    }
                   
                }
            }
        }

        /// <summary>
        /// Returns null when the slot is empty on both sides or nothing passes the filter. A module
        /// only in the second list is reported as Removed and one only in the first as Added, each
        /// under a "module index: name" label.
        /// </summary>
        private IDifferenceInformation GetModulModification(
            Predicate<DifferenceInformationType> filter, List<Module> moduleList1, List<Module> moduleList2, int slot, IVariableLocalizedNameFinder nameFinder)
        {
            var module1 = moduleList1.FirstOrDefault(x => x.slotNumber == slot);
            var module2 = moduleList2.FirstOrDefault(x => x.slotNumber == slot);
            if (module1 == null && module2 == null)
            {
                return null;
            }

            if (module1 == null)
            {
                return filter(DifferenceInformationType.Removed) ? new DifferenceInformation(GetModulName(module2, slot, nameFinder), DifferenceInformationType.Removed) : null;
            }

            if (module2 == null)
            {
                return filter(DifferenceInformationType.Added) ? new DifferenceInformation(GetModulName(module1, slot, nameFinder), DifferenceInformationType.Added) : null;
            }

            // The parent entry carries both module labels; child entries are added below it only
            // for differing fields.
            var modulInfo = new DifferenceInformation(GetModulName(module1, slot, nameFinder), GetModulName(module2, slot, nameFinder));
            // Field differences are collected only if the filter accepts Modified; submodules are
            // still compared below, because the subslot helper applies the filter itself.
            if (filter(DifferenceInformationType.Modified))
            {
                // Name
                if (GetModulName(module1, slot, nameFinder) != GetModulName(module2, slot, nameFinder))
                {
                    modulInfo.AddChild(new DifferenceInformation(nameFinder.GetName(module1, "fdt_name"), /*name1*/ GetModulName(module1, slot, nameFinder), /*name2*/GetModulName(module2, slot, nameFinder)));
                }

                if (module1.fdt_descriptor != module2.fdt_descriptor)
                {
                    modulInfo.AddChild(new DifferenceInformation(nameFinder.GetName(module1, "fdt_descriptor"), module1.fdt_descriptor, module2.fdt_descriptor));
                }

                if (module1.moduleIdentNumber != module2.moduleIdentNumber)
                {
                    modulInfo.AddChild(new DifferenceInformation(nameFinder.GetName(module1, "moduleIdentNumber"), module1.moduleIdentNumber, module2.moduleIdentNumber));
                }

                if (module1.moduleProperties != module2.moduleProperties)
                {
                    modulInfo.AddChild(new DifferenceInformation(nameFinder.GetName(module1, "moduleProperties"), module1.moduleProperties, module2.moduleProperties));
                }

                if (module1.slotNumber != module2.slotNumber)
                {
                    modulInfo.AddChild(new DifferenceInformation(nameFinder.GetName(module1, "slotNumber"), module1.slotNumber, module2.slotNumber));
                }
            }

            // Collects per-subslot results and is attached to the module entry only when it holds
            // differences.
            var subModules = new DifferenceInformation(Resources.DiffResultSubModules);
            // Max throws on an empty SubModuleList, so each module compared here needs at least
            // one submodule.
            var maxSubSlots1 = module1.SubModuleList.Max(x => x.subSlotNumber);
            var maxSubslots2 = module2.SubModuleList.Max(x => x.subSlotNumber);

            // subslots
            for (var sub = 1; sub <= Math.Max(maxSubSlots1, maxSubslots2); sub++)
            {
                var subMod = GetSubModulModification(filter, module1, module2, sub, nameFinder);
                if (subMod != null)
                {
                    subModules.AddChild(subMod);
                }
            }
            if (subModules.HasDifferences)
            {
                modulInfo.AddChild(subModules);
            }

            // A module with no child differences produces no entry at all.
            return modulInfo.HasDifferences ? modulInfo : null;
        }

        /// <summary>
        /// Builds the label as the module resource text, a space, the slot index, a colon and the
        /// localized module name.
        /// </summary>
        private string GetModulName(Module module, int index, IVariableLocalizedNameFinder nameFinder)
        {
            return $"{Resources.DiffResultModule} {index}: {nameFinder.GetModulName(module.fdt_name)}";
        }

        /// <summary>
        /// When either network is missing, null is returned and no network entry appears. When the
        /// filter rejects Modified, no child entries are added to the network entry.
        /// </summary>
        private IDifferenceInformation GetNetworkModification(Predicate<DifferenceInformationType> filter, Network network1, Network network2, string name, IVariableLocalizedNameFinder nameFinder)
        {
            if (network1 == null || network2 == null)
            {
                return null;
            }

            var networkInfo = new DifferenceInformation(name);
            if (filter(DifferenceInformationType.Modified))
            {
                if (network1.dynIpAddress != network2.dynIpAddress)
                {
                    networkInfo.AddChild(new DifferenceInformation(nameFinder.GetName(network1, "dynIpAddress"), network1.dynIpAddress, network2.dynIpAddress));
                }

                if (network1.extAddrSupported != network2.extAddrSupported)
                {
                    networkInfo.AddChild(new DifferenceInformation(nameFinder.GetName(network1, "extAddrSupported"), network1.extAddrSupported, network2.extAddrSupported));
                }

                // Addresses and station names are compared with
                // DifferenceHelpers.PropertiesAreEqual instead of the != operator used for the two
                // fields above.
                if (!DifferenceHelpers.PropertiesAreEqual(network1.ipAddress, network2.ipAddress))
                {
                    networkInfo.AddChild(new DifferenceInformation(nameFinder.GetName(network1, "ipAddress"), network1.ipAddress, network2.ipAddress));
                }

                if (!DifferenceHelpers.PropertiesAreEqual(network1.ipSubnetMask, network2.ipSubnetMask))
                {
                    networkInfo.AddChild(new DifferenceInformation(nameFinder.GetName(network1, "ipSubnetMask"), network1.ipSubnetMask, network2.ipSubnetMask));
                }

                if (!DifferenceHelpers.PropertiesAreEqual(network1.macAddress, network2.macAddress))
                {
                    networkInfo.AddChild(new DifferenceInformation(nameFinder.GetName(network1, "macAddress"), network1.macAddress, network2.macAddress));
                }

                if (!DifferenceHelpers.PropertiesAreEqual(network1.displayNameOfStation, network2.displayNameOfStation))
                {
                    networkInfo.AddChild(new DifferenceInformation(nameFinder.GetName(network1, "displayNameOfStation"), network1.displayNameOfStation, network2.displayNameOfStation));
                }

                if (!DifferenceHelpers.PropertiesAreEqual(network1.nameOfStation, network2.nameOfStation))
                {
                    networkInfo.AddChild(new DifferenceInformation(nameFinder.GetName(network1, "nameOfStation"), network1.nameOfStation, network2.nameOfStation));
                }
            }

            // Returned only when at least one field produced a child entry, so the caller can
            // treat null as "no network change".
            return networkInfo.HasDifferences ? networkInfo : null;
        }

        private string GetSubModuleName(SubModule subModule, IVariableLocalizedNameFinder nameFinder)
        {
            return nameFinder.GetSubModulName(subModule.fdt_name);
        }

        /// <summary>
        /// Follows the same pattern as GetModulModification for one subslot: missing on one side
        /// gives Removed or Added when the filter allows it.
        /// </summary>
        private IDifferenceInformation GetSubModulModification(
            Predicate<DifferenceInformationType> filter, Module module1, Module module2, int slotIndex, IVariableLocalizedNameFinder nameFinder)
        {
            var subMod1 = module1.SubModuleList.FirstOrDefault(x => x.subSlotNumber == slotIndex);
            var subMod2 = module2.SubModuleList.FirstOrDefault(x => x.subSlotNumber == slotIndex);
            if (subMod1 == null && subMod2 == null)
            {
                return null;
            }

            if (subMod1 == null)
            {
                return filter(DifferenceInformationType.Removed) ? new DifferenceInformation(GetSubModuleName(subMod2, nameFinder), DifferenceInformationType.Removed) : null;
            }

            if (subMod2 == null)
            {
                return filter(DifferenceInformationType.Added) ? new DifferenceInformation(GetSubModuleName(subMod1, nameFinder), DifferenceInformationType.Added) : null;
            }

            // Detects a change by serializing both submodules to XML and comparing the documents;
            // the entry names both submodules but does not list the fields that differ.
            if (filter(DifferenceInformationType.Modified))
            {
                var comparer = new XmlComparer();
                var xmlTextElement1 = GetXmlText(subMod1);
                var xmlTextElement2 = GetXmlText(subMod2);
                if (!comparer.Compare(XDocument.Parse(xmlTextElement1), XDocument.Parse(xmlTextElement2)))
                {
                    return new DifferenceInformation(GetSubModuleName(subMod1, nameFinder), GetSubModuleName(subMod2, nameFinder));
                }
            }
            return null;
        }

        /// <summary>
        /// Serializes an IXmlWritable into a string for XDocument.Parse.
        /// </summary>
        private string GetXmlText(IXmlWritable xmlWritable)
        {
            using (var stringWriter = new StringWriter())
            {
                // The writer is disposed before the string is read, so its buffered output is
                // flushed into the StringWriter first.
                using (var xmlwriter = XmlWriter.Create(stringWriter))
                {
                    xmlWritable.WriteXml(xmlwriter);
                }
                return stringWriter.ToString();
            }
        }

        /// <summary>
        /// True if the version information or any of the four identification fields differ; the
        /// version check runs first and short-circuits the rest.
        /// </summary>
        private bool HasIdentificationModifications(Identification ident1, Identification ident2)
        {
            return HasVersionInfoModifications(ident1.fdt_VersionInformation, ident2.fdt_VersionInformation) ||
                   ident1.fdt_deviceTypeId != ident2.fdt_deviceTypeId ||
                   ident1.fdt_manufacturerId != ident2.fdt_manufacturerId ||
                   ident1.localIndex != ident2.localIndex ||
                   ident1.infoText != ident2.infoText;
        }

        /// <summary>
        /// Determines whether the given parameter indicate the same configuration.
        /// </summary>
        /// <param name="sourceParameterxml">The source configuration.</param>
        /// <param name="targetParameterXml">The target configuration.</param>
        /// <returns><c>true</c> if configurations are the same.</returns>
        private bool HasSameConfig(string sourceParameterxml, string targetParameterXml)
        {
            // An empty string on either side only counts as the same when both are empty; for
            // example an empty source and a non-empty target give false.
            if (string.IsNullOrEmpty(targetParameterXml) || string.IsNullOrEmpty(sourceParameterxml))
            {
                return string.IsNullOrEmpty(targetParameterXml) && string.IsNullOrEmpty(sourceParameterxml);
            }
            // Each document is checked against the other, so equality holds in both directions
            // whether or not CompareElements is symmetric.
            return IsAinB(sourceParameterxml, targetParameterXml) && IsAinB(targetParameterXml, sourceParameterxml);
        }

        /// <summary>
        /// The read and write access values and the date are compared together with their Specified
        /// flags, so a change in a flag alone also counts as a modification.
        /// </summary>
        private bool HasVersionInfoModifications(VersionInformation version1, VersionInformation version2)
        {
            return version1.readAccess != version2.readAccess ||
                   version1.readAccessSpecified != version2.readAccessSpecified ||
                   version1.writeAccess != version2.writeAccess ||
                   version1.writeAccessSpecified != version2.writeAccessSpecified ||
                   version1.name != version2.name ||
                   version1.vendor != version2.vendor ||
                   version1.version != version2.version ||
                   version1.dateSpecified != version2.dateSpecified ||
                   version1.date != version2.date ||
                   version1.descriptor != version2.descriptor;
        }

        /// <summary>
        /// Parses both strings and compares only their DtmDevice elements, passing b's element
        /// first. A missing root or DtmDevice element gives null to the comparer.
        /// </summary>
        private bool IsAinB(string a, string b)
        {
            var targetDocument = XDocument.Parse(b);
            var sourceDocument = XDocument.Parse(a);

            var targetDtmDevice = targetDocument.Root?.Element(DtmParameterSchema + nameof(DTMParameterRoot.DtmDevice));
            var sourceDtmDevice = sourceDocument.Root?.Element(DtmParameterSchema + nameof(DTMParameterRoot.DtmDevice));
            return elementComparer.CompareElements(targetDtmDevice, sourceDtmDevice);           
        }
    }
}
