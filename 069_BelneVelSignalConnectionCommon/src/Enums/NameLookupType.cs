namespace BelneVel.SignalConnection.Common.Enums
{
    /// <summary>
    /// Describes which names are looked up during a name search.
    /// </summary>
    public enum NameLookupType
    {
        /// <summary>
        /// Let the code decide which name is best.
        /// </summary>
        Auto = 0,

        /// <summary>
        /// Looks up, compares with names of type SystemName.
        /// </summary>
        SystemName = 1,

        /// <summary>
        /// Looks up, compares with names of type DisplayName.
        /// </summary>
        DisplayName = 2,
        // Names of the FDT adapter: by channel path, by name, or either.
        Either = Auto,
        ChannelPath = SystemName,
        Name = DisplayName,
        // Names of the I/O connections import/export (101): a user-defined signal found by its own name
        // (it starts at an offset of its original signal) or by the name of the original signal.
        Offset = 3,

        Original = 4,
    }
}
