using System;
using System.IO;
using System.Linq;

using Syritia.Components;
using Syritia.Fdt.Container;
using Syritia.Fdt.Mediator;
using Syritia.UIFramework;

using JetBrains.Annotations;

using Landalia.Logging;
using Landalia.WorkVisual.Scripting;
using Landalia.WorkVisual.Scripting.Extensions;
using Landalia.WorkVisual.Scripting.FieldbusConfiguration.Implementation;

using BelneVel.Atoms.Device;
using BelneVel.CoreUtil;
using BelneVel.CoreUtil.DependencyInjection;
using BelneVel.CoreUtil.IO;
using BelneVel.Interfaces.ImportExportWizard;
using BelneVel.SignalConnection.ImportExportWizards;
using BelneVel.SignalConnection.ImportExportWizards.DeviceDescriptionImport;
using BelneVel.SignalConnection.ImportExportWizards.IOConnections.Exchange;
using BelneVel.SignalConnection.ImportExportWizards.IOConnections.Exchange.Data;

using Exporter = BelneVel.SignalConnection.ImportExportWizards.IOConnections.Exchange.Exporter;
using Importer = BelneVel.SignalConnection.ImportExportWizards.IOConnections.Exchange.Importer;

namespace Landalia.WorkVisual.Scripting.FieldbusConfiguration
{
    /// <summary>
    /// Extensions for entry point.
    /// </summary>
    public static class Extensions
    {
        private static readonly ILogger Logger = LoggerFactory.GetLogger(typeof(Extensions));

        /// <summary>
        /// Provides access to the fieldbus configuration.
        /// </summary>
        /// <param name="controller">The controller.</param>
        /// <returns>IFieldbusConfiguration object.</returns>
        public static IFieldbusConfiguration GetFieldbusConfiguration(this IScriptingController controller)
        {
            var deviceController = controller.GetOriginalObject<IDeviceController>();
            var container = controller.GetContainer();
            // The device controller is registered in a lifetime context so the container can
            // inject it when building the fieldbus configuration; the registration is scoped to
            // this using block.
            using (var lifetimeContext = new LifetimeContext(container as IExtendedContainer))
            {
                lifetimeContext.Register(deviceController);
                // Resolution happens inside the lifetime context, because the constructor needs
                // the registered device controller.
                return container.Resolve<IFieldbusConfiguration>();
            }
        }

        /// <summary>
        /// Get the I/O connections.
        /// </summary>
        /// <param name="controller">The controller.</param>
        /// <returns>IIoConnections object.</returns>
        public static IIoConnections GetIoConnections(this IScriptingController controller)
        {
            var deviceController = controller.GetOriginalObject<IDeviceController>();
            var container = controller.GetContainer();
            using (var lifetimeContext = new LifetimeContext(container as IExtendedContainer))
            {
                lifetimeContext.Register(deviceController);
                // Create is used here instead of Resolve, so every call builds a new IoConnections
                // object for the registered controller.
                return container.Create<IoConnections>();
            }
        }

        /// <summary>
        /// Provides access to the user preferred connections.
        /// </summary>
        /// <param name="controller">The controller.</param>
        /// <returns>IScriptingPreferredConnectionsProvider object.</returns>
        public static IScriptingPreferredConnectionsProvider GetUserPreferredConnectionsManager(this IScriptingController controller)
        {
            // No container resolution is done here; the provider asks the controller for its
            // container on each operation.
            return new ScriptingPreferredConnectionsProvider(controller);
        }

        /// <summary>
        /// Provides access to the resource list.
        /// </summary>
        /// <param name="controller">The controller.</param>
        /// <returns>The signal table object.</returns>
        public static IScriptingSymbolTable GetSymbolTable(this IScriptingController controller)
        {
            var deviceController = controller.GetOriginalObject<IDeviceController>();
            var container = controller.GetContainer();
            return new ScriptingSymbolTable(container, deviceController);
        }

        /// <summary>
        /// Imports a device description file.
        /// </summary>
        /// <param name="runner">The script runner.</param>
        /// <param name="deviceDescriptionFilePath">The path to the device description file.</param>
        /// <returns>True if DDF has been imported. False otherwise.</returns>
        public static bool ImportDeviceDescriptionFile(this IScriptRunner runner, string deviceDescriptionFilePath)
        {
            // The default is to scan the DTM catalog right after a single file is imported.
            return ImportDeviceDescriptionFile(runner, deviceDescriptionFilePath, true);
        }

