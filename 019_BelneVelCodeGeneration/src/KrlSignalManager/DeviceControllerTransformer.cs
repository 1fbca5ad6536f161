/*
 * Turns a device controller's signal configuration into KRL data files and adds them to a platform
 * model as build results. Process first filters out controllers that are not KRC4 with firmware
 * 8.2 or newer. It then builds one global Signals.dat from the injected signal manager's regions.
 * After that it builds one .dat module per region file path, using a signal manager resolved
 * through the controller's own services. Each file's text goes to a temp file in code page 1252
 * and is wrapped in a BuildResult whose manifest adds it to the target.
 */
namespace BelneVel.CodeGeneration.KrlSignalManager
{
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Text;

    using JetBrains.Annotations;

    using BelneVel.Atoms.Device;
    using BelneVel.AtomsServices.ExtensionMethods;
    using BelneVel.AtomsServices.Interfaces.KrlSignalManager;
    using BelneVel.DeploymentPackage;
    using BelneVel.DeploymentPackage.Installer;
    using BelneVel.Krl;

    using Action = BelneVel.DeploymentPackage.Action;
    using ISignal = BelneVel.AtomsServices.Interfaces.KrlSignalManager.ISignal;

    /// <summary>
    /// <see cref="ITransformer{TFrom,TTo}"/> that generates .src and .dat contents.
    /// </summary>
    public class DeviceControllerTransformer : ITransformer<IDeviceController, IPlatformModel>
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="DeviceControllerTransformer"/> class.
        /// </summary>
        /// <param name="signalManager">Signal manager.</param>
        public DeviceControllerTransformer([NotNull] IKrlSignalManager signalManager)
        {
            // Rejecting null here lets CreateSignalsDat use the manager without further checks.
            if (signalManager == null)
            {
                throw new ArgumentNullException(nameof(signalManager));
            }

            this.SignalManager = signalManager;
        }

        #region Properties Implementation of IExtension

        /// <summary>
        /// Used only by CreateSignalsDat; GenerateOldStuff resolves its own manager through
        /// controller.GetService.
        /// </summary>
        internal IKrlSignalManager SignalManager { get; private set; }

        public void Process(IDeviceController controller, IPlatformModel model)
        {
            // Unsupported controllers leave the model untouched, with no build results added.
            if (!IsProfileSupported(controller))
            {
                return;
            }

            // Cannot throw here, because IsProfileSupported already parsed the same string
            // successfully.
            var version = new Version(controller.FirmwareVersion);

            IBuildResult signalsDatResult = this.CreateSignalsDat(controller, version);
            model.AddBuildResults(new List<IBuildResult> { signalsDatResult });

            // Old stuff, to be come obsolete soon!
            IEnumerable<IBuildResult> results = this.GenerateOldStuff(controller, version);
            // The results come from a lazy iterator, so their temp files are written only as the
            // sequence is enumerated.
            model.AddBuildResults(results);
        }

        #endregion

        /// <summary>
        /// The manifest always says "add this external file to the target", with no pre- or
        /// post-action.
        /// </summary>
        private static ExternalFileManifest CreateManifest(string actionParameter)
        {
            var manifest = new ExternalFileManifest
                                {
                                     Action = Action.Add.ToString(),
                                     ActionParameter = actionParameter,
                                     PreAction = Action.None.ToString(),
                                     PostAction = Action.None.ToString(),
                                     AdditionType = ExternalFileAdditionType.Target,
                                     ElementType = KrcElementType.None.ToString()
                                };
            // Any path ending in ".dat", compared case-insensitively, gets install sequence 6500;
            // everything else gets 7000. For example "KRC:/R1/TP/Signals.dat" gives 6500.
            manifest.SetInstallSequence(actionParameter.EndsWith(".dat", StringComparison.InvariantCultureIgnoreCase) ? 6500 : 7000);
            return manifest;
        }

        private static bool IsProfileSupported(IDeviceController controller)
        {
            // Compared case-insensitively, so a type such as "krc4..." also passes.
            if (!controller.ControllerType.StartsWith("KRC4", StringComparison.InvariantCultureIgnoreCase))
            {
                // Only KSS 8.2 and above !
                return false;
            }

            Version version;
            // Version.TryParse needs at least major.minor, so "8" fails. "8.2" passes because it
            // is equal, and "8.1.20" fails because it is lower.
            return Version.TryParse(controller.FirmwareVersion, out version) && version >= new Version("8.2");
        }

        /// <summary>
        /// Each input and output region entry becomes one non-global Signal spanning IO indexes
        /// From..To, with In set to true for inputs and false for outputs.
        /// </summary>
        private void AddSignalsToModule(IRegion region, Module module)
        {
            foreach (ISignal signal in region.Inputs)
            {
                var output = new Signal
                                 {
                                     Id = new Id { Name = signal.Name },
                                     StartIo = new Io { In = true, Index = (uint)signal.From, Analog = false },
                                     EndIo = new Io { In = true, Index = (uint)signal.To, Analog = false }
                                 };

                module.DeclarationList.AddDeclaration(output);
            }

            foreach (ISignal signal in region.Outputs)
            {
                var output = new Signal
                                 {
                                     Id = new Id { Name = signal.Name },
                                     StartIo = new Io { In = false, Index = (uint)signal.From, Analog = false },
                                     EndIo = new Io { In = false, Index = (uint)signal.To, Analog = false }
                                 };

                module.DeclarationList.AddDeclaration(output);
            }
        }

