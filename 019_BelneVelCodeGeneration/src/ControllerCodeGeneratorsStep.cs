/*
 * Runs every plug-in transformer that targets a device controller and stores the resulting
 * platform model in the shared build context under that controller. On first use, the Transformers
 * property builds a map from each transformer to the plug-in source that supplied it, and gives
 * every source a fresh profile from GetProfileFor. RunControllerTransformers creates one
 * PlatformModel and clears the controller's saved symbols. Then, for each transformer, it checks
 * ENI I/O sizes, reports a start and a finish progress step, and runs the transformer either
 * through the application's Synchronize call or on the current thread. Exceptions from extensions
 * that IsBuildInExtenion rejects are wrapped, so that the failing extension's name travels with
 * the error.
 */
namespace BelneVel.CodeGeneration
{
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Linq;
    using System.Threading;
    using System.Xml.Linq;
    using Syritia.Archive;
    using Syritia.Components;
    using Syritia.ObjectStore;
    using Syritia.ObjectStore.DomainObjects;
    using Syritia.ObjectStore.Model;
    using Contracts;
    using JetBrains.Annotations;
    using BelneVel.AFApplicationCore;
    using BelneVel.Atoms.Device;
    using BelneVel.AtomsServices.Commands;
    using BelneVel.CodeGeneration.PlugIn;
    using BelneVel.CoreUtil.ExceptionHandling;
    using BelneVel.AtomsServices;

    public class ControllerCodeGeneratorsStep : CodeGeneratorsStep
    {
        /// <summary>
        /// The maximum io length that can only be passed.
        /// </summary>
        private const int MaxIoLength = 1536;
        /// <summary>
        /// The max version with wrong safety.
        /// </summary>
        private static readonly Version MaxKrcVersionWithWrongSafety = new Version(8, 3, 17);
        /// <summary>
        /// The max vk rc version with wrong safety.
        /// </summary>
        private static readonly Version MaxVkrcVersionWithWrongSafety = new Version(8, 3, 10);

        /// <summary>
        /// The VKRC at the beginning of the controller type.
        /// </summary>
        private const string VkrcPrefix = "VKRC";

        /// <summary>
        /// Filled lazily by Transformers, and null until then; the key is the transformer and the
        /// value is the plug-in source that returned it.
        /// </summary>
        private Dictionary<ITransformer<IDeviceController, IPlatformModel>, IPlugInSource> transformers;

        public ControllerCodeGeneratorsStep(IServiceProvider serviceProvider, ExtensionManager extensionManager, IDeviceController controller, IBaseQueries baseQueries)
            : base(serviceProvider, extensionManager, baseQueries)
        {
            this.Controller = controller;
        }

        public IDeviceController Controller { get; set; }

        public CoreUtil.Logging.IOutputWindow Logger { get; set; }

        public override string Message
        {
            get { return string.Format(Properties.Resources.CodeGenerationForController, this.Controller); }
        }

        public override int PrecentualWeight
        {
            // Two progress units per transformer, matching the two EnterNextStep calls made for
            // each one; for example, 4 transformers give a weight of 8. Reading this value builds
            // the transformer map if it does not exist yet.
            get { return this.Transformers.Count * 2; }
        }

        /// <summary>
        /// Gets the title.
        /// </summary>
        /// <value>
        /// The title.
        /// </value>
        public override string Title
        {
            get { return string.Format(Properties.Resources.CodeGenerationForController, this.Controller); }
        }

        private Dictionary<ITransformer<IDeviceController, IPlatformModel>, IPlugInSource> Transformers
        {
            get
            {
                if (this.transformers == null)
                {
                    this.transformers = new Dictionary<ITransformer<IDeviceController, IPlatformModel>, IPlugInSource>();
                    foreach (IPlugInSource extension in this.ExtensionManager.Extensions)
                    {
                        // Each extension gets its own profile object for the same controller, set
                        // before its transformers are requested.
                        extension.Profile = this.GetProfileFor(this.Controller);
                        foreach (ITransformer<IDeviceController, IPlatformModel> transformer in extension.GetTransformer<IDeviceController>())
                        {
                            // Dictionary.Add throws ArgumentException if the same transformer
                            // instance is returned twice.
                            this.transformers.Add(transformer, extension);
                        }
                    }
                }

                return this.transformers;
            }
        }

