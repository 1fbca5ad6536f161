/*
 * Acts as a code-generation step that produces the ProConOS_NCO.xml build output for a device
 * controller. Process first checks two things: whether the firmware supports NetCom and whether
 * the controller's ProConOS option is valid. If either fails, any existing NCO external file is
 * removed, and removal errors are logged rather than thrown. Otherwise a view model for the
 * controller is validated, and the NCO external file is created from a default copy if it is
 * missing. The view model's output is then written into a temporary file, which is registered with
 * the platform model as a transient build result.
 */
using System;
using System.Collections.Generic;
using System.IO;
using BelneVel.Atoms.Device;
using BelneVel.AtomsServices.Commands;
using BelneVel.AtomsServices.Interfaces;
using BelneVel.AtomsServices.Interfaces.CodeGeneration;
using BelneVel.CodeGeneration;
using BelneVel.CoreUtil.Attributes;
using BelneVel.CoreUtil.ExceptionHandling;
using BelneVel.CoreUtil.Logging;
using BelneVel.SignalConnection.Common;
using Syritia.ObjectStore;
using Syritia.ObjectStore.DomainObjects;


namespace BelneVel.SignalConnection.KrcIoAdapter.ProConOsEditor
{
    [ExcludeFromAutomaticTest]
    internal class ProConOsNcoTransformer : ITransformer<IDeviceController, IPlatformModel>
    {
        private readonly ProConOsComponent component;

        private ICommandProvider commandProvider;

        private IOutputWindow logger;

        /// <summary>
        /// Requires a component with a Site. Every provider property below delegates to that
        /// component.
        /// </summary>
        [ExcludeFromAutomaticTest]
        internal ProConOsNcoTransformer(ProConOsComponent component)
        {
            if (component == null)
            {
                throw new ArgumentNullException("component");
            }

            if (component.Site == null)
            {
                throw new ArgumentException("The component.Site property is NULL!");
            }

            this.component = component;
        }

        public void Process([CanBeNull] IDeviceController controller, IPlatformModel model)
        {
            // Either condition alone takes the removal path, so no NCO output is built unless both
            // NetCom support and a valid ProConOS option are present.
            if (!ProConOsComponent.IsNetComSupported(new Version(controller.FirmwareVersion)) || !component.HasValidProConOsOption(controller))
            {
                if (!ExternalFileProvider.FileExists(controller, @"Config:\User\Common\ProConOS_NCO.xml"))
                {
                    return;
                }

                // A removal failure is only logged, so code generation continues without NCO
                // output.
                try
                {
                    var externalFile = ExternalFileProvider.GetExternalFile(controller, @"Config:\User\Common\ProConOS_NCO.xml");
                    CommandProvider.GetCommand<IRemoveExternalFileCommand>().Execute(externalFile);
                }
                catch (Exception exception)
                {
                    Logger.Error("ProConOsNco: BackToModel failed while reading the External ProConOS_NCO.xml file from Device Controller!");
                    Logger.Error(exception.Message);
                }

                return;
            }

            BuildProConOsNcoXml(controller, model);
        }

        public ICommandProvider CommandProvider
        {
            // Resolved from the object store on first use and cached.
            get { return commandProvider ?? (commandProvider = ObjectStore.GetService<ICommandProvider>()); }
        }

        public IDefaultFileProvider DefaultFileProvider
        {
            get { return component != null ? component.DefaultFileProvider : null; }
        }

        public IExternalFileProvider ExternalFileProvider
        {
            get { return component != null ? component.ExternalFileProvider : null; }
        }

        public IFileModelWrapperProvider FileModelWrapperProvider
        {
            get { return component != null ? component.FileModelWrapperProvider : null; }
        }

        public IOutputWindow Logger
        {
            // Fetched once from the application helper and cached.
            get { return logger ?? (logger = ApplicationHelper.GetLogger()); }
        }

        public IObjectStore ObjectStore
        {
            get { return component != null ? component.ObjectStore : null; }
        }

        public ITransactionService TransactionService
        {
            get { return component != null ? component.TransactionService : null; }
        }

        /// <summary>
        /// On success the temp file is handed to the model as a transient result. It is deleted
        /// here only when writing or registering fails, and the exception is rethrown.
        /// </summary>
        private void BuildProConOsNcoXml(IDeviceController controller, IPlatformModel model)
        {
            const bool IsTransient = true;

            // Path.GetTempFileName creates an empty file, which is why WriteProConOsNcoXmlFile can
            // open it with FileMode.Open.
            var tempFile = Path.GetTempFileName();

            try
            {
                var manifest = WriteProConOsNcoXmlFile(controller, tempFile);

                var fileParameters = new List<IBuildResult> { new BuildResult(IsTransient, tempFile, manifest) };
                model.AddBuildResults(fileParameters);
            }
            catch (Exception)
            {
                File.Delete(tempFile);
                throw;
            }
        }

        /// <summary>
        /// Does nothing if the NCO file is already an external file. Otherwise the
        /// controller-specific default file is copied into a new archive file and registered with
        /// the view model's BootArchive manifest, all inside one transaction.
        /// </summary>
        private void EnsureProConOsNco(IDeviceController deviceController, IProConOsEditorViewModel viewModel)
        {
            if (ExternalFileProvider.FileExists(deviceController, @"Config:\User\Common\ProConOS_NCO.xml"))
            {
                return;
            }

            using (var transaction = TransactionService.GetTransaction("UpdateProConOsNcoProperties", true))
            {
                var stream = DefaultFileProvider.GetDefaultFile(@"Config:\User\Common\ProConOS_NCO.xml", deviceController.ControllerType, deviceController.FirmwareVersion);
                // The archive file name uses "Config" in place of the "Config:" prefix.
                var archiveFile = ObjectStore.CreateArchiveFile("Config:\\User\\Common\\ProConOS_NCO.xml".Replace("Config:", "Config"), deviceController, false);
                ExternalFilesUtilities.CopyFiles(stream, archiveFile);

                var addCommand = CommandProvider.GetCommand<IAddExternalFileCommand>();
                var manifest = viewModel.GetProConOsNcoXmlManifest();

                addCommand.Execute(deviceController, manifest, archiveFile, @"Config:\User\Common\ProConOS_NCO.xml");
                // The transaction is committed only after the add command has run.
                transaction.Commit();
            }
        }

        private ExternalFileManifest WriteProConOsNcoXmlFile(IDeviceController controller, string filePath)
        {
            using (var stream = new FileStream(filePath, FileMode.Open, FileAccess.Write))
            {
                using (var viewModel = component.CreateViewModel(controller))
                {
                    // An invalid configuration stops code generation with a localized error that
                    // names the controller.
                    if (!viewModel.CheckPlausibility())
                    {
                        throw new LocalizableException(
                            new MessageInfo
                            {
                                MessageKey = "ProConOsEditor_PlausibilityErrorsOnCodeGeneration",
                                MessageResource = "BelneVel.SignalConnection.KrcIoAdapter.Common",
                                MessageArguments = new List<string> { controller.DisplayName }
                            });
                    }

                    // This must run before GetArquivedFileProConOsNco, which returns null when no
                    // archived NCO file exists.
                    EnsureProConOsNco(controller, viewModel);

                    using (var inStream = viewModel.GetArquivedFileProConOsNco().OpenRead())
                    {
                        viewModel.WriteProConOsNcoXmlFileFromController(inStream, stream);
                    }

                    // The returned manifest becomes the build result's manifest, with the
                    // BootArchive addition type.
                    return viewModel.GetProConOsNcoXmlManifest();
                }
            }
        }
    }
}
