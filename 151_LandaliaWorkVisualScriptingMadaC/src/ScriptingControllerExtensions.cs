using System;
using System.IO;
using System.Linq;
using Syritia.ObjectStore;
using Syritia.UIFramework;
using JetBrains.Annotations;
using Landalia.Logging;
using Landalia.WorkVisual.Scripting.Extensions;
using Landalia.WorkVisual.Scripting.MadaConfiguration;
using Landalia.WorkVisual.Scripting.MadaConfiguration.CellConfiguration;
using Landalia.WorkVisual.Scripting.MadaConfiguration.DriveConfiguration;
using BelneVel.Atoms.Device;
using BelneVel.AtomsServices;
using BelneVel.AtomsServices.Commands;
using BelneVel.AtomsServices.Interfaces;
using BelneVel.AtomsServices.Interfaces.CellServices;
using BelneVel.CoreUtil.DependencyInjection;
using BelneVel.MadaConfiguration.FileImportExport;
using BelneVel.MadaConfiguration.Interfaces;
using BelneVel.MadaConfiguration.WorkVisual.AutoConfiguration;
using IAtomsServices = BelneVel.AtomsServicesInterfaces.IAtomsServices;

namespace Landalia.WorkVisual.Scripting.MadaConfiguration
{
    /// <summary>
    /// <see cref="IScriptingController"/> extensions.
    /// </summary>
    public static class ScriptingControllerExtensions
    {
        private static readonly ILogger Logger = LoggerFactory.GetLogger(typeof(ScriptingControllerExtensions));

        /// <summary>
        /// Applies the configuration proposal with the fewest changes.
        /// </summary>
        /// <value>
        /// A <see cref="IScriptingController"/> instance.
        /// </value>
        public static void ApplyConfigurationProposal(this IScriptingController controller)
        {
            // There is no null check here, so a null controller fails inside GetContainer rather
            // than with ArgumentNullException.
            var container = controller.GetContainer();
            var controllerObject = controller.GetOriginalObject<IDeviceController>();

            var proposalService = container.Resolve<IComponentProposalService>();

            var madaServicesFactory = container.Resolve<IMadaServicesFactory>();
            var madaServices = madaServicesFactory.GetMadaServices(controllerObject);

            // Proposals are materialized first so the model ranks one fixed list instead of
            // enumerating the service again.
            var fittingController = proposalService.GetProposals(controllerObject).ToList();
            var proposalsModel = new ProposalsModel(madaServicesFactory, madaServices, controllerObject, fittingController);

            // Applies whatever the model reports as selected; the summary above relies on that
            // being the proposal with the fewest changes.
            proposalService.Apply(controllerObject, proposalsModel.SelectedProposal);

            Logger.Debug("Configuration proposal with fewest changes applied.");
        }

        /// <summary>
        /// Generates configuration and data files for the specified controller and writes them to the specified folder using the <see cref="MadaExportMode.Default"/>.
        /// </summary>
        /// <param name="controller">Controller to export to mada files.</param>
        /// <param name="path">Folder to write the mada file to.</param><exception cref="ArgumentNullException">Occurs when <paramref name="controller"/> is <see langword="null"/>.</exception>
        /// <exception cref="ArgumentException">Occurs when <paramref name="path"/> is <see langword="null"/>, empty, consists only of white-space characters, or contains one or more of the invalid characters.</exception>
        public static void Export(this IScriptingController controller, string path)
        {
            Export(controller, path, MadaExportMode.Default);
        }