        /// <summary>
        /// A missing firmware version becomes the literal text "null", and a missing controller
        /// type becomes "KRC2".
        /// </summary>
        public ITransformationProfile GetProfileFor(IDeviceController controller)
        {
            ISolution solution = this.ObjectStore.Solution;
            // An explicit cast, so this throws InvalidCastException if the solution does not
            // implement ISolutionInfoService.
            ISolutionInfo solutionInfo = ((ISolutionInfoService)solution).GetMetadata(solution.ConnectionString);

            var profile = new TransformationProfile(new UpdatableProfileSpecificEnvironment())
            {
                Project = DeploymentPackage.ProjectAccess.Instance.CreatetProjectInfo(solution.ConnectionString, solutionInfo),
                TargetDevice = controller,
                ControllerVersion = (string.IsNullOrEmpty(controller.FirmwareVersion)) ? "null" : controller.FirmwareVersion,
                ControllerType = (string.IsNullOrEmpty(controller.ControllerType)) ? "KRC2" : controller.ControllerType,
                Strategy = this.BaseQueries.GetStrategy()
            };

            profile.Project.Path = null;

            new BaseQueriesProvider().Publish(this.BaseQueries, profile);

            return profile;
        }

        public override void Run(IBuildRun buildRun)
        {
            IPlatformModel platformModel = this.RunControllerTransformers(this.BaseQueries, this.Controller, buildRun);
            this.Context.Add(this.Controller, platformModel);
        }

        public override string ToString()
        {
            return "Run controller code generators";
        }

        private IPlatformModel RunControllerTransformers(IBaseQueries baseQueries, IDeviceController controller, IBuildRun run)
        {
            var platformModel = new PlatformModel
            {
                Profile = this.GetProfile(baseQueries, controller),
                Symbols = { TargetController = controller },
                TransformationParameters = run.Parameters
            };

            // Done once per run, before any transformer, not once per transformer.
            platformModel.Symbols.DeleteSavedFor(controller);
            run.SafeCancelPoint();

            foreach (var transformer in this.Transformers)
            {
                // All transformers share this single platformModel, so each one sees whatever the
                // transformers before it wrote into it.
                var executionInfo = this.CreateTransformerInfo(transformer, baseQueries, controller, platformModel);
                try
                {
                    // Runs before every transformer, so the ENI files it looks up in BuildResults
                    // are ones already produced; if no matching file exists yet, the check passes.
                    this.IsIoLengthInEniFilesCompatible(controller, platformModel);
                    // Translate receives the extension's type name with Start or Finished
                    // appended.
                    run.EnterNextStep(this.Title, this.Translate(executionInfo.Name + "Start"));
                    this.RunTransformer(run, executionInfo);
                    run.EnterNextStep(this.Title, this.Translate(executionInfo.Name + "Finished"));
                }
                catch (CancelException)
                {
                    // Cancellation, safety and localizable errors keep their own type and message.
                    throw;
                }
                catch (SafetyException)
                {
                    throw;
                }
                catch (LocalizableException)
                {
                    throw;
                }
                catch (Exception exception)
                {
                    // All other errors pass through unchanged for built-in extensions, and are
                    // otherwise wrapped in a PlugInException that carries the extension's type
                    // name.
                    if (this.IsBuildInExtenion(executionInfo.Extension))
                    {
                        throw;
                    }

                    throw new AtomsServices.Interfaces.CodeGeneration.PlugInException(executionInfo.Name, exception);
                }
            }

            run.SafeCancelPoint();

            return platformModel;
        }

