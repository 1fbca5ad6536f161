namespace BelneVel.SignalConnection.Common
{
    /// <summary>
    /// Define a memory bank (i.e. an input or output byte range of a IO provider)
    /// </summary>
    public interface IMemoryBank
    {
        /// <summary>
        /// Gets the iO provider that provides this memory bank.
        /// "null" for orphaned memory banks.
        /// </summary>
        IIoProvider Owner { get; }

        /// <summary>
        /// Gets the current name of the memory bank.
        /// </summary>
        string Name { get; }

        /// <summary>
        /// Gets or sets a value indicating whether the memory bank can be read from outside. Usually this property is used, if the memory bank are the online data of a plc
        /// </summary>
        bool Readdressable
        {
            // Read by code that decides whether the bank's addresses can be read from outside,
            // such as online PLC data.
            get;
            // Settable so the readdressable state can change after the bank has been created.
            set;
        }
    }
}
