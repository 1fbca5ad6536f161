/*
 * Lists or exports the controllers and kinematic machines found in the catalog directory, and
 * returns a projector exit code. Each public method builds an export helper over the catalog path
 * and object store, then reads the entries. A missing directory, a missing file or a security
 * failure is mapped to one read-error code. With no target file path, the entries are written to
 * the log one per line. Otherwise the helper writes them to the file in the requested format, and
 * an I/O failure there gives a separate write-error code.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Security;
using System.Text;
using Syritia.ObjectStore;
using Landalia.Logging;
using Landalia.Projector.CatalogExport;
using Landalia.Projector.Commands.ExportCatalog;
using Landalia.Projector.Model;
using BelneVel.AtomsServices.Interfaces;
using BelneVel.MadaConfiguration.Interfaces;

namespace Landalia.Projector
{
    /// <summary>
    /// Holds no state besides the three services, which are handed to a new export helper on each
    /// call.
    /// </summary>
    internal class CatalogExporter : ICatalogExporter
    {
        private static readonly ILogger Logger = LoggerFactory.GetLogger<CatalogExporter>();

        private readonly ICatalogService catalogService;
        private readonly IObjectStoreManager objectStoreManager;
        private readonly IMachineCatalogService machineCatalogService;

        public CatalogExporter(ICatalogService catalogService, IObjectStoreManager objectStoreManager,
            IMachineCatalogService machineCatalogService)
        {
            this.catalogService = catalogService;
            this.objectStoreManager = objectStoreManager;
            this.machineCatalogService = machineCatalogService;
        }

        public int ExportControllers(ExportCatalogArguments arguments)
        {
            // A new helper is created per call, read with GetFromCatalog and then reused to write
            // the same list, so both steps use one catalog path.
            ControllerExport export = new ControllerExport(catalogService.GetCatalogsPath(), objectStoreManager);
            List<ControllerInfo> controllers;

            // Only these three exception types become a return code; any other exception from
            // reading reaches the caller.
            try
            {
                controllers = export.GetFromCatalog();
                Logger.Info($"Found {controllers.Count} controllers.");
            }
            catch (DirectoryNotFoundException exc)
            {
                Logger.Error("Could not access catalog directory: " + exc.Message);
                return ProjectorReturnCodes.CatalogsToExportCannotBeOpened;
            }
            catch (FileNotFoundException exc)
            {
                Logger.Error("Could not read one or more catalog files: " + exc.Message);
                return ProjectorReturnCodes.CatalogsToExportCannotBeOpened;
            }
            catch (SecurityException exc)
            {
                Logger.Error("Could not access catalog directory: " + exc.Message);
                return ProjectorReturnCodes.CatalogsToExportCannotBeOpened;
            }

            // A null or empty FilePath means list only: nothing is written and the method still
            // returns success.
            if (string.IsNullOrEmpty(arguments.FilePath))
            {
                LogControllers(controllers);
            }
            else
            {
                // Only IOException is mapped to the write-error code; other failures from Export
                // reach the caller.
                try
                {
                    export.Export(controllers, arguments.FilePath, arguments.Format);
                    // The path in the message comes from GetFilename, which expands a relative
                    // path to a full one.
                    Logger.Info($"Exported {controllers.Count} machines to {GetFilename(arguments.FilePath)}.");
                }
                catch (IOException exc)
                {
                    Logger.Error($"Could not export to JSON file {arguments.FilePath}: {exc.Message}");
                    return ProjectorReturnCodes.CatalogsToExportFailedWritingExportFile;
                }
            }

            return ProjectorReturnCodes.ExecutionSuccessful;
        }

        /// <summary>
        /// Returns the absolute form of the path for messages; for example, a relative "out.json"
        /// becomes that name under the current directory. If Path.GetFullPath throws for any
        /// reason, the input is returned unchanged so building the message does not throw here.
        /// </summary>
        private static string GetFilename(string originalFilename)
        {
            try
            {
                var name = Path.GetFullPath(originalFilename);
                return name;
            }
            catch (Exception)
            {
                return originalFilename;
            }
        }

        public int ExportKinematicMachines(ExportCatalogArguments arguments)
        {
            // Type selects what the helper collects: RobotsAndExtKins sets both flags, Robots only
            // the first, ExternalKinematics only the second, and any other value leaves both
            // false.
            bool exportRobots = arguments.Type == CatalogElementType.RobotsAndExtKins ||
                                arguments.Type == CatalogElementType.Robots;
            bool exportExternalKinematics = arguments.Type == CatalogElementType.RobotsAndExtKins ||
                                            arguments.Type == CatalogElementType.ExternalKinematics;

            KinematicMachineExport export = new KinematicMachineExport(catalogService.GetCatalogsPath(),
                objectStoreManager, machineCatalogService, exportRobots, exportExternalKinematics);

            IEnumerable<MachineInfo> machines;
            try
            {
                machines = export.GetFromCatalog();
                // machines is typed as IEnumerable, so Count() enumerates it; the logging or
                // export step below enumerates it again.
                Logger.Info($"Found {machines.Count()} robots and kinematic machines.");
            }
            catch (DirectoryNotFoundException exc)
            {
                Logger.Error("Could not access catalog directory: " + exc.Message);
                return ProjectorReturnCodes.CatalogsToExportCannotBeOpened;
            }
            catch (FileNotFoundException exc)
            {
                Logger.Error("Could not read one or more catalog files: " + exc.Message);
                return ProjectorReturnCodes.CatalogsToExportCannotBeOpened;
            }
            catch (SecurityException exc)
            {
                Logger.Error("Could not access catalog directory: " + exc.Message);
                return ProjectorReturnCodes.CatalogsToExportCannotBeOpened;
            }

            if (string.IsNullOrEmpty(arguments.FilePath))
            {
                LogMachines(machines);
            }
            else
            {
                try
                {
                    export.Export(machines, arguments.FilePath, arguments.Format);
                    Logger.Info($"Exported {machines.Count()} machines to {GetFilename(arguments.FilePath)}.");
                }
                catch (IOException exc)
                {
                    Logger.Error($"Could not export to JSON file {arguments.FilePath}: {exc.Message}");
                    return ProjectorReturnCodes.CatalogsToExportFailedWritingExportFile;
                }
            }

            return ProjectorReturnCodes.ExecutionSuccessful;
        }

        /// <summary>
        /// Writes one log line per controller holding just its name.
        /// </summary>
        private void LogControllers(IEnumerable<ControllerInfo> controllers)
        {
            foreach (ControllerInfo controller in controllers)
            {
                Logger.Info($"{controller.Name}");
            }
        }

        /// <summary>
        /// Builds one log line per machine: the name, the type, then optional voltage and target
        /// sections, each starting with a tab and closed by a semicolon. A section is left out when
        /// its list is null or empty, so a machine with two voltages and no targets gives "Name;
        /// Type: T; Voltages: V1 V2;" with tabs before Type and Voltages.
        /// </summary>
        private void LogMachines(IEnumerable<MachineInfo> machines)
        {
            foreach (MachineInfo machine in machines)
            {
                StringBuilder line = new StringBuilder();
                line.Append($"{machine.Name}; ");
                line.Append($"\tType: {machine.MachineType};");

                if (machine.SupportedVoltages != null && machine.SupportedVoltages.Count > 0)
                {
                    line.Append("\tVoltages:");
                    foreach (SupplyVoltage voltage in machine.SupportedVoltages)
                    {
                        line.Append($" {voltage}");
                    }

                    line.Append(";");
                }

                if (machine.SupportedTargets != null && machine.SupportedTargets.Count > 0)
                {
                    line.Append("\tTargets:");
                    foreach (TargetIdentifier target in machine.SupportedTargets)
                    {
                        line.Append($" {target}");
                    }

                    line.Append(";");
                }

                Logger.Info(line.ToString());
            }
        }
    }
}
