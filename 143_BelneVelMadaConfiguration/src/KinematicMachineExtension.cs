/*
 * Extension methods on IKinematicMachine read and write three extended properties (controller
 * generation, firmware type, firmware version) and derive catalog data from the machine, its
 * property tree and the folders above it. When a property is absent or cannot be parsed, the
 * getters fall back to values computed from the machine's Version. Product info objects are filled
 * in a fixed order: article number, then named properties, then folder names, then axis and drive
 * counts, and a later step overwrites any field an earlier one set. Metadata export writes image
 * and icon files into a files catalog builder. Catalog lookups go through the machine catalog
 * service that the machine provides.
 */
using Syritia.ObjectStore.Model;

using BelneVel.AtomsServices.DeviceControllerServices;

using Landalia.MachineConfig.Catalogs;
using Landalia.MachineConfig.Catalogs.Supply;
using Landalia.MachineConfig.Model;

using BelneVel.Atoms;
using BelneVel.Atoms.KinematicMachine;

using BelneVel.MadaConfiguration.MachinesCatalog;
using BelneVel.MadaConfiguration.MachinesCatalog.Convert.KinematicMachineToMachine;

using BelneVel.MadaConfiguration.Interfaces;

using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;

using BelneVel.AtomsServices.ExtensionMethods;
using BelneVel.MadaConfiguration.Helpers;

namespace BelneVel.MadaConfiguration
{
    /// <summary>
    /// Holds no state of its own. Every value is read from or written to the machine passed in, so
    /// calls can come in any order.
    /// </summary>
    public static class KinematicMachineExtension
    {
        /// <summary>
        /// Key of the extended property that stores the controller generation as the enum member's
        /// name. The Get, Set and Remove methods all use this key, so they stay consistent.
        /// </summary>
        private static string ControllerGenerationTypePropertyName
        {
            get { return "ControllerGeneration"; }
        }

        /// <summary>
        /// Key of the extended property that stores the firmware type as the enum member's name.
        /// </summary>
        private static string ControllerFirmwareTypePropertyName
        {
            get { return "FirmwareType"; }
        }

        /// <summary>
        /// Key of the extended property that stores the firmware version as free text.
        /// </summary>
        private static string FirmwareVersionPropertyName
        {
            get { return "FirmwareVersion"; }
        }

        /// <summary>
        /// Die Generation der Steuerung gibt an, welche Art von Atoms Robotergenerationen von dem KinematicMachine Objekt unterstützt werden.
        /// Dieser Wert wird für einen KinematicMachine(Roboter) bestimmt und nicht für einen Controller, weil es in KSTD (und KST) nicht möglich ist ein KinematicMachine an ein bestimmtes Gerät zu binden.
        /// Somit wird dur den Enum dafür genutzt für einen einzenen KinematicMachine die Evolutionsstufe festzulegen, die in KSTD und KRSIM geladen werden kann.
        ///    
        /// Kandidaten für eine falsche Einstellung sind Datensätze standardmäßig die Evolutionsstufe des Atoms&lt;=8.2 AND &gt; 8.3 sind. ( das ist eine NodeproteinSteuerung.) Wird ein solcher KinematicMachine geladen in KSTD  würde das zu Laufzeit-Fehlern führen.
        ///  
        /// Daher wird explizit für Robotergenerationen ein Wert gebraucht, ob dieser Datensatz unterstützt wird.
        /// </summary>       
        public static ControllerGenerationType GetControllerGeneration(this IKinematicMachine kinematicMachine)
        {
            // Receives the parsed value only when the stored string names an enum member.
            ControllerGenerationType result;
            // A stored value wins. A missing property and a string that Enum.TryParse rejects both
            // fall through to the version rule below.
            if (kinematicMachine.ContainsProperty(ControllerGenerationTypePropertyName) &&
                Enum.TryParse(
                    kinematicMachine.GetPropertyValue<string>(ControllerGenerationTypePropertyName),
                    out result))
            {
                return result;
            }
            // Version(8, 2) has no build part, so 8.2 counts as older and 8.2.1 as newer. A null
            // version is treated as older.
            if (kinematicMachine.Version == null || kinematicMachine.Version <= new Version(8, 2))
            {
                return ControllerGenerationType.EvolutionStage82OrOlder;
            }
            else
            {
                return ControllerGenerationType.EvolutionStage8OrNewerThan82;
            }
        }

