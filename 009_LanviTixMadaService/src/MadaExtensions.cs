/*
 * Builds a multi-line, indented text description of a machine from its MachineInformation and a
 * catalog version. The display name comes first, then optional product name, combined version,
 * axis/drive counts and positive payload, range and weight values, then one line per controller
 * target. GetSupportedControllers groups the machine's variants by controller generation, firmware
 * type and firmware version, names each group with GetTargetLabel and lists the group's supply
 * voltages. GetVersion merges the machine and catalog versions, and IsValueGreaterThanZero decides
 * which numeric product values appear.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Landalia.MachineConfig.Model;
using LanviTix.MadaService.Properties;

namespace LanviTix.MadaService
{
    public static class MadaExtensions
    {
        /// <summary>
        /// Each detail line is indented by three spaces under the display name, and its label text
        /// comes from Resources; every line, including the last, ends with a newline.
        /// </summary>
        public static string ToMachineDescription(this MachineInformation machineInformation, string catalogVersion)
        {
            var description = new StringBuilder();
            description.AppendLine(machineInformation.DisplayName);
            if (!string.IsNullOrEmpty(machineInformation.Name))
            {
                description.AppendLine($"   {Resources.Productname}: {machineInformation.Name}");
            }

            // With catalogVersion "2" and MachineVersion "1" the line reads "2.1"; if either is
            // empty the other is used alone.
            description.AppendLine($"   {Resources.Version}: {GetVersion(machineInformation.MachineVersion, catalogVersion)}");

            var productInfo = machineInformation.ProductInfo;
            if (productInfo != null)
            {
                // The axes line needs both counts, so a machine with only one of them known gets
                // no axes line at all.
                if ((productInfo.AxesCount != null) && (productInfo.DrivesCount != null))
                {
                    description.AppendLine($"   {Resources.Axes} ({Resources.Drives}): {productInfo.AxesCount} ({productInfo.DrivesCount})");
                }

                // Null, zero and negative values are all treated as unknown and skipped, here and
                // for range and weight.
                if (IsValueGreaterThanZero(productInfo.Payload))
                {
                    description.AppendLine($"   {Resources.Payload}: {productInfo.Payload} kg");
                }

                if (IsValueGreaterThanZero(productInfo.Range))
                {
                    description.AppendLine($"   {Resources.Range}: {productInfo.Range} mm");
                }

                if (IsValueGreaterThanZero(productInfo.Weight))
                {
                    description.AppendLine($"   {Resources.Weight}: {productInfo.Weight} kg");
                }
            }

            // Lines follow the order in which each distinct target first appears in
            // machine.Variants.
            var supportedControllers = GetSupportedControllers(machineInformation);
            foreach (var supportedController in supportedControllers)
            {
                description.AppendLine($"   {supportedController.Item1}: {supportedController.Item2}");
            }

            return description.ToString();
        }

        /// <summary>
        /// Returns one (target label, comma-separated supply voltages) pair per distinct target.
        /// </summary>
        private static List<Tuple<string, string>> GetSupportedControllers(MachineInformation machine)
        {
            var supportedControllers = new List<Tuple<string, string>>();

            // All variants with same target characteristics: Controller-Generation, Firmware-Version, fw-type supported by Sim
            var uniqueProgrammingTargets = machine.Variants.GroupBy(d => d.ControllerGeneration + "-" + d.FirmwareType + "-" + d.FirmwareVersion);

            // Create one descriptive string that can be used for each programming target
            foreach (var variants in uniqueProgrammingTargets)
            {
                // Every variant in a group shares the key's three parts, so the first one is
                // enough to build the label.
                var sampleVariant = variants.First();
                var targetCharacteristicsLabel = GetTargetLabel(
                    sampleVariant.ControllerGeneration,
                    sampleVariant.FirmwareType,
                    sampleVariant.FirmwareVersion);

                // A voltage named SV400V loses "SV" and "V" and gets one "V" back, giving "400V";
                // sorting is by text, so "1000V" comes before "230V".
                string listSupplyVoltages = string.Join(", ", variants.Select(x => x.SupplyVoltage.ToString().Replace("SV", string.Empty).Replace("V", string.Empty) + "V").OrderBy(s => s));

                supportedControllers.Add(new Tuple<string, string>(targetCharacteristicsLabel, listSupplyVoltages));
            }

            return supportedControllers;
        }

        /// <summary>
        /// For a non-V831 type named X, generation KRC4 and version "8.7" give "KRC4 X 8.7"; V831
        /// is left out of the label.
        /// </summary>
        private static string GetTargetLabel(ControllerGeneration controllerGeneration, FirmwareType firmwareType, string firmwareVersion)
        {
            // KRC4 8.3 also covers 8.5 and 8.6, so this case is labelled with all three versions.
            if (controllerGeneration == ControllerGeneration.KRC4 &&
                firmwareType == FirmwareType.V831 &&
                firmwareVersion == "8.3")
            {
                return "KRC4 8.3/8.5/8.6";
            }

            string fwType = string.Empty;
            if (firmwareType != FirmwareType.V831)
            {
                // prepend space to seperate controller and firmware type, e.g. KRC4 compact
                fwType = " " + firmwareType.ToString();
            }

            return controllerGeneration.ToString().ToUpperInvariant() + fwType + " " + firmwareVersion;
        }

        /// <summary>
        /// Returns catalogVersion when machineVersion is empty, even if catalogVersion is empty
        /// too.
        /// </summary>
        private static string GetVersion(string machineVersion, string catalogVersion)
        {
            if (string.IsNullOrEmpty(machineVersion))
            {
                return catalogVersion;
            }

            if (string.IsNullOrEmpty(catalogVersion))
            {
                return machineVersion;
            }

            return catalogVersion + "." + machineVersion;
        }

        private static bool IsValueGreaterThanZero(double? value)
        {
            return value != null && value > 0;
        }
    }
}
