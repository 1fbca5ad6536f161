namespace BelneVel.Contracts.RestorePoints
{
    using System.ServiceModel;

    /// <summary>
    /// Represents a restore point request.
    /// </summary>
    [MessageContract]
    public class RestorePointRequest
    {
        /// <summary>
        /// Gets or sets the restore point info.
        /// </summary>
        [MessageBodyMember]
        public RestorePoint RestorePoint { get; set; }
    }
}
