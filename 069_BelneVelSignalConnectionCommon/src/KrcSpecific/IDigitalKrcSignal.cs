namespace BelneVel.SignalConnection.Common.KrcSpecific
{
    /// <summary>
    /// A digital input or output of the robot controller.
    /// </summary>
    public interface IDigitalKrcSignal : IIndexedKrcSignal
    {
    }
}
