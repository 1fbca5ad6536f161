/*
 * Supplies catalog data and icons for a machine stored as a folder below a root directory instead
 * of in a catalog file. The category comes from matching the identifier against the ordered regex
 * table. Series, family and option names come from the folder segments between the root and the
 * machine path. Icons are looked up first as an .ico file in the machine's Icon subfolder, then as
 * an embedded resource chosen by the same table, then as the embedded default. Images are not
 * supported, and product information is reported as present for any identifier.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using Landalia.MachineConfig.Catalogs.Machines;
using Landalia.MachineConfig.Io;

namespace Landalia.MachineConfig
{
    internal class ExternalKinematicInformationProvider : IProductInformationProvider
    {
        /// <summary>
        /// Ordered table: GetCategory and GetIconFromEmbeddedResources both use the first entry
        /// whose pattern matches, ignoring case. Each pattern is anchored at the start and needs at
        /// least one character after the prefix. So "KP1-H250" maps to Positioners with
        /// TurnTable.ico, while a bare "KP1" matches no entry.
        /// </summary>
        private static readonly List<MachineInformation>
            MachineMapping = new List<MachineInformation>
                             {
                                 new MachineInformation("KL.ico", "Linear Units", "^(KL).+"),
                                 new MachineInformation("TurnTable.ico", "Positioners", "^(KP1).+"),
                                 new MachineInformation("DKP.ico", "Positioners", "^(DKP|KP2).+"),
                                 new MachineInformation("PosiFlex.ico", "Positioners", "^(KP3).+"),
                                 new MachineInformation("PosiFlex.ico", "Positioners", "^(KP5).+"),
                                 new MachineInformation("MGU.ico", "Motor-Gear Units", "^(MGU).+"),
                                 new MachineInformation("MotorAsMachine.ico", "Motors", "^(ME|MG|MG_ME).+")
                             };

        private readonly IDirectoryInfo machinePath;
        private readonly IDirectoryInfo rootPath;

        /// <summary>
        /// The check only requires the machine path's full name to contain the root's, ignoring
        /// case. GetProductInformation later cuts off as many leading characters as the root name
        /// has, which yields the right segments when the machine path starts with the root.
        /// </summary>
        public ExternalKinematicInformationProvider(IDirectoryInfo rootPath, IDirectoryInfo machinePath)
        {
            this.rootPath = rootPath;
            this.machinePath = machinePath;

            if (this.machinePath.FullName.IndexOf(this.rootPath.FullName, StringComparison.InvariantCultureIgnoreCase) <
                0)
            {
                var message = "Machine path " + machinePath.FullName + " is not in the root path "
                              + rootPath.FullName + ".";
                throw new ArgumentException(message);
            }
        }

        public bool HasImage(string identifier)
        {
            return false;
        }

        public byte[] GetImage(string identifier, out string format)
        {
            throw new NotSupportedException();
        }

        public bool HasIcon(string identifier)
        {
            return HasIcon(identifier, MachineClass.Unknown);
        }

        /// <summary>
        /// Any non-blank identifier counts as having an icon, whatever the class, since GetIcon can
        /// fall back to embedded resources.
        /// </summary>
        public bool HasIcon(string identifier, MachineClass machineClass)
        {
            return !string.IsNullOrWhiteSpace(identifier);
        }

        public Stream GetIcon(string identifier)
        {
            return GetIcon(identifier, MachineClass.Unknown);
        }

        /// <summary>
        /// The machine class is ignored. A local .ico in the machine folder wins over the embedded
        /// icon for the identifier's category. The final exception is reached only when neither
        /// exists and DefaultMachine.ico is also missing from the resources.
        /// </summary>
        public Stream GetIcon(string identifier, MachineClass machineClass)
        {
            if (!HasIcon(identifier))
            {
                throw new InvalidOperationException("External kinematic does not have and icon.");
            }

            var icon = this.GetIconFromMachineDirectory();

            if (icon != null)
            {
                return icon;
            }

            var embedded = GetIconFromEmbeddedResources(identifier);

            if (embedded != null)
            {
                return embedded;
            }

            throw new InvalidOperationException("Icon not found");
        }

        public bool HasProductInformation(string identifier)
        {
            return true;
        }

        /// <summary>
        /// The relative path picks the layout. With root C:\Ext and machine
        /// C:\Ext\Series_A\Family_B, the parts are ["Series_A", "Family_B"], so the regular branch
        /// runs. Four or more segments go to the legacy branch.
        /// </summary>
        public IEnumerable<ProductInformation> GetProductInformation(string identifier)
        {
            var parts = machinePath.FullName.Substring(rootPath.FullName.Length)
                .TrimStart('\\')
                .Split('\\')
                .ToList();

            // Legacy path could be <path>\Options\Category..., therefore we
            // have plus additional segments.
            var information = parts.Count > 3
                                  ? GetLegacyProductInformation(identifier, parts)
                                  : GetProductInformation(identifier, parts);

            return new[] {information};
        }

        private static string FixName(string name)
        {
            return name?.Replace('_', ' ');
        }

        /// <summary>
        /// Returns the category of the first matching table entry, or "Others" when no pattern
        /// matches, e.g. for "XYZ100".
        /// </summary>
        private static string GetCategory(string identifier)
        {
            var mapping =
                MachineMapping.FirstOrDefault(m => Regex.IsMatch(identifier, m.MatchExpression,
                                                                 RegexOptions.IgnoreCase));

            return mapping?.Category ?? "Others";
        }

        /// <summary>
        /// Builds [category, segment1, segment2, ...]. For identifier "KL1500" and parts
        /// ["Series_A", "Family_B"] this gives Category "Linear Units", Series "Series A", Family
        /// "Family B", OptionGroup null, and Path "Linear Units\Series A\Family B" joined with the
        /// platform separator. This branch sees at most three segments, so Option stays null.
        /// </summary>
        private static ProductInformation GetProductInformation(string identifier, List<string> information)
        {
            var category = new List<string> {GetCategory(identifier)};

            category.AddRange(information.Select(FixName));

            return new ProductInformation
                   {
                       Category = GetCategory(identifier),
                       Series = category.ElementAtOrDefault(1),
                       Family = category.ElementAtOrDefault(2),
                       OptionGroup = category.ElementAtOrDefault(3),
                       Option = category.ElementAtOrDefault(4),
                       Path = Path.Combine(category.ToArray())
                   };
        }

        /// <summary>
        /// Resource names carry a namespace prefix, so they are matched by suffix. If a matching
        /// entry's icon resource is absent, later entries are still tried, then DefaultMachine.ico;
        /// null means none was found.
        /// </summary>
        private Stream GetIconFromEmbeddedResources(string identifier)
        {
            var assembly = typeof(ExternalKinematicInformationProvider).Assembly;

            foreach (var mapping in MachineMapping)
            {
                if (Regex.IsMatch(identifier, mapping.MatchExpression, RegexOptions.IgnoreCase))
                {
                    var name = assembly.GetManifestResourceNames().FirstOrDefault(x => x.EndsWith(mapping.IconName));

                    if (name != null)
                    {
                        return assembly.GetManifestResourceStream(name);
                    }
                }
            }

            var defaultIcon = assembly.GetManifestResourceNames().FirstOrDefault(x => x.EndsWith("DefaultMachine.ico"));

            if (defaultIcon != null)
            {
                return assembly.GetManifestResourceStream(defaultIcon);
            }

            return null;
        }

        /// <summary>
        /// Opens the first file in the "Icon" subfolder whose name ends in .ico, ignoring case;
        /// which file is first depends on the order GetFiles returns. The caller owns the returned
        /// stream.
        /// </summary>
        private Stream GetIconFromMachineDirectory()
        {
            var iconDirectory = this.machinePath.GetDirectory("Icon");

            if (!iconDirectory.Exists)
            {
                return null;
            }

            var icon = iconDirectory.GetFiles().FirstOrDefault(f => f.Name.EndsWith(".ico",
                                                                                    StringComparison.
                                                                                        InvariantCultureIgnoreCase));

            return icon?.OpenRead();
        }

        /// <summary>
        /// Example: parts ["Options", "Hardware", "Series_A", "Family_B"] lose their first entry
        /// and become ["Hardware", "Series A", "Family B"]. "Hardware" is then replaced by the
        /// category, giving Category "Linear Units" for "KL1500", Series "Series A" and Family
        /// "Family B".
        /// </summary>
        private ProductInformation GetLegacyProductInformation(string identifier, List<string> information)
        {
            information.RemoveAt(0);

            // We need to replace the first element (hardware type / environment) with the category based on identifier.
            var category = new List<string>(information.Select(FixName)) {[0] = GetCategory(identifier)};

            var path = Path.Combine(category.ToArray());
            var hardwareType = category.ElementAtOrDefault(0);
            var series = category.ElementAtOrDefault(1);
            var family = category.ElementAtOrDefault(2);
            var optionGroup = category.ElementAtOrDefault(3);
            var option = category.ElementAtOrDefault(4);

            return new ProductInformation
                   {
                       Category = hardwareType,
                       Series = series,
                       Family = family,
                       OptionGroup = optionGroup,
                       Option = option,
                       Path = path
                   };
        }

        private class MachineInformation
        {
            public MachineInformation(string iconName, string category, string matchExpression)
            {
                this.IconName = iconName;
                this.Category = category;
                this.MatchExpression = matchExpression;
            }

            public string Category { get; }

            public string IconName { get; }

            public string MatchExpression { get; }
        }
    }
}
