namespace BelneVel.InspectionCore.VersionIndependent.Contracts.Data.Enums
{
    /// <summary>
    /// Defines the type of deserialization error.
    /// </summary>
    public enum DeserializationErrorType
    {
        /// <summary>
        /// Default value; a default result reports no error.
        /// </summary>
        None = 0,
        
        /// <summary>
        /// This value is set if the inspection plan file can't be deserialized.
        /// </summary>
        DeserializationFailed,
        
        /// <summary>
        /// This value is set if the inspection plan file isn't found.
        /// </summary>
        InspectionPlanFileNotFound,

        /// <summary>
        /// The name the batch executor gives <see cref="DeserializationFailed"/>.
        /// </summary>
        HasMissingDeserializableType = DeserializationFailed,

        /// <summary>
        /// The name the batch executor gives <see cref="InspectionPlanFileNotFound"/>.
        /// </summary>
        FileDoesNotExist = InspectionPlanFileNotFound,
    }
}
