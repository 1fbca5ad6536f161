namespace BelneVel.MadaConfiguration.Database
{
    /// <summary>
    ///     A variable of a channel.
    /// </summary>
    public interface IChannelVariable
    {
        #region Properties

        /// <summary>
        ///     Bit offset of the variable relative to the beginning of the channel.
        /// </summary>
        int BitOffset { get; }

        /// <summary>
        ///     Description for the used in the bit var tool.
        /// </summary>
        string BitVarDescription { get; }

        /// <summary>
        ///     Length of variable in bits.
        /// </summary>
        int Length { get; }

        /// <summary>
        ///     Name of the variable to use in explorer or in KRL.
        /// </summary>
        string VariableName { get; }

        /// <summary>
        /// The three index values below only have meaning when this flag is true.
        /// </summary>
        bool HasEntryAttributes { get; set; }
        string IoIndex { get; set; }
        string EntryIndex { get; set; }
        string EntrySubIndex { get; set; }
        #endregion
    }
}
