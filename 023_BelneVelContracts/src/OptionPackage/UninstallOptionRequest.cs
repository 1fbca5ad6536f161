namespace BelneVel.Contracts.OptionPackage
{
    using System.Collections.Generic;
    using System.ServiceModel;
    using BelneVel.Contracts.DeviceInfoService;
    
    /// <summary>
    /// Represents a uninstall option request.
    /// </summary>
    [MessageContract]
    public class UninstallOptionRequest
    {
        /// <summary>
        /// Gets or sets the options.
        /// </summary>
        [MessageBodyMember]
        public IList<OptionData> Options { get; set; }
    }
}
