/*
 * Forwards file read, write and remove requests over a local named pipe to a persistence service,
 * adding logging and exception translation to each call. The constructor builds one channel and
 * sets Target to localhost. Each operation checks the disposed flag, builds a request object and
 * calls the proxy. On failure it logs the error, passes the exception to ExceptionHandler.Handle,
 * and throws either the returned exception or the original. Dispose closes or aborts the channel
 * and marks the instance disposed, after which all three operations throw ObjectDisposedException.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.Linq;
using System.ServiceModel;
using BelneVel.CoreUtil.Logging;
using BelneVel.Contracts.DeviceInfoService;
using BelneVel.Contracts.Persistence;
using BelneVel.OnlineServicesFacade;
using BelneVel.OnlineServicesFacade.Implementation;

namespace BelneVel.Services.Implementation
{
    public class PersistenceFacade : IPersistenceFacade, IDisposable
    {
        private bool disposed;
        private IPersistenceService proxy;

        private readonly DebugLogger onlineLogger = new DebugLogger("BelneVel.Online", 0, TraceEventType.Information, "PersistenceFacade", -1);

        public DeviceInfo Target
        {
            get;
            private set;        
        }

        public PersistenceFacade()
        {
            var binding = new NetNamedPipeBinding();
            Target = new DeviceInfo() { BaseAddress = "localhost" };
            // All three operations share this channel for the lifetime of the instance, and only
            // Dispose closes it.
            proxy = ChannelFactory<IPersistenceService>.CreateChannel(binding, new EndpointAddress("net.pipe://localhost/Persistence"));
        }

        public byte[] ReadFile(PersistencePlaces place, string name, int maxSize)
        {
            if (disposed)
                throw new ObjectDisposedException(string.Format("The PersistenceFacade for Target {0} is already disposed!", Target));

            try
            {
                onlineLogger.WriteInfo(string.Format("Reading {0} from persistence {1} @{2}.", name, place, Target.BaseAddress));
                var request = new ReadRequest() { Place = place, MaxSize = maxSize, Name = name };

                var response = proxy.Read(request);
                // Data is returned as the service sent it; maxSize is only passed along in the
                // request and is not checked here.
                return response.Data;
            }
            catch (Exception exception)
            {
                onlineLogger.WriteError(string.Format("Error reading {0} from persistence {1} @{2}: {3}", name, place, Target.BaseAddress, exception.Message));
                onlineLogger.WriteException(exception);
                // A non-null result replaces the original exception; null means the original is
                // rethrown unchanged.
                var handledException = ExceptionHandler.Handle(exception, Target);
                if (handledException != null)
                    throw handledException;
                // A bare throw keeps the original stack trace.
                throw;
            }
        }

        public void WriteFile(PersistencePlaces place, string name, byte[] data)
        {
            if (disposed)
                throw new ObjectDisposedException(string.Format("The PersistenceFacade for Target {0} is already disposed!", Target));

            try
            {
                var request = new WriteRequest() { Place = place, Data = data, Name = name };
                proxy.Write(request);
            }
            catch (Exception exception)
            {
                onlineLogger.WriteError(string.Format("Error writing {0} to persistence {1} @{2}: {3}", name, place, Target.BaseAddress, exception.Message));
                var handledException = ExceptionHandler.Handle(exception, Target);
                if (handledException != null)
                    throw handledException;
                // This line is reached only when Handle returned null, so a translated exception
                // is logged here by message alone, whereas ReadFile logs the full exception before
                // translating.
                onlineLogger.WriteException(exception);
                throw;
            }
        }

        public void RemoveFile(PersistencePlaces place, string name)
        {
            if (disposed)
                throw new ObjectDisposedException(string.Format("The PersistenceFacade for Target {0} is already disposed!", Target));

            try
            {
                var request = new RemoveRequest() { Place = place, Name = name };
                proxy.Remove(request);
            }
            catch (Exception exception)
            {
                // Follows the same logging and translation order as WriteFile.
                onlineLogger.WriteError(string.Format("Error removing {0} from persistence {1} @{2}: {3}", name, place, Target.BaseAddress, exception.Message));
                var handledException = ExceptionHandler.Handle(exception, Target);
                if (handledException != null)
                    throw handledException;
                onlineLogger.WriteException(exception);
                throw;
            }
        }

        public void Dispose()
        {
            // Passing true lets the protected overload close the channel.
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(bool disposing)
        {
            // A repeated call finds disposed already set and does nothing.
            if (!disposed)
                try
                {
                    // When disposing is false the channel is not touched; the finally block still
                    // drops the reference.
                    if (disposing && proxy != null)
                    {
                        var safeProxy = proxy as
                        IClientChannel;
                        if (safeProxy != null)
                            try
                            {
                                // Closing a faulted channel would throw, so a faulted channel is
                                // aborted instead. BeginClose starts an asynchronous close with no
                                // callback, so Dispose does not wait for it to finish.
                                if (safeProxy.State != CommunicationState.Faulted)
                                    ((ICommunicationObject)safeProxy).BeginClose(null, null);
                                else
                                    safeProxy.Abort();
                                // The return still runs the outer finally, so proxy is cleared and
                                // disposed is set on every path.
                                return;
                            }
                            catch (Exception exception)
                            {
                                // Errors from closing are only traced and never rethrown, so
                                // Dispose does not throw for them.
                                System.Diagnostics.Trace.WriteLine(string.Format(CultureInfo.InvariantCulture, "*** Error in PersistenceFacade.Dispose! {0}", exception));
                            }
                    }
                }
                finally
                {
                    proxy = null;
                    disposed = true;
                }
        }
    }
}
