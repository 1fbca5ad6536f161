/*
 * Exception whose Message is the resource text for the error's key, formatted with the error's
 * parameters; the IErrorMessage is kept in Error. The severity/key/args overloads wrap their
 * arguments in a ConnectionErrorMessage and chain to the first two constructors.
 */
using System;
using Syritia.Components;
using JetBrains.Annotations;

namespace BelneVel.SignalConnection.Common
{
    public class ConnectionException : Exception
    {
        /// <summary>
        /// The message is built in the base call, so error and resourceService must be non-null; a
        /// null resource string or null Parameters makes string.Format throw ArgumentNullException.
        /// </summary>
        public ConnectionException(IErrorMessage error, ICommonResourceService2 resourceService)
            : base(string.Format(resourceService.GetString(error.MessageResource), error.Parameters))
        {
            this.Error = error;
        }

        public ConnectionException(IErrorMessage error, ICommonResourceService2 resourceService, Exception innerException)
            : base(string.Format(resourceService.GetString(error.MessageResource), error.Parameters), innerException)
        {
            this.Error = error;
        }

        [PublicAPI]
        public ConnectionException(ICommonResourceService2 resourceService, MessageSeverity severity, string messageResource, object[] args, Exception innerException)
            : this(new ConnectionErrorMessage(severity, messageResource, args), resourceService, innerException)
        {
        }

        /// <summary>
        /// With no args, Parameters is an empty array, so the resource text must contain no
        /// placeholders or string.Format throws FormatException.
        /// </summary>
        [PublicAPI]
        public ConnectionException(ICommonResourceService2 resourceService, MessageSeverity severity, string messageResource, params object[] args)
            : this(new ConnectionErrorMessage(severity, messageResource, args), resourceService)
        {
        }

        public IErrorMessage Error { get; private set; }
    }
}
