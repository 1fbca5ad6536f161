namespace BelneVel.Contracts.Trace
{
    using System.ServiceModel;

    /// <summary>
    /// Enumeration containing all error codes for feature download requests.
    /// </summary>
    public enum FeatureDownloadErrorType
    {
        /// <summary>
        /// No error.
        /// </summary>
        None,

        /// <summary>
        /// Error getting the specific data of the features.
        /// </summary>
        GettingTraceFeatureDataError,

        /// <summary>
        /// Error serializing the features to the download stream.
        /// </summary>
        SerializationError,

        /// <summary>
        /// The selected target does not support trace features.
        /// </summary>
        NoFaultlessTraceFeaturesToDownload,
    }

    /// <summary>
    /// Service to configure high speed trace features on the controller.
    /// </summary>
    [ServiceContract(Namespace = "BelneVel.Contracts")]
    public interface ITraceFeatureService : Security.IRolesService
    {
        /// <summary>
        /// Gets all of the features available.
        /// </summary>
        [OperationContract]
        FeatureDownloadResult DownloadTraceFeatures();
    }
}
