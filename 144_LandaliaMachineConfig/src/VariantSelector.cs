using System;
using System.Collections.Generic;
using System.Linq;
using Landalia.MachineConfig.Model;

namespace Landalia.MachineConfig
{
    /// <summary>
    /// Classs that decides wich variant of a machine to chose for a target. Handles the compatability checks and different firmware versions.
    /// </summary>
    public static class VariantSelector
    {
        /// <summary>
        /// These lists are built once. A criterion passes when any check in its list passes. The
        /// order of checks inside a list never changes the result, because Any only stops early.
        /// </summary>
        private readonly static List<CompatibilityCheck> ControllerGenerationCompatibilityChecks = GetControllerGenerationCompatibilityChecks();
        private readonly static List<CompatibilityCheck> FirmwareTypeCompatibilityChecks = GetFirmwareTypeCompatibilityChecks();
        private readonly static List<CompatibilityCheck> FirmwareVersionCompatibilityChecks = GetFirmwareVersionCompatibilityChecks();
        private readonly static List<CompatibilityCheck> SupplyVoltageCompatibilityChecks = GetSupplyVoltageCompatibilityChecks();

        /// <summary>
        /// All checks share one signature so each criterion can keep its checks in a list. A check
        /// may ignore the arguments it does not need.
        /// </summary>
        private delegate bool CompatibilityCheck(MachineVariantInformation variant, MachineVariantIdentifier variantIdentifier, TargetIdentifier target);

        #region Machine Extensions

        /// <summary>
        /// Gets the variant for an machine respecting the compatability of the given target.
        /// </summary>
        public static MachineVariant GetVariant(this Machine machine, TargetIdentifier target)
        {
            return machine.GetVariant(target, VariantSelectionMode.InlcludeCompatible);
        }

        /// <summary>
        /// Gets the variant for an machine respecting the compatability and selection mode of the given target.
        /// </summary>
        public static MachineVariant GetVariant(this Machine machine, TargetIdentifier target, VariantSelectionMode selectionMode)
        {
            return machine.Variants.GetVariant(target, selectionMode);
        }

        /// <summary>
        /// Gets the variant for an machine respecting the compatability of the given target.
        /// </summary>
        public static MachineVariant GetVariant(this IEnumerable<MachineVariant> variants, TargetIdentifier target)
        {
            return variants.GetVariant(target, VariantSelectionMode.InlcludeCompatible);
        }

        /// <summary>
        /// Gets the variant for an machine respecting the compatability of the given target.
        /// </summary>
        public static MachineVariant GetVariant(this IEnumerable<MachineVariant> variants, TargetIdentifier target, VariantSelectionMode selectionMode)
        {
            MachineVariant bestCandidate = null;
            // Sorting by identifier makes the result repeatable, whatever order the input comes
            // in. The identifier type must be comparable for the default ordering.
            foreach (var variant in variants.OrderBy(v => v.GetIdentifier()))
            {
                var variantInformation = variant.ToMachineVariantInformation();

                // The first exact match in identifier order wins at once, even when a compatible
                // candidate was found before it.
                if (MatchesExactCriteria(variantInformation, target))
                {
                    return variant;
                }
                else if (selectionMode == VariantSelectionMode.InlcludeCompatible && bestCandidate == null)
                {
                    // Only the first compatible variant is kept. It is returned only if no exact
                    // match follows.
                    if (MatchesCriteriaWithCompatibility(variantInformation, target))
                    {
                        bestCandidate = variant;
                    }
                }
            }

            // Null when nothing matches, and also for an empty sequence.
            return bestCandidate;
        }

        /// <summary>
        /// Gets the variant for an machine respecting the compatability of the given target.
        /// </summary>
        public static MachineVariantInformation GetVariant(this MachineInformation machine, TargetIdentifier target)
        {
            return machine.GetVariant(target, VariantSelectionMode.InlcludeCompatible);
        }

        /// <summary>
        /// Gets the variant for an machine respecting the compatability and selection mode of the given target.
        /// </summary>
        public static MachineVariantInformation GetVariant(this MachineInformation machine, TargetIdentifier target, VariantSelectionMode selectionMode)
        {
            return machine.Variants.GetVariant(target, selectionMode);
        }

        /// <summary>
        /// Gets the variant for an machine respecting the compatability of the given target.
        /// </summary>
        public static MachineVariantInformation GetVariant(this IEnumerable<MachineVariantInformation> variants, TargetIdentifier target)
        {
            return variants.GetVariant(target, VariantSelectionMode.InlcludeCompatible);
        }

