/*
 * Gives callers that hold only the IOnlineConnectionHandler interface access to its controller
 * connector. A null handler throws, and any other implementation yields null.
 */
using System;
using LanviTix.ProgrammingCore.Online;

namespace LanviTix.Programming.Online
{
    internal static class OnlineConnectionHandlerExtension
    {
        internal static IControllerConnector GetControllerConnector(this IOnlineConnectionHandler connectionHandler)
        {
            if (connectionHandler == null) throw new ArgumentNullException(nameof(connectionHandler));

            if (connectionHandler is OnlineConnectionHandler self)
                return self.GetControllerConnector();

            return null;
        }
    }
}
