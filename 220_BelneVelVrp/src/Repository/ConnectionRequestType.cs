/*
 * The kinds of request made for a device: connect, activate or disconnect.
 */
namespace BelneVel.Vrp.Repository
{
    public enum ConnectionRequestType
    {
        Connect,
        Activate,
        Disconnect,
    }
}
