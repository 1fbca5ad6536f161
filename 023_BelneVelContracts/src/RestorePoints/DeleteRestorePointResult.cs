namespace BelneVel.Contracts.RestorePoints
{
    using System.ServiceModel;

    /// <summary>
    /// Represents a delete restore point result.
    /// </summary>
    [MessageContract]
    public class DeleteRestorePointResult
    {
        /// <summary>
        /// Gets or sets the restore point.
        /// </summary>
        [MessageBodyMember]
        public RestorePoint RestorePoint { get; set; }
    }
}
