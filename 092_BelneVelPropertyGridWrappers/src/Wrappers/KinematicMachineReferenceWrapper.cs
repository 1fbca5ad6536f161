/*
 * Turns a kinematic machine reference into read-only property grid rows. FillProperties calls one
 * helper per row group in a fixed order, and each helper adds its rows only when its source data
 * exists. Name, product name, version and numeric product data go under "General" or "Product
 * Information". Supported controllers are built by grouping the machine's variants, and each group
 * becomes one row whose label is the controller target and whose value is the list of supply
 * voltages. Most values are read into locals when the rows are built. The Name and Productname
 * rows instead read the wrapped object each time they are shown.
 */
using BelneVel.Atoms.KinematicMachine;
using BelneVel.AtomsServices.DeviceControllerServices;
using BelneVel.CoreUtil.Misc;
using BelneVel.MadaConfiguration.Interfaces;
using BelneVel.PropertyGridWrappers.Common;
using BelneVel.WorkVisualCommonUI.PropertyGrid.Wrapper;
using System.ComponentModel;
using System.Linq;

namespace BelneVel.PropertyGridWrappers.Wrappers
{
    /// <summary>
    /// A custom property descriptor to display product information about a kinematic machine (robot).
    /// </summary>
    public class KinematicMachineReferenceWrapper : CustomDescriptorWrapper<IKinematicMachineReference>
    {
        /// <summary>
        /// Category names that group the rows in the grid: product data rows go under the first,
        /// while identity and version rows go under General.
        /// </summary>
        private const string ProductInformationCategory = "Product Information";

        private const string GeneralCategory = "General";

        public KinematicMachineReferenceWrapper(IKinematicMachineReference originalObject) : base(originalObject)
        {
        }

        /// <summary>
        /// Rows are added in exactly this call order. A helper whose data is missing, empty or not
        /// positive adds nothing, so sparse objects simply get fewer rows.
        /// </summary>
        public override void FillProperties(PropertyDescriptorCollection pdc)
        {
            AddDisplayNameProperty(pdc);

            AddProductNameProperty(pdc);

            AddArticleNumberProperty(pdc);

            AddVersionProperty(pdc);

            AddAxesAndDrivesCountProperties(pdc);

            AddPayloadProperty(pdc);

            AddRangeProperty(pdc);

            AddWeightProperty(pdc);

            AddSupportedControllersProperties(pdc);

            AddAlternativeDisplayNamesProperty(pdc);
        }

        /// <summary>
        /// Builds the row label for one controller target. For example, Krc4, Standard and "8.7"
        /// give "KRC4 8.7", and a non-Standard firmware type puts its enum name between the
        /// generation and the version.
        /// </summary>
        private static string GetTargetLabel(ControllerGenerationType controllerGeneration, ControllerFirmwareType firmwareType, string firmwareVersion)
        {
            // Special case for KRC4, the different versions (8.3, 8.5, 8.6) are compatible as they have the same type key.
            if (controllerGeneration == ControllerGenerationType.Krc4 && firmwareType == ControllerFirmwareType.Standard && firmwareVersion == "8.3")
            {
                return "KRC4 8.3/8.5/8.6";
            }

            // Standard firmware adds nothing to the label, so only other firmware types appear in
            // it, each preceded by a space.
            var firmwareTypeString = string.Empty;
            if (firmwareType != ControllerFirmwareType.Standard)
            {
                firmwareTypeString = " " + firmwareType.ToString();
            }

            // The generation's enum name is upper-cased with the invariant culture, so the label
            // does not depend on the UI culture.
            return controllerGeneration.ToString().ToUpperInvariant() + firmwareTypeString + " " + firmwareVersion;
        }

        /// <summary>
        /// Add property with alternative displayed names (if set in the xml-database)
        /// </summary>
        private void AddAlternativeDisplayNamesProperty(PropertyDescriptorCollection pdc)
        {
            // A null or empty collection adds no row. Otherwise the captured collection is joined
            // with ", " each time the value is read.
            var alternativeDisplayNames = OriginalObject.AlternativeDisplayNames;
            if (alternativeDisplayNames != null && alternativeDisplayNames.Any())
            {
                pdc.Add(new PropertyDescriptorReadOnlyTyped<string>(
                    this,
                    null,
                    (o1, o2) => string.Join(", ", alternativeDisplayNames),
                    "Alternative Variants",
                    ProductInformationCategory));
            }
        }

        /// <summary>
        /// Add property for axes and drives count information (if available)
        /// </summary>
        private void AddAxesAndDrivesCountProperties(PropertyDescriptorCollection pdc)
        {
            // The null-conditional access yields null for both counts when ProductInformation is
            // missing, which the check below treats as unknown.
            var axesCount = OriginalObject.ProductInformation?.AxesCount;
            var drivesCount = OriginalObject.ProductInformation?.DrivesCount;

            // Both counts must be known. If only one is set, neither the Axes row nor the Drives
            // row is added.
            if (axesCount.HasValue && drivesCount.HasValue)
            {
                pdc.Add(new PropertyDescriptorReadOnlyTyped<int>(
                    this,
                    null,
                    (o1, o2) => axesCount.Value,
                    "Axes",
                    ProductInformationCategory));

                pdc.Add(new PropertyDescriptorReadOnlyTyped<int>(
                    this,
                    null,
                    (o1, o2) => drivesCount.Value,
                    "Drives",
                    ProductInformationCategory));
            }
        }

        private void AddDisplayNameProperty(PropertyDescriptorCollection pdc)
        {
            // The row exists only if the name is non-empty at fill time, but its value is read
            // from OriginalObject on every get, so a later rename shows up.
            if (!string.IsNullOrEmpty(OriginalObject.DisplayName))
            {
                pdc.Add(new PropertyDescriptorReadOnlyTyped<string>(
                    this,
                    null,
                    (o1, o2) => OriginalObject.DisplayName,
                    "Name",
                    GeneralCategory));
            }
        }

