/*
 * Restart choice per instruction: Automatic, AfterPackage, AfterJob or None.
 */
namespace BelneVel.Update.Core
{
    public enum RestartBehaviour
    {
        Automatic,
        AfterPackage,
        AfterJob,
        None
    }
}
