/*
 * Takes a proposed file name string and returns a string result.
 */
namespace BelneVel.UpdateManager.Utils
{
    public interface IFileNameValidator
    {
        string ValidateName(string value);
    }
}
