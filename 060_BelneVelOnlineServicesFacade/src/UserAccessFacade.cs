/*
 * Gives client code the user access service of the robot controller over a duplex channel,
 * covering SPOC requests and queries and remote operating notices. The facade is its own callback
 * target, so SPOC state changes pushed by the service are raised as SpocStateChanged events. A
 * session is registered lazily. Subscribing to the event, GetSpocStateInfo or HasSpoc calls
 * Connect once and starts a keep-alive timer that pings every minute. Dispose sends Disconnect if
 * that session exists and stops the timer. Every request identifies the caller as the current
 * domain user plus the machine name.
 */
using System;
using System.Diagnostics;
using System.Globalization;
using System.Threading;
using BelneVel.Contracts.DeviceInfoService;
using BelneVel.Contracts.Spoc;
using BelneVel.Contracts.UserAccess;

namespace BelneVel.OnlineServicesFacade
{
    /// <summary>
    /// This class encapsulates the UserAccess Service for client applications.
    /// </summary>
    public class UserAccessFacade : DuplexFacadeBase<IUserAccessService, IUserAccessServiceCallback>, IUserAccessFacade, IUserAccessServiceCallback
    {
        /// <summary>
        /// Set after a successful Connect and cleared by Disconnect; it guards against a second
        /// Connect and a second keep-alive timer.
        /// </summary>
        private bool connected;
        /// <summary>
        /// Created only on the first connect and disposed in Dispose.
        /// </summary>
        private Timer keepAliveTimer;


        #region Constructors

        public UserAccessFacade(DeviceInfo target) : this(target, null)
        {
        }

        public UserAccessFacade(DeviceInfo target, ICredentialProvider credentialProvider)
            : base(target, credentialProvider)
        {
        }

        public UserAccessFacade(string targetAddress, ICredentialProvider credentialProvider)
            : base(targetAddress, credentialProvider)
        {
        }

        public UserAccessFacade(string targetAddress)
            : this(targetAddress, null)
        {
        }

        #endregion


        /// <summary>
        /// Backing delegate for SpocStateChanged, kept private so that adding a handler can connect
        /// first.
        /// </summary>
        private event EventHandler<SpocStateEventArgs> spocStateChanged;

        /// <summary>
        /// Raised when the SPOC state has been changed. Subscribing connects the client to the service.
        /// </summary>
        public event EventHandler<SpocStateEventArgs> SpocStateChanged
        {
            add
            {
                // Connect runs before the handler is stored, so if Connect throws, the
                // subscription does not take place.
                EnsureConnected();
                spocStateChanged += value;
            }
            remove
            {
                spocStateChanged -= value;
            }
        }


        /// <summary>
        /// Connects the current user with the current machine as SPOC
        /// </summary>
        /// <returns>The state of the SPOC after the request - could be QUEUED, ACCEPTED or DENIED</returns>
        public SpocRequestState RequestSpoc()
        {
            // RequestSpoc does not call EnsureConnected, so it works without a registered session
            // or a keep-alive timer.
            var request = new RequestSpocRequest
                          {
                              User = GetFormattedUserName(),
                              Machine = Environment.MachineName
                          };

            var result = ExecuteRequest(p => p.RequestSpoc(request), "RequestSpoc");
            return result.State;
        }


        /// <summary>
        /// Gets the current SPOC state info from the service.
        /// </summary>
        /// <returns>The SPOC state info of the service</returns>
        public SpocStateInfo GetSpocStateInfo()
        {
            // The session is registered first so the service knows this client before the state is
            // read.
            EnsureConnected();

            var result = ExecuteRequest(p => p.GetSpocStateInfo(), "GetSpocStateInfo");
            return result.State;
        }


        /// <summary>
        /// Determines whether or not current user is SPOC.
        /// </summary>
        /// <returns>True if the current user is the SPOC, otherwise false</returns>
        public bool HasSpoc()
        {
            EnsureConnected();

            var request = new HasSpocRequest
                          {
                              User = GetFormattedUserName(),
                              Machine = Environment.MachineName
                          };

            var result = ExecuteRequest(p => p.HasSpoc(request), "HasSpoc");
            return result.HasSpoc;
        }


