namespace BelneVel.Contracts.OptionPackage
{
    using System.Collections.Generic;
    using System.ServiceModel;
    using BelneVel.Contracts.DeviceInfoService;

    /// <summary>
    /// Represents a install option request.
    /// </summary>
    [MessageContract]
    public class InstallOptionRequest
    {
        /// <summary>
        /// Gets or sets the option lists.
        /// </summary>
        [MessageBodyMember]
        public IList<OptionData> Options { get; set; }

        /// <summary>
        /// Gets or sets the project file path of a project where the option have been installed from.
        /// </summary>
        [MessageBodyMember]
        public string ProjectFilePath { get; set; }
    }
}
