namespace BelneVel.Contracts.RestorePoints
{
    using System.ServiceModel;

    /// <summary>
    /// Represents a restore point result.
    /// </summary>
    [MessageContract]
    public class RestorePointResult
    {
        /// <summary>
        /// Gets or sets the created restore point.
        /// </summary>
        [MessageBodyMember]
        public RestorePoint RestorePoint { get; set; }
    }
}
