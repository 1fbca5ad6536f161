using Syritia.Fdt.Container;
using System;

namespace BelneVel.PartialProjectHandler.VisualConfigProjectsHandler.Contracts
{
    /// <summary>
    /// Interface describes a connection between given signals.
    /// </summary>
    /// <typeparam name="T">signal type which is inherited from BelneVel.PartialProjectHandler.VisualConfigProjectHandler.Contracts.ISignal</typeparam>
    public interface IConnection<T> : IXElement
    {
        /// <summary>
        /// Gets signal 1
        /// </summary>
        T Signal1 { get; }

        /// <summary>
        /// Gets signal 2
        /// </summary>
        T Signal2 { get; }

        /// <summary>
        /// Reparents the connection.
        /// </summary>
        /// <param name="oldDtm">DTM proxy of old DTM</param>
        /// <param name="newDtm">DTM proxy of new DTM</param>
        /// <param name="getPartner">get partner function</param>
        /// <returns>reparented connection</returns>
        /// <exception cref="InvalidOperationException">GetDtmProxyOfPartner is unsuccessful</exception>
        IConnection<T> ReParent(IDtmProxy oldDtm, IDtmProxy newDtm, Func<string, bool, bool, IDtmProxy> getPartner);
    }
}