        /// <summary>
        /// Checks each flag bitwise and yields one BuildResult per selected part. As an iterator,
        /// it writes nothing until enumerated.
        /// </summary>
        private IEnumerable<IBuildResult> Build(Module module, Version version, ModuleParts partsToBuild)
        {
            string modulePath = module.Path;

            if ((partsToBuild & ModuleParts.Dat) == ModuleParts.Dat)
            {
                // Create "normal" *.dat file
                string normalDatPath = $"{modulePath}.dat";

                // GetTempFileName creates an empty file and returns its path; the next line
                // overwrites its content.
                string tempPathNormalDat = Path.GetTempFileName();
                File.WriteAllText(tempPathNormalDat, module.ToKrlDat(version), Encoding.GetEncoding(1252));
                var build = new BuildResult(true, tempPathNormalDat, CreateManifest(normalDatPath));
                yield return build;
            }

            if ((partsToBuild & ModuleParts.Src) == ModuleParts.Src)
            {
                string normalDatPath = $"{modulePath}.dat";
                string tempPathNormalDat = Path.GetTempFileName();
                File.WriteAllText(tempPathNormalDat, module.ToKrlSrc(version), Encoding.GetEncoding(1252));
                var build = new BuildResult(true, tempPathNormalDat, CreateManifest(normalDatPath));
                yield return build;
            }
        }

        /// <summary>
        /// The module name is the last path segment, so "KRC:/R1/TP/Signals" gives "Signals".
        /// </summary>
        private Module CreateModule(string path)
        {
            // create module based on region file name
            var module = new Module
                             {
                                Name = Path.GetFileName(path),
                                Path = path,
                             };

            module.Src.Add(new FileHeaderAccess { IdString = "R" });
            module.Src.Add(new FileHeaderComment { Comment = "Signal Declarations" });
            module.Src.Add(new FileHeaderMinorRevision { Value = 1 });
            module.Src.Add(new FileHeaderParameter { Key = "LANDALIA_VERSION", Value = "1" });
            // Makes the module's declarations public.
            module.DeclarationList.Public = true;

            return module;
        }

        /// <summary>
        /// Collects the signals of every region, looked up by the region's Option, into one module.
        /// Each signal is declared Global, and its direction comes from IsInput.
        /// </summary>
        private IBuildResult CreateSignalsDat(IDeviceController controller, Version version)
        {
            Module module = this.CreateModule("KRC:/R1/TP/Signals");

            var regionsOfController = this.SignalManager.GetAllRegions(controller);
            foreach (var region in regionsOfController)
            {
                var options = region.Option;
                var signals = this.SignalManager.GetSignals(options);
                foreach (var signal in signals)
                {
                    var output = new Signal
                                     {
                                         Global = true,
                                         Id = new Id { Name = signal.Name },
                                         StartIo = new Io { In = signal.IsInput, Index = (uint)signal.From, Analog = false },
                                         EndIo = new Io { In = signal.IsInput, Index = (uint)signal.To, Analog = false }
                                     };

                    module.DeclarationList.AddDeclaration(output);
                }
            }

            // Unlike Build, this writes the file immediately when called rather than lazily.
            string tempPathFileContent = Path.GetTempFileName();
            string fileContent = module.ToKrlDat(version);
            File.WriteAllText(tempPathFileContent, fileContent, Encoding.GetEncoding(1252));

            return new BuildResult(true, tempPathFileContent, CreateManifest("KRC:/R1/TP/Signals.dat"));
        }

        #region Private BACKWARD compatibility

        /// <summary>
        /// Groups regions by their file path so that regions sharing a file end up in a single
        /// module.
        /// </summary>
        private IEnumerable<IBuildResult> GenerateOldStuff(IDeviceController controller, Version version)
        {
            IRegions regions = controller.GetService<IKrlSignalManager>().GetSignalManagerFor(controller);

            var fileModuleHash = new Dictionary<string, Module>();
            foreach (IRegion region in regions)
            {
                // Get a module for a region
                string path = region.File.StartsWith("KRC/") ? region.File.Replace("KRC/", "KRC:/") : region.File;

                // The path used as the key has every "KRC/" replaced by "KRC:/", so "KRC/R1/Foo"
                // and "KRC:/R1/Foo" map to the same module.
                Module module = GetOrCreateModule(fileModuleHash, path);

                // Add input/output group to module
                AddSignalsToModule(region, module);
            }

            // Build all modules in hash
            foreach (Module module in fileModuleHash.Values)
            {
                // Only the .dat part is produced for these modules.
                foreach (IBuildResult result in this.Build(module, version, ModuleParts.Dat))
                {
                    yield return result;
                }
            }
        }

        /// <summary>
        /// The dictionary uses the default case-sensitive string comparer, so paths that differ
        /// only in case produce separate modules.
        /// </summary>
        private Module GetOrCreateModule(Dictionary<string, Module> fileModuleHash, string path)
        {
            Module module;
            if (fileModuleHash.ContainsKey(path))
            {
                module = fileModuleHash[path];
            }
            else
            {
                module = this.CreateModule(path);
                fileModuleHash.Add(path, module);
            }

            return module;
        }

        #endregion
    }
}