        private void RunTransformer(IBuildRun run, TransformerInfo executionInfo)
        {
            // A suppressed transformer is only logged; it still counts in PrecentualWeight and
            // still gets its start and finish steps.
            if (executionInfo.Suppressed)
            {
                this.Logger.Warning("Ignoring suppressed " + executionInfo.Name);
                return;
            }

            run.SafeCancelPoint();

            using (this.Logger.CreateBracket(string.Format("Running {0} (Mode={1})", executionInfo.Name, executionInfo.Mode)))
            {
                // Sync mode pauses 15 ms, then hands the call to TheApplication.Synchronize, where
                // RunWithExceptionLogging writes any exception to the debug log before rethrowing
                // it.
                if (executionInfo.Mode == CallingMode.Sync)
                {
                    // fire a dispatcher sync call
                    Thread.Sleep(15);
                    TheApplication.Synchronize(() => this.RunWithExceptionLogging(executionInfo));
                }
                else
                {
                    // just run it within this thread
                    executionInfo.Process();
                }
            }
        }

        private TransformerInfo CreateTransformerInfo(KeyValuePair<ITransformer<IDeviceController, IPlatformModel>, IPlugInSource> transformer, IBaseQueries baseQueries, IDeviceController controller, IPlatformModel platformModel)
        {
            var result = new TransformerInfo(transformer.Key, transformer.Value);
            // The mode is looked up per extension, so every transformer from one extension shares
            // it.
            result.Mode = this.ExtensionManager.GetMode(transformer.Value);
            // Suppression is decided by the extension's type, so it applies to all of that
            // extension's transformers.
            result.Suppressed = IsSuppressed(baseQueries, result.Type);
            result.Controller = controller;
            result.PlatformModel = platformModel;

            return result;
        }

        /// <summary>
        /// Determines whether the specified base queries is suppressed.
        /// </summary>
        /// <param name="baseQueries">The base queries.</param>
        /// <param name="extensionType">Type of the extension.</param>
        /// <returns>
        /// 	<c>true</c> if the specified base queries is suppressed; otherwise, <c>false</c>.
        /// </returns>
        private static bool IsSuppressed(IBaseQueries baseQueries, Type extensionType)
        {
            // first, check whether the selection is in use
            if (baseQueries.SelectedExtensions != null && baseQueries.SelectedExtensions.Any())
            {
                // then little hack:
                // the selection provider doesn't know about the origin of the property so we simply accept fullname an name here
                if (baseQueries.SelectedExtensions.Contains(extensionType.FullName) || baseQueries.SelectedExtensions.Contains(extensionType.Name))
                {
                    return false;
                }

                // A non-empty selection acts as an allow-list and SuppressedExtensions is ignored:
                // with selection {"Foo"}, type Bar.Foo runs and Bar.Baz is suppressed.
                return true;
            }

            // Without a selection, only full type names match, so a short name in the suppressed
            // list has no effect.
            return baseQueries.SuppressedExtensions.Contains(extensionType.FullName);
        }

        private void RunWithExceptionLogging(TransformerInfo executionInfo)
        {
            try
            {
                executionInfo.Process();
            }
            catch (Exception exception)
            {
                CoreUtil.Logging.DebugLogger.WriteError(exception);
                throw;
            }
        }

        /// <summary>
        /// Checks the controller-bus ENI file first; the system-bus file is checked only if that
        /// check passes.
        /// </summary>
        private void IsIoLengthInEniFilesCompatible(IDeviceController controller, IPlatformModel platformModel)
        {
            // The called method either returns true or throws SafetyException, so the system-bus
            // file is checked whenever the controller-bus check does not throw.
            if (!this.IsIoLengthInEniFileCompatible(controller, platformModel, "ecatms_config.xml", Properties.Resources.ControllerBusWrongIoLength))
            {
                return;
            }

            this.IsIoLengthInEniFileCompatible(controller, platformModel, "ecatms_sys_X48_config.xml", Properties.Resources.SystemBusWrongIoLength);
        }

