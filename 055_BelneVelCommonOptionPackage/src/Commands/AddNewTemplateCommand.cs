/*
 * Creates a template directory inside the option package directory given at construction and
 * returns it.
 */
namespace BelneVel.Common.OptionPackage.Commands
{
    using BelneVel.Common.OptionPackage.Commands.Contracts;
    using BelneVel.Common.OptionPackage.Contracts;

    public class AddNewTemplateCommand : IAddNewTemplateCommand
    {
        private readonly IOptionPackageDirectory optionPackageDirectory;

        public AddNewTemplateCommand(IOptionPackageDirectory optionPackageDirectory)
        {
            this.optionPackageDirectory = optionPackageDirectory;
        }

        public IOptionPackageDirectory Execute(IOptionPackageStore optionPackageStore)
        {
            var templateDirectory = optionPackageDirectory.CreateTemplateDirectory();
            // The store is notified only after the directory exists, so listeners observe the
            // finished addition.
            optionPackageStore.StoreChanged();
            return templateDirectory;
        }

        public bool CanExecute()
        {
            // A template directory can always be added.
            return true;
        }
    }
}
