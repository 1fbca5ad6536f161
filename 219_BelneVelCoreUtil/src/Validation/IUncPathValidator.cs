/*
 * Contract that reports whether a string is a valid UNC path.
 */
using JetBrains.Annotations;

namespace BelneVel.CoreUtil.Validation
{
    public interface IUncPathValidator
    {
        bool ValidateUncPath([NotNull] string uncPath);
    }
}