        /// <summary>
        /// Generates configuration and data files for the specified controller and writes them to the specified folder.
        /// </summary>
        /// <param name="controller">Controller to export to mada files.</param>
        /// <param name="path">Folder to write the mada file to.</param>
        /// <param name="exportMode">Mode to export the file with.</param>
        /// <exception cref="ArgumentNullException">Occurs when <paramref name="controller"/> is <see langword="null"/>.</exception>
        /// <exception cref="ArgumentException">Occurs when <paramref name="path"/> is <see langword="null"/>, empty, consists only of white-space characters, or contains one or more of the invalid characters.</exception>
        /// <exception cref="ArgumentOutOfRangeException">Occurs when <paramref name="exportMode"/> is no valid <see cref="MadaExportMode"/>.</exception>
        public static void Export(this IScriptingController controller, string path, MadaExportMode exportMode)
        {
            if (controller == null) throw new ArgumentNullException("controller");

            var container = controller.GetContainer();
            var originalController = controller.GetOriginalObject<IDeviceController>();

            // The export helpers are built here per call rather than resolved, so each export uses
            // fresh instances over the container's object store.
            var externalFiles = new ExternalFiles(container.Resolve<IObjectStore>());
            var fileImportExport = new FileImportExportLogic(container.Resolve<IDefaultFileProvider>(), externalFiles, container.Resolve<IUIFramework2>());

            // Only null and whitespace are checked here; a path with invalid characters fails in
            // the DirectoryInfo constructor, as the documented ArgumentException says.
            if (string.IsNullOrWhiteSpace(path))
            {
                throw new ArgumentException("Value cannot be null or whitespace.", "path");
            }

            switch (exportMode)
            {
                case MadaExportMode.Default:
                    fileImportExport.Export(originalController, new DirectoryInfo(path));
                    break;
                case MadaExportMode.Rcs:
                    // The two extra flags are what separate the Rcs export from the default one.
                    fileImportExport.Export(originalController, new DirectoryInfo(path), true, true);
                    break;
                default:
                    // A cast integer that is no defined member ends here, after the helpers are
                    // built but before any file is written.
                    throw new ArgumentOutOfRangeException("exportMode", exportMode, null);
            }
        }

        /// <summary>
        /// Gets the mada configuration.
        /// </summary>
        /// <param name="controller">The controller.</param>
        /// <returns>
        /// A new <see cref="IScriptingMadaConfiguration"/> instance with the device controller as root value.
        /// </returns>
        /// <exception cref="ArgumentNullException">Occurs when <paramref name="controller"/> is <see langword="null"/>.</exception>
        public static IScriptingMadaConfiguration GetMadaConfiguration(this IScriptingController controller)
        {
            if (controller == null) throw new ArgumentNullException("controller");

            var container = controller.GetContainer();

            // The lifetime registrations apply only while the scope is open, so the configuration
            // must be resolved inside the using block.
            using (var lifetimeContext = new LifetimeContext(container as IExtendedContainer))
            {
                // Registers the controller as the root that the resolved configuration works on.
                lifetimeContext.Register<IDeviceController>(controller.GetOriginalObject());

                // Registered as factories so they are built from the scope's own object store and
                // file provider when resolved.
                lifetimeContext.Register<IExternalFiles>(c => new ExternalFiles(c.Resolve<IObjectStore>()));
                lifetimeContext.Register<IFileImportExportLogic>(c => new FileImportExportLogic(c.Resolve<IDefaultFileProvider>(), 
                    c.Resolve<IExternalFiles>(), 
                    c.Resolve<IUIFramework2>()));

                // Resolved from the outer container while the scope is active, so it picks up the
                // registrations above.
                return container.Resolve<IScriptingMadaConfiguration>();
            }
        }

