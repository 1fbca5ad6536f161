/*
 * Declares two boolean checks on a package: whether it has a code generator, and whether its
 * system files need a reboot.
 */
using BelneVel.Common.OptionPackage.Contracts;

namespace BelneVel.Common.OptionPackage.Validation
{
    public interface IFileDependentValueChecker
    {
        bool HasCodeGenerator(IOptionPackage optionPackage);

        bool IsRebootNeededBecauseOfSystemFiles(IOptionPackage optionPackage);
    }
}
