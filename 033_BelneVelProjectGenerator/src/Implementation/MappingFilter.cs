/*
 * Static queries over a project's mapping list. They pick mappings by type, MappingType or base
 * SAP id, and choose the single safety mapping by priority. They throw project-generator
 * exceptions when a required set is missing or ambiguous. ReturnBaseDtmMappings also sets safety
 * flags on the DTM mappings it returns, using the safety mapping chosen by ReturnSafetyMapping.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using JetBrains.Annotations;

using BelneVel.CoreUtil.ExceptionHandling;
using BelneVel.ProjectGenerator.Mappings;
using BelneVel.SafetyConfig.Common;

namespace BelneVel.ProjectGenerator.Implementation
{
    public static class MappingFilter
    {
        public static bool AnyMappingMatched(string prerequisites, IEnumerable<Mapping> mappings)
        {
            // Each ;-separated entry is trimmed and compared exactly with mapping Ids, so "0200;
            // 0210" matches if any mapping Id is 0200 or 0210.
            return prerequisites.Split(';').Any(s => mappings.Any(m => m.Id == s.Trim()));
        }

        public static List<DtmMapping> ReturnBaseDtmMappings(IList<Mapping> fullMappingList)
        {
            // Keeps the DtmMapping entries, except those that are also TopologyMapping, in their
            // original order.
            var filteredMappingList = fullMappingList.OfType<DtmMapping>().ToList().Where(dtmMapping => !(dtmMapping is TopologyMapping)).ToList();

            // This can throw when a robot mapping exists but the safety mappings are missing or
            // tie in priority as ReturnSafetyMapping checks them.
            SafetyMapping safetyMapping = ReturnSafetyMapping(fullMappingList.ToList());

            // Without a robot mapping, no safety mapping is chosen and the flags on the DTM
            // mappings are left unchanged.
            if (safetyMapping != null)
            {
                foreach (var m in filteredMappingList)
                {
                    // The flag is written both ways, so a different safety mapping Id sets it back
                    // to false.
                    if (m is EIpComDtmMapping)
                    {
                        (m as EIpComDtmMapping).ActivateLocalSafetySlave = safetyMapping.Id == "CIPSafetyCustomerInterface";
                    }

                    if (m is PNetComDtmMapping)
                    {
                        (m as PNetComDtmMapping).ActivateDeviceStack = safetyMapping.Id == "ProfiSafeCustomerInterface";
                    }
                }
            }

            return filteredMappingList;
        }

        public static ElementMapping ReturnCabinetMapping([NotNull] IEnumerable<ElementMapping> fullMappingList)
        {
            if (fullMappingList == null)
            {
                throw new ArgumentNullException(nameof(fullMappingList));
            }

            // Returns null when no element has MappingType Cabinet; the first match wins.
            return fullMappingList.FirstOrDefault(em => em.MappingType == MappingType.Cabinet);
        }

        public static List<ElementMapping> ReturnElementMappings(IEnumerable<Mapping> fullMappingList)
        {
            return fullMappingList.OfType<ElementMapping>().ToList();
        }

        public static ElementMapping ReturnKssMapping([NotNull] IEnumerable<ElementMapping> fullMappingList)
        {
            if (fullMappingList == null)
            {
                throw new ArgumentNullException(nameof(fullMappingList));
            }

            // Matches SystemSoftwareRelease, the same test as ReturnSystemSoftwareReleaseMapping,
            // so both return the same element.
            return fullMappingList.FirstOrDefault(em => em.MappingType == MappingType.SystemSoftwareRelease);
        }

        public static SafetyMapping ReturnSafetyMapping(IList<Mapping> mappings)
        {
            List<SafetyMapping> safetyMappingList = mappings.OfType<SafetyMapping>().ToList();

            // The robot check comes first, so a project without a robot gets null and a warning
            // even when no safety mapping exists.
            if (!mappings.Any(m => m.MappingType == MappingType.Robot))
            {
                LogHelper.WriteWarning("No kinematic machine defined in project, set safety parameters suppressed",
                    152);

                return null;
            }

            if (safetyMappingList.Count == 0)
            {
                throw MessageHelper.CreateException(
                    ExceptionSource.ProjectGenerator,
                    ProjectGeneratorErrorCode.SafetyMappingIsMissing);
            }

            // Keeps the lowest Priority and throws if the current best equals the next one.
            // Priorities 3, 1, 2 give 1. Priorities 2, 1, 2 also give 1 without an error, because
            // the second 2 is compared only with 1.
            SafetyMapping result = safetyMappingList[0];

            for (var i = 1; i < safetyMappingList.Count; i++)
            {
                SafetyMapping next = safetyMappingList[i];

                if (result.Priority == next.Priority)
                {
                    throw MessageHelper.CreateException(
                        ExceptionSource.ProjectGenerator,
                        ProjectGeneratorErrorCode.SafetyParametersNotUnique);
                }

                if (result.Priority > next.Priority)
                {
                    result = next;
                }
            }

            return result;
        }

        public static ElementMapping ReturnSystemSoftwareReleaseMapping([NotNull] IEnumerable<ElementMapping> fullMappingList)
        {
            if (fullMappingList == null)
            {
                throw new ArgumentNullException(nameof(fullMappingList));
            }

            return fullMappingList.FirstOrDefault(em => em.MappingType == MappingType.SystemSoftwareRelease);
        }

        public static List<TopologyMapping> ReturnTopologyMappings(IEnumerable<Mapping> fullMappingList)
        {
            // Returns only ComDTM topology mappings, sorted by ascending Priority; OrderBy keeps
            // input order for equal priorities.
            return fullMappingList.OfType<TopologyMapping>()
                .Where(m => m.MappingType == MappingType.ComDTM).OrderBy(y => y.Priority).ToList();
        }

        public static ElementMapping ReturnTrafoMapping([NotNull] IEnumerable<ElementMapping> fullMappingList)
        {
            if (fullMappingList == null)
            {
                throw new ArgumentNullException(nameof(fullMappingList));
            }

            return fullMappingList.FirstOrDefault(em => em.MappingType == MappingType.Transformer);
        }

        public static List<Mapping> ReturnWaggonDriverMappings(IEnumerable<Mapping> fullMappingList)
        {
            // Materialises the sequence once so the several passes below do not enumerate it
            // again.
            IList<Mapping> list = fullMappingList as IList<Mapping> ?? fullMappingList.ToList();

            // Base ids are compared, so both 0200.01 and a plain 0200 match; exactly three matches
            // are required.
            var filteredList = list.Where(em => IdHelper.GetBaseSapId(em.Id) == "0200" ||
                                                IdHelper.GetBaseSapId(em.Id) == "0210" ||
                                                IdHelper.GetBaseSapId(em.Id) == "0240"
                                          ).ToList();

            if (filteredList.Count != 3)
            {
                throw MessageHelper.CreateException(
                    ExceptionSource.ProjectGenerator,
                    ProjectGeneratorErrorCode.WaggonDriverConfigInvalid);
            }

            // An optional 1110 mapping is appended; only the first such mapping is taken.
            Mapping additionalAxis = list.FirstOrDefault(em => IdHelper.GetBaseSapId(em.Id) == "1110");

            if (additionalAxis != null)
            {
                filteredList.Add(additionalAxis);
            }

            // Rejects repeats such as 0200.01, 0200.02 and 0210.01, which pass the count of three
            // but share the base 0200.
            if (!IdHelper.ContainsUniqueBaseIds(filteredList.Select(wdm => wdm.Id).ToList()))
            {
                throw MessageHelper.CreateException(
                    ExceptionSource.ProjectGenerator,
                    ProjectGeneratorErrorCode.WaggonDriverConfigInvalid);
            }

            return filteredList;
        }

        internal static TopologieElement GetKrc4PrimaryTopologyElement(IEnumerable<Mapping> fullMappingList)
        {
            foreach (TopologyMapping topologyMapping in ReturnTopologyMappings(fullMappingList))
            {
                // Walks the topology mappings in priority order, skipping root elements and
                // elements without a mapping; the first match is returned, or null when none is
                // found.
                foreach (TopologieElement topologieElement in topologyMapping.Topologie.Where(item => !item.IsRootElement() && item.Mapping != default(ElementMapping)))
                {
                    if (IsKrc4Primary(topologieElement.Mapping))
                    {
                        return topologieElement;
                    }
                }
            }

            return default(TopologieElement);
        }

        internal static bool IsKrc4Primary(ElementMapping mapping)
        {
            try
            {
                // Both parameters must be present; otherwise false is returned without trying the
                // catalog fallback.
                if (!mapping.Parameters.ContainsKey("vendorId") || !mapping.Parameters.ContainsKey("productCode"))
                {
                    return false;
                }

                // Both accept decimal or 0x/#x hex text, so 0x10 and 16 normalise to the same
                // number.
                uint vendorId = IdHelper.NormalizeDtmId(mapping.Parameters["vendorId"]);
                uint productCode = IdHelper.NormalizeDtmId(mapping.Parameters["productCode"]);

                return vendorId == SafetyConfigConstants.LandaliaSettingsVendorId && productCode == SafetyConfigConstants.Krc4PrimaryProductCode;
            }
            catch (Exception)
            {
                // Any exception in the lookup or parsing, such as unparsable id text, falls back
                // to a case-insensitive match on the catalog element name.
                LogHelper.WriteWarning(
                    "Can not determine mapping by Parameters 'vendorId' and 'productCode'. Fallback: Try to find by CatalogElement 'KRC4 Roboter Primary'",
                    54);

                return mapping.CatalogElement.Equals("KRC4 Roboter Primary", StringComparison.InvariantCultureIgnoreCase);
            }
        }
    }
}
