/*
 * Manages operating access around a remote operation, using a user-access facade that is created
 * on first use and an optional runtime-manager facade. RequestOperatingAccess sends a request,
 * retrying failures when a message callback is given, and then blocks on a manual-reset event
 * until the facade reports a defined state or the object is disposed. StartOperating switches the
 * facade into remote operating, then stops any running Submit and Robot interpreters and records
 * them. StopOperating leaves remote operating and restarts what was recorded, so the two calls
 * belong in pairs around the Operate progress calls.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using JetBrains.Annotations;
using BelneVel.Contracts.RuntimeManager;
using BelneVel.Contracts.Spoc;
using BelneVel.CoreUtil.Logging;
using BelneVel.OnlineServicesFacade;
using BelneVel.WorkOnline.Contracts;
using BelneVel.WorkOnline.Properties;

namespace BelneVel.WorkOnline.Connections.OperatingContext
{
    public class KrcSpocOperatingContext : IOperatingContext
    {
        #region Constructors and Destructors

        /// <summary>
        /// The user-access factory is required and checked here. The runtime-manager factory may be
        /// null, in which case StartOperating stops no interpreters.
        /// </summary>
        public KrcSpocOperatingContext(
            [NotNull] Func<IUserAccessFacade> createUserAccessFacade,
            [CanBeNull] Func<IRuntimeManagerFacade> createRuntimeManagerFacade)
        {
            if (createUserAccessFacade == null)
            {
                throw new ArgumentNullException("createUserAccessFacade");
            }

            this.createUserAccessFacade = createUserAccessFacade;
            this.createRuntimeManagerFacade = createRuntimeManagerFacade;

            spocStateEvent = new ManualResetEvent(false);
        }

        #endregion

        #region Public Methods and Operators

        public bool HasOperatingAccess()
        {
            EnsureUserAccessFacade();
            return userAccessFacade.HasSpoc();
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Without a callback, the first request failure throws OperatingAccessDeniedException.
        /// With a callback, each failure message is passed to it and the request is retried every
        /// second until it succeeds or the object is disposed.
        /// </summary>
        public void RequestOperatingAccess(Action<string> accessNotifyMessage)
        {
            EnsureUserAccessFacade();
            // The event is reset before the request so that a state change raised while
            // RequestSpoc runs is kept; resetting afterwards could erase that signal and leave
            // WaitOne blocked.
            spocStateEvent.Reset();

            var state = RequestSpoc(accessNotifyMessage);
            // A Conditional answer, which RequestSpoc also returns after disposal, ends the call
            // without waiting or checking access.
            if (state == SpocRequestState.Conditional)
            {
                return;
            }

            // Blocks with no timeout until OnSpocStateChanged or Dispose sets the event.
            spocStateEvent.WaitOne();

            // Dispose sets this flag before signalling, so a wait released by disposal returns
            // without throwing.
            if (disposed)
            {
                return;
            }

            // Any defined state releases the wait, whether access was granted or refused, so
            // access is checked again here.
            if (!userAccessFacade.HasSpoc())
            {
                throw new OperatingAccessDeniedException(Resources.SpocDenied);
            }
        }

        public void StartOperating()
        {
            EnsureUserAccessFacade();
            userAccessFacade.StartRemoteOperating();
            StopRunningInterpreters();

            // StopRunningInterpreters rebuilds the list on each call, so this count covers only
            // the interpreters stopped just now.
            if (runningInterpreters.Count > 0)
            {
                Thread.Sleep(1000);
            }
        }

        public void Operate(double percentageDone)
        {
            try
            {
                EnsureUserAccessFacade();
                userAccessFacade.Operate(percentageDone);
            }
            catch (OnlineServiceFaultException ex)
            {
                throw new SynchronizationException(ex.Message, ex);
            }
        }

        /// <summary>
        /// Restarts the interpreters recorded by the last StartOperating, in the order they were
        /// stopped.
        /// </summary>
        public void StopOperating()
        {
            EnsureUserAccessFacade();
            userAccessFacade.StopRemoteOperating();
            RestartRunningInterpreters();
        }

        #endregion

        #region Methods

        /// <summary>
        /// Runs only once. The disposed flag is set first so that RequestSpoc and a released
        /// RequestOperatingAccess see it. With disposing false, only the flag is set.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (disposed)
            {
                return;
            }

            disposed = true;

            if (!disposing)
            {
                return;
            }

            // Releases any thread blocked in RequestOperatingAccess.
            spocStateEvent.Set();

            if (userAccessFacade != null)
            {
                userAccessFacade.SpocStateChanged -= OnSpocStateChanged;
                userAccessFacade.Dispose();
            }

            if (runtimeManager != null)
            {
                runtimeManager.Dispose();
                runtimeManager = null;
            }
        }

        private void EnsureUserAccessFacade()
        {
            if (userAccessFacade != null)
            {
                return;
            }

            // Subscribes only once, because later calls return above while the facade exists.
            userAccessFacade = createUserAccessFacade();
            userAccessFacade.SpocStateChanged += OnSpocStateChanged;
        }

        private void OnSpocStateChanged(object sender, SpocStateEventArgs e)
        {
            // Undefined is ignored, and every other state wakes the waiting request.
            if (e.State != SpocState.Undefined)
            {
                spocStateEvent.Set();
            }
        }

        /// <summary>
        /// Robot interpreters are started again, and Submit interpreters are re-selected with their
        /// recorded program. A failure is logged for that interpreter and does not stop the loop.
        /// </summary>
        private void RestartRunningInterpreters()
        {
            foreach (var contract in runningInterpreters)
            {
                try
                {
                    if (contract.Interpreter.Interpreter == InterpreterType.Robot)
                    {
                        contract.Interpreter.Start();
                    }
                    else if (contract.Interpreter.Interpreter == InterpreterType.Submit)
                    {
                        runtimeManager.Select(contract.SelectedProgram, null, false);
                    }
                }
                catch (Exception ex)
                {
                    DebugLogger.WriteError(ex);
                }
            }
        }

        private SpocRequestState RequestSpoc(Action<string> accessNotifyMessage)
        {
            while (!disposed)
            {
                try
                {
                    var state = userAccessFacade.RequestSpoc();
                    // Null is passed after a successful request, following any earlier error
                    // messages.
                    accessNotifyMessage?.Invoke(null);
                    return state;
                }
                catch (Exception ex)
                {
                    if (disposed)
                    {
                        return SpocRequestState.Conditional;
                    }

                    if (accessNotifyMessage == null)
                    {
                        throw new OperatingAccessDeniedException(ex.Message, ex);
                    }

                    accessNotifyMessage(ex.Message);

                    Thread.Sleep(1000);
                }
            }

            return SpocRequestState.Conditional;
        }

        private void StopRunningInterpreters()
        {
            runningInterpreters = new List<RestartInterpreter>();
            // With no factory, or with an unreachable endpoint, nothing is stopped and
            // runtimeManager ends up null.
            runtimeManager = createRuntimeManagerFacade?.Invoke();

            if (runtimeManager == null)
            {
                return;
            }

            if (!runtimeManager.IsEndpointReachable())
            {
                runtimeManager.Dispose();
                runtimeManager = null;
                return;
            }

            // Submit is handled before Robot, and RestartRunningInterpreters follows the same
            // order.
            var interpreterTypes = new[] { InterpreterType.Submit, InterpreterType.Robot };

            foreach (var interpreterType in interpreterTypes)
            {
                try
                {
                    var interpreter = runtimeManager.GetInterpreter(interpreterType);

                    var state = interpreter.State;
                    // Stopped and inactive interpreters are left alone and are not recorded.
                    if (state == ProStates.Stop || state == ProStates.NotAct)
                    {
                        continue;
                    }

                    // The entry is recorded before Stop and Deselect, so an interpreter whose Stop
                    // throws is still restarted later.
                    runningInterpreters.Add(new RestartInterpreter
                    {
                        Interpreter = interpreter,
                        SelectedProgram = interpreter.SelectedProgram
                    });

                    interpreter.Stop();
                    interpreter.Deselect();
                }
                catch (Exception ex)
                {
                    DebugLogger.WriteError(ex);
                }
            }
        }

        #endregion

        #region Fields

        private readonly ManualResetEvent spocStateEvent;
        private readonly Func<IRuntimeManagerFacade> createRuntimeManagerFacade;
        private readonly Func<IUserAccessFacade> createUserAccessFacade;

        private bool disposed;

        private IList<RestartInterpreter> runningInterpreters = new List<RestartInterpreter>();
        private IRuntimeManagerFacade runtimeManager;
        private IUserAccessFacade userAccessFacade;

        #endregion

        /// <summary>
        /// Holds the program name captured before Deselect, so that a Submit interpreter can be
        /// re-selected with it.
        /// </summary>
        private class RestartInterpreter
        {
            #region Public Properties

            public RuntimeInterpreter Interpreter { get; set; }

            public string SelectedProgram { get; set; }

            #endregion
        }
    }
}
