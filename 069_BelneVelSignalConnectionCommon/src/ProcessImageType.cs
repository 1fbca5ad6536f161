namespace BelneVel.SignalConnection.Common
{
    /// <summary>
    /// Describes the process image type of a bus instance.
    /// </summary>
    public enum ProcessImageType
    {
        /// <summary>
        /// Unknown process image.
        /// </summary>
        Unknown = 0,

        /// <summary>
        /// Controller process image.
        /// </summary>
        Controller = 1,

        /// <summary>
        /// Device process image.
        /// </summary>
        Device = 2,

        /// <summary>
        /// Controller and device process image.
        /// </summary>
        Both = 3,
    }
}