        private void AddPayloadProperty(PropertyDescriptorCollection pdc)
        {
            // Zero or negative payloads are hidden like a missing one. A payload of 210 is shown
            // as "210 kg".
            var payload = OriginalObject.ProductInformation?.Payload;

            if (payload.HasValue && payload > 0)
            {
                pdc.Add(new PropertyDescriptorReadOnlyTyped<string>(
                    this,
                    null,
                    (o1, o2) => payload.ToString() + " kg",
                    "Payload",
                    ProductInformationCategory));
            }
        }

        private void AddProductNameProperty(PropertyDescriptorCollection pdc)
        {
            // Same pattern as the display name row: filled only if the name is non-empty now, with
            // the value re-read on each get.
            if (!string.IsNullOrEmpty(OriginalObject.Name))
            {
                pdc.Add(new PropertyDescriptorReadOnlyTyped<string>(
                    this,
                    null,
                    (o1, o2) => OriginalObject.Name,
                    "Productname",
                    GeneralCategory));
            }
        }

        private void AddArticleNumberProperty(PropertyDescriptorCollection pdc)
        {
            var articleNumber = OriginalObject.ProductInformation?.ArticleNumber;

            // Whitespace-only article numbers count as missing, which is stricter than the
            // IsNullOrEmpty checks used for the names.
            if (!string.IsNullOrWhiteSpace(articleNumber))
            {
                pdc.Add(new PropertyDescriptorReadOnlyTyped<string>(
                    this,
                    null,
                    (o1, o2) => articleNumber,
                    "Article Number",
                    ProductInformationCategory));
            }
        }

        private void AddRangeProperty(PropertyDescriptorCollection pdc)
        {
            var range = OriginalObject.ProductInformation?.Range;

            // A range of 2700 is shown as "2700 mm". A range of 0 or less adds no row.
            if (range.HasValue && range > 0)
            {
                pdc.Add(new PropertyDescriptorReadOnlyTyped<string>(
                    this,
                    null,
                    (o1, o2) => range.ToString() + " mm",
                    "Range",
                    ProductInformationCategory));
            }
        }

        private void AddSupportedControllersProperties(PropertyDescriptorCollection pdc)
        {
            // Yields one (label, voltages) pair per distinct controller target, and each pair
            // becomes one row in the "Supported Controllers" category.
            var supportedControllers = GetSupportedControllers();

            if (supportedControllers != null)
            {
                foreach (var pair in supportedControllers)
                {
                    // The lambda captures this iteration's pair, and C# gives each foreach
                    // iteration its own variable, so every row keeps its own voltage list.
                    pdc.Add(new PropertyDescriptorReadOnlyTyped<string>(
                        this,
                        null,
                        (o1, o2) => pair.Item2,
                        pair.Item1,
                        "Supported Controllers"));
                }
            }
        }

        private void AddVersionProperty(PropertyDescriptorCollection pdc)
        {
            // Combines catalog and machine versions. A version that comes back null or empty adds
            // no Version row.
            var version = GetVersion();
            if (!string.IsNullOrEmpty(version))
            {
                pdc.Add(new PropertyDescriptorReadOnlyTyped<string>(
                    this,
                    null,
                    (o1, o2) => version,
                    "Version",
                    GeneralCategory));
            }
        }

        private void AddWeightProperty(PropertyDescriptorCollection pdc)
        {
            var wheight = OriginalObject.ProductInformation?.Weight;

            // Hidden when missing, zero or negative. Otherwise shown in kilograms, for example
            // "1150 kg".
            if (wheight.HasValue && wheight > 0)
            {
                pdc.Add(new PropertyDescriptorReadOnlyTyped<string>(
                    this,
                    null,
                    (o1, o2) => wheight.ToString() + " kg",
                    "Weight",
                    ProductInformationCategory));
            }
        }

        private System.Collections.Generic.List<Tuple<string, string>> GetSupportedControllers()
        {
            var result = new System.Collections.Generic.List<Tuple<string, string>>();
            // Variants that share generation, firmware type and firmware version land in one
            // group. Only their supply voltages can differ, so each group becomes a single row.
            foreach (var gvs in OriginalObject.Variants.GroupBy(d => d.ControllerGeneration.ToString() + "-" + d.FirmwareType + "-" + d.FirmwareVersion))
            {
                // Every member of a group has the same key fields, so the first one is enough to
                // build the label.
                var variant = gvs.First();
                var altStr = GetTargetLabel(variant.ControllerGeneration, variant.FirmwareType, variant.FirmwareVersion);
                // Each voltage enum name has "SV" removed and "V" appended. Names such as SV400
                // and SV480 give "400V, 480V". Sorting is by text, not by number.
                var volts = string.Join(", ", gvs.Select(x => x.SupplyVoltage.ToString().Replace("SV", string.Empty) + "V").OrderBy(s => s));
                result.Add(new Tuple<string, string>(altStr, volts));
            }

            return result;
        }

        private string GetVersion()
        {
            // When one version is empty the other is returned alone, so a missing part never
            // leaves a stray dot. When both are empty the result is empty and the Version row is
            // skipped.
            if (string.IsNullOrEmpty(OriginalObject.MachineVersion))
            {
                return OriginalObject.CatalogVersion;
            }

            if (string.IsNullOrEmpty(OriginalObject.CatalogVersion))
            {
                return OriginalObject.MachineVersion;
            }

            // Both present: catalog "2" and machine "1" give "2.1", with the catalog part first.
            return OriginalObject.CatalogVersion + "." + OriginalObject.MachineVersion;
        }
    }
}
