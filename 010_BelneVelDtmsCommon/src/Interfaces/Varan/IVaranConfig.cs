namespace BelneVel.Dtms.Common.Interfaces.Varan
{
    /// <summary>
    /// Gives the access to the IO-Size for the configuration transfer.
    /// </summary>
    public interface IVaranConfig
    {
        /// <summary>
        /// Number of Bytes of the input area of the varan bus.
        /// </summary>
        uint InputCount { get; }

        /// <summary>
        /// Number of Bytes of the output area of the varan bus.
        /// </summary>
        uint OutputCount { get; }
    }
}
