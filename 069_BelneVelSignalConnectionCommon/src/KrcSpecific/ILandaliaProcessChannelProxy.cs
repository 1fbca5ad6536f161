namespace BelneVel.SignalConnection.Common.KrcSpecific
{
    /// <summary>
    /// A process channel of an FDT device offered as a signal.
    /// </summary>
    public interface ILandaliaProcessChannelProxy : IFdtSignal
    {
    }
}
