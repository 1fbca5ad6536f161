namespace BelneVel.SignalConnection.Common.KrcSpecific
{
    /// <summary>
    /// Defines a KRC signal of type analog.
    /// </summary>
    public interface IAnalogKrcSignal : IIndexedKrcSignal
    {
        /// <summary>
        /// Gets or sets the calibration factor of the signal.
        /// </summary>
        ulong CalibrationFactor { get; set; }
    }
}
