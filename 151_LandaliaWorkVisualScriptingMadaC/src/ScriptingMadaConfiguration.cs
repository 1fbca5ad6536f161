/*
 * Imports an external kinematic machine from the directory at a given path and adds it to the
 * device for scripts. ImportMachine puts the kinematic type, number and name into a ContextInfo.
 * CreateKinematicMachine creates an empty IKinematicMachine, loads the files under the path, fills
 * the machine through an atomizer, and then sets the name and version and removes two properties
 * in one OsTrans. The finished machine is registered through the domain object service and wrapped
 * in a ScriptingMachine. The drive catalog the atomizer uses is fetched, or created on first use,
 * and any failure during creation becomes null, which ImportMachine reports as a ScriptException.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Syritia.ObjectStore;
using Syritia.ObjectStore.DomainObjects;
using Syritia.ObjectStore.Model;
using JetBrains.Annotations;
using BelneVel.Atoms;
using BelneVel.Atoms.Device;
using BelneVel.Atoms.KinematicMachine;
using BelneVel.CoreUtil.DependencyInjection;
using BelneVel.MadaConfiguration.Atomizers;
using BelneVel.MadaConfiguration.Interfaces;
using BelneVel.MadaConfiguration.Model;
using BelneVel.MadaConfiguration.Parameters;
using BelneVel.MadaConfiguration.Parsing;
using Landalia.WorkVisual.Scripting;
using BelneVel.AtomsServices;
using BelneVel.AtomsServices.AccessRights;
using BelneVel.AtomsServices.Interfaces;
using BelneVel.MadaConfiguration.Tracing;
using Landalia.WorkVisual.ScriptingComponent.ScriptingObjects;
using Landalia.WorkVisual.Scripting.MadaConfiguration.DriveConfiguration;
using INamedDomainObjectAtomizer = BelneVel.MadaConfiguration.Interfaces.IMadaAtomizer;

namespace Landalia.WorkVisual.Scripting.MadaConfiguration
{
    /// <summary>
    /// The attributes link this class to IScriptingMadaConfiguration under the extension name
    /// "mada" and attach embedded documentation resources that match the given pattern.
    /// </summary>
    [ScriptExtension(typeof(IScriptingMadaConfiguration), ExtensionName = "mada")]
    [ScriptExport(typeof(IScriptingMadaConfiguration), typeof(ScriptingMadaConfiguration))]
    [EmbeddedDocumentation("Landalia.WorkVisual.Scripting.MadaConfiguration.doc.*", Priority = 30000)]
    public class ScriptingMadaConfiguration : ScriptingObject, IScriptingMadaConfiguration
    {
        /// <summary>
        /// The constructor requires and stores each dependency. The container is not kept here but
        /// passed to the base class, whose Container property is used when the imported machine is
        /// wrapped.
        /// </summary>
        private readonly IAccessRightsManager accessRightsManager;
        private readonly ICatalogService catalogService;
        private readonly IDeviceController deviceController;
        private readonly IDomainObjectService domainObjectService;
        private readonly IObjectStore objectStore;
        private readonly IServiceProvider serviceProvider;

        /// <summary>
        /// base(container) runs before this body, so the container null check here only takes
        /// effect if the base constructor accepts null.
        /// </summary>
        public ScriptingMadaConfiguration([NotNull] IContainer container,
                                          [NotNull] IDeviceController deviceController,
                                          [NotNull] IServiceProvider serviceProvider,
                                          [NotNull] IObjectStore objectStore,
                                          [NotNull] IAccessRightsManager accessRightsManager,
                                          [NotNull] ICatalogService catalogService,
                                          [NotNull] IDomainObjectService domainObjectService)
            : base(container)
        {
            if (container == null)
            {
                throw new ArgumentNullException("container");
            }
            if (deviceController == null)
            {
                throw new ArgumentNullException("deviceController");
            }
            if (serviceProvider == null)
            {
                throw new ArgumentNullException("serviceProvider");
            }
            if (objectStore == null)
            {
                throw new ArgumentNullException("objectStore");
            }
            if (accessRightsManager == null)
            {
                throw new ArgumentNullException("accessRightsManager");
            }
            if (catalogService == null)
            {
                throw new ArgumentNullException("catalogService");
            }
            if (domainObjectService == null)
            {
                throw new ArgumentNullException("domainObjectService");
            }

            this.domainObjectService = domainObjectService;
            this.deviceController = deviceController;
            this.serviceProvider = serviceProvider;
            this.objectStore = objectStore;
            this.accessRightsManager = accessRightsManager;
            this.catalogService = catalogService;
        }

        /// <summary>
        /// Always asks for version 8.6, which is also written onto the machine. A null from
        /// CreateKinematicMachine, whatever its cause, is reported as a ScriptException that names
        /// only the path.
        /// </summary>
        public IScriptingMachine ImportMachine(string path, int number, string name)
        {
            var context = new ContextInfo();
            context["KinematicType"] = KinematicTypeEnum.External;
            context["KinematicNumber"] = number;
            context["MachineName"] = name;
            var driveconfiguration = CreateKinematicMachine(path, context, new Version(8, 6));

            if (driveconfiguration == null)
            {
                throw new ScriptException($"No machine could be created from path {path}.");
            }

            // Only a fully built machine gets here. It is added under the device controller, and
            // the kinematic machine returned by that call is the one wrapped for scripts.
            var kinematicMachine = this.domainObjectService.AddKinematicMachine(this.deviceController, driveconfiguration);

            return new ScriptingMachine(this.Container, kinematicMachine, domainObjectService);
        }

        /// <summary>
        /// Deletes this property from the machine's property tree if it exists; a missing property
        /// is simply skipped.
        /// </summary>
        private static void RemoveIntermediateCircuitVoltage(IKinematicMachine kinematicMachine)
        {
            IDomainObject intermediateCircuitVoltageProperty = kinematicMachine.PropertiesRoot.GetProperty("Mada/Krc/RequiredIntermediateCircuitVoltage");

            intermediateCircuitVoltageProperty?.Remove();
        }

        /// <summary>
        /// Deletes this property from the machine's property tree if it exists; a missing property
        /// is simply skipped.
        /// </summary>
        private static void RemoveRequiredBallastResistorPack(IKinematicMachine kinematicMachine)
        {
            IDomainObject requiredBallastResistorPackProperty = kinematicMachine.PropertiesRoot.GetProperty("Mada/Krc/RequiredBallastResistorPack");

            requiredBallastResistorPackProperty?.Remove();
        }

        /// <summary>
        /// Any exception from the catalog, loading, atomizing or the final transaction is caught
        /// and turned into null, so the caller cannot tell which step failed. The three file
        /// directories are fixed subpaths of madaPath joined with Path.Combine, so the path D:\M
        /// gives D:\M\Config\User\Common\Motor.
        /// </summary>
        private IKinematicMachine CreateKinematicMachine(string madaPath,
                                                 ContextInfo contextInfo,
                                                 Version version)
        {
            try
            {
                ICatalog catalog = GetOrAddDriveCatalog();

                string motorDirectory = Path.Combine(madaPath, @"Config\User\Common\Motor");
                string servoFileDirectory = Path.Combine(madaPath, @"Config\User\Common\ServoFile");
                string supplyDirectory = Path.Combine(madaPath, @"Config\User\Common\Supply");

                // The machine starts empty and is filled by the atomizer further down.
                var machine = (IKinematicMachine)this.objectStore.DomainObjectManager.CreateDomainObject(typeof(IKinematicMachine));

                IEnvironmentContext environmentContext = new ParsingEnvironmentContext(
                    "VKRC",
                    version,
                    EnvironmentInfo.ExternalMachine,
                    "ExternalKinematic");

                IMadaFileLoader loader = ExternalKinematicFileLoader.Load(
                    madaPath,
                    motorDirectory,
                    servoFileDirectory,
                    supplyDirectory,
                    environmentContext,
                    MadaLogger.GetInstance());

                var objectStoreConnector = new ObjectStoreConnector(this.objectStore);
                var parametersFactory = new ParametersFactory(PropertiesAccessorFactory.GetInstance(this.objectStore), this.accessRightsManager);
                var atomizerFactory = new MadaAtomizerFactory(
                    environmentContext,
                    loader,
                    parametersFactory,
                    objectStoreConnector,
                    catalog,
                    this.serviceProvider);

                // The atomizer is picked for this machine object, and ImportMada writes the loaded
                // data into it using the values in contextInfo.
                INamedDomainObjectAtomizer atomizer = atomizerFactory.GetAtomizer(machine);

                atomizer.ImportMada(contextInfo);

                // The name, version and property removals run in one OsTrans on the machine and
                // are ended with EndUpdate before the using block disposes it. They come after
                // ImportMada, so they overwrite or remove what the import produced.
                using (var osTrans = new OsTrans(machine))
                {
                    if (contextInfo.Contains("MachineName"))
                    {
                        machine.DisplayName = contextInfo.Get<string>("MachineName");
                    }

                    machine.Version = version;

                    RemoveIntermediateCircuitVoltage(machine);
                    RemoveRequiredBallastResistorPack(machine);

                    osTrans.EndUpdate();
                }

                return machine;
            }
            catch (Exception)
            {
                return null;
            }
           
        }

        /// <summary>
        /// Returns the "LandaliaDrives" catalog, creating it as a file in the catalogs folder on
        /// first use, so repeated imports share one catalog.
        /// </summary>
        private ICatalog GetOrAddDriveCatalog()
        {
            if (!this.catalogService.ContainsCatalog("LandaliaDrives"))
            {
                return this.catalogService.AddCatalog(Path.Combine(this.catalogService.GetCatalogsPath(), "LandaliaDrives" + this.catalogService.GetCatalogExtension()));
            }

            return this.catalogService.GetCatalog("LandaliaDrives");
        }
    }
}
