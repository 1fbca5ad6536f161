namespace BelneVel.Krl2.Document
{
    /// <summary>
    /// Describes how offset changes are mapped.
    /// </summary>
    public enum OffsetChangeMappingType
    {
        /// <summary>
        /// Normal is the first member and the default mapping.
        /// </summary>
        Normal,
        RemoveAndInsert,
        CharacterReplace,
        KeepAnchorBeforeInsertion
    }
}
