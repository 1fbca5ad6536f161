/*
 * Warns when the robot or external-kinematics catalog for a controller's firmware version is not
 * loaded, and offers to open the catalog file. Analyze runs only for controllers whose supply
 * voltage is compatible and whose firmware is at least 8.3. It resolves catalog names and paths
 * through the base analyzer and checks them against the catalog service. Helper methods build
 * solutions that add catalogs or set the supply voltage, and list the voltages whose catalogs are
 * already loaded. Solutions carry their inputs as state objects that the operation casts back.
 */
namespace BelneVel.MadaConfiguration.WorkVisual.Analyzers
{
    using System;
    using System.Collections.Generic;
    using System.Globalization;
    using System.IO;
    using System.Linq;

    using Syritia.ObjectStore;

    using BelneVel.Atoms;
    using BelneVel.Atoms.Device;
    using BelneVel.AtomsServices.ExtensionMethods;
    using BelneVel.AtomsServices.Interfaces;
    using BelneVel.CoreUtil.ExtensionMethods;
    using BelneVel.MadaConfiguration.Model;
    using BelneVel.ProjectAnalysis.Contracts;
    using BelneVel.ProjectAnalysis.Ioc;

    using MadaConfiguration.CatalogGeneration;
    using MadaConfiguration.KrcTypes;
    using MadaConfiguration.WorkVisual.Properties;

    using Resources = MadaConfiguration.WorkVisual.Properties.Resources;

    /// <summary>
    /// Analyzes a device controller for missing machine models.
    /// </summary>
    public class MissingCatalogAnalyzer : SupplyVoltageAnalyzer
    {
        /// <summary>
        /// External kinematics library folder.
        /// </summary>
        public const string LandaliaExternalKinematics = "ExternalKinematics";

        /// <summary>
        /// LANDALIA robot library catalog names.
        /// </summary>
        public const string LandaliaRobotsCatalogName = "Robots";

        /// <summary>
        /// Filled on the first read of SupportedSupplyVoltages and reused afterwards.
        /// </summary>
        private List<Int32> supportedSupplyVoltages;

        /// <summary>
        /// Initializes a new instance of the <see cref="MissingCatalogAnalyzer"/> class.
        /// </summary>
        /// <param name="machineService">The machine Service.</param>
        /// <param name="transactionService">The transaction service.</param>
        [InjectionConstructor]
        public MissingCatalogAnalyzer(ICatalogService machineService, ITransactionService transactionService)
            : base(transactionService, machineService, null)
        {
        }

        /// <summary>
        /// Gets the list of supported supply voltages.
        /// </summary>
        internal List<Int32> SupportedSupplyVoltages
        {
            // Maps each SupplyVoltage enum member to its underlying value plus 400, drops
            // duplicates and sorts the list in ascending order. A member whose value is 0 gives
            // 400.
            get
            {
                if (supportedSupplyVoltages == null)
                {
                    supportedSupplyVoltages = new List<int>();
                    foreach (var supplyVoltage in Enum.GetValues(typeof(SupplyVoltage)))
                    {
                        var voltage = (int)supplyVoltage + 400;
                        if (!supportedSupplyVoltages.Contains(voltage))
                        {
                            supportedSupplyVoltages.Add(voltage);
                        }
                    }

                    supportedSupplyVoltages.Sort();
                }

                return supportedSupplyVoltages;
            }
        }