        /// <summary>
        /// Stores the member name rather than the number, so GetControllerGeneration can parse it
        /// back with Enum.TryParse.
        /// </summary>
        public static void SetControllerGeneration(this IKinematicMachine kinematicMachine, ControllerGenerationType value)
        {
            kinematicMachine.SetProperty(ControllerGenerationTypePropertyName, value.ToString());
        }

        /// <summary>
        /// After removal, GetControllerGeneration goes back to deriving the value from Version.
        /// </summary>
        public static void RemoveControllerGeneration(this IKinematicMachine kinematicMachine)
        {
            kinematicMachine.DeleteProperty(ControllerGenerationTypePropertyName);
        }

        /// <summary>
        /// Uses the same two-step rule as GetControllerGeneration: a parsable stored name first,
        /// otherwise a value derived from Version.
        /// </summary>
        public static ControllerFirmwareType GetFirmwareType(this IKinematicMachine kinematicMachine)
        {
            ControllerFirmwareType result;
            if (kinematicMachine.ContainsProperty(ControllerFirmwareTypePropertyName) &&
                Enum.TryParse(
                    kinematicMachine.GetPropertyValue<string>(ControllerFirmwareTypePropertyName),
                    out result))
            {
                return result;
            }

            // Example: a null version or 8.2 gives Firmware82OrOlder, while 8.3 gives
            // Firmware8OrNewerThan82.
            if (kinematicMachine.Version == null || kinematicMachine.Version <= new Version(8, 2))

            {
                return ControllerFirmwareType.Firmware82OrOlder;
            }
            else
            {
                return ControllerFirmwareType.Firmware8OrNewerThan82;
            }
        }

        /// <summary>
        /// Stored as the member name so that GetFirmwareType can parse it back.
        /// </summary>
        public static void SetFirmwareType(this IKinematicMachine kinematicMachine, ControllerFirmwareType value)
        {
            kinematicMachine.SetProperty(ControllerFirmwareTypePropertyName, value.ToString());
        }

        /// <summary>
        /// After removal, GetFirmwareType derives the value from Version again.
        /// </summary>
        public static void RemoveFirmwareType(this IKinematicMachine kinematicMachine)
        {
            kinematicMachine.DeleteProperty(ControllerFirmwareTypePropertyName);
        }

        /// <summary>
        /// Returns the firmware version extended property. If no extended property was found the default {Version.Major}.{Version.Minor} is returned
        /// </summary>  
        public static string GetFirmwareVersion(this IKinematicMachine kinematicMachine)
        {
            // The stored string is returned as is, without checking its format. An explicitly
            // stored value therefore overrides the version-based default.
            if (kinematicMachine.ContainsProperty(FirmwareVersionPropertyName))
            {
                return kinematicMachine.GetPropertyValue<string>(FirmwareVersionPropertyName);
            }

            if (kinematicMachine.Version == null)
            {
                return null;
            }

            return kinematicMachine.Version.ToString(2);
        }

        /// <summary>
        /// The value is free text. GetFirmwareVersion returns it unchanged and ignores Version from
        /// then on.
        /// </summary>
        public static void SetFirmwareVersion(this IKinematicMachine kinematicMachine, string value)
        {
            kinematicMachine.SetProperty(FirmwareVersionPropertyName, value);
        }

        public static void RemoveFirmwareVersion(this IKinematicMachine kinematicMachine)
        {
            kinematicMachine.DeleteProperty(FirmwareVersionPropertyName);
        }

