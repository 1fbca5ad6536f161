namespace BelneVel.Common.OptionPackage.Commands
{
    using System;
    using System.Diagnostics.CodeAnalysis;
    using Syritia.ObjectStore;
    using BelneVel.Atoms.Device;
    using System.Windows;
    using BelneVel.Common.OptionPackage.Commands.Contracts;
    using BelneVel.Atoms;

    /// <summary>
    /// Command for adding a RepositoryFile to an option description <see cref="IOptionDescription"/>.
    /// </summary>
    public class AddRepositoryFileCommand : CommandBase, IAddRepositoryFileCommand
    {
        private const string FileManipulationsRepositoryNodeName = "FileManipulationsRepository";

        private string fileContent;
        private string fileName;

        private IOptionDescription optionDescription;

        /// <summary>
        /// Initializes a new instance of the <see cref="AddRepositoryFileCommand" /> class.
        /// </summary>
        /// <param name="objectStore">The object store.</param>
        public AddRepositoryFileCommand(IObjectStore objectStore)
            : base(objectStore)
        {
        }

        /// <summary>
        /// Gets the name of the command.
        /// </summary>
        /// <value>The name of the command.</value>
        public override string CommandName
        {
            get
            {
                return "AddRepositoryFileCommand";
            }
        }

        /// <summary>
        /// Executes the specified option description.
        /// </summary>
        /// <param name="optionDescription">The option description.</param>
        /// <param name="fileName">Name of the file.</param>
        /// <param name="fileContent">Content of the file.</param>
        public void Execute(IOptionDescription optionDescription, string fileName, string fileContent)
        {
            this.optionDescription = optionDescription;

            this.fileName = fileName;
            this.fileContent = fileContent;

            this.Execute();
        }

        /// <summary>
        /// Abstract method which allows concrete command classes to do any work for a specific command
        /// </summary>
        protected override void DoExecute()
        {
            if (string.IsNullOrEmpty(this.fileName))
            {
                // The file name is the property key, so it must not be empty.
                throw new ArgumentNullException("fileName", "fileName should not be null or empty");
            }

            IPropertiesNode filesManipulationRepository = this.GetFilesManipulationRepository();

            // Existing entries are never overwritten; adding the same name twice throws.
            if (filesManipulationRepository.ContainsProperty(this.fileName))
            {
                throw new ArgumentException(string.Format("Repository file '{0}' already exists", this.fileName), "fileName");
            }

            // Joins a running transaction if one exists, and starts its own only otherwise; the
            // flag tells commit and rollback which case applies.
            var wasTransactionStarted = this.ObjectStore.CurrentTransactionDomain.StartTransactionIf(
                                                                          "AddOrUpdateRepositoryFile");
            try
            {
                filesManipulationRepository.CreateProperty(this.fileName, this.fileContent);

                this.ObjectStore.CurrentTransactionDomain.CommitTransaction(wasTransactionStarted);
            }
            catch
            {
                // Rolls back only what this command started, then rethrows so callers see the
                // failure.
                this.ObjectStore.CurrentTransactionDomain.RollbackTransaction(wasTransactionStarted);
                throw;
            }
        }

        /// <summary>
        /// The repository node is created on first use.
        /// </summary>
        private IPropertiesNode GetFilesManipulationRepository()
        {
            IPropertiesNode filesManipulationRepository =
                this.optionDescription.PropertiesRoot.GetNode(FileManipulationsRepositoryNodeName);

            if (filesManipulationRepository != null)
            {
                return filesManipulationRepository;
            }

            return this.optionDescription.PropertiesRoot.CreateNode(FileManipulationsRepositoryNodeName);
        }
    }
}
