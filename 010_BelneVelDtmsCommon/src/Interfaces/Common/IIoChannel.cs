namespace BelneVel.Dtms.Common.Interfaces.Common
{
    /// <summary>
    /// A channel that carries an I/O signal.
    /// </summary>
    public interface IIoChannel
    {
        /// <summary>
        /// Gets a value indicating whether the signal is a safe signal.
        /// </summary>
        bool IsSafe { get; }
    }
}
