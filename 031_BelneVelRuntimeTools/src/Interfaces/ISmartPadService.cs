namespace BelneVel.RuntimeTools.Interfaces
{
    /// <summary>
    /// Gives the log-on credentials of a controller's smartPad (remote desktop, telnet).
    /// </summary>
    public interface ISmartPadService
    {
        Credentials GetCredentials(string hostname);
    }
}