        /// <summary>
        /// Builds the older MachineProductInfo shape. Its steps run in a fixed order, so folder
        /// names overwrite property values and the counts are set last.
        /// </summary>
        public static MachineProductInfo GetMachineProductInfo(this IKinematicMachine wovMachine)
        {
            var result = new MachineProductInfo();

            // Blank serial numbers and the exact value "00-000-000" are never copied as the
            // article number.
            if (!string.IsNullOrWhiteSpace(wovMachine.SerialNumber) &&
                wovMachine.SerialNumber != "00-000-000")
            {
                result.ArticleNumber = wovMachine.SerialNumber;
            }

            // Must run before SetCategoriesFromDirectories, so that folder names take precedence
            // over the Category, Series, Family, OptionGroup and Option properties.
            SetBasicProductInfoProperties(wovMachine, result);
            SetCategoriesFromDirectories(wovMachine, result);
            SetAxesAndDrivesCount(wovMachine, result);

            // If the filled object equals a freshly built default instance, null is returned
            // instead of an empty object.
            if (!result.Equals(new MachineProductInfo()))
            {
                return result;
            }

            return null;
        }

        /// <summary>
        /// Same sequence as GetMachineProductInfo, but for MachineProductInformation, which keeps
        /// the catalog position as one Path string.
        /// </summary>
        public static MachineProductInformation GetMachineProductInformation(this IKinematicMachine wovMachine)
        {
            var result = new MachineProductInformation();

            if (!string.IsNullOrWhiteSpace(wovMachine.SerialNumber) &&
                wovMachine.SerialNumber != "00-000-000")
            {
                result.ArticleNumber = wovMachine.SerialNumber;
            }

            // This sets Path from properties. SetCategoriesFromDirectories runs next and always
            // assigns Path again, so the folder-based path is the one that remains.
            SetBasicProductInfoProperties(wovMachine, result);
            SetCategoriesFromDirectories(wovMachine, result);
            SetAxesAndDrivesCount(wovMachine, result);

            // Returns null when nothing differs from a default instance.
            if (!result.Equals(new MachineProductInformation()))
            {
                return result;
            }

            return null;
        }

        /// <summary>
        /// IsRobot decides the result. Every machine that is not a robot is reported as Kinematic.
        /// </summary>
        public static MachineType GetMachineType(this IKinematicMachine wovMachine)
        {
            if (wovMachine.IsRobot)
            {
                return MachineType.Robot;
            }

            return MachineType.Kinematic;
        }

        /// <summary>
        /// Returns the name without the payload suffix, such as 230
        /// </summary>
        public static string GetName(this IKinematicMachine wovMachine)
        {
            var name = wovMachine.Name;

            // The payload is added to the name of the robot, such as 230.
            var payloads = new string[] { "230", "380", "400", "440", "480" };
            // Builds the pattern \s{1}(230|380|400|440|480)$. Only one of these numbers preceded
            // by one whitespace character at the very end is removed.
            var regex = new Regex($@"\s{{1}}({string.Join("|", payloads)})$");
            // Example: "Arm 230" becomes "Arm". "Arm230" stays as it is, and so does "Arm 230 X",
            // because the number must directly follow whitespace and end the name.
            return regex.Replace(name, string.Empty).Trim();
        }

        public static bool IsLandalia(this IKinematicMachine kinematicMachine)
        {
            // Matches the word case-insensitively anywhere in the vendor, so "Landalia Robotics"
            // also counts.
            return kinematicMachine.Vendor != null && Regex.IsMatch(kinematicMachine.Vendor, @"\bLANDALIA\b", RegexOptions.IgnoreCase);
        }

        /// <summary>
        /// A Category property takes precedence. When it exists, the result depends only on its
        /// value, and the name prefixes are not checked.
        /// </summary>
        public static bool IsDriveKinematic(this IKinematicMachine kinematicMachine)
        {
            if (kinematicMachine.PropertiesRoot.TryGetProperty("Category", out IPropertyDescription category))
            {
                var categoryValue = (string)category.Value;
                // Case-insensitive equality with exactly "Motors" or "Motor-Gear Units". Any other
                // category gives false, even if the name has a matching prefix.
                return (categoryValue.Equals("Motors", StringComparison.InvariantCultureIgnoreCase)) || (categoryValue.Equals("Motor-Gear Units", StringComparison.InvariantCultureIgnoreCase));
            }

            var name = kinematicMachine.Name;
            // Fallback when there is no category: a case-insensitive match on the name prefixes
            // ME_, MG_ or MGU_. For example, "mg_200" matches.
            return name.StartsWith("ME_", StringComparison.InvariantCultureIgnoreCase) ||
                   name.StartsWith("MG_", StringComparison.InvariantCultureIgnoreCase) ||
                   name.StartsWith("MGU_", StringComparison.InvariantCultureIgnoreCase);
        }