        /// <summary>
        /// Analyzes the specified active device.
        /// </summary>
        /// <param name="controller">
        /// The device controller.
        /// </param>
        /// <returns>
        /// The list of results.
        /// </returns>
        public override IEnumerable<AnalyzerResult> Analyze(IDeviceController controller)
        {
            // The supply voltage falls back to -1 when the controller has none, and the firmware
            // version is compared against 8.3 to decide whether catalogs are checked.
            var firmwareVersion = controller.GetFirmwareVersion();
            var supplyVoltage = controller.GetSupplyVoltage().GetValueOrDefault(-1);
            var isExtKinAvailable = firmwareVersion >= new Version(8, 3);
            if (!IsCompatibleVoltage(controller, supplyVoltage))
            {
                yield break;
            }

            // Firmware that is missing or older than 8.3 ends the analysis without results.
            if ((firmwareVersion == null) || !isExtKinAvailable)
            {
                yield break;
            }

            var robCatalogsAreAvailableForVersion = false;
            var robCatalogPath = string.Empty;
            var extKinCatalogIsAvailableForVersion = false;
            var extKinCatalogPath = string.Empty;

            // Records whether the project has any external kinematic; the external-kinematics
            // warning is issued only in that case.
            var isExtKinematicInProject = controller.GetKinematicMachines().Any(x => x.KinematikType == BelneVel.Atoms.KinematicMachine.KinematicTypeEnum.ExternalKinematic);

            // A null catalog name means no catalog exists for this firmware version. The path is
            // resolved only when a name was found.
            var robotCatalog = GetCatalogName(CatalogType.Robot, firmwareVersion);
            if (robotCatalog != null)
            {
                robCatalogsAreAvailableForVersion = true;
                robCatalogPath = GetCatalogPath(robotCatalog, firmwareVersion);
            }

            var extKinCatalog = GetCatalogName(CatalogType.ExtKin, firmwareVersion);
            if (extKinCatalog != null)
            {
                extKinCatalogIsAvailableForVersion = true;
                extKinCatalogPath = GetCatalogPath(extKinCatalog, firmwareVersion);
            }

            // Warns only when a robot catalog exists for this version and the catalog service does
            // not contain it.
            if (!this.CatalogService.ContainsCatalog(robotCatalog) & robCatalogsAreAvailableForVersion)
            {
                yield return
                    AnalyzerResult.Warning(
                        this,
                        this.Name + "#RobotCatalogNotFound",
                        string.Format(Resources.RobotCatalogNotFound, controller.DisplayName, robotCatalog),
                        this.CreateOpenCatalogSolutions(this.CatalogService, robCatalogPath));
            }

            // Needs three things: a catalog for the version exists, it is not loaded, and the
            // project uses an external kinematic.
            if (!this.CatalogService.ContainsCatalog(extKinCatalog) & extKinCatalogIsAvailableForVersion & isExtKinematicInProject)
            {
                yield return
                    AnalyzerResult.Warning(
                        this,
                        this.Name + "#ExternalKinematicCatalogNotFound",
                        string.Format(Resources.ExternalKinematicCatalogNotFound, controller.DisplayName, extKinCatalog),
                        this.CreateOpenCatalogSolutions(this.CatalogService, extKinCatalogPath));
            }
        }

        /// <summary>
        /// Offers one solution per voltage that the controller lists in "SupportedSupplyVoltages";
        /// a voltage of 0 or less is always offered. Example: a stored list {0, 480} becomes {400,
        /// 480}, so inputs 400, 440 and 480 give solutions for 400 and 480. Without the property
        /// the list is empty and only values of 0 or less pass.
        /// </summary>
        internal Solution[] CreateChangeSupplyVoltageSolutions(IDeviceController controller, ITransactionService localTransactionService, IEnumerable<Int32> supplyVoltages)
        {
            var solutions = new List<Solution>();
            var propVal = controller.PropertiesRoot.ContainsProperty("SupportedSupplyVoltages")
                              ? controller.PropertiesRoot.GetValue<int[]>("SupportedSupplyVoltages") : new int[0];

            // A 0 entry stands for 400 V and is replaced only when 400 is not already listed. The
            // loop checks every element, including the last one.
            for (var i = 0; i < propVal.Length; i++)
            {
                if (propVal[i] == 0 && !propVal.Contains(400))
                {
                    propVal[i] = 400;
                }
            }

            foreach (var supplyVoltage in supplyVoltages)
            {
                if (supplyVoltage > 0 && !propVal.Contains(supplyVoltage))
                {
                    continue;
                }

                // Each solution writes "SupplyVoltage" inside a transaction from the given
                // transaction service and commits it.
                solutions.Add(new Solution(
                                  string.Format(Resources.SetSupplyVoltage, supplyVoltage),
                                  o => 
                                      {
                                          var tuple = (Tuple<IDeviceController, ITransactionService, int>)o;
                                          using (var transaction = tuple.Item2.GetTransaction(
                                             string.Format(
                                                 CultureInfo.InvariantCulture,
                                                 "Set supply voltage to {0}V of controller {1}.",
                                                 tuple.Item3,
                                                 tuple.Item1.DisplayName),
                                             true))
                                          {
                                              tuple.Item1.PropertiesRoot.Properties["SupplyVoltage"].Value = tuple.Item3;
                                              transaction.Commit();
                                          }

                                          return true;
                                      },
                                  new Tuple<IDeviceController, ITransactionService, int>(controller, localTransactionService, supplyVoltage)));
            }

            return solutions.ToArray();
        }