        /// <summary>
        /// Informs the robot controller that remote operating takes place now.
        /// </summary>
        public void StartRemoteOperating()
        {
            // The start, progress and stop notices send the same user and machine identity as the
            // SPOC requests and do not ensure a connection.
            var request = new StartRemoteOperatingRequest
                          {
                              User = GetFormattedUserName(),
                              Machine = Environment.MachineName
                          };

            ExecuteRequest(p => p.StartRemoteOperating(request), "StartRemoteOperating");
        }


        /// <summary>
        /// Informs the robot controller that remote operating takes place.
        /// </summary>
        /// <param name="percentageDone">Value for a progress bar showing the operating percentage.</param>
        public void Operate(double percentageDone)
        {
            var request = new OperateRequest
                          {
                              User = GetFormattedUserName(),
                              Machine = Environment.MachineName,
                              PercentageDone = percentageDone
                          };

            ExecuteRequest(p => p.Operate(request), "Operate");
        }


        /// <summary>
        /// Informs the robot controller that remote operating has finished.
        /// </summary>
        public void StopRemoteOperating()
        {
            var request = new StopRemoteOperatingRequest
                          {
                              User = GetFormattedUserName(),
                              Machine = Environment.MachineName
                          };

            ExecuteRequest(p => p.StopRemoteOperating(request), "StopRemoteOperating");
        }



        #region IUserAccessServiceCallback

        void IUserAccessServiceCallback.OnSpocStateChanged(SpocStateNotification stateNotification)
        {
            // The notification is unpacked into state, user and machine and raised with this
            // facade as the sender; with no subscribers it is dropped.
            if (spocStateChanged != null)
                spocStateChanged(
                    this,
                    new SpocStateEventArgs(stateNotification.State.State, stateNotification.State.User, stateNotification.State.Machine));
        }

        #endregion


        #region DuplexFacadeBase members

        protected override void Dispose(bool disposing)
        {
            try
            {
                // Disconnect failures are only traced so that the timer cleanup and base disposal
                // below still run.
                Disconnect();
            }
            catch (Exception ex)
            {
                Trace.WriteLine(string.Format(CultureInfo.InvariantCulture, "*** Error in Dispose! {0}", ex));
            }

            if (keepAliveTimer != null)
            {
                // The timer is halted before disposal so no further pings start while the channel
                // is torn down.
                keepAliveTimer.Change(Timeout.Infinite, Timeout.Infinite);
                keepAliveTimer.Dispose();
                keepAliveTimer = null;
            }

            base.Dispose(disposing);
        }

        protected override string GetEndPointName()
        {
            return "UserAccess";
        }

        protected override IUserAccessServiceCallback GetCallbackInstance()
        {
            // Returning this routes service callbacks to the explicit OnSpocStateChanged
            // implementation above.
            return this;
        }

        #endregion


        #region Private members

        /// <summary>
        /// Gets the formatted user name for the connection with spocservice
        /// </summary>
        internal static string GetFormattedUserName()
        {
            return Environment.UserDomainName + "\\" + Environment.UserName;
        }

        /// <summary>
        /// Checks if the client is already registered at the service.
        /// </summary>
        private void EnsureConnected()
        {
            if (connected)
                return;

            // If Connect throws, connected stays false and no timer is created, so the next call
            // tries again.
            ExecuteRequest(p => p.Connect(), "Connect");

            // The first ping fires 60000 ms after connecting and then every 60000 ms.
            keepAliveTimer = new Timer(KeepAliveTimerCall, null, 60000, 60000);

            connected = true;
        }


        private void Disconnect()
        {
            if (connected)
            {
                // Disconnect is sent only for a registered session; the flag is cleared in either
                // case.
                ExecuteRequest(p => p.Disconnect(), "Disconnect");
            }

            connected = false;
        }


        /// <summary>
        /// Keep the connection alive (avoid the 5min timeout on robot controller)
        /// </summary>
        private void KeepAliveTimerCall(object state)
        {
            try
            {
                // Errors are traced and not rethrown, because an exception leaving a
                // System.Threading.Timer callback would end the process.
                ExecuteRequest(p => p.Ping(), "Ping");
            }
            catch (Exception ex)
            {
                Trace.WriteLine(string.Format(CultureInfo.InvariantCulture, "*** Error ping user access service! {0}", ex));
            }
        }

        #endregion
    }
}
