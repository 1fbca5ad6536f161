namespace BelneVel.Contracts.OptionPackage
{
    using System.ServiceModel;

    /// <summary>
    /// Represents a uninstall option result.
    /// </summary>
    [MessageContract]
    public class UninstallOptionResult
    {
        /// <summary>
        /// Gets or sets the indication if more actions are needed by the caller to complete removal.
        /// </summary>
        [MessageBodyMember]
        public UninstallOptionAction Action { get; set; }
    }
}
