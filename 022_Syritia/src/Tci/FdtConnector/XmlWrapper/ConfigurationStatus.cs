namespace Syritia.Tci.FdtConnector.XmlWrapper
{
    /// <summary>
    /// How far an element of a TCI invocation is configured with a DTM.
    /// </summary>
    public enum ConfigurationStatus
    {
        /// <summary>Nothing to say about the element.</summary>
        None,

        /// <summary>Not decided yet.</summary>
        Undefined,

        /// <summary>A DTM is selected for the element.</summary>
        Configured,

        /// <summary>DTMs can be used for the element but none is selected.</summary>
        Unconfigured,

        /// <summary>No DTM can be used for the element.</summary>
        Invalid,

        /// <summary>A subsystem reached through a selected gateway DTM.</summary>
        Gateway,

        /// <summary>A subsystem without a channel it can be connected to.</summary>
        ChannelMissing,
    }
}