        /// <summary>
        /// Uses the catalog the machine belongs to. Returns null when there is no catalog or no
        /// IMachineCatalogService can be obtained from the machine.
        /// </summary>
        public static ISupplyCatalog GetSupplyCatalog(this IKinematicMachine kinematicMachine)
        {
            var catalog = kinematicMachine.GetCatalog();
            var machineCatalogService = kinematicMachine.GetService<IMachineCatalogService>();
            if (catalog == null || machineCatalogService == null)
            {
                return null;
            }

            var machineCatalogHandler = machineCatalogService.GetMachinesCatalogHandler(catalog);
            return machineCatalogHandler.SupplyCatalog;
        }

        /// <summary>
        /// Same lookup as the overload above, but for a named catalog.
        /// </summary>
        public static ISupplyCatalog GetSupplyCatalog(this IKinematicMachine kinematicMachine, string catalogName)
        {
            var catalog = kinematicMachine.GetCatalog(catalogName);
            var machineCatalogService = kinematicMachine.GetService<IMachineCatalogService>();
            if (catalog == null || machineCatalogService == null)
            {
                return null;
            }

            var machineCatalogHandler = machineCatalogService.GetMachinesCatalogHandler(catalog);
            return machineCatalogHandler.SupplyCatalog;
        }

        /// <summary>
        /// Looks up a named catalog the same way and returns its files catalog instead of its
        /// supply catalog. Null is returned under the same two conditions.
        /// </summary>
        public static IFilesCatalog GetFilesCatalog(this IKinematicMachine kinematicMachine, string catalogName)
        {
            var catalog = kinematicMachine.GetCatalog(catalogName);
            var machineCatalogService = kinematicMachine.GetService<IMachineCatalogService>();
            if (catalog == null || machineCatalogService == null)
            {
                return null;
            }

            var machineCatalogHandler = machineCatalogService.GetMachinesCatalogHandler(catalog);
            return machineCatalogHandler.FilesCatalog;
        }

        public static bool ContainsDynamicTransformation(this IKinematicMachine machine)
        {
            // Null, empty or whitespace-only values all count as having no dynamic transformation.
            return string.IsNullOrWhiteSpace(machine.PropertiesRoot.GetValue<string>(@"Mada\Model\DynamicTransformation", null)) == false;
        }

        public static IDynamicTransformation CreateDynamicTransformationHandler(this IKinematicMachine machine)
        {
            var dynamicTransformation = machine.PropertiesRoot.GetValue<string>(@"Mada\Model\DynamicTransformation", null);

            // Only null returns no handler here. An empty or whitespace string still produces a
            // handler, while ContainsDynamicTransformation would return false for it.
            if (dynamicTransformation == null)
            {
                return null;
            }
            return new DynamicTransformationHandler(dynamicTransformation, machine);
        }

