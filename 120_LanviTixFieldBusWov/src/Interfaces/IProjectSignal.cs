namespace LanviTix.FieldBus.Wov.Interfaces
{
    using System.Collections.Generic;
    using Syritia.SignalConnection;
    using LanviTix.FieldBus.Interfaces;
    using LanviTix.FieldBus.Wov.Implementation.SignalLogic;

    /// <summary>
    /// A fieldbus signal that keeps a link to the adapter signal it represents.
    /// </summary>
    public interface IProjectSignal : ISignal, IIdentification, ISignalIdentification
    {
        /// <summary>
        /// Gets a value indicating whether this instance is connected.
        /// </summary>
        bool IsConnected { get; }

        /// <summary>
        /// Gets or sets the original signal, from the adapter.
        /// </summary>
        ConnectableSignal OriginalSignal { get; set; }

        /// <summary>
        /// Gets the SignalLogic.
        /// </summary>
        ISignalLogic SignalLogic { get; }

        /// <summary>
        /// Can group signals.
        /// </summary>
        /// <param name="service">The service.</param>
        /// <param name="signals">The signals.</param>
        /// <returns></returns>
        bool CanGroupSignals(ISignalConnectionService service, IEnumerable<ISignal> signals);

        /// <summary>
        /// Can split signals.
        /// </summary>
        /// <param name="service">The service.</param>
        /// <param name="signals">The signals.</param>
        /// <param name="dataType">Type of the data.</param>
        /// <returns></returns>
        bool CanSplitSignals(ISignalConnectionService service, IEnumerable<ISignal> signals, IDataType dataType);

        /// <summary>
        /// Gets the signals address.
        /// </summary>
        /// <returns>the first address or -1 if unknown (-1 until and if connected the signal is not supported).</returns>
        int GetSignalAddress();

        /// <summary>
        /// Gets the KRC physical index.
        /// </summary>
        /// <returns>the phyical index or -1 if unknown (-1 until and if connected the signal is not supported).</returns>
        int GetKrcIndex();
    }
}
