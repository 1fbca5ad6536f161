/*
 * Compares and merges EtherNetIP device DTM data between a source and a target, either as tree
 * nodes or as DTM proxies. It works in three layers: device properties (view-data XML parsed into
 * tag-keyed parameter dictionaries), device configuration (through IConfigurationManagement), and
 * the "FDT" parameter XML. Signals form a fourth layer, handled only by the tree-node methods and
 * only when a signal merger was given. HasSameInformation and GetDetailedDifferencesInformation
 * check DTM identity (name, vendor, device type) and then each layer. TransportInformation copies
 * data only for Replace: properties and configuration first, then FDT parameters, then signals.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml;
using System.Xml.Linq;
using Syritia.Atom;
using Syritia.Fdt.Container;
using Interop;
using Interop.LandaliaEIPDTMInterfaces;
using Jigfdt.Fdt100;
using BelneVel.Atoms.Device;
using BelneVel.CoreUtil.Logging;
using BelneVel.Dtms.Common.Helpers;
using BelneVel.FieldbusMerge.Interfaces;
using BelneVel.FieldbusMerge.Model.Common;
using BelneVel.FieldbusMerge.Model.EtherNetIP;
using BelneVel.FieldbusMerge.Properties;
using BelneVel.FieldbusMerge.Utils;
using BelneVel.Merge;
using IDtmParameter = Jigfdt.Fdt100.IDtmParameter;

namespace BelneVel.FieldbusMerge.Model.EtherNetIP.MergeServices
{
    internal class MergeEtherNetIpDeviceConfigurationService : IConfigMergeService
    {
        /// <summary>
        /// IsAinB looks for the DtmDevice element only under this namespace, so parameter XML that
        /// uses a different namespace yields a null element.
        /// </summary>
        private static readonly XNamespace DtmParameterSchema = "x-schema:DTMParameterSchema.xml";

        /// <summary>
        /// Used only by IsAinB to compare the two DtmDevice elements.
        /// </summary>
        private readonly FieldBusConfigComparer elementComparer = new FieldBusConfigComparer();
        private readonly IMessageLogger logger;
        private readonly IFieldBusSignalMerger signalMerger;

        public MergeEtherNetIpDeviceConfigurationService(IFieldBusSignalMerger signalMerger)
        {
            this.signalMerger = signalMerger;
            // Used only for the info message written at the end of a successful tree-node
            // transfer.
            logger = new MessageLogger("General",
                "BelneVel.FieldbusMerge.Properties.Resources");
        }

        /// <summary>
        /// Returns false without copying anything when the action isn't Replace or the target isn't
        /// an IDtmTreeNodeProxy. The order matters: the FDT parameter check runs after the property
        /// and configuration transfer, so it reads the target's updated state.
        /// </summary>
        public bool TransportInformation(MergeAction action, IActiveDtmTreeNode source, IActiveDtmTreeNode target)
        {
            if (action == MergeAction.Replace)
            {
                var targetDtmTreeNode = target as IDtmTreeNodeProxy;
                if (targetDtmTreeNode == null)
                {
                    return false;
                }

                // A difference in either properties or configuration triggers the whole transfer.
                // Each step inside it skips itself when its own layer already matches.
                if (!HasSameDeviceProperties(source, target) || !HasSameDeviceConfig(source, target))
                {
                    TransferDeviceConfigurations(source, target);
                }

                var targetParameterList = target.GetParametersAsString();
                var sourceParameterList = source.GetParametersAsString();
                if (!HasSameConfig(sourceParameterList, targetParameterList))
                {
                    var freshDtmParameter = target.GetDtmInstance as IDtmParameter;
                    var oldDtmParameter = source.GetDtmInstance as IDtmParameter;
                    if (freshDtmParameter != null && oldDtmParameter != null)
                    {
                        // Copies the whole "FDT" parameter set. When either DTM lacks
                        // IDtmParameter nothing is copied, but the target's pending modifications
                        // are still applied.
                        freshDtmParameter.SetParameters("FDT", oldDtmParameter.GetParameters("FDT"));
                    }

                    (target.GetDtmInstance as IDTMInstanceDataAdministration)?.ApplyModificationsToInstanceDataSet();
                }

                if (signalMerger != null)
                {
                    var sourceDtmTreeNode = source as IDtmTreeNodeProxy;
                    if (!signalMerger.HasSameSignal(sourceDtmTreeNode, targetDtmTreeNode))
                    {
                        // Builds the source–target map from the two proxies, using each node's
                        // Nodes as the child selector, and hands it to the signal merger for the
                        // transfer.
                        var deviceMap = MergeSourceTargetMap<IDtmTreeNodeProxy, IDtmTreeNodeProxy>.CreateMap(
                            source as IDtmTreeNodeProxy,
                            targetDtmTreeNode,
                            x => x,
                            x => x.Nodes);
                        signalMerger.TransferSignal(deviceMap);
                    }
                }

                // Reached only on the Replace path after every transfer step has run.
                logger.AddInfo("TransferedConfigurationFromTo", source.DisplayName,
                    target.DisplayName);
                return true;
            }

            return false;
        }

        /// <summary>
        /// Runs lazily, so nothing is compared until the result is enumerated. A DTM identity
        /// mismatch adds one configuration entry but does not stop the later checks. The filter is
        /// applied only to property differences and to the signal merger, not to configuration
        /// entries.
        /// </summary>
        public IEnumerable<IDifferenceInformation> GetDetailedDifferencesInformation(
            Predicate<DifferenceInformationType> filter, IActiveDtmTreeNode source, IActiveDtmTreeNode target)
        {
            var dtmSource = source as IDtmTreeNodeProxy;
            var dtmTarget = target as IDtmTreeNodeProxy;

            var xdtm = dtmSource?.DtmProxy;
            var ydtm = dtmTarget?.DtmProxy;
            if (!CheckDtm(xdtm, ydtm))
            {
                // Evaluation continues after this entry, so mismatched DTMs can still list
                // configuration, property and signal entries.
                yield return new DifferenceInformation(Resources.DiffResultConfiguration);
            }

            if (!HasSameDeviceConfig(source, target))
            {
                foreach (var differenceInformation in GetConfigDifferences(source, target))
                {
                    yield return differenceInformation;
                }
            }
            else
            {
                var targetParameterList = target.GetParametersAsString();
                var sourceParameterList = source.GetParametersAsString();
                // FDT parameters are checked only when the device configurations match.
                // Configuration differences are already listed in detail by the other branch.
                if (!HasSameConfig(sourceParameterList, targetParameterList))
                {
                    yield return new DifferenceInformation(Resources.DiffResultConfiguration);
                }
            }

            // The device name falls back to the target's display name when the source isn't a
            // proxy. It labels the whole-device Added or Removed entries.
            foreach (var differenceInformation in GetDeviceDifferentProperties(source, target,
                (dtmSource != null) ? dtmSource.DisplayName : dtmTarget?.DisplayName).Where(x => filter(x.DiffType)))
            {
                yield return differenceInformation;
            }

            if (signalMerger != null && !signalMerger.HasSameSignal(dtmSource, dtmTarget))
            {
                // All signal differences are wrapped in one Changed entry. Both predicates passed
                // to the merger accept every item.
                yield return
                    new DifferenceInformation(Resources.DiffResultSignals,
                        signalMerger.GetSignalDifferences(filter, dtmSource, dtmTarget, x =>
                        {
                            return true;
                        }, x =>
                        {
                            return true;
                        }), DifferenceInformationType.Changed);
            }
        }

        /// <summary>
        /// Stops at the first mismatch, checking in order: DTM identity, configuration and
        /// properties, FDT parameter XML, then signals. The signal check is skipped when no merger
        /// is set.
        /// </summary>
        public bool HasSameInformation(IActiveDtmTreeNode source, IActiveDtmTreeNode target)
        {
            var xdtm = (source as IDtmTreeNodeProxy)?.DtmProxy;
            var ydtm = (target as IDtmTreeNodeProxy)?.DtmProxy;
            if (!CheckDtm(xdtm, ydtm))
            {
                return false;
            }

            if (!HasSameDeviceConfig(source, target) || !HasSameDeviceProperties(source, target))
            {
                return false;
            }

            var targetParameterList = target.GetParametersAsString();
            var sourceParameterList = source.GetParametersAsString();
            if (!HasSameConfig(sourceParameterList, targetParameterList))
            {
                return false;
            }

            if ((signalMerger != null) &&
                !signalMerger.HasSameSignal(source as IDtmTreeNodeProxy, target as IDtmTreeNodeProxy))
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Mirrors the tree-node overload on the proxies' encapsulated DTM objects, but without the
        /// target type check, signal transfer or log entry. Both proxies must be non-null, because
        /// EncapsulatedObject is read before the action is checked.
        /// </summary>
        public bool TransportInformation(MergeAction action, IDtmProxy dtmProxySource, IDtmProxy dtmProxyTarget)
        {
            var source = dtmProxySource.EncapsulatedObject;
            var endcapuslatedObject = dtmProxyTarget.EncapsulatedObject;
            if (action == MergeAction.Replace)
            {
                var deviceProperties = source as IDeviceProperties;
                var deviceProperties2 = endcapuslatedObject as IDeviceProperties;
                if (!HasSameDeviceProperties(deviceProperties, deviceProperties2) ||
                    !HasSameDeviceConfig(source as IConfigurationManagement,
                        endcapuslatedObject as IConfigurationManagement))
                {
                    TransferDeviceConfigurations(source as IDeviceProperties,
                        endcapuslatedObject as IDeviceProperties);
                }

                var targetParameterList = dtmProxyTarget.GetParametersAsString();
                var sourceParameterList = dtmProxySource.GetParametersAsString();
                if (!HasSameConfig(sourceParameterList, targetParameterList))
                {
                    var freshDtmParameter = endcapuslatedObject as IDtmParameter;
                    var oldDtmParameter = source as IDtmParameter;
                    if (freshDtmParameter != null && oldDtmParameter != null)
                    {
                        freshDtmParameter.SetParameters("FDT", oldDtmParameter.GetParameters("FDT"));
                    }

                    (endcapuslatedObject as IDTMInstanceDataAdministration)?.ApplyModificationsToInstanceDataSet();
                }

                return true;
            }

            return false;
        }

        /// <summary>
        /// Compares Name, Vendor and DeviceTypeId through null-conditional access. Two null proxies
        /// therefore match, and one null proxy matches only if all three values of the other are
        /// null.
        /// </summary>
        private static bool CheckDtm(IDtmProxy xdtm, IDtmProxy ydtm)
        {
            if (xdtm?.Name == ydtm?.Name && (xdtm?.Vendor == ydtm?.Vendor))
            {
                return xdtm?.DeviceTypeId == ydtm?.DeviceTypeId;
            }

            return false;
        }

        /// <summary>
        /// Passes the source's configuration XML to the target's GetConfigModification and turns
        /// the parsed modifications into entries. Yields nothing when either side lacks
        /// IConfigurationManagement or GetConfigModification returns false.
        /// </summary>
        private static IEnumerable<IDifferenceInformation> GetConfigDifferences(IActiveDtmTreeNode source,
            IActiveDtmTreeNode target)
        {
            var sourceConfig = source.GetDtmInstance as IConfigurationManagement;
            var targetConfig = target.GetDtmInstance as IConfigurationManagement;
            if ((sourceConfig != null) && (targetConfig != null))
            {
                sourceConfig.GetConfig(out var xmlFresh);
                if (targetConfig.GetConfigModification(xmlFresh, out var xmlModifications))
                {
                    var parameters = EthernetIpModificationParser.ParseFromXmlString(xmlModifications);

                    foreach (var differenceInformation in
                        EthernetIpModificationsExtractor.GetDifferentElements(parameters))
                    {
                        yield return differenceInformation;
                    }
                }
            }
        }

        /// <summary>
        /// Tags only in source are Added and tags only in target are Removed, so direction is from
        /// source into target. Equal stored values yield nothing. Example: source {1:"5"} and
        /// target {1:"", 2:"x"} give tag 1 Added with the source's displayed value, and tag 2
        /// Removed.
        /// </summary>
        private static IEnumerable<IDifferenceInformation> GetDifferentElements(
            Dictionary<uint, EtherNetIpParameter> source, Dictionary<uint, EtherNetIpParameter> target)
        {
            foreach (var sourceParameter in source)
            {
                if (!target.TryGetValue(sourceParameter.Key, out var targetParameter))
                {
                    yield return new DifferenceInformation(sourceParameter.Value.Name,
                        DifferenceInformationType.Added);
                }
                else if (!string.Equals(targetParameter.StoredValue, sourceParameter.Value.StoredValue))
                {
                    // A null value and an empty value are unequal under string.Equals, but both
                    // count as empty here. So null against "" is reported as Added, not as a
                    // change.
                    if (string.IsNullOrEmpty(targetParameter.StoredValue))
                    {
                        yield return new DifferenceInformation(sourceParameter.Value.Name,
                            sourceParameter.Value.DisplayedValue,
                            DifferenceInformationType.Added);
                    }
                    else if (string.IsNullOrEmpty(sourceParameter.Value.StoredValue))
                    {
                        yield return new DifferenceInformation(sourceParameter.Value.Name,
                            targetParameter.DisplayedValue,
                            DifferenceInformationType.Removed);
                    }
                    else
                    {
                        // When both stored values are set and differ, one entry holds the target's
                        // name and value as the old side and the source's as the new side.
                        yield return new DifferenceInformation(
                            $"{targetParameter.Name} {targetParameter.DisplayedValue}",
                            $"{sourceParameter.Value.Name} {sourceParameter.Value.DisplayedValue}");
                    }
                }
            }

            foreach (var targetParameter in target)
            {
                if (!source.TryGetValue(targetParameter.Key, out var sourceParameter))
                {
                    yield return new DifferenceInformation(targetParameter.Value.Name,
                        DifferenceInformationType.Removed);
                }
            }
        }

        /// <summary>
        /// Keys one ControlData node by its "tag" attribute parsed as uint, and a later node with
        /// the same tag overwrites the earlier one. A missing tag attribute, a non-numeric tag, or
        /// an exception from the EtherNetIpParameter constructor causes the node to be skipped.
        /// </summary>
        private static void GetParameterToDic(XmlNode xmlNode, Dictionary<uint, EtherNetIpParameter> retVal)
        {
            try
            {
                if ((xmlNode.Attributes != null) &&
                    uint.TryParse(xmlNode.Attributes["tag"].Value, out var key))
                {
                    retVal[key] = new EtherNetIpParameter(xmlNode);
                }
            }
            catch
            {
                // ignored
            }
        }

        private IEnumerable<IDifferenceInformation> GetDeviceDifferentProperties(IActiveDtmTreeNode source,
            IActiveDtmTreeNode target, string devName)
        {
            return GetDeviceDifferentProperties(source.GetDtmInstance as IDeviceProperties,
                target.GetDtmInstance as IDeviceProperties, devName);
        }

        /// <summary>
        /// Runs lazily. When neither side has IDeviceProperties it yields nothing; when only the
        /// source lacks them, one Removed entry for the device; when only the target lacks them,
        /// one Added entry.
        /// </summary>
        private IEnumerable<IDifferenceInformation> GetDeviceDifferentProperties(IDeviceProperties source,
            IDeviceProperties target, string devName)
        {
            var parSource = GetDeviceParameters(source);
            var parTarget = GetDeviceParameters(target);
            if ((parSource == null) && (parTarget == null))
            {
            }
            else if (parSource == null)
            {
                yield return new DifferenceInformation(devName, DifferenceInformationType.Removed);
            }
            else if (parTarget == null)
            {
                yield return new DifferenceInformation(devName, DifferenceInformationType.Added);
            }
            else
            {
                foreach (var differenceInformation in GetDifferentElements(parSource, parTarget))
                {
                    yield return differenceInformation;
                }
            }
        }

        /// <summary>
        /// Returns null only when the DTM lacks IDeviceProperties, and callers read null as "no
        /// properties". View data without ControlData nodes gives an empty dictionary instead.
        /// </summary>
        private Dictionary<uint, EtherNetIpParameter> GetDeviceParameters(IDeviceProperties deviceProperties)
        {
            if (deviceProperties == null)
            {
                return null;
            }

            deviceProperties.GetDevicePropertiesViewData(out var xmlString);
            return GetParameterDic(xmlString);
        }

        private Dictionary<uint, EtherNetIpParameter> GetParameterDic(string xml)
        {
            var xmlDocument = new XmlDocument();
            // LoadXml throws on empty or malformed view data, and nothing here catches it, so the
            // exception reaches the comparing or transferring caller.
            xmlDocument.LoadXml(xml);
            var retVal = new Dictionary<uint, EtherNetIpParameter>();
            var list = xmlDocument.SelectNodes("//ViewData/ControlData");
            // The early return gives the same empty dictionary the loop would produce for an empty
            // node list.
            if ((list != null) && (list.Count == 0))
            {
                return retVal;
            }

            if (list != null)
            {
                foreach (XmlNode node in list)
                {
                    if (node != null)
                    {
                        GetParameterToDic(node, retVal);
                    }
                }
            }

            return retVal;
        }

        /// <summary>
        /// Two empty strings count as equal, while one empty and one non-empty count as different.
        /// Otherwise the DtmDevice elements are compared in both directions, so a comparer that
        /// only checks containment still requires full equality.
        /// </summary>
        private bool HasSameConfig(string sourceParameterxml, string targetParameterXml)
        {
            if (string.IsNullOrEmpty(targetParameterXml) || string.IsNullOrEmpty(sourceParameterxml))
            {
                return string.IsNullOrEmpty(targetParameterXml) && string.IsNullOrEmpty(sourceParameterxml);
            }

            return IsAinB(sourceParameterxml, targetParameterXml) && IsAinB(targetParameterXml, sourceParameterxml);
        }

        /// <summary>
        /// Both absent counts as the same, and only one present counts as different. Otherwise the
        /// target's configuration XML is passed to the source's CompareConfig.
        /// </summary>
        private bool HasSameDeviceConfig(IConfigurationManagement devSourceConfig,
            IConfigurationManagement devTargetConfig)
        {
            if ((devSourceConfig == null) && (devTargetConfig == null))
            {
                return true;
            }

            if ((devSourceConfig == null) || (devTargetConfig == null))
            {
                return false;
            }

            devTargetConfig.GetConfig(out var xml2);
            return devSourceConfig.CompareConfig(xml2);
        }

        private bool HasSameDeviceConfig(IActiveDtmTreeNode source, IActiveDtmTreeNode target)
        {
            var sourceConfig = source.GetDtmInstance as IConfigurationManagement;
            var targetConfig = target.GetDtmInstance as IConfigurationManagement;
            return HasSameDeviceConfig(sourceConfig, targetConfig);
        }

        /// <summary>
        /// Properties match when no difference entry is produced. The name is empty because only
        /// the presence of an entry matters. A null source with a non-null target yields Removed,
        /// so they don't match.
        /// </summary>
        private bool HasSameDeviceProperties(IDeviceProperties source, IDeviceProperties target)
        {
            return !GetDeviceDifferentProperties(source, target, string.Empty).Any();
        }

        private bool HasSameDeviceProperties(IActiveDtmTreeNode source, IActiveDtmTreeNode target)
        {
            return HasSameDeviceProperties(source.GetDtmInstance as IDeviceProperties,
                target.GetDtmInstance as IDeviceProperties);
        }

        /// <summary>
        /// Parses b before a and throws on malformed XML. If either root has no DtmDevice element
        /// in DtmParameterSchema, null is passed to the comparer.
        /// </summary>
        private bool IsAinB(string a, string b)
        {
            var doc = XDocument.Parse(b);
            var doc2 = XDocument.Parse(a);
            var element = doc.Root?.Element(DtmParameterSchema + "DtmDevice");
            var element2 = doc2.Root?.Element(DtmParameterSchema + "DtmDevice");
            return elementComparer.CompareElements(element, element2);
        }

        /// <summary>
        /// Writes every source tag's stored value to the target, not only the values that differ.
        /// The writes happen between BeginWork and EndWork when the target supports
        /// IEdsManagerAdministration, and modifications are applied before EndWork.
        /// </summary>
        private void SetDeviceParameters(IDeviceProperties target, Dictionary<uint, EtherNetIpParameter> sourceParamDic)
        {
            var key = target as IEdsManagerAdministration;
            key?.BeginWork();
            if (target != null)
            {
                foreach (var sourceParameter in sourceParamDic)
                {
                    target.SetDevicePropertiesEngineerValue(sourceParameter.Key, sourceParameter.Value.StoredValue);
                }
            }

            (target as IDTMInstanceDataAdministration)?.ApplyModificationsToInstanceDataSet();
            key?.EndWork();
        }

        private void TransferDeviceConfig(IConfigurationManagement source, IConfigurationManagement target)
        {
            // Copies only when both sides exist and their configurations differ, and only if the
            // target's IsCompatible returns the string "0". Otherwise the configuration is left
            // unchanged without any report.
            if (!HasSameDeviceConfig(source, target) && (source != null) && (target != null))
            {
                source.GetConfig(out var xmlConfig);
                if (target.IsCompatible(xmlConfig).Equals("0"))
                {
                    // The out value from SetConfig is discarded.
                    target.SetConfig(xmlConfig, out _);
                    (target as IDTMInstanceDataAdministration)?.ApplyModificationsToInstanceDataSet();
                }
            }
        }

        private void TransferDeviceConfig(IActiveDtmTreeNode source, IActiveDtmTreeNode target)
        {
            TransferDeviceConfig(source.GetDtmInstance as IConfigurationManagement,
                target.GetDtmInstance as IConfigurationManagement);
        }

        /// <summary>
        /// Properties are written before configuration. The target's instance data modifications
        /// are published once, after both steps have applied theirs.
        /// </summary>
        private void TransferDeviceConfigurations(IDeviceProperties source, IDeviceProperties target)
        {
            TransferDeviceProperties(source, target);
            TransferDeviceConfig(source as IConfigurationManagement, target as IConfigurationManagement);
            (target as IDTMInstanceDataAdministration)?.PublishInstanceDataSetModifications();
        }

        private void TransferDeviceConfigurations(IActiveDtmTreeNode source, IActiveDtmTreeNode target)
        {
            TransferDeviceProperties(source, target);
            TransferDeviceConfig(source, target);
            (target.GetDtmInstance as IDTMInstanceDataAdministration)?.PublishInstanceDataSetModifications();
        }

        private void TransferDeviceProperties(IActiveDtmTreeNode source, IActiveDtmTreeNode target)
        {
            TransferDeviceProperties(source.GetDtmInstance as IDeviceProperties,
                target.GetDtmInstance as IDeviceProperties);
        }

        private void TransferDeviceProperties(IDeviceProperties source, IDeviceProperties target)
        {
            // GetDeviceParameters is null when the source has no IDeviceProperties, so nothing is
            // copied in that case.
            if ((source != null) && !HasSameDeviceProperties(source, target))
            {
                // The source is non-null here, so the dictionary is never null when passed to
                // SetDeviceParameters.
                var sourceParamDic = GetDeviceParameters(source);
                SetDeviceParameters(target, sourceParamDic);
            }
        }
    }
}
