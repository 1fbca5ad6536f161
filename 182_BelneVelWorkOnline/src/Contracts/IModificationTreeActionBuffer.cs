/*
 * Reports buffered action information as a single string.
 */
namespace BelneVel.WorkOnline.Contracts
{
    public interface IModificationTreeActionBuffer
    {
        string GetActionInformation();
    }
}