        /// <summary>
        /// Gets the drive configuration.
        /// </summary>
        /// <param name="controller">The controller.</param>
        /// <returns>
        /// A new <see cref="IScriptingDriveConfiguration"/> instance with the device controller as root value.
        /// </returns>
        /// <exception cref="ArgumentNullException">Occurs when <paramref name="controller"/> is <see langword="null"/>.</exception>
        /// <exception cref="InvalidOperationException">Occurs when <paramref name="controller"/> is not the active device controller.</exception>
        /// <example><code>
        /// var configuration = controller.GetDriveConfiguration();
        /// var node1 = configuration.FindDrive("A1");
        /// node1.Gain.P_Value = 1;
        /// node1.Filter.OutputFilterWidth = 120;
        /// </code></example>
        public static IScriptingDriveConfiguration GetDriveConfiguration(this IScriptingController controller)
        {
            if (controller == null) throw new ArgumentNullException("controller");

            var controllerObject = controller.GetOriginalObject<IDeviceController>();
            var container = controller.GetContainer();

            var domainObjectService = container.Resolve<IDomainObjectService>();
            // Drive settings can only be edited on the active controller, so any other controller
            // is rejected before a scope is opened.
            if (!domainObjectService.IsActive(controllerObject))
            {
                throw new InvalidOperationException("Active device controller required for drive configuration.");
            }

            using (var scope = new LifetimeContext(container as IExtendedContainer))
            {
                scope.Register<IDeviceController>(controller.GetOriginalObject());
                // Created while the scope is active so the registered controller is passed to the
                // constructor.
                return container.Create<ScriptingDriveConfiguration>();
            }
        }

        /// <summary>
        /// Gets the cell configuration.
        /// </summary>
        /// <param name="cell">The controller.</param>
        /// <returns>
        /// A new <see cref="IScriptingCellConfiguration"/> instance.
        /// </returns>
        /// <exception cref="ArgumentNullException">Occurs when <paramref name="cell"/> is <see langword="null"/>.</exception>
        public static IScriptingCellConfiguration GetCellConfiguration(
            [NotNull]this IScriptingCell cell)
        {
            if (cell == null) throw new ArgumentNullException("cell");

            var container = cell.GetContainer();
            // Both services are resolved before the scope opens so they come from the outer
            // container.
            var atomsServices = container.Resolve<IAtomsServices>();
            var commandProvider = container.Resolve<ICommandProvider>();
            using (var scope = new LifetimeContext(container as IExtendedContainer))
            {
                // Uses the cell wrapped by this scripting object, unlike the controller overload,
                // which asks the domain object service for the cell.
                scope.Register<ICellServices>(atomsServices.GetCellServices(cell.GetOriginalObject<BelneVel.Atoms.ICell>()));
                // The define and remove commands are what CoupleMathematically and AttachToFlange
                // run on the cell configuration.
                scope.Register<IDefineMotionRelationCommand>(commandProvider.GetCommand<IDefineMotionRelationCommand>());
                scope.Register<IRemoveMotionRelationCommand>(commandProvider.GetCommand<IRemoveMotionRelationCommand>());

                return container.Create<ScriptingCellConfiguration>();
            }
        }

        /// <summary>
        /// Gets the cell configuration.
        /// </summary>
        /// <param name="controller">The controller.</param>
        /// <returns>
        /// A new <see cref="IScriptingCellConfiguration"/> instance.
        /// </returns>
        /// <exception cref="ArgumentNullException">Occurs when <paramref name="controller"/> is <see langword="null"/>.</exception>
        /// <example><code>
        /// var cell = controller.GetCellConfiguration();
        /// cell.CoupleMathematically(master, follower);
        /// cell.AttachToFlange(master, device);
        /// </code></example>
        public static IScriptingCellConfiguration GetCellConfiguration(
            [NotNull]this IScriptingController controller)
        {
            if (controller == null) throw new ArgumentNullException("controller");

            var container = controller.GetContainer();
            var atomsServices = container.Resolve<IAtomsServices>();
            var commandProvider = container.Resolve<ICommandProvider>();

            var dos = container.Resolve<IDomainObjectService>();
            using (var scope = new LifetimeContext(container as IExtendedContainer))
            {
                // Uses the cell from the domain object service, not one derived from this
                // controller, so the result is the same for every controller in that cell.
                scope.Register<ICellServices>(atomsServices.GetCellServices(dos.GetCell()));
                scope.Register<IDefineMotionRelationCommand>(commandProvider.GetCommand<IDefineMotionRelationCommand>());
                scope.Register<IRemoveMotionRelationCommand>(commandProvider.GetCommand<IRemoveMotionRelationCommand>());

                return container.Create<ScriptingCellConfiguration>();
            }
        }
    }
}
