namespace BelneVel.Contracts.RestorePoints
{
    using System.ServiceModel;

    /// <summary>
    /// Represents a restore point retrieval result.
    /// </summary>
    [MessageContract]
    public class GetRestorePointsResult
    {
        /// <summary>
        /// Gets or sets the list of restore points.
        /// </summary>
        [MessageBodyMember]
        public RestorePoint[] RestorePoints { get; set; }
    }
}
