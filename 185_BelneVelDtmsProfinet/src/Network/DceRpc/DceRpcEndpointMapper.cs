using JetBrains.Annotations;
using BelneVel.Dtms.Profinet.Network.DceRpc.Epm;
using System;
using System.Net;

namespace BelneVel.Dtms.Profinet.Network.DceRpc
{
    /// <summary>
    /// Class representing a single EPM response
    /// </summary>
    /// <remarks>Not all endpoints responding to a EPM
    /// request support all features. </remarks>
    public class DceRpcEndpointMapper
    {
        #region Anntotation
        private string hp;
        public string Annotation
        {
            [UsedImplicitly]
            get { return hp; }

            private set { hp = value; }
        }
        #endregion Annotation

        #region Constructor

        /// <summary>
        /// Creates a new endpoit object completely initilized from a EPM response.
        /// </summary>
        /// <param name="entry">A valid EPM response.</param>
        /// <param name="ipAddress">The IP address matching the EPM entry.</param>
        public DceRpcEndpointMapper(DceRpcEpmEntry entry, IPAddress ipAddress)
        {
            // The endpoint is built from the floors of a single EPM entry; a floor contributes to
            // every flag it matches.
            Annotation = entry.Annotation;
            ObjectUuid = entry.ObjectUuid;
            int port = 0;
            // A flag stays true once any floor matches it. When several floors carry a UDP port,
            // the last one wins.
            foreach (var floor in entry.Floor)
            {
                SupportsEpmV4 |= floor is DceRpcEpmV4Floor;
                IsPnioMapper |= floor is DceRpcEpmPnioFloor;
                IsConnectionless |= floor is DceRpcEpmConnectionlessProtocolFloor;

                var p = floor as DceRpcEpmUdpPortFloor;
                if (p != null)
                {
                    port = p.Port;
                }
            }

            // Without a UDP port floor the port stays 0.
            Endpoint = new IPEndPoint(ipAddress, port);
        }

        #endregion Constructor

        #region Properties

        /// <summary>
        /// Gets true if this endpoint is a PNIO domain
        /// mapper and supports pnio lookups
        /// </summary>
        public bool IsPnioMapper { get; }

        /// <summary>
        /// Gets true if this enpoint is a RPC EPM v4
        /// domain mapper endpoint this is basicly
        /// allows to search for endpoints registered for
        /// a specific protocol
        /// </summary>
        public bool SupportsEpmV4 { get; }

        /// <summary>
        /// Gets true if this endpoint uses a connectionless
        /// (UDP based) protocol
        /// </summary>
        public bool IsConnectionless { get; }

        /// <summary>
        /// Gets the IP endpoint at which the requested interface can be reached at.
        /// </summary>
        public IPEndPoint Endpoint { get; private set; }

        /// <summary>
        /// Gets the object UUID of the device as registered by EPM.
        /// </summary>
        public Guid ObjectUuid { get; private set; }
        #endregion Properties
    }
}
