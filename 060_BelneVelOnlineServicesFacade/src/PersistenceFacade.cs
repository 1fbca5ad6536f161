using BelneVel.Contracts.Persistence;
using BelneVel.OnlineServicesFacade.Implementation;
using BelneVel.Contracts.DeviceInfoService;
using System;
using System.Diagnostics;
using System.Globalization;
using BelneVel.CoreUtil.Logging;
using System.ServiceModel;

namespace BelneVel.OnlineServicesFacade
{
    /// <summary>
    /// Access to the device persistency
    /// </summary>
    public class PersistenceFacade : IPersistenceFacade
    {
        /// <summary>
        /// Logger for this facade; every read, write and remove failure is written here before
        /// being rethrown.
        /// </summary>
        private readonly DebugLogger onlineLogger = new DebugLogger("BelneVel.Online", 0, TraceEventType.Information, "PersistenceFacade", -1);

        /// <summary>
        /// Initializes a new instance of the <see cref="PersistenceFacade"/> class for local deployments only
        /// </summary>
        public PersistenceFacade()
        {
           
            // Named pipes reach only the local machine, so this constructor serves local
            // deployments only.
            var tcpBinding = new NetNamedPipeBinding();
            Target = new DeviceInfo() { BaseAddress = "localhost" };
            // The channel is created once and reused by every call until Dispose.
            proxy = ChannelFactory<IPersistenceService>.CreateChannel(tcpBinding, new EndpointAddress("net.pipe://localhost/Persistence"));
        }
        #region IPersistenceFacade Members
        /// <summary>
        /// Reads a file from the persistency.
        /// </summary>
        /// <remarks>Throws an exception if reading the file fails.</remarks>
        /// <param name="place">Type of persistency</param>
        /// <param name="name">File name</param>
        /// <param name="maxSize">Maximum file size to read</param>
        /// <returns>Byte array that contains the contents of the file -> null if the file name does not exist</returns>
        /// <exception cref="IOException">If something strange was happening at the device, the exception will contain the type of failure</exception>
        /// <seealso cref="PersistencePlaces"/>
        public byte[] ReadFile(PersistencePlaces place, string name, int maxSize)
        {
            // After Dispose the proxy is null, so this check gives a clear error instead of a null
            // reference.
            if (disposed)
            {
                throw new ObjectDisposedException($"The PersistenceFacade for Target {Target} is already disposed!");
            }

            try
            {
                // Reads are logged before the call; writes and removals are not.
                onlineLogger.WriteInfo($"Reading {name} from persistence {place} @{Target.BaseAddress}.");

                var request = new ReadRequest
                {
                    Place = place,
                    MaxSize = maxSize,
                    Name = name
                };

                var response = proxy.Read(request);
                // May be null when the file does not exist, as the summary states.
                return response.Data;
            }
            catch (Exception e)
            {
                onlineLogger.WriteError($"Error reading {name} from persistence {place} @{Target.BaseAddress}: {e.Message}"); 
                onlineLogger.WriteException(e);
                // The handler may turn the exception into a device-specific one; if it returns
                // null the original is rethrown with its stack intact.
                var exceptionResult = ExceptionHandler.Handle(e, Target);
                if (exceptionResult != null)
                    throw exceptionResult;

                // A bare throw keeps the original stack trace.
                throw;
            }
        }

        /// <summary>
        /// Writes a file to the persistency
        /// </summary>
        /// <param name="place">Type of persistency</param>
        /// <param name="name">File name</param>
        /// <param name="data">Byte array that represent the contents of the file</param>
        /// <exception cref="OnlineServiceFaultException">If something strange was happening at the device, the exception will contain the type of failure</exception>
        ///  <seealso cref="PersistencePlaces"/>
        public void WriteFile(PersistencePlaces place, string name, byte[] data)
        {
            if (disposed)
            {

                throw new ObjectDisposedException($"The PersistenceFacade for Target {Target} is already disposed!");
            }

            try
            {
                var request = new WriteRequest()
                {
                    Place = place,
                    Data = data,
                    Name = name
                };

                proxy.Write(request);
            }
            catch (Exception e)
            {
                onlineLogger.WriteError($"Error writing {name} to persistence {place} @{Target.BaseAddress}: {e.Message}"); 
                var exceptionResult = ExceptionHandler.Handle(e,Target);
                if (exceptionResult != null)
                    throw exceptionResult;

                // Here the exception details are logged only when the handler yields nothing to
                // throw.
                onlineLogger.WriteException(e);
                throw;
            }
        }

        /// <summary>
        /// Deletes a file from the persistency.
        /// </summary>
        /// <remarks>Throws an exception if deletion of the file fails.</remarks>
        /// <param name="place">Type of persistency</param>
        /// <param name="name">File name</param>
        /// <exception cref="IOException">If something strange was happening at the device, the exception will contain the type of failure</exception>
        /// <seealso cref="PersistencePlaces"/>
        public void RemoveFile(PersistencePlaces place, string name)
        {
            if (disposed)
            {

                throw new ObjectDisposedException($"The PersistenceFacade for Target {Target} is already disposed!");
            }

            try
            {
                var request = new RemoveRequest()
                {
                    Place = place,
                    Name = name
                };

                proxy.Remove(request);
            }
            catch (Exception e)
            {
                onlineLogger.WriteError($"Error removing {name} from persistence {place} @{Target.BaseAddress}: {e.Message}");
                var exceptionResult = ExceptionHandler.Handle(e, Target);
                if (exceptionResult != null)
                    throw exceptionResult;

                onlineLogger.WriteException(e);
                throw;
            }
        }
        #endregion

        #region IDisposable Members

        /// <summary>
        /// Standard dispose pattern; the finalizer call is suppressed because everything is
        /// released here.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        #endregion

        #region Helper Methods

        private bool disposed;
        private IPersistenceService proxy;

        /// <summary>
        /// Gets the Target of this PersistenceFacade.
        /// </summary>
        public DeviceInfo Target { get; private set; }

        protected virtual void Dispose(bool disposing)
        {
            // Repeated Dispose calls do nothing.
            if (disposed)
            {
                return;
            }
            if (disposing)
            {
                if (proxy != null)
                {
                    // Channels created by ChannelFactory also implement IClientChannel; the cast
                    // guards any other proxy.
                    var client = proxy as IClientChannel;

                    if (client != null)
                    {
                        try
                        {
                            // Closing a faulted channel throws, so faulted channels are aborted
                            // instead.
                            if (client.State != CommunicationState.Faulted)
                            {
                                // Closing is started asynchronously so Dispose does not block on
                                // the network.
                                client.BeginClose(null, null);
                            }
                            else
                            {
                                client.Abort();
                            }
                        }
                        catch (Exception exception)
                        {
                            // Errors while closing are only traced so Dispose never throws.
                            Trace.WriteLine(
                                string.Format(CultureInfo.InvariantCulture, "*** Error in PersistenceFacade.Dispose! {0}",
                                    exception));
                        }
                    }
                }
            }
            // Cleared even when disposing is false so the facade is unusable afterwards either
            // way.
            proxy = null;
            disposed = true;
        }
        #endregion
    }
}
