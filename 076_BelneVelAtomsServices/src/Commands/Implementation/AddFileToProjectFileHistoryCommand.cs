/*
 * Registers an external file as project documentation of a device controller and returns the
 * resulting file history. Execute stores the path, option description and controller in fields,
 * runs the base command and returns whatever DoExecute left in addedFileHistory. DoExecute
 * resolves the path through the target file resolver and creates an external file atom with a copy
 * manifest and an archive folder under the controller's name. It then passes the atom to the file
 * history manager.
 */
using Syritia.ObjectStore;

using BelneVel.Atoms;
using BelneVel.Atoms.Device;

using BelneVel.CoreUtil.ExtensionMethods;
using BelneVel.AtomsServices.ExtensionMethods;
using BelneVel.AtomsServices.Interfaces;
using BelneVel.AtomsServices.Interfaces.FileHistoryManager;
using BelneVel.AtomsServices.Interfaces.OptionHandling;
using JetBrains.Annotations;

namespace BelneVel.AtomsServices.Commands.Implementation
{
    /// <summary>
    /// Adds a file to a project filehistory.
    /// </summary>
    public class AddFileToProjectFileHistoryCommand : CommandBase, IAddFileToProjectFileHistoryCommand
    {
        private readonly IFileHistoryManager fileHistoryManager;
        private readonly ITargetFileResolver targetFileResolver;

        /// <summary>
        /// These fields carry Execute's arguments to the parameterless DoExecute and keep their
        /// values between runs.
        /// </summary>
        private string absoluteFilePath;
        private IDeviceController deviceController;
        private IOptionDescription optionDescription;
        private FileHistory addedFileHistory;

        public AddFileToProjectFileHistoryCommand(IObjectStore objectStore, IFileHistoryManager fileHistoryManager, ITargetFileResolver targetFileResolver)
            : base(objectStore)
        {
            this.fileHistoryManager = fileHistoryManager;
            this.targetFileResolver = targetFileResolver;
        }

        public override string CommandName
        {
            get { return "AddFileToProjectFileHistoryCommand"; }
        }

        public FileHistory Execute(string absoluteFilePath, IOptionDescription optionDescription, IDeviceController deviceController)
        {
            this.absoluteFilePath = absoluteFilePath;
            this.optionDescription = optionDescription;
            this.deviceController = deviceController;

            base.Execute();

            return addedFileHistory;
        }

        /// <summary>
        ///   Execute the command.
        /// </summary>
        protected override void DoExecute()
        {
            string resolvedFilePath = targetFileResolver.ResolveExternalFilePath(absoluteFilePath);
            string relativePath = this.targetFileResolver.ResolveRelativePath(resolvedFilePath);

            IExternalFile externalFileAtom = this.ObjectStore.CreateDomainObject<IExternalFile>(resolvedFilePath);
            externalFileAtom.Manifest = new ExternalFileManifest { Action = "Copy", ActionParameter = resolvedFilePath, AdditionType = ExternalFileAdditionType.ProjectDocumentation };
            // With a controller named R1 and a relative path docs\a.pdf, the archive folder
            // becomes R1\ExternalFiles\docs\a.pdf.
            externalFileAtom.ArchiveFolderPath = "{0}\\ExternalFiles\\{1}".FormatInvariant(this.deviceController.Name, relativePath);

            // The history receives the absolute path exactly as given to Execute, while the atom
            // and its manifest use the resolved path.
            this.addedFileHistory = fileHistoryManager.CreateFileDeleteHistory(this.deviceController, base.ObjectStore, externalFileAtom, this.optionDescription, absoluteFilePath);
        }
    }
}
