namespace BelneVel.Controls.ByteArea
{
    /// <summary>
    /// Defines the structure of the byte area control.
    /// </summary>
    public enum ByteAreaType
    {
        /// <summary>
        /// Represents the default byte area with full structure.
        /// </summary>
        Default,

        /// <summary>
        /// Represents the default byte area with full structure while adding additional a connector.
        /// </summary>
        DefaultWithConnection,

        /// <summary>
        /// Represents the byte without bit marks.
        /// </summary>
        NoBitMark,

        /// <summary>
        /// Represents the byte without bit marks while adding a byte connector.
        /// </summary>
        NoBitMarkWithConnection,

        /// <summary>
        /// Represents the byte area without labels.
        /// </summary>
        NoLabels,

        /// <summary>
        /// Represents a placeholder byte area.
        /// </summary>
        Placeholder,
        // Names of the PLC segment view: a variable, a range of a segment, an overlaid variable, unused bytes.
        Variable = Default,
        Range = NoBitMark,
        Overlaid = DefaultWithConnection,
        Unused = Placeholder,
    }
}
