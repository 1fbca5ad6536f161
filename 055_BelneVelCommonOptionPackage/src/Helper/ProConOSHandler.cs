/*
 * Recognises PLC runtime options by identifier prefix, collects them from projects and device
 * controllers, and replaces the data of a boot file attached to an option. An option qualifies
 * either through its own identifier or through the identifier of any option it requires. The
 * catalog-option test used when searching projects looks only at required options. Lookups on a
 * missing controller or option list give nothing rather than throwing.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using BelneVel.Atoms;
using BelneVel.Atoms.Device;
using Syritia.ObjectStore.Model;

namespace BelneVel.Common.OptionPackage.Helper
{
    public static class ProConOSHandler
    {
        #region Fields

        /// <summary>
        /// Compared with a blob file's display name, ignoring case under the current culture.
        /// </summary>
        private const string BootFileName = "Bootfile.pro";

        #endregion

        #region Methods

        /// <summary>
        /// Sources are tried in order: the first controller of the first ICell child; if there is
        /// no cell, the project's direct option descriptions; if there are none, the first direct
        /// controller. Only the first source reached is used, even when it yields nothing. Results
        /// are produced lazily as the caller enumerates.
        /// </summary>
        public static IEnumerable<IOptionDescription> GetProConOSCatalogOptions(this IComposite project)
        {
            var optionDescription = project.GetFirstChild<ICell>();

            if (optionDescription != null)
            {
                foreach (var option in GetPlcOptions(optionDescription.DeviceControllers.FirstOrDefault()))
                {
                    yield return option;
                }
            }
            else
            {
                var optionDescriptions = project.GetChildren<IOptionDescription>().ToList();

                if (optionDescriptions.Count > 0)
                {
                    foreach (var option in GetPlcOptions(optionDescriptions))
                    {
                        yield return option;
                    }
                }
                else
                {
                    foreach (var option in GetPlcOptions(project.GetChildren<IDeviceController>().FirstOrDefault()))
                    {
                        yield return option;
                    }
                }
            }
        }

        /// <summary>
        /// Returns null for a missing controller, a missing option list or no match. Otherwise it
        /// returns the first option that passes IsProConOSOption.
        /// </summary>
        public static IOptionDescription GetProConOSOption(this IDeviceController controller)
        {
            if (controller == null || controller.Options == null)
            {
                return null;
            }

           return controller.Options.FirstOrDefault(IsProConOSOption);
        }

        /// <summary>
        /// The result is a deferred Where query over the controller's options, or an empty list
        /// when there is no option list to search.
        /// </summary>
        public static IEnumerable<IOptionDescription> GetProConOsOptions(this IDeviceController controller)
        {
            if (controller?.Options != null)
            {
                return controller.Options.Where(IsProConOSOption);
            }

            return new List<IOptionDescription>();
        }

        public static bool IsProConOSBootFile(this IBlobFile blobFile)
        {
            return BootFileName.Equals(blobFile.DisplayName, StringComparison.CurrentCultureIgnoreCase);
        }

        /// <summary>
        /// For example, an option whose own identifier is ProConOS_V4 but which has no required
        /// options fails here, although IsProConOSOption accepts it.
        /// </summary>
        public static bool IsProConOSCatalogOption(this IOptionDescription optionDescription)
        {
            if (optionDescription.RequiredOptions.Any(r => IsProConOSIdentifier(r.Identifier)))
            {
                return true;
            }

            return false;
        }

        public static bool IsProConOSIdentifier(string identifier)
        {
            // Prefix match, so "ProConOS_V4" or "landalia.plc.x" qualify; null gives false.
            return identifier != null && (
                identifier.StartsWith("ProConOS", StringComparison.CurrentCultureIgnoreCase) ||
                identifier.StartsWith("LANDALIA.PLC", StringComparison.CurrentCultureIgnoreCase));
        }

        /// <summary>
        /// Checks the option's own identifier first, then the identifier of each required option.
        /// </summary>
        public static bool IsProConOSOption(this IOptionDescription optionDescription)
        {
            if (IsProConOSIdentifier(optionDescription.Identifier))
            {
                return true;
            }

            if (optionDescription.RequiredOptions.Any(r => IsProConOSIdentifier(r.Identifier)))
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Only the first boot file found is updated. The whole file at the path is read and stored
        /// as a Base64 string, and read errors propagate. If no attached file is named
        /// Bootfile.pro, InvalidOperationException is thrown.
        /// </summary>
        public static void ChangeBootFile(this IOptionDescription optionDescription, string bootFilePath)
        {
            foreach (var blobFile in optionDescription.Files)
            {
                if (blobFile.IsProConOSBootFile())
                {
                    var bootFileContent = File.ReadAllBytes(bootFilePath);
                    blobFile.Data = Convert.ToBase64String(bootFileContent);
                    return;
                }
            }

            throw new InvalidOperationException("No valid boot file found!");
        }

        /// <summary>
        /// Yields nothing for a null controller. Otherwise it filters the controller's options with
        /// the catalog-option test.
        /// </summary>
        private static IEnumerable<IOptionDescription> GetPlcOptions(IDeviceController controller)
        {
            if (controller == null)
            {
                yield break;
            }

            foreach (var option in controller.Options)
            {
                if (option.IsProConOSCatalogOption())
                {
                    yield return option;
                }
            }
        }

        /// <summary>
        /// Same catalog-option filter as above, applied to a given sequence of options; it is used
        /// when the project holds option descriptions directly.
        /// </summary>
        private static IEnumerable<IOptionDescription> GetPlcOptions(IEnumerable<IOptionDescription> options)
        {
            foreach (var option in options)
            {
                if (option.IsProConOSCatalogOption())
                {
                    yield return option;
                }
            }
        }

        #endregion
    }
}