        /// <summary>
        /// Copies the optional properties that exist. Each value is cast straight to the type its
        /// field expects, and absent properties leave their fields at their defaults.
        /// </summary>
        private static void SetBasicProductInfoProperties(IKinematicMachine wovMachine, MachineProductInfo result)
        {
            if (wovMachine.PropertiesRoot.TryGetProperty("Payload", out IPropertyDescription payload))
            {
                result.Payload = (double)payload.Value;
            }

            if (wovMachine.PropertiesRoot.TryGetProperty("Range", out IPropertyDescription range))
            {
                result.Range = (double)range.Value;
            }

            if (wovMachine.PropertiesRoot.TryGetProperty("Series", out IPropertyDescription series))
            {
                result.Series = (string)series.Value;
            }

            if (wovMachine.PropertiesRoot.TryGetProperty("ProductFamily", out IPropertyDescription family))
            {
                result.Family = (string)family.Value;
            }

            if (wovMachine.PropertiesRoot.TryGetProperty("Weight", out IPropertyDescription weight))
            {
                result.Weight = (double)weight.Value;
            }

            if (wovMachine.PropertiesRoot.TryGetProperty("Category", out IPropertyDescription category))
            {
                result.Category = (string)category.Value;
            }

            if (wovMachine.PropertiesRoot.TryGetProperty("Environments", out IPropertyDescription environments))
            {
                // Appends to the existing Environments list rather than replacing it.
                result.Environments.AddRange((string[])environments.Value);
            }

            if (wovMachine.PropertiesRoot.TryGetProperty("OptionGroup", out IPropertyDescription optionGroup))
            {
                result.OptionGroup = (string)optionGroup.Value;
            }

            if (wovMachine.PropertiesRoot.TryGetProperty("Option", out IPropertyDescription option))
            {
                result.Option = (string)option.Value;
            }
        }

        /// <summary>
        /// Fills the newer shape, which has fewer direct fields. Category, Series, family and
        /// option values go into Path instead.
        /// </summary>
        private static void SetBasicProductInfoProperties(IKinematicMachine wovMachine, MachineProductInformation result)
        {
            if (wovMachine.PropertiesRoot.TryGetProperty("Payload", out IPropertyDescription payload))
            {
                result.Payload = (double)payload.Value;
            }

            if (wovMachine.PropertiesRoot.TryGetProperty("Range", out IPropertyDescription range))
            {
                result.Range = (double)range.Value;
            }

            if (wovMachine.PropertiesRoot.TryGetProperty("Weight", out IPropertyDescription weight))
            {
                result.Weight = (double)weight.Value;
            }

            if (wovMachine.PropertiesRoot.TryGetProperty("Environments", out IPropertyDescription environments))
            {
                // Replaces the array reference, unlike the older shape, which appends to a list.
                result.Environments = (string[])environments.Value;
            }

            // The caller later overwrites this path with the folder-based one.
            result.Path = GetProductInformationPath(wovMachine);
        }

        /// <summary>
        /// Joins Category, Series, Family, OptionGroup and Option in that order and skips any
        /// property that is missing. Example: Category "Robots" and Series "S1" give "Robots" and
        /// "S1" joined with the platform's directory separator.
        /// </summary>
        private static string GetProductInformationPath(IKinematicMachine wovMachine)
        {
            var path = new List<string>();

            if (wovMachine.PropertiesRoot.TryGetProperty("Category", out IPropertyDescription category))
            {
                path.Add((string)category.Value);
            }

            if (wovMachine.PropertiesRoot.TryGetProperty("Series", out IPropertyDescription series))
            {
                path.Add((string)series.Value);
            }

            // This method reads the key "Family", while the MachineProductInfo variant reads
            // "ProductFamily".
            if (wovMachine.PropertiesRoot.TryGetProperty("Family", out IPropertyDescription family))
            {
                path.Add((string)family.Value);
            }

            if (wovMachine.PropertiesRoot.TryGetProperty("OptionGroup", out IPropertyDescription optionGroup))
            {
                path.Add((string)optionGroup.Value);
            }

            if (wovMachine.PropertiesRoot.TryGetProperty("Option", out IPropertyDescription option))
            {
                path.Add((string)option.Value);
            }

            return Path.Combine(path.ToArray());
        }

        /// <summary>
        /// Lazy iterator that yields folders from the nearest one upward. It yields nothing when
        /// the direct parent is not a folder.
        /// </summary>
        private static IEnumerable<IFolder> GetDirectories(this IKinematicMachine machine)
        {
            var parent = machine.Parent;
            if (parent is IFolder == false)
            {
                yield break;
            }

            yield return parent as IFolder;

            // Climbing stops below the first ancestor that is not a folder, or that is a catalog,
            // so the catalog root itself is never yielded.
            while (parent.Parent != null && parent.Parent is IFolder && (parent.Parent is Syritia.ObjectStore.Model.ICatalog == false))
            {
                parent = parent.Parent;
                yield return (IFolder)parent;
            }
        }

