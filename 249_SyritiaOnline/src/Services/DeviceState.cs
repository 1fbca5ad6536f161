namespace Syritia.Online.Services
{
    /// <summary>
    /// State of the controller program.
    /// </summary>
    public enum DeviceState
    {
        Halt = 1,
    }
}