        private bool IsIoLengthInEniFileCompatible(IDeviceController controller, IPlatformModel platformModel, string eniFileName, string exceptionMessage)
        {
            if (controller == null || platformModel == null)
            {
                return true;
            }

            // A missing firmware version becomes 0.0, which lies below both thresholds, so the
            // size check applies.
            Version myFirmwareVersion = string.IsNullOrEmpty(controller.FirmwareVersion)
                    ? new Version(0, 0)
                    : new Version(controller.FirmwareVersion);

            // Types starting with VKRC use 8.3.10; any other type, including null, uses 8.3.17.
            Version maxWrongVersion = (controller.ControllerType ?? string.Empty).StartsWith(VkrcPrefix)
                ? MaxVkrcVersionWithWrongSafety
                : MaxKrcVersionWithWrongSafety;


            // Only versions at or below the threshold are checked: 8.3.18 skips the check, 8.3.17
            // is checked, and 8.3 is also checked because a version without a build number
            // compares lower than 8.3.17.
            if (myFirmwareVersion > maxWrongVersion)
            {
                return true;
            }

            XDocument eniFile = GetEniFile(platformModel, eniFileName);

            if (eniFile == null)
            {
                return true;
            }

            // Fails if any ProcessImage/Inputs/ByteSize value exceeds 1536: 2048 compares as 1 and
            // fails, exactly 1536 passes, and non-numeric text is ignored.
            var hasWrongInput =
             eniFile.Descendants("ProcessImage")
                .Elements("Inputs")
                .Elements("ByteSize")
                .Any(b => this.CompareXElementWithNumber(b, MaxIoLength) == 1);


            // The message inserts the threshold as its first format argument, for example "KRC
            // 8.3.17" or "VKRC 8.3.10".
            string controllerVersion = (controller.ControllerType ?? string.Empty).StartsWith(VkrcPrefix) ? "VKRC " : "KRC ";
            Version mycolleagueFirmwareVersion = maxWrongVersion;
            string allowedVersion = controllerVersion + mycolleagueFirmwareVersion;

            string message = string.Format(exceptionMessage, allowedVersion);
            if (hasWrongInput)
            {
                throw new SafetyException(message);
            }

            // Outputs are checked only after the inputs pass, with the same limit and the same
            // message.
            var hasWrongOutput =
                eniFile.Descendants("ProcessImage")
                    .Elements("Outputs")
                    .Elements("ByteSize")
                    .Any(b => this.CompareXElementWithNumber(b, MaxIoLength) == 1);


            if (hasWrongOutput)
            {
                throw new SafetyException(message);
            }
            return true;
        }

        private static XDocument GetEniFile(IPlatformModel platformModel, string fileName)
        {
            if (platformModel == null || platformModel.BuildResults == null)
            {
                return null;
            }

            // Takes the first result whose ActionParameter contains the file name as a
            // case-sensitive substring.
            IBuildResult eniFilePath = platformModel.BuildResults.FirstOrDefault(generatedFile => generatedFile.DeploymentDescription.ActionParameter.Contains(fileName));
            if (eniFilePath == null)
            {
                return null;
            }

            // Reads the file from disk; a missing file or malformed XML makes XDocument.Load
            // throw.
            return XDocument.Load(eniFilePath.TargetPath);
        }

        /// <summary>
        /// Returns 1 if the integer text is above the number, -1 if it is equal or below, and 0 if
        /// it is not an integer: "1537" gives 1, "1536" gives -1, and "abc" gives 0.
        /// </summary>
        private short CompareXElementWithNumber(XElement element, int numberToCompare)
        {
            int alues;
            if (!int.TryParse(element.Value, out alues))
            {
                return 0;
            }

            return (short)(alues > numberToCompare ? 1 : -1);
        }
    }
}