        /// <summary>
        /// A node counts as an axis only if it has at least one drive. Example: nodes with 1, 0 and
        /// 2 drives give 2 axes and 3 drives.
        /// </summary>
        private static void SetAxesAndDrivesCount(IKinematicMachine wovMachine, MachineProductInfo result)
        {
            var axes = 0;
            var drives = 0;
            foreach (var node in wovMachine.KinematicNodes)
            {
                var driveCount = node.GetDrives().Count();
                if (driveCount > 0)
                {
                    axes++;
                    drives += driveCount;
                }
            }
            result.AxesCount = axes;
            result.DrivesCount = drives;
        }

        /// <summary>
        /// Same counting as the overload above, applied to the newer shape.
        /// </summary>
        private static void SetAxesAndDrivesCount(IKinematicMachine wovMachine, MachineProductInformation result)
        {
            var axes = 0;
            var drives = 0;
            foreach (var node in wovMachine.KinematicNodes)
            {
                var driveCount = node.GetDrives().Count();
                if (driveCount > 0)
                {
                    axes++;
                    drives += driveCount;
                }
            }
            result.AxesCount = axes;
            result.DrivesCount = drives;
        }

        private static void SetCategoriesFromDirectories(IKinematicMachine wovMachine, MachineProductInfo result)
        {
            // GetDirectories returns the nearest folder first. Reversing the list puts the
            // outermost folder at index 0, so the indexes map to Category, Series, Family,
            // OptionGroup and Option.
            var directories = wovMachine.GetDirectories().ToList();
            directories.Reverse();

            // On catalog level the category is mandatory - it will default to "Other" when not set.
            var directory = directories.ElementAtOrDefault(0);
            // A top folder named "Other" in any casing leaves Category as the property step set
            // it.
            if (directory != null && !"Other".Equals(directory.DisplayName, StringComparison.InvariantCultureIgnoreCase))
            {
                result.Category = directory.DisplayName;
            }

            // Only the first five levels are used. Deeper folders are ignored, and a missing level
            // keeps the value set earlier from properties.
            directory = directories.ElementAtOrDefault(1);
            if (directory != null)
            {
                result.Series = directory.DisplayName;
            }

            directory = directories.ElementAtOrDefault(2);
            if (directory != null)
            {
                result.Family = directory.DisplayName;
            }

            directory = directories.ElementAtOrDefault(3);
            if (directory != null)
            {
                result.OptionGroup = directory.DisplayName;
            }

            directory = directories.ElementAtOrDefault(4);
            if (directory != null)
            {
                result.Option = directory.DisplayName;
            }

            // Blank vendors leave Vendor unset.
            if (!string.IsNullOrWhiteSpace(wovMachine.Vendor))
            {
                var vendorName = wovMachine.Vendor;
                // This vendor name is reported as "LANDALIA"; the match is exact and
                // case-sensitive.
                if (vendorName == "BelneVel GmbH")
                {
                    vendorName = "LANDALIA";
                }
                result.Vendor = vendorName;
            }
        }

        /// <summary>
        /// Builds Path from up to five folder names, outermost first. It assigns Path
        /// unconditionally, so with no folders the path becomes the result of combining an empty
        /// array.
        /// </summary>
        private static void SetCategoriesFromDirectories(IKinematicMachine wovMachine, MachineProductInformation result)
        {
            var path = new List<string>();

            var directories = wovMachine.GetDirectories().ToList();
            // Same outermost-first order as the MachineProductInfo variant. Here, however, a top
            // folder named "Other" is kept in the path.
            directories.Reverse();

            var directory = directories.ElementAtOrDefault(0);
            if (directory != null)
            {
                path.Add(directory.DisplayName);
            }

            directory = directories.ElementAtOrDefault(1);
            if (directory != null)
            {
                path.Add(directory.DisplayName);
            }

            directory = directories.ElementAtOrDefault(2);
            if (directory != null)
            {
                path.Add(directory.DisplayName);
            }

            directory = directories.ElementAtOrDefault(3);
            if (directory != null)
            {
                path.Add(directory.DisplayName);
            }

            directory = directories.ElementAtOrDefault(4);
            if (directory != null)
            {
                path.Add(directory.DisplayName);
            }

            result.Path = Path.Combine(path.ToArray());

            if (!string.IsNullOrWhiteSpace(wovMachine.Vendor))
            {
                var vendorName = wovMachine.Vendor;
                // Exact, case-sensitive match. Only this vendor string is replaced, and every
                // other vendor is copied unchanged.
                if (vendorName == "BelneVel GmbH")
                {
                    vendorName = "LANDALIA";
                }
                result.Vendor = vendorName;
            }
        }