        /// <summary>
        /// Returns no solution when the catalog file does not exist. Otherwise it returns one
        /// solution, labelled with the file name without extension, that adds the file to the given
        /// catalog service.
        /// </summary>
        internal Solution[] CreateOpenCatalogSolutions(ICatalogService catalogService, string catalogPath)
        {
            var solutions = new List<Solution>();
            var usedCatalogNames = Path.GetFileNameWithoutExtension(catalogPath);

            if (!File.Exists(catalogPath))
            {
                return solutions.ToArray();
            }

            Func<object, bool> operation = o =>
                {
                    var tuple =
                        (KeyValuePair<ICatalogService, string>)o;
                    tuple.Key.AddCatalog(tuple.Value);
                    return true;
                };

            solutions.Add(
                new Solution(
                        string.Format(Resources.OpenCatalog, usedCatalogNames),
                        operation,
                        new KeyValuePair<ICatalogService, string>(catalogService, catalogPath)));

            return solutions.ToArray();
        }

        /// <summary>
        /// Collects the robot and external-kinematics paths that exist as files. If at least one
        /// exists, it returns a single solution with key "AddCatalogs" that adds every collected
        /// path through the analyzer's CatalogService; if neither exists, it returns an empty
        /// array.
        /// </summary>
        internal Solution[] CreateOpenCatalogsSolutions(ICatalogService catalogService, Int32 supplyVoltage, string robotCatalog, string extKinCatalog)
        {
            var solutions = new List<Solution>();
            var catalogPaths = new List<string>();

            if (File.Exists(robotCatalog))
            {
                catalogPaths.Add(robotCatalog);
            }

            if (File.Exists(extKinCatalog))
            {
                catalogPaths.Add(extKinCatalog);
            }

            if (catalogPaths.Any())
            {
                solutions.Add(
                    new Solution(
                            string.Format(Resources.OpenCatalogs, supplyVoltage),
                            o =>
                            {
                                ((KeyValuePair<ICatalogService, IList<string>>)o).Value.ForEach(c => this.CatalogService.AddCatalog(c));
                                return true;
                            },
                            new KeyValuePair<ICatalogService, IList<string>>(catalogService, catalogPaths))
                    {
                        Key = "AddCatalogs"
                    });
            }

            return solutions.ToArray();
        }

        /// <summary>
        /// Uses the same lookup as robot catalogs, with the external-kinematics base name.
        /// </summary>
        internal List<Int32> GetSupplyVoltagesOfOpenExternalKinematicCatalogs()
        {
            return this.GetSupplyVoltagesOfOpenRobotCatalogs(LandaliaExternalKinematics);
        }

        internal List<Int32> GetSupplyVoltagesOfOpenRobotCatalogs()
        {
            return this.GetSupplyVoltagesOfOpenRobotCatalogs(LandaliaRobotsCatalogName);
        }

        /// <summary>
        /// A loaded catalog with the bare base name counts as 400 V. A loaded catalog named base
        /// name plus voltage and "V" counts as that voltage. Example: with "Robots" and
        /// "Robots480V" loaded, the result is {400, 480}. Duplicates are skipped and the list is
        /// returned in ascending order.
        /// </summary>
        internal List<Int32> GetSupplyVoltagesOfOpenRobotCatalogs(string catalogName)
        {
            var voltages = new List<Int32>();

            if (this.CatalogService.ContainsCatalog(catalogName))
            {
                voltages.Add(400);
            }

            foreach (var voltage in this.SupportedSupplyVoltages)
            {
                if (this.CatalogService.ContainsCatalog(string.Format(
                    CultureInfo.InvariantCulture,
                    "{0}{1}V",
                    catalogName,
                    voltage)) && !voltages.Contains(voltage))
                {
                    voltages.Add(voltage);
                }
            }

            voltages.Sort();
            return voltages;
        }
    }
}
