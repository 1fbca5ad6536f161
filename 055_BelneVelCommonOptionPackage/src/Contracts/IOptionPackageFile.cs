/*
 * Declares a package file, which adds only Delete to IOptionPackageItem.
 */
namespace BelneVel.Common.OptionPackage.Contracts
{
    public interface IOptionPackageFile : IOptionPackageItem
    {
        void Delete();
    }
}
