using System;
using System.Collections.Generic;
using System.Linq;
using JetBrains.Annotations;
using BelneVel.Atoms;
using BelneVel.Atoms.Device;
using BelneVel.AtomsServices.CatalogServices;
using BelneVel.AtomsServices.ExtensionMethods;
using BelneVel.AtomsServices.Interfaces;
using BelneVel.CoreUtil;
using BelneVel.MadaConfiguration.CatalogGeneration;
using BelneVel.MadaConfiguration.Interfaces;
using BelneVel.ProjectAnalysis.Analyzers;
using IO = System.IO;
using BelneVel.MadaConfiguration.KrcTypes;
using BelneVel.MadaConfiguration.WorkVisual.Properties;

namespace BelneVel.MadaConfiguration.WorkVisual.Analyzers
{
    /// <summary>
    /// Base class for analyzers targeting the supply voltage of axes and the DC machine voltage.
    /// </summary>
    public abstract class SupplyVoltageAnalyzer : AnalyzerBase<IDeviceController>
    {
        protected SupplyVoltageAnalyzer(ITransactionService transactionService, ICatalogService catalogService, IMachineCatalogService machineService )
        {
            TransactionService = transactionService;
            CatalogService = catalogService;
            MachineService = machineService;
        }

        /// <summary>
        /// Gets the machine service.
        /// </summary>
        protected IMachineCatalogService MachineService { get; }

        /// <summary>
        /// Gets the transaction service.
        /// </summary>
        protected BelneVel.AtomsServices.Interfaces.ITransactionService TransactionService { get; }

        public ICatalogService CatalogService { get; }

        /// <summary>
        /// Gets a list that contains all compatible DC supply voltages of the specified controller.
        /// </summary>
        /// <param name="controller">The controller to get the compatible voltages of. Cannot be null.</param>
        /// <returns>An array of all compatible voltages.</returns>
        internal static int[] GetCompatibleVoltages([NotNull] IDeviceController controller)
        {
            controller.ThrowIfNull(nameof(controller));

            var result = new List<int>();

            // Without a SupportedSupplyVoltages property, every SupplyVoltage enum value is
            // treated as an offset from 400, so an enum value of 0 becomes 400 and 80 becomes 480.
            if (controller.PropertiesRoot == null || !controller.PropertiesRoot.ContainsProperty("SupportedSupplyVoltages"))
            {
                foreach (int value in Enum.GetValues(typeof(SupplyVoltage)))
                {
                    int voltage = value + 400;
                    // Distinct enum members can map to the same voltage, so duplicates are
                    // skipped.
                    if (!result.Contains(voltage))
                    {
                        result.Add(voltage);
                    }
                }

                return result.OrderBy(v => v).ToArray();
            }
            else
            {
                foreach (int value in controller.PropertiesRoot.GetValue<int[]>("SupportedSupplyVoltages"))
                {
                    // A stored 0 stands for 400, matching the enum branch where 0 also maps to
                    // 400.
                    int voltage = value == 0 ? 400 : value;
                    if (!result.Contains(voltage))
                    {
                        result.Add(voltage);
                    }
                }

                // Nominal DC voltages are appended after de-duplication, so a value present in
                // both sources can appear twice; Contains still works on the sorted result.
                return result.Concat(controller.GetSupportedNominalDcSupplyVoltages()).OrderBy(v => v).ToArray();
            }
        }

        /// <summary>
        /// Returns a value indicating whether the specified voltage is compatible for the specified controller.
        /// </summary>
        /// <param name="controller">The controller to check the voltage for. Cannot be null.</param>
        /// <param name="voltage">The nominal DC voltage to check.</param>
        /// <returns>True if the voltage is compatible, otherwise False.</returns>
        internal static bool IsCompatibleVoltage([NotNull] IDeviceController controller, int voltage)
        {
            controller.ThrowIfNull(nameof(controller));

            // Negative voltages are rejected before the list is built; otherwise the answer
            // depends only on membership in the compatible list.
            return voltage >= 0 && GetCompatibleVoltages(controller).Contains(voltage);
        }

        /// <summary>
        /// Gets the name of the catalog that corresponds to the specified catalog type.
        /// </summary>
        /// <param name="type">The catalog type.</param>
        /// <param name="firmwareVersion">The firmware version; defaults to 8.3.</param>
        /// <returns>The catalog name to use.</returns>
        internal static string GetCatalogName(CatalogType type, Version firmwareVersion = null)
        {
            // A null firmware version falls back to 8.3, so callers that omit it always get the
            // 8.3 catalog names.
            firmwareVersion = firmwareVersion ?? new Version(8, 3);
            switch (type)
            {
                case CatalogType.Kinematic:
                    return KinematicCatalogs.GetRobotCatalogName(firmwareVersion);

                case CatalogType.ExternalKinematic:
                    return KinematicCatalogs.GetExternalKinematicCatalogName(firmwareVersion);

                case CatalogType.Drive:
                    // Drive catalogs have fixed names that do not depend on the firmware version,
                    // unlike the kinematic catalogs.
                    return "LandaliaDrives";

                case CatalogType.DriveKinematic:
                    return "LandaliaDriveKinematics";

                default:
                    // Any catalog type not listed above fails loudly instead of returning a name
                    // that might be wrong.
                    throw new NotSupportedException($"Catalog type {type} is not supported.");
            }
        }

        /// <summary>
        /// Gets the path to the catalog with the specified name.
        /// </summary>
        /// <param name="catalogName">The catalog name.</param>
        /// <param name="firmwareVersion">The firmware version.</param>
        /// <returns>The path to the catalog.</returns>
        internal string GetCatalogPath(string catalogName, Version firmwareVersion = null)
        {
            var extension = CatalogService.GetCatalogExtension();
            // The catalog name gets the service's extension, replacing any extension the name
            // already had.
            var relativeCatalogPath = IO.Path.ChangeExtension(catalogName, extension);
            // The catalog directory depends on the firmware version; a null version is passed
            // through as is, not defaulted to 8.3 as in GetCatalogName.
            return IO.Path.Combine(
                KinematicCatalogs.GetKinematicCatalogsDirectory(CatalogService.GetCatalogsPath(), firmwareVersion),
                relativeCatalogPath);
        }
    }
}
