/*
 * Trigger kind whose default value 0 is Invalid, followed by Path and Distance.
 */
namespace BelneVel.Krl
{
    public enum TriggerTypeEnum
    {
       Invalid,
       Path,
       Distance
    }
}