        /// <summary>
        /// Returns null right away when there is no builder to add files to. It also returns null
        /// when neither images nor an icon were added.
        /// </summary>
        public static MachineProductMetadata GetMachineProductMetadata(this IKinematicMachine wovMachine, IImageProvider imageProvider, IFilesCatalogBuilder filesCatalog)
        {
            if (filesCatalog == null)
            {
                return null;
            }

            var result = new MachineProductMetadata();

            // GetImages is lazy, so AddRange is the point where the image files are actually added
            // to the builder, before the icon.
            result.Images.AddRange(GetImages(wovMachine, imageProvider, filesCatalog));

            result.Icon = GetMachineIcon(wovMachine, filesCatalog);

            if (!result.Equals(new MachineProductMetadata()))
            {
                return result;
            }

            return null;
        }

        /// <summary>
        /// A TargetInvocationException from GetIcon is treated as having no icon. Any other
        /// exception still propagates.
        /// </summary>
        private static FileReference GetMachineIcon(IKinematicMachine wovMachine, IFilesCatalogBuilder filesCatalog)
        {
            Icon robotIcon;
            try
            {
                robotIcon = wovMachine.GetIcon();
            }
            catch (TargetInvocationException)
            {
                robotIcon = null;
            }

            if (robotIcon != null)
            {
                var iconBytes = GetBytes(robotIcon);

                // Compare with default icon sha1 hash
                if (iconBytes.GetSha1() != "0a1f95c5144411993646025de63872607644c5a2")
                {
                    return filesCatalog.Add("Machine.ico", iconBytes);
                }
            }

            return null;
        }

        /// <summary>
        /// Images stored in the property take precedence. The image provider is asked only when
        /// that property is absent.
        /// </summary>
        private static IEnumerable<FileReference> GetImages(IKinematicMachine wovMachine, IImageProvider imageProvider, IFilesCatalogBuilder filesCatalog)
        {
            if (wovMachine.PropertiesRoot.TryGetProperty(@"Mada\Model\Images", out IPropertyDescription images))
            {
                // Each entry is a Base64 string holding a serialized FileData message. Its name
                // and content become one file. An empty array adds nothing and does not fall back
                // to the provider.
                var imagePropertyStrings = (string[])images.Value;
                foreach (var imageString in imagePropertyStrings)
                {
                    var metaFileData = FileData.Parser.ParseFrom(Google.Protobuf.ByteString.FromBase64(imageString));
                    yield return filesCatalog.Add(metaFileData.Name, metaFileData.Content.ToByteArray());
                }
            }
            else if (imageProvider != null && !string.IsNullOrWhiteSpace(wovMachine.SerialNumber))
            {
                // The provider is queried by serial number and supplies the file name through the
                // out parameter. A null or zero-length result adds no file.
                byte[] image = imageProvider.GetImage(wovMachine.SerialNumber, out string fileName);
                if (image != null && image.Length > 0)
                {
                    yield return filesCatalog.Add(fileName, image);
                }
            }
        }

        /// <summary>
        /// Serializes the icon into memory with Icon.Save, so its bytes can be hashed and stored.
        /// The stream is disposed once the bytes have been copied out.
        /// </summary>
        private static byte[] GetBytes(this Icon icon)
        {
            using (MemoryStream ms = new MemoryStream())
            {
                icon.Save(ms);
                return ms.ToArray();
            }
        }
    }
}
