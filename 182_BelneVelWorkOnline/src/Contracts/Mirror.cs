/*
 * Names a mirror choice: None, Krc or Config.
 */
namespace BelneVel.WorkOnline.Contracts
{
    public enum Mirror
    {
        None = 0,
        Krc = 1,
        Config = 2
    }
}
