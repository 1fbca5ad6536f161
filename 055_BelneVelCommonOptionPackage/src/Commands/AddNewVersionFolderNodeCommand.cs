namespace BelneVel.Common.OptionPackage.Commands
{
    using System.Collections.Generic;
    using BelneVel.Common.OptionPackage.Commands.Contracts;
    using BelneVel.Common.OptionPackage.Contracts;

    /// <summary>
    /// The command to add a new version folder node
    /// </summary>
    public class AddNewVersionFolderNodeCommand : IAddNewVersionFolderNodeCommand
    {
        private readonly IOptionPackageDirectory optionPackageDirectory;

        /// <summary>
        /// Initializes a new instance of the <see cref="AddNewVersionFolderNodeCommand"/> class.
        /// </summary>
        /// <param name="optionPackageDirectory">The option package directory</param>
        public AddNewVersionFolderNodeCommand(IOptionPackageDirectory optionPackageDirectory)
        {
            this.optionPackageDirectory = optionPackageDirectory;
        }

        /// <summary>
        /// Executes this command and create a new sub directory in the option package
        /// directory
        /// </summary>
        /// <param name="optionPackageStore">The option package store</param>
        /// <param name="directoryName">The directory name</param>
        /// <returns>The newly created option package directory</returns>
        public IOptionPackageDirectory Execute(IOptionPackageStore optionPackageStore, string directoryName)
        {
            // The name gets a leading tilde, so "V2" becomes "~V2".
            var nameOfNewDirectory = string.Format("~{0}", directoryName);
            IOptionPackageDirectory newOptionPackageDirectory = this.optionPackageDirectory.CreateSubDirectory(nameOfNewDirectory);

            // Notifies the store even when the overload below goes on to add sub-directories.
            optionPackageStore.StoreChanged();

            return newOptionPackageDirectory;
        }

        /// <summary>
        /// Executes this command and create a new sub directory in the option package
        /// directory
        /// </summary>
        /// <param name="optionPackageStore">The option package store</param>
        /// <param name="directoryName">The directory name</param>
        /// <param name="subDirectories">The sub directories to create</param>
        /// <returns>The newly created option package directory</returns>
        public IOptionPackageDirectory Execute(IOptionPackageStore optionPackageStore, string directoryName, IEnumerable<string> subDirectories)
        {
            // Sub-directories are created under the tilde-prefixed directory, while their own
            // names are used exactly as given.
            var newCreatedOptionPackageDirectory = this.Execute(optionPackageStore, directoryName);

            // An empty sequence leaves only the new directory; a null sequence throws after that
            // directory has already been created.
            foreach (var subDirectory in subDirectories)
            {
                newCreatedOptionPackageDirectory.CreateSubDirectory(subDirectory);
            }

            // A second notification, so the added sub-directories are reported as well.
            optionPackageStore.StoreChanged();

            return newCreatedOptionPackageDirectory;
        }

        /// <summary>
        /// Determines whether this command can be executed or not
        /// </summary>
        /// <returns><c>true</c> if the command can be executed, otherwise <c>false</c>.</returns>
        public bool CanExecute()
        {
            return true;
        }
    }
}
