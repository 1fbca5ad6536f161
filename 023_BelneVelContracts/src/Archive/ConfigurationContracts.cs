/*
 * Message contracts for managing named archive configurations: delete path and content
 * configurations by name, add them with an override flag, and fetch all of them in one result.
 */
#region Using directives

using System.ServiceModel;

#endregion

namespace BelneVel.Contracts.Archive
{
    [MessageContract]
    public class DeleteConfigurationsRequest
    {
        [MessageBodyMember]
        public string[] PathConfigurationNames { get; set; }

        [MessageBodyMember]
        public string[] ContentConfigurationNames { get; set; }
    }

    [MessageContract]
    public class AddConfigurationsRequest
    {
        [MessageBodyMember]
        public bool OverrideExisting { get; set; }

        [MessageBodyMember]
        public ArchivePathConfiguration[] PathConfigurations { get; set; }

        [MessageBodyMember]
        public ArchiveContentConfiguration[] ContentConfigurations { get; set; }
    }

    /// <summary>
    /// Has no members, so a fetch of configurations takes no arguments.
    /// </summary>
    [MessageContract]
    public class GetConfigurationsRequest
    {
    }

    /// <summary>
    /// Returns path and content configurations as two separate arrays.
    /// </summary>
    [MessageContract]
    public class GetConfigurationsResult
    {
        [MessageBodyMember]
        public ArchivePathConfiguration[] PathConfigurations { get; set; }

        [MessageBodyMember]
        public ArchiveContentConfiguration[] ContentConfigurations { get; set; }
    }
}