        /// <summary>
        /// Gets the variant for an machine respecting the compatability of the given target.
        /// </summary>
        public static MachineVariantInformation GetVariant(this IEnumerable<MachineVariantInformation> variants, TargetIdentifier target, VariantSelectionMode selectionMode)
        {
            MachineVariantInformation bestCandidate = null;
            // Same selection rules as the MachineVariant overload, applied to the information
            // objects directly.
            foreach (var variantInformation in variants.OrderBy(v => v.GetIdentifier()))
            {
                if (MatchesExactCriteria(variantInformation, target))
                {
                    return variantInformation;
                }
                else if (selectionMode == VariantSelectionMode.InlcludeCompatible && bestCandidate == null)
                {
                    if (MatchesCriteriaWithCompatibility(variantInformation, target))
                    {
                        bestCandidate = variantInformation;
                    }
                }
            }

            return bestCandidate;
        }

        /// <summary>
        /// Gets a sorted list of variants for the given target that respects the compatability. Exact matches come first.
        /// </summary>
        public static IList<MachineVariant> GetVariants(this Machine machine, TargetIdentifier target)
        {
            return machine.GetVariants(target, VariantSelectionMode.InlcludeCompatible);
        }

        /// <summary>
        /// Gets a sorted list of variants for the given target that respects the compatability and selection mode. Exact matches come first.
        /// </summary>
        public static IList<MachineVariant> GetVariants(this Machine machine, TargetIdentifier target, VariantSelectionMode selectionMode)
        {
            return machine.Variants.GetVariants(target, selectionMode);
        }

        /// <summary>
        /// Gets a sorted list of variants for the given target that respects the compatability. Exact matches come first.
        /// </summary>
        public static IList<MachineVariant> GetVariants(this IEnumerable<MachineVariant> variants, TargetIdentifier target)
        {
            return variants.GetVariants(target, VariantSelectionMode.InlcludeCompatible);
        }

        /// <summary>
        /// Gets a sorted list of variants for the given target that respects the compatability and selection mode. Exact matches come first.
        /// </summary>
        public static IList<MachineVariant> GetVariants(this IEnumerable<MachineVariant> variants, TargetIdentifier target, VariantSelectionMode selectionMode)
        {
            var filteredVariants = new List<MachineVariant>();
            var compatibleVatiant = new List<MachineVariant>();
            // First pass: split the sorted variants into exact matches and the rest. Both lists
            // keep identifier order.
            foreach (var variant in variants.OrderBy(v => v.GetIdentifier()))
            {
                var variantInformation = variant.ToMachineVariantInformation();

                if (MatchesExactCriteria(variantInformation, target))
                {
                    filteredVariants.Add(variant);
                }
                else
                {
                    compatibleVatiant.Add(variant);
                }
            }

            // In ExactMatch mode the non-exact variants are dropped without being tested.
            if (selectionMode == VariantSelectionMode.ExactMatch)
            {
                return filteredVariants;
            }

            foreach (var variant in compatibleVatiant)
            {
                var variantInformation = variant.ToMachineVariantInformation();

                // Only the non-exact variants are tested here. Exact matches are not added twice,
                // so each variant appears at most once.
                if (MatchesCriteriaWithCompatibility(variantInformation, target))
                {
                    filteredVariants.Add(variant);
                }
            }

            // Exact matches come first, then compatible ones, each group in identifier order.
            // Empty when nothing fits.
            return filteredVariants;
        }

        /// <summary>
        /// Gets a sorted list of variants for the given target that respects the compatability. Exact matches come first.
        /// </summary>
        public static IList<MachineVariantInformation> GetVariants(this MachineInformation machine, TargetIdentifier target)
        {
            return machine.GetVariants(target, VariantSelectionMode.InlcludeCompatible);
        }

        /// <summary>
        /// Gets a sorted list of variants for the given target that respects the compatability and selection mode. Exact matches come first.
        /// </summary>
        public static IList<MachineVariantInformation> GetVariants(this MachineInformation machine, TargetIdentifier target, VariantSelectionMode selectionMode)
        {
            return machine.Variants.GetVariants(target, selectionMode);
        }

        /// <summary>
        /// Gets a sorted list of variants for the given target that respects the compatability. Exact matches come first.
        /// </summary>
        public static IList<MachineVariantInformation> GetVariants(this IEnumerable<MachineVariantInformation> variants, TargetIdentifier target)
        {
            return variants.GetVariants(target, VariantSelectionMode.InlcludeCompatible);
        }

