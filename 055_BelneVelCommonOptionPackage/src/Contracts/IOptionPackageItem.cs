/*
 * Base of package files and directories: settable Name and WriteProtected, plus read-only Parent,
 * PathInKop and PathOnDisk.
 */
namespace BelneVel.Common.OptionPackage.Contracts
{
    public interface IOptionPackageItem
    {
        string Name { get; set; }

        IOptionPackageDirectory Parent { get; }

        string PathInKop { get; }

        string PathOnDisk { get; }

        bool WriteProtected { get; set; }
    }
}