        /// <summary>
        /// Imports a device description file.
        /// </summary>
        /// <param name="runner">The script runner.</param>
        /// <param name="deviceDescriptionFilePath">The path to the device description file.</param>
        /// <param name="performDtmCatalogScan">True to force DTM catalog scan. False otherwise.</param>
        /// <returns>True if DDF has been imported. False otherwise.</returns>
        public static bool ImportDeviceDescriptionFile(this IScriptRunner runner, string deviceDescriptionFilePath, bool performDtmCatalogScan)
        {
            Logger.Debug($"Import device description file: '{deviceDescriptionFilePath}' scanCatalog='{performDtmCatalogScan}'.");

            // A null, empty or whitespace path fails before the file system is touched.
            if (string.IsNullOrWhiteSpace(deviceDescriptionFilePath))
            {
                throw new ArgumentException("Provided file path is not a valid file name.", nameof(deviceDescriptionFilePath));
            }

            if (!File.Exists(deviceDescriptionFilePath))
            {
                throw new FileNotFoundException("Device description file '" + deviceDescriptionFilePath + "' does not exists.", deviceDescriptionFilePath);
            }

            var container = runner.GetContainer();

            // A file with the same name and the same MD5 content already under the device
            // description folder is skipped and counts as not imported.
            if (ExactFileAlreadyKnown(container, deviceDescriptionFilePath))
            {
                Logger.Debug("File '" + deviceDescriptionFilePath + "' was not imported, since it is already present with exactly the same content.");
                return false;
            }

            // The import wizard component is looked up by its name string; if it is missing or not
            // an IImportExportFactory, the filter stays null and a ScriptException follows.
            var importExportFactory = container.Resolve<ISyritiaComponentFramework>().GetComponent("BelneVel.SignalConnection.ImportExportWizards.ImportExportWizardsComponent") as IImportExportFactory;
            var filter = importExportFactory?.GetImportExportFilter()
                .FirstOrDefault(x => x is IDeviceDescriptionImportFilter);

            if (filter == null)
            {
                throw new ScriptException("Wizzard for importing device description files is not available!");
            }

            // The filter takes the file path as its only parameter before it runs silently.
            filter.Parameters = new object[]
                                    {
                                        deviceDescriptionFilePath
                                    };

            var result = (filter as ICanRunSilent)?.RunSilent();
            // No result, an empty key set, or a first key of "Ignore" all count as not imported,
            // and then the catalog scan is also skipped.
            if (result == null || result.Keys.FirstOrDefault() == null || result.Keys.First().Equals("Ignore"))
            {
                return false;
            }

            if (performDtmCatalogScan)
            {
                PerformDtmCatalogScan(runner);
            }

            return true;
        }

        /// <summary>
        /// Imports multiple device description files.
        /// </summary>
        /// <param name="runner">The script runner.</param>
        /// <param name="filePaths">The paths of the device description files.</param>
        /// <returns>True if DDF has been imported. False otherwise.</returns>
        public static bool ImportDeviceDescriptionFiles(this IScriptRunner runner, System.Collections.Generic.IEnumerable<string> filePaths)
        {
            return ImportDeviceDescriptionFiles(runner, filePaths, true);
        }

        /// <summary>
        /// Imports multiple device description files.
        /// </summary>
        /// <param name="runner">The script runner.</param>
        /// <param name="filePaths">The paths of the device description files.</param>
        /// <param name="performDtmCatalogScan">True to force DTM catalog scan. False otherwise.</param>
        /// <returns>True if DDF has been imported. False otherwise.</returns>
        public static bool ImportDeviceDescriptionFiles(this IScriptRunner runner, System.Collections.Generic.IEnumerable<string> filePaths, bool performDtmCatalogScan)
        {
            bool result = false;

            foreach (var file in filePaths)
            {
                // Each file is imported without its own scan, so a batch triggers at most one
                // catalog scan at the end.
                if (ImportDeviceDescriptionFile(runner, file, false))
                {
                    result = true;
                }
            }

            // The scan runs only if at least one file was actually imported.
            if (result && performDtmCatalogScan)
            {
                PerformDtmCatalogScan(runner);
            }

            return result;
        }

        /// <summary>
        /// Perfoms a device DTM catalong scan.
        /// </summary>
        /// <param name="runner">The script runner.</param>
        public static void PerformDtmCatalogScan(this IScriptRunner runner)
        {
            var container = runner.GetContainer();
            var syritiaFdtContainer = container.Resolve<ISyritiaFdtContainer>();
            var fdtMediator = container.Resolve<IFdtMediator2>();

            // The progress handler is attached only for this scan. If SilentUpdateCatalog throws,
            // it stays attached, because there is no finally block.
            syritiaFdtContainer.ProgressChanged += OnFdtProgressChanged;

            Logger.Debug("Start DTM catalog scan.");
            fdtMediator.SilentUpdateCatalog(true);
            Logger.Debug("End DTM catalog scan.");

            syritiaFdtContainer.ProgressChanged -= OnFdtProgressChanged;
        }

        /// <summary>
        /// Returns false whenever there is no path service or no device description folder, so the
        /// import goes ahead.
        /// </summary>
        private static bool ExactFileAlreadyKnown(IContainer container, [NotNull] string filePath)
        {
            var syritiaApplicationPathService = container.Resolve<ISyritiaApplicationPathService>();
            if (syritiaApplicationPathService == null)
            {
                return false;
            }

            var workcellDeviceDescriptions = syritiaApplicationPathService.GetPath("DeviceDescriptions");
            if (string.IsNullOrWhiteSpace(workcellDeviceDescriptions))
            {
                return false;
            }

            // The match is by file name only, searched in all subfolders, and the first hit wins;
            // the contents are then compared by MD5 hash.
            var alreadyKnownFile = Directory.GetFiles(workcellDeviceDescriptions, Path.GetFileName(filePath), SearchOption.AllDirectories).FirstOrDefault();
            Logger.Debug($"Checking if files '{filePath}' and '{alreadyKnownFile}' are the same.");

            return alreadyKnownFile != null && FileExtended.GetMd5Hash(filePath).Equals(FileExtended.GetMd5Hash(alreadyKnownFile));
        }

        private static void OnFdtProgressChanged(object sender, ProgressChangedEventArgs e)
        {
            Logger.Debug($"DTM catalog scan: {e.Percent} {e.NodeName}");
        }
    }
}
