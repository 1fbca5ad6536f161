/*
 * Maps failures raised while talking to a connection target onto the SynchronizationException
 * family. WrapException chooses the subtype for I/O and access errors from the static type
 * argument. It checks the runtime type only for online-service faults, which
 * HandleOnlineServiceFaultException refines further. Anything else becomes a plain
 * SynchronizationException.
 */
using System;
using System.IO;
using System.Linq;
using System.Security;

using JetBrains.Annotations;

using BelneVel.CoreUtil.ExceptionHandling;
using BelneVel.CoreUtil.ExtensionMethods;
using BelneVel.Krl2.Contracts;
using BelneVel.OnlineServicesFacade;
using BelneVel.WorkOnline.Contracts;
using System.ServiceModel;
using BelneVel.WorkOnline.Properties;

namespace BelneVel.WorkOnline.Connections
{
    public static class ConnectionTargetExceptionBuilder
    {
        [NotNull, Pure]
        public static SynchronizationException WrapException<T>([NotNull] string message, [CanBeNull] T exceptionToWrap) where T : Exception
        {
            // This tests the type argument, not the instance, so an IOException passed as plain
            // Exception reaches the generic branch; for example,
            // WrapException<FileNotFoundException> gives FileSystemOperationFailedException.
            if (typeof(IOException).IsAssignableFrom(typeof(T)))
                return new FileSystemOperationFailedException(message, exceptionToWrap);

            // This is an exact type match, so subclasses of these two types are not turned into
            // AccessDeniedException.
            if (typeof(T) == typeof(SecurityException) ||
                typeof(T) == typeof(UnauthorizedAccessException))
                return new AccessDeniedException(message, exceptionToWrap);

            var onlineServiceFaultException = exceptionToWrap as OnlineServiceFaultException;
            if (onlineServiceFaultException != null)
                return HandleOnlineServiceFaultException(message, onlineServiceFaultException);

            return new SynchronizationException(message, exceptionToWrap);
        }

        [NotNull, Pure]
        public static SynchronizationException CreateSynchronizationException<T>([NotNull] string message) where T : Exception
        {
            return WrapException<T>(message, default(T));
        }


        [NotNull, Pure]
        internal static SynchronizationException HandleOnlineServiceFaultException([NotNull] string message, [NotNull] OnlineServiceFaultException exception)
        {


            // A fault without error details keeps the fault's own message instead of the caller's.
            if (exception.Error == null || exception.Error.MessageArguments.Count == 0)
                return new SynchronizationException(exception.Message, exception);

            // An unreachable endpoint is reported with the target's host name, but only when the
            // error has message arguments, because the check above returns first.
            if (exception.InnerException is  EndpointNotFoundException)
                return new TargetNotReachableException(string.Format(
                    Resources.ConnectionToControllerFailed, exception.TargetDevice.HostName), exception);
            
            // The first argument is lower-cased before the comparison, so any letter case matches;
            // a match yields FileOpenedException with a fixed resource message.
            if (exception.Error.MessageArguments.First().ToLower() == "xedit 49")
                return new FileOpenedException(Resources.FileOpenedInXEditCannotBeReplaced, exception);

            string originalKrcMessage;
            // A controller-supplied original message in the item list replaces the caller's
            // message.
            if (exception.Error.ItemList.TryGetValue("OriginalKrcMessage", out originalKrcMessage))
                message = originalKrcMessage;

            return new SynchronizationException(message, exception);
        }
    }
}