        /// <summary>
        /// Gets a sorted list of variants for the given target that respects the compatability and selection mode. Exact matches come first.
        /// </summary>
        public static IList<MachineVariantInformation> GetVariants(this IEnumerable<MachineVariantInformation> variants, TargetIdentifier target, VariantSelectionMode selectionMode)
        {
            var filteredVariants = new List<MachineVariantInformation>();
            var compatibleVatiant = new List<MachineVariantInformation>();
            // Same two-pass ordering as the MachineVariant overload.
            foreach (var variantInformation in variants.OrderBy(v => v.GetIdentifier()))
            {
                if (MatchesExactCriteria(variantInformation, target))
                {
                    filteredVariants.Add(variantInformation);
                }
                else
                {
                    compatibleVatiant.Add(variantInformation);
                }
            }

            if (selectionMode == VariantSelectionMode.ExactMatch)
            {
                return filteredVariants;
            }

            foreach (var variantInformation in compatibleVatiant)
            {
                if (MatchesCriteriaWithCompatibility(variantInformation, target))
                {
                    filteredVariants.Add(variantInformation);
                }
            }

            return filteredVariants;
        }
        #endregion

        #region Variant Extensions
        /// <summary>
        /// Checks if the varint is compatible with the given target.
        /// </summary>
        public static bool IsCompatibleWith(this MachineVariant variant, TargetIdentifier target)
        {
            return variant.ToMachineVariantInformation().IsCompatibleWith(target);
        }

        /// <summary>
        /// Checks if the varint is compatible with the given target.
        /// </summary>
        public static bool IsCompatibleWith(this MachineVariant variant, TargetIdentifier target, VariantSelectionMode selectionMode)
        {
            return variant.ToMachineVariantInformation().IsCompatibleWith(target, selectionMode);
        }

        /// <summary>
        /// Checks if the varint is compatible with the given target.
        /// </summary>
        public static bool IsCompatibleWith(this MachineVariantInformation variant, TargetIdentifier target)
        {
            return variant.IsCompatibleWith(target, VariantSelectionMode.InlcludeCompatible);
        }

        /// <summary>
        /// Checks if the varint is compatible with the given target.
        /// </summary>
        public static bool IsCompatibleWith(this MachineVariantInformation variant, TargetIdentifier target, VariantSelectionMode selectionMode)
        {
            // Any mode other than ExactMatch uses the compatible rules, which also accept exact
            // matches.
            if (selectionMode == VariantSelectionMode.ExactMatch)
            {
                return MatchesExactCriteria(variant, target);
            }
            else
            {
                return MatchesCriteriaWithCompatibility(variant, target);
            }

        }

        /// <summary>
        /// Gets the compatibility index of a machine variant for a target identifier.
        /// </summary>
        public static int GetCompatibilityIndex(this Machine machine, MachineVariant variant, TargetIdentifier target)
        {
            return machine.Variants.GetCompatibilityIndex(variant, target);
        }

        /// <summary>
        /// Gets the compatibility index of a machine variant for a target identifier.
        /// </summary>
        public static int GetCompatibilityIndex(this IEnumerable<MachineVariant> variants, MachineVariant variant, TargetIdentifier target)
        {
            // The ranking always includes compatible variants, whatever mode the caller uses
            // elsewhere. An index of 0 means the variant would be chosen by GetVariant.
            var filteredVariants = variants.GetVariants(target);
            var variantIdentifier = variant.GetIdentifier();

            var index = 0;
            foreach (var candidate in filteredVariants)
            {
                // With duplicate identifiers, the position of the first one is returned.
                if (candidate.GetIdentifier() == variantIdentifier)
                {
                    return index;
                }

                index++;
            }

            // -1 means the variant is not in the filtered list, either because it does not fit the
            // target or because it is not in the collection.
            return -1;
        }

        /// <summary>
        /// Gets the compatibility index of a machine variant for a target identifier.
        /// </summary>
        public static int GetCompatibilityIndex(this MachineInformation machine, MachineVariantInformation variant, TargetIdentifier target)
        {
            return machine.Variants.GetCompatibilityIndex(variant, target);
        }

