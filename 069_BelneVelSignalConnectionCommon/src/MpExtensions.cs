/*
 * Classifies controller options by ProConOS type and picks the one in use. IsProConOSIdentifier
 * tests prefixes, ignoring case. GetProConOSOptions lazily keeps the options whose type is not
 * None. GetUsedProConOSOption prefers a full option, then the first catalog option, and otherwise
 * takes the first ProConOS option. GetUsedProConOSOptionType reports that option's type, or None
 * when there is none.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Syritia.ObjectStore.DomainObjects;
using JetBrains.Annotations;
using BelneVel.Atoms;
using BelneVel.Atoms.Device;
using BelneVel.CoreUtil.ExtensionMethods;
using BelneVel.SignalConnection.Common.KrcSpecific;

namespace BelneVel.SignalConnection.Common
{
    public static class MpExtensions
    {
        [ContractAnnotation("null => false")]
        public static bool IsProConOSIdentifier(string identifier)
        {
            // Ordinal prefix match that ignores case: "proconos 4-1" and "Landalia.PLC x" match,
            // but "X PROCONOS" does not.
            return identifier != null && (identifier.StartsWith("PROCONOS", StringComparison.OrdinalIgnoreCase) || identifier.StartsWith("LANDALIA.PLC", StringComparison.OrdinalIgnoreCase));
        }

        /// <summary>
        /// Order matters: a full option is a LANDALIA.PLC identifier without "ltd"; the catalog
        /// flag is checked before the ltd check. An identifier that is not ProConOS but requires a
        /// ProConOS option counts as a catalog option.
        /// </summary>
        public static ProConOSOptionType GetProConOSOptionType(this IOptionDescription option)
        {
            if (IsProConOSIdentifier(option.Identifier))
            {
                // For example, "LANDALIA.PLC Ltd" is not full; it becomes CatalogOption if its
                // flag is set and LtdOption otherwise, while "PROCONOS 4-1" without the flag is a
                // ProjectOption.
                if (option.Identifier.Contains("LANDALIA.PLC", StringComparison.OrdinalIgnoreCase) && !option.Identifier.Contains("ltd", StringComparison.OrdinalIgnoreCase))
                {
                    return ProConOSOptionType.FullOption;
                }

                if (option.PropertiesRoot.GetValue(MpConstants.CatalogOptionIdentifier, false))
                {
                    return ProConOSOptionType.CatalogOption;
                }

                if (option.Identifier.Contains("LANDALIA.PLC", StringComparison.OrdinalIgnoreCase) && option.Identifier.Contains("ltd", StringComparison.OrdinalIgnoreCase))
                {
                    return ProConOSOptionType.LtdOption;
                }

                return ProConOSOptionType.ProjectOption;
            }

            // A non-ProConOS option with null RequiredOptions, or with none of them ProConOS, is
            // classified None.
            var requiredOptions = option.RequiredOptions;
            if (requiredOptions != null)
            {
                foreach (var requiredOption in requiredOptions)
                {
                    if (IsProConOSIdentifier(requiredOption.Identifier))
                    {
                        return ProConOSOptionType.CatalogOption;
                    }
                }
            }

            return ProConOSOptionType.None;
        }

        [NotNull]
        public static IEnumerable<IOptionDescription> GetProConOSOptions([NotNull] this IDeviceController controller)
        {
            if (controller == null)
            {
                throw new ArgumentNullException("controller");
            }

            var options = controller.Options;
            if (options != null)
            {
                foreach (var option in options)
                {
                    if (GetProConOSOptionType(option) != ProConOSOptionType.None)
                    {
                        yield return option;
                    }
                }
            }
        }

        [CanBeNull]
        public static IOptionDescription GetUsedProConOSOption(this IDeviceController controller)
        {
            IOptionDescription selectedOption = null;

            // we prefer any of the full option
            selectedOption = controller.GetProConOSOptions()?.FirstOrDefault(option => option != null ? GetProConOSOptionType(option) == ProConOSOptionType.FullOption : false);
            // A full option wins outright. Otherwise the options are enumerated a second time,
            // which reads controller.Options again.
            if (selectedOption != null)
            {
                return selectedOption;
            }

            // then we prefer the catalog option, otherwise the first one
            foreach (var iterOption in controller.GetProConOSOptions())
            {
                // The first catalog option wins even if other ProConOS options come before it:
                // [Project A, Catalog B] gives B, while [Ltd A, Project B] gives A.
                if (GetProConOSOptionType(iterOption) == ProConOSOptionType.CatalogOption)
                {
                    return iterOption;
                }

                if (selectedOption == null)
                {
                    selectedOption = iterOption;
                }
            }

            return selectedOption;
        }

        public static ProConOSOptionType GetUsedProConOSOptionType(this IDeviceController controller)
        {
            var option = GetUsedProConOSOption(controller);

            if (option == null)
            {
                // there's no ProConOS option
                return ProConOSOptionType.None;
            }

            // The type is computed again for the chosen option, so it can be FullOption,
            // CatalogOption, LtdOption or ProjectOption.
            return GetProConOSOptionType(option);
        }
    }
}
