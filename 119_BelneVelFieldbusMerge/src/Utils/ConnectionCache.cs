/*
 * Wraps a connection so that its destination description is built once and then reused. The
 * signals, re-parenting and XML conversion all pass straight through to the wrapped connection.
 * ConnectionInformationProvider checks for this wrapper and gives it a function that builds the
 * description on first use.
 */
using BelneVel.PartialProjectHandler.VisualConfigProjectsHandler.Contracts;
using System;

namespace BelneVel.FieldbusMerge.Utils
{
    class ConnectionCache<T> : IConnection<T>, IXElement
        where T : ISignal
    {
        private readonly IConnection<T> connection;
        private ConnectionDestinationDescription<T> destinationDescription;
        public ConnectionCache(IConnection<T> connection)
        {
            this.connection = connection;
            this.destinationDescription = null;
        }

        public T Signal1 => connection.Signal1;

        public T Signal2 => connection.Signal2;

        public IConnection<T> ReParent(Syritia.Fdt.Container.IDtmProxy oldDtm, Syritia.Fdt.Container.IDtmProxy newDtm, Func<string, bool, bool, Syritia.Fdt.Container.IDtmProxy> getPartner)
        {
            return connection.ReParent(oldDtm, newDtm, getPartner);
        }

        public ConnectionDestinationDescription<T> GetDestinationInfo(Func<IConnection<T>, ConnectionDestinationDescription<T>> getDestinationFunc)
        {
            // The first function passed decides the cached value, and later functions are ignored.
            // A null result is not kept, so the function runs again on the next call.
            if (destinationDescription != null)
            {
                return destinationDescription;
            }

            destinationDescription = getDestinationFunc(connection);
            return destinationDescription;
        }

        public object ToXElement()
        {
            // Returns null when the wrapped connection does not implement IXElement.
            return (connection as IXElement)?.ToXElement();
        }
    }
}
