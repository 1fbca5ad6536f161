namespace BelneVel.Contracts.RestorePoints
{
    using System.ServiceModel;

    /// <summary>
    /// Represents a restore point retrieval request.
    /// </summary>
    [MessageContract]
    public class GetRestorePointsRequest
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="GetRestorePointsRequest"/> class.
        /// </summary>
        public GetRestorePointsRequest()
            : this(RestorePointFilter.Commited)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="GetRestorePointsRequest"/> class.
        /// </summary>
        /// <param name="filter">The filter.</param>
        public GetRestorePointsRequest(RestorePointFilter filter)
        {
            // The parameterless constructor chains here with RestorePointFilter.Commited, so a
            // request built without arguments carries that filter.
            this.Filter = filter;
        }

        /// <summary>
        /// Gets or sets the filter, which restore points should be returned.
        /// </summary>
        [MessageBodyMember]
        public RestorePointFilter Filter { get; set; }
    }
}
