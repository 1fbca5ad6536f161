using System.Collections.Generic;

using Syritia.SignalConnection;


using BelneVel.SignalConnection.Common.Enums;

namespace BelneVel.SignalConnection.Common.KrcSpecific
{
    /// <summary>
    /// Defines a FDT tree item.
    /// </summary>
    public interface IFdtTreeItem : ITreeItemBase, ITreeItem
    {
        /// <summary>
        /// Gets the process channel proxies.
        /// </summary>
        IEnumerable<ILandaliaProcessChannelProxy> ProcessChannelProxies { get; }

        /// <summary>
        /// Gets the user defined signals.
        /// </summary>
        IEnumerable<IUserDefinedFdtSignal> UserDefinedSignals { get; }

        /// <summary>
        /// Finds the process channel proxy.
        /// </summary>
        /// <param name="originalSignal">The original signal.</param>
        /// <param name="nameLookupType">Type of the name lookup.</param>
        ILandaliaProcessChannelProxy FindProcessChannelProxy(string originalSignal, NameLookupType nameLookupType);

        /// <summary>
        /// Removes the redundant user defined signals.
        /// </summary>
        void RemoveRedundantUserDefinedSignals();

        /// <summary>
        /// Adds the signal.
        /// </summary>
        /// <param name="userDefinedSignal">The user defined signal that should be added.</param>
        void AddSignal(IUserDefinedFdtSignal userDefinedSignal);

        /// <summary>
        /// Clears the user defined signals.
        /// </summary>
        void ClearUserDefinedSignals();

        /// <summary>
        /// Updates all signals to the channels.
        /// </summary>
        void UpdateSignals();

        /// <summary>
        /// Finds the singal.
        /// </summary>
        /// <param name="signalName">Name of the signal.</param>
        /// <param name="nameLookupType">Type of the name lookup.</param>
        /// <returns>Returns the found signal.</returns>
        IFdtSignal FindSingal(string signalName, NameLookupType nameLookupType);

        /// <summary>
        /// Creates dummy signals.
        /// </summary>
        void CreateDummySignals();
	}
}
