namespace Syritia.Online.Services
{
    /// <summary>
    /// One element of a subscription's trigger condition in reverse Polish notation.
    /// </summary>
    public class TriggerRpnItem
    {
    }
}
