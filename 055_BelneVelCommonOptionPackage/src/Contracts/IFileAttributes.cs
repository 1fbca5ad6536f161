/*
 * Declares four settable boolean file attributes: hidden, read-only and two flags for ignoring
 * history.
 */
namespace BelneVel.Common.OptionPackage.Contracts
{
    public interface IFileAttributes
    {
        bool IsHidden { get; set; }

        bool IgnoreFileHistoryOnReinstall { get; set; }

        bool IgnoreFileHistoryOnUpdate { get; set; }

        bool IsReadOnly { get; set; }
    }
}
