/*
 * Adds a subdirectory to the option package directory supplied at construction, raises
 * StoreChanged on the given store and returns the new directory; unlike the catalog command it
 * does not derive from CommandBase.
 */
using BelneVel.Common.OptionPackage.Commands.Contracts;
using BelneVel.Common.OptionPackage.Contracts;

namespace BelneVel.Common.OptionPackage.Commands
{
    public class NewDirectoryToOptionPackageCommand : INewOptionPackageDirectoryCommand
    {
        private readonly IOptionPackageDirectory optionPackageDirectory;

        public NewDirectoryToOptionPackageCommand( IOptionPackageDirectory optionPackageDirectory)
        {
            this.optionPackageDirectory = optionPackageDirectory;
        }
        public IOptionPackageDirectory Execute(IOptionPackageStore optionPackageStore)
        {
            var optionPackageDirectory = this.optionPackageDirectory.CreateSubDirectory();
            optionPackageStore.StoreChanged();

            return optionPackageDirectory;
        }

        /// <summary>
        /// Always reports the command as executable.
        /// </summary>
        public bool CanExecute()
        {
            return true;
        }
    }
}