        /// <summary>
        /// Gets the compatibility index of a machine variant for a target identifier.
        /// </summary>
        public static int GetCompatibilityIndex(this IEnumerable<MachineVariantInformation> variants, MachineVariantInformation variant, TargetIdentifier target)
        {
            // Same ranking as the MachineVariant overload: exact matches first, then compatible
            // ones.
            var filteredVariants = variants.GetVariants(target);
            var variantIdentifier = variant.GetIdentifier();

            var index = 0;
            foreach (var candidate in filteredVariants)
            {
                if (candidate.GetIdentifier() == variantIdentifier)
                {
                    return index;
                }

                index++;
            }

            return -1;
        }

        #endregion

        #region Compatibility Handling

        private static List<CompatibilityCheck> GetControllerGenerationCompatibilityChecks()
        {
            return new List<CompatibilityCheck>
            {
                 ExactControllerGenerationCheck,
                 PinkControllerGenerationCheck
            };
        }

        private static List<CompatibilityCheck> GetFirmwareTypeCompatibilityChecks()
        {
            return new List<CompatibilityCheck>
            {
                 ExactFirmwareTypeCheck,
                 KssOrVssFirmwareTypeCheck,
                 PinkFirmwareTypeCheck
            };
        }

        private static List<CompatibilityCheck> GetFirmwareVersionCompatibilityChecks()
        {
            return new List<CompatibilityCheck>
            {
                 ExactVersionCheck,
                 VersionKss8685To83Check,
                 VersionSunrise86To20Check,
                 PinkVersionCheck
            };
        }

        /// <summary>
        /// Supply voltage has no fallback. A differing voltage rules the variant out in both modes.
        /// </summary>
        private static List<CompatibilityCheck> GetSupplyVoltageCompatibilityChecks()
        {
            return new List<CompatibilityCheck>
            {
                 ExactSupplyVoltageCheck
            };
        }

