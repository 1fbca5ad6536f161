namespace Syritia.Fdt.Container
{
    public enum DtmState
    {
        OK,
        NotInstalled,
        Error,

        /// <summary>The DTM's parameters were changed and not yet saved.</summary>
        FlaggedAsPropertyModified,

        /// <summary>The DTM is online: it has its full model and the data read from the device.</summary>
        FullModelAndOnlineData,
        // The DTM holds its full model and online data.
        Online = FullModelAndOnlineData,

        // States the fieldbus merge (BelneVel.FieldbusMerge) reads.

        Configured,

        Destroyed,
    }
}
