/*
 * Runs one catalog generation pass inside the component framework. Run reads the configuration and
 * logs the command line and file version. It then either creates a new catalog, passing in the
 * configured machine filter names, or updates an existing one. If requested, it turns the result
 * into a .wvc file, either through an external transformer process or by moving a file that is
 * already a zip. The class also answers GetService for its own interfaces. It builds the kinematic
 * references provider and the product information provider lazily and caches them in fields. The
 * product information provider depends on the configuration that Run stores, and it is disposed
 * when the framework terminates.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using Syritia.Components;
using JetBrains.Annotations;
using BelneVel.Atoms;
using BelneVel.AtomsServices;
using BelneVel.CatalogGeneratorConsole.Configuration;
using BelneVel.CatalogGeneratorConsole.Implementation;
using BelneVel.CatalogGeneratorConsole.Implementation.KinematicInformationProviders;
using BelneVel.CatalogGeneratorConsole.Interfaces;
using BelneVel.Common.Configuration;
using BelneVel.CoreUtil.IO;
using BelneVel.CoreUtil.IO.Compression.Zip;
using BelneVel.DeploymentPackage;
using BelneVel.MadaConfiguration.CatalogGeneration;

namespace BelneVel.CatalogGeneratorConsole
{
    /// <summary>
    /// Serves both as the catalog generator service and as a service provider, whose GetService
    /// answers for the generator's interfaces before deferring to the base component.
    /// </summary>
    [UsedImplicitly]
    public class CatalogGeneratorComponent : SyritiaComponent, ICatalogGeneratorService, IServiceProvider
    {
        /// <summary>
        /// Cached after the first IKinematicReferencesProvider request, so every later request
        /// returns the same instance.
        /// </summary>
        private IKinematicReferencesProvider kinematicReferencesProvider;
        /// <summary>
        /// Assigned at the start of Run and null before that, which is why
        /// ProductInformationProvider reads PimPath through a null-conditional.
        /// </summary>
        private CatalogGeneratorConfiguration catalogGeneratorConfiguration;
        /// <summary>
        /// Lazily filled by the ProductInformationProvider property and disposed, if disposable,
        /// when the framework terminates.
        /// </summary>
        private IProductInformationProvider productInformationProvider;

        public void Run(IConfigurationProvider configurationProvider)
        {
            // Must come first: CatalogPath, ActionType, ExistingCatalogPath and Convert2Zip below
            // are all read from this object.
            catalogGeneratorConfiguration = configurationProvider.GetConfiguration();
            ProjectAccess.SetServiceProvider(ComponentFramework);

            CatalogFileTraceListener.GeneratedCatalogFile = catalogGeneratorConfiguration.CatalogPath;

            LogHelper.WriteInfo("Start catalog generator : {0} ", 0, System.Environment.CommandLine);
            string versionNumber = FileVersionInfo.GetVersionInfo(System.Reflection.Assembly.GetExecutingAssembly().Location).FileVersion;
            LogHelper.WriteInfo("Catalog generator version : {0}", 0, versionNumber);

            // Names of the configured machine filters, or an empty list when none are configured;
            // only the create branch uses them.
            List<string> defaultFilterString = GetFilterConfiguration().Select(c => c.Name).ToList();

            string catalogFile;
            // Each branch also records which file the optional conversion step works on:
            // CatalogPath after a create, ExistingCatalogPath after an update.
            switch (catalogGeneratorConfiguration.ActionType)
            {
                case ActionType.Create:
                    using (var createCatalogLogic = new CreateNewCatalogLogic(ComponentFramework, catalogGeneratorConfiguration, defaultFilterString))
                    {
                        createCatalogLogic.CreateNewCatalog();
                    }

                    catalogFile = catalogGeneratorConfiguration.CatalogPath;

                    break;
                case ActionType.Update:
                    var objectStore = ComponentFramework.GetServiceSafe<Syritia.ObjectStore.IObjectStore>();

                    // The using block disposes the update logic as soon as the update finishes,
                    // before any conversion starts.
                    using (IUpdateExistingCatalogLogic updateCatalogLogic = new UpdateExistingCatalogLogic(
                        new UpdateCatalogActionFactory(new FileSystemAccess(), objectStore),
                        catalogGeneratorConfiguration))
                    {
                        updateCatalogLogic.UpdateExistingCatalog();
                    }

                    catalogFile = catalogGeneratorConfiguration.ExistingCatalogPath;

                    break;
                default:
                    // Any action value other than Create or Update ends here; Main returns for
                    // Help before Run is ever called.
                    throw new ArgumentOutOfRangeException();
            }

            // Conversion is skipped unless the Convert2Zip flag is set, so by default only the
            // catalog file itself is produced.
            if (catalogGeneratorConfiguration.Convert2Zip)
            {
                ConvertCatalog(catalogFile);
            }
        }

        private MachineFilterConfiguration[] GetFilterConfiguration()
        {
            // The `as` cast yields null when the section is missing or has another type, and the
            // empty array keeps the Select in Run from seeing null.
            return ConfigurationService.ReadConfiguration(MachineFilterConfiguration.SectionName) as MachineFilterConfiguration[]
                ??
                new MachineFilterConfiguration[0];
        }

        public object GetService(Type service)
        {
            // Each requested type gets a different lifetime: the shared application environment, a
            // new facade on every call, this component itself, or a cached provider.
            if (service == typeof (IApplicationEnvironment))
            {
                return ApplicationEnvironment.Current;
            }
            else if (service == typeof (ISolutionAccessFacade))
            {
                return new SolutionAccessFacade(ComponentFramework);
            }
            else if (service == typeof (ICatalogGeneratorService))
            {
                return this;
            }
            else if (service == typeof (IKinematicReferencesProvider))
            {
                // The references XML is expected in the same directory as the assembly that
                // contains CreateNewCatalogLogic.
                string locationOfAssembly = Path.Combine(
                    Path.GetDirectoryName(typeof (CreateNewCatalogLogic).Assembly.Location),
                    "KRC4_KinematicReferences.xml");
                // The assignment inside ?? creates the provider only on the first call.
                return kinematicReferencesProvider ?? (kinematicReferencesProvider = new KinematicReferencesProvider(locationOfAssembly));
            }
            else if(service == typeof(IProductInformationProvider))
            {
                return ProductInformationProvider;
            }

            // Every type not matched above is resolved by the base component.
            return base.GetService(service);
        }

        internal IProductInformationProvider ProductInformationProvider
        {
            // Built on first access; if that happens before Run, PimPath is null and the embedded
            // provider is chosen.
            get => productInformationProvider ??
                   (productInformationProvider = GetProductInformationProvider(catalogGeneratorConfiguration?.PimPath));
        }

        internal static IProductInformationProvider GetProductInformationProvider(string productInformationDirectory)
        {
            // This assembly directory serves both as the embedded provider's source and as the
            // location of the external kinematics file.
            var directory = Path.GetDirectoryName(typeof(CreateNewCatalogLogic).Assembly.Location);
            if (directory == null)
            {
                throw new ArgumentException("Could not determine assembly location");
            }

            // With no PIM directory, the embedded provider is used; otherwise the XML and image
            // zip come from that directory. For example, PimPath "D:\pim" gives
            // "D:\pim\kinematics_info.en.xml" and "D:\pim\kinematics_info_images.zip", while the
            // kinematics file still comes from the assembly directory.
            if (string.IsNullOrEmpty(productInformationDirectory))
            {
                return new EmbeddedKinematicInformationProvider(directory);
            }
            else
            {
                var xmlFile = Path.Combine(productInformationDirectory, "kinematics_info.en.xml");
                var zipFile = new FileInfo(Path.Combine(productInformationDirectory, "kinematics_info_images.zip"));
                var kinFile = Path.Combine(directory, Constants.KnownExtKinFile);
                return new ExternalProductInformationProvider(xmlFile, kinFile) {ImageSource = zipFile};
            }
        }

        public override void Initialize()
        {
            base.Initialize();

            // Hooks termination so that the product information provider gets disposed when the
            // framework shuts down.
            ComponentFramework.Terminated += OnFrameworkTerminated;
        }

        /// <summary>
        /// Reading the property here creates the provider if it was never requested, and it is
        /// disposed only if it implements IDisposable.
        /// </summary>
        private void OnFrameworkTerminated(object sender, EventArgs e)
        {
            (ProductInformationProvider as IDisposable)?.Dispose();
        }

        private void ConvertCatalog(string filePathToConvert)
        {
            // The transformer is looked up next to the entry executable, not next to the assembly
            // used for the other data files.
            var assemblyLocation = System.Reflection.Assembly.GetEntryAssembly().Location;
            var transformerLocation = Path.Combine(Path.GetDirectoryName(assemblyLocation), "ProjectTransformer.exe");
            LogHelper.WriteInfo("Start conversion of: {0} ", 0, filePathToConvert);
            LogHelper.WriteInfo(System.Environment.NewLine);
            LogHelper.WriteInfo("Transformer is: {0}", 0, transformerLocation);
            
            // A missing transformer is only logged, and the method returns without touching any
            // file, so Run still completes normally.
            if (!File.Exists(transformerLocation))
            {
                LogHelper.WriteError("Transformer does not exists!!!");
                return;
            }

            // Same path with a new extension; for example, "C:\cat\robots.afc" becomes
            // "C:\cat\robots.wvc".
            var wvcFileName = Path.ChangeExtension(filePathToConvert, ".wvc");
            if (File.Exists(wvcFileName))
            {
                // Attributes are reset first so that a read-only leftover .wvc can still be
                // deleted.
                File.SetAttributes(wvcFileName, FileAttributes.Normal);
                File.Delete(wvcFileName);
            }

            // A catalog that is not yet a zip is transformed from its sqlce format; a catalog that
            // already is a zip is moved to the .wvc name.
            if (!ZipFile.IsZipFile(filePathToConvert, false))
            {
                // 0xff is only the builder's starting capacity.
                var commandLineArguments = new System.Text.StringBuilder(0xff);
                commandLineArguments.AppendFormat("Source=\"{0}\" Destination=\"{1}\" Action=transform SourceFormat=sqlce", filePathToConvert,
                    wvcFileName);
                // Hidden internal call to transformer.
                var process = new Process
                    {
                        StartInfo = new ProcessStartInfo(transformerLocation, commandLineArguments.ToString())
                        {
                            CreateNoWindow = true,
                            UseShellExecute = false,
                            RedirectStandardOutput = true
                        }
                    };


                process.Start();
                // synchronously read output was chosen to prevent deadlock situation
                LogHelper.WriteInfo("Transformer output: {0}", 0, process.StandardOutput.ReadToEnd());
                // The result is judged below by whether the .wvc file exists, not by the process
                // exit code.
                process.WaitForExit();
            }
            else
            {
                // A zipped catalog needs no transformation, only the .wvc name.
                FileExtended.Move(filePathToConvert, wvcFileName);
            }

            // Failure is only logged here; no exception reaches Run or Main.
            if (!File.Exists(wvcFileName))
            {
                LogHelper.WriteError("Transformed file could not be created at: {0}", 0, wvcFileName);
            }
        }
    }
}