        /// <summary>
        /// Each criterion is tested only when the target sets it. None, a null version and version
        /// 0.0 all mean "no constraint". A target with nothing set therefore matches every variant
        /// exactly.
        /// </summary>
        private static bool MatchesExactCriteria(MachineVariantInformation variant, TargetIdentifier target)
        {
            // Check criteria if given.
            var variantIdentifier = variant.GetIdentifier();

            if (target.ControllerGeneration != ControllerGeneration.None && !ExactControllerGenerationCheck(variant, variantIdentifier, target))
            {
                return false;
            }

            if (target.FirmwareType != FirmwareType.None && !ExactFirmwareTypeCheck(variant, variantIdentifier, target))
            {
                return false;
            }

            // Version 0.0 counts as unspecified, just like null. Only Major and Minor take part,
            // so a target of 8.6.3 matches a variant of 8.6.0.
            if (target.FirmwareVersion != null && !target.FirmwareVersion.IsVersion(0, 0) && !ExactVersionCheck(variant, variantIdentifier, target))
            {
                return false;
            }

            if (target.SupplyVoltage != SupplyVoltage.None && !ExactSupplyVoltageCheck(variant, variantIdentifier, target))
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// The criteria are judged separately. A variant passes only if every criterion the target
        /// sets finds at least one passing check. Different checks may pass for different criteria.
        /// Every exact match also passes here, because each list starts with its exact check.
        /// </summary>
        private static bool MatchesCriteriaWithCompatibility(MachineVariantInformation variant, TargetIdentifier target)
        {
            // Check criteria if given.
            var identifier = variant.GetIdentifier();

            if (target.ControllerGeneration != ControllerGeneration.None && !ControllerGenerationCompatibilityChecks.Any(m => m(variant, identifier, target)))
            {
                return false;
            }

            if (target.FirmwareType != FirmwareType.None && !FirmwareTypeCompatibilityChecks.Any(m => m(variant, identifier, target)))
            {
                return false;
            }

            if (target.FirmwareVersion != null && !target.FirmwareVersion.IsVersion(0,0) && !FirmwareVersionCompatibilityChecks.Any(m => m(variant, identifier, target)))
            {
                return false;
            }

            if (target.SupplyVoltage != SupplyVoltage.None && !SupplyVoltageCompatibilityChecks.Any(m => m(variant, identifier, target)))
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// A null version never matches, so a null variant version fails every fallback that calls
        /// this.
        /// </summary>
        private static bool IsVersion(this Version version, int major, int minor)
        {
            if (version == null)
            {
                return false;
            }

            return (version.Major == major && version.Minor == minor);
        }

        private static bool ExactControllerGenerationCheck(MachineVariantInformation variant, MachineVariantIdentifier variantIdentifier, TargetIdentifier target)
        {
            return variantIdentifier.ControllerGeneration == target.ControllerGeneration;
        }

        /// <summary>
        /// A variant whose name starts with "Pinky" (any case) and whose version is 666.666 passes
        /// the controller generation check for any target. The firmware type and version lists have
        /// the same rule, but supply voltage does not.
        /// </summary>
        private static bool PinkControllerGenerationCheck(MachineVariantInformation variant, MachineVariantIdentifier variantIdentifier, TargetIdentifier target)
        {
            return variant.Name.StartsWith("Pinky", StringComparison.InvariantCultureIgnoreCase)
                && variantIdentifier.FirmwareVersion.IsVersion(666, 666);
        }

        private static bool ExactFirmwareTypeCheck(MachineVariantInformation variant, MachineVariantIdentifier variantIdentifier, TargetIdentifier target)
        {
            return variantIdentifier.FirmwareType == target.FirmwareType;
        }

        private static bool KssOrVssFirmwareTypeCheck(MachineVariantInformation variant, MachineVariantIdentifier variantIdentifier, TargetIdentifier target)
        {
            // This works one way only. A Vss target accepts a Kss variant, but a Kss target does
            // not accept a Vss variant.
            return target.FirmwareType == FirmwareType.Vss && variantIdentifier.FirmwareType == FirmwareType.Kss;
        }

        private static bool PinkFirmwareTypeCheck(MachineVariantInformation variant, MachineVariantIdentifier variantIdentifier, TargetIdentifier target)
        {
            return variant.Name.StartsWith("Pinky", StringComparison.InvariantCultureIgnoreCase)
                && variantIdentifier.FirmwareVersion.IsVersion(666, 666);
        }

        private static bool ExactVersionCheck(MachineVariantInformation variant, MachineVariantIdentifier variantIdentifier, TargetIdentifier target)
        {
            // Build and Revision are ignored, so 8.5.1 and 8.5.7 count as the same version.
            return (variantIdentifier.FirmwareVersion.Major == target.FirmwareVersion.Major && variantIdentifier.FirmwareVersion.Minor == target.FirmwareVersion.Minor);
        }

        /// <summary>
        /// Kss fallbacks: a target of 8.6 accepts variants 8.3 and 8.5, and a target of 8.5 accepts
        /// 8.3. The firmware type criterion is still checked on its own, so a Vss or Kss target is
        /// needed, or no type at all.
        /// </summary>
        private static bool VersionKss8685To83Check(MachineVariantInformation variant, MachineVariantIdentifier variantIdentifier, TargetIdentifier target)
        {
            if (target.FirmwareVersion.IsVersion(8,6) && variantIdentifier.FirmwareVersion.IsVersion(8, 3) && variantIdentifier.FirmwareType == FirmwareType.Kss)
            {
                return true;
            }

            if (target.FirmwareVersion.IsVersion(8, 6) && variantIdentifier.FirmwareVersion.IsVersion(8, 5) && variantIdentifier.FirmwareType == FirmwareType.Kss)
            {
                return true;
            }

            if (target.FirmwareVersion.IsVersion(8, 5) && variantIdentifier.FirmwareVersion.IsVersion(8, 3) && variantIdentifier.FirmwareType == FirmwareType.Kss)
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// A target of 8.6 accepts a Sunrise variant of 2.0. The type criterion still has to pass
        /// on its own, so the target type must be Sunrise or None.
        /// </summary>
        private static bool VersionSunrise86To20Check(MachineVariantInformation variant, MachineVariantIdentifier variantIdentifier, TargetIdentifier target)
        {
            return  target.FirmwareVersion.IsVersion(8, 6)
                 && variantIdentifier.FirmwareVersion.IsVersion(2,0)
                 && variantIdentifier.FirmwareType == FirmwareType.Sunrise;
        }

        private static bool PinkVersionCheck(MachineVariantInformation variant, MachineVariantIdentifier variantIdentifier, TargetIdentifier target)
        {
            return variant.Name.StartsWith("Pinky", StringComparison.InvariantCultureIgnoreCase)
                && variantIdentifier.FirmwareVersion.IsVersion(666, 666);
        }

        private static bool ExactSupplyVoltageCheck(MachineVariantInformation variant, MachineVariantIdentifier variantIdentifier, TargetIdentifier target)
        {
            return variantIdentifier.SupplyVoltage == target.SupplyVoltage;
        }

        #endregion
    }
}
