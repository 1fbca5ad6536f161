namespace BelneVel.ProjectGenerator.Mappings
{
    using System.Runtime.Serialization;

    /// <summary>
    /// Defines the different types of Mappings.
    /// </summary>
    [DataContract(Namespace = "BelneVel.ProjectGenerator")]
    public enum MappingType
    {
        /// <summary>
        /// defines no type of mapping.
        /// </summary>
        [EnumMember]
        None,

        /// <summary>
        /// Cabinet mapping.
        /// </summary>
        [EnumMember]
        Cabinet,

        /// <summary>
        /// Robot mapping.
        /// </summary>
        [EnumMember]
        Robot,

        /// <summary>
        /// ComDTM mapping.
        /// </summary>
        [EnumMember]
        ComDTM,

        /// <summary>
        /// Gateway DTM mapping.
        /// </summary>
        [EnumMember]
        GatewayDTM,

        /// <summary>
        /// Device DTM mapping.
        /// </summary>
        [EnumMember]
        DeviceDTM,

        /// <summary>
        /// Option mapping.
        /// </summary>
        [EnumMember]
        Option,

        /// <summary>
        /// Safety mapping.
        /// </summary>
        [EnumMember]
        Safety,

        /// <summary>
        /// Cabinet parameter mapping.
        /// </summary>
        [EnumMember]
        CabinetParameters,

        /// <summary>
        /// System software release mapping.
        /// </summary>
        [EnumMember]
        SystemSoftwareRelease,

        /// <summary>
        /// Transformer mapping.
        /// </summary>
        [EnumMember]
        Transformer,

        /// <summary>
        /// Controller component mapping.
        /// </summary>
        [EnumMember]
        ControllerComponent,

        /// <summary>
        /// Not supported mapping.
        /// </summary>
        [EnumMember]
        NotSupported = 99
    }
}
