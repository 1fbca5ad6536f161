/*
 * Answers with a bool whether a given string is a valid UNC path.
 */
namespace BelneVel.UpdateManager.Utils
{
    public interface IUncPathValidator
    {
        bool ValidateUncPath(string uncPath);
    }
}
