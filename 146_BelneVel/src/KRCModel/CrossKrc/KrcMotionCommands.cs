/*
 * Wraps four controller motion commands: Lin, LinRel, Ptp and PtpRel. Each can run synchronously
 * through a per-thread sync COM service, or as a Begin/End pair through one async service shared
 * by all threads. A Begin method creates a KrcMotionAsyncResult and passes it to the async
 * service, together with its JobID, as the callback object. The service then calls the matching On
 * method, which marks the result complete. The End method checks that the result came from the
 * same command, allows only one End call, waits for completion and rethrows any stored error. COM
 * failures in the sync calls are translated by ComError.Handling using the service's IKSyncError
 * interface.
 */
using System;
using System.Runtime.InteropServices;
using PrimaryInterOp.Cross3Krc;
using ICKAsyncMotion = PrimaryInterOp.Cross3Krc.ICKAsyncMotion;
using ICKSyncMotion = PrimaryInterOp.Cross3Krc.ICKSyncMotion;

namespace BelneVel.KRCModel.CrossKrc
{
    public sealed class KrcMotionCommands
    {

		#region Variables

        /// <summary>
        /// Shared across threads, created on first use by AsyncMotion; nothing in this class
        /// releases it.
        /// </summary>
        private static ICKAsyncMotion _asyncMotion;
        /// <summary>
        /// Each thread has its own copy, starting as null, so SyncMotion creates one service per
        /// calling thread.
        /// </summary>
        [ThreadStatic]
        private static ICKSyncMotion _syncMotion;

		#endregion 

		#region methods

        private KrcMotionCommands()
        {
        }

        /// <summary>
        /// Serves as the callback sink handed to the async service, and completes the base
        /// KrcAsyncResult when the service reports back.
        /// </summary>
        private class KrcMotionAsyncResult : KrcAsyncResult, ICKCallbackMotion
        {
            /// <summary>
            /// Records which Begin method created this result, so an End method for another command
            /// rejects it.
            /// </summary>
            internal readonly Commands command;

            internal bool isCanceled;


            public KrcMotionAsyncResult(Commands command, AsyncCallback ac, Object asyncState)
                : base(ac, asyncState)
            {
                this.command = command;
            }

            internal enum Commands
            {
                Lin,
                LinRel,
                Ptp,
                PtpRel
            }

            /// <summary>
            /// The job ID argument is not used; the result object itself already identifies the
            /// job.
            /// </summary>
            public void OnLin(Int32 nID)
            {
                SetCompleted();
            }

            public void OnLinRel(Int32 nID)
            {
                SetCompleted();
            }

            public void OnPtp(Int32 nID)
            {
                SetCompleted();
            }

            public void OnPtpRel(Int32 nID)
            {
                SetCompleted();
            }

            /// <summary>
            /// Validates the result first, then refuses a second End call, then blocks until
            /// completion and rethrows any stored error.
            /// </summary>
            internal static void CheckEndCommand(Commands command, IAsyncResult asyncResult)
            {
                KrcMotionAsyncResult krcAsyncResult = CheckResult(command, asyncResult);

                if (krcAsyncResult.endXXXCalled)
                    throw new InvalidOperationException(string.Format("End{0} called multiple!", command.ToString()));

                krcAsyncResult.endXXXCalled = true;

                krcAsyncResult.WaitForResult();
            }

            internal static KrcMotionAsyncResult CheckResult(Commands command, IAsyncResult asyncResult)
            {
                KrcMotionAsyncResult krcAsyncResult = asyncResult as KrcMotionAsyncResult;

                // The cast comes first, and "as" gives null both for a null argument and for a
                // foreign object; this check separates the null case.
                if (asyncResult == null)
                    throw new ArgumentNullException("asyncResult");

                if (krcAsyncResult == null)
                    throw new ArgumentException("Wrong AsyncResult", "asyncResult");

                if (krcAsyncResult.command != command)
                    throw new ArgumentException("Wrong AsyncResult", "asyncResult");

                // An error already recorded is thrown at once, before any waiting.
                krcAsyncResult.ThrowOnError();

                return krcAsyncResult;
            }

            /// <summary>
            /// Completes the result and wakes any waiters; isCanceled then stops ResetResult from
            /// re-arming it and WaitForResult from blocking.
            /// </summary>
            internal void CancelResult()
            {
                isCompleted = true;
                isCanceled = true;
                waitHandle.Set();
            }

            /// <summary>
            /// Clears completion and resets the wait handle so the next wait blocks until another
            /// callback arrives; this does nothing once the result is canceled.
            /// </summary>
            internal void ResetResult()
            {
                if (!isCanceled)
                {
                    isCompleted = false;
                    waitHandle.Reset();
                }
            }

            /// <summary>
            /// Skips waiting if the result is canceled or already complete; ThrowOnError still runs
            /// in every case.
            /// </summary>
            internal void WaitForResult()
            {
                if (!isCanceled && !IsCompleted)
                    waitHandle.WaitOne();

                ThrowOnError();
            }

        }

        private static ICKAsyncMotion AsyncMotion
        {
            get
            {
                if (_asyncMotion == null)
                {
                    KrcServiceFactory krcServiceFactory = null;

                    try
                    {
                        krcServiceFactory = new KrcServiceFactory();

                        _asyncMotion = (ICKAsyncMotion)krcServiceFactory.GetService(
                            "WBC_KrcLib.AsyncMotion",
                            "KrcMotionCommands");
                    }
                    finally
                    {
                        // Only the factory is released here; the service it returned stays
                        // referenced by the static field.
                        if (krcServiceFactory != null)
                            Marshal.ReleaseComObject(krcServiceFactory);
                    }
                }

                return _asyncMotion;
            }
        }

        private static ICKSyncMotion SyncMotion
        {
            get
            {
                if (_syncMotion == null)
                {
                    KrcServiceFactory krcServiceFactory = null;

                    try
                    {
                        krcServiceFactory = new KrcServiceFactory();

                        _syncMotion = (ICKSyncMotion)krcServiceFactory.GetService(
                            "WBC_KrcLib.SyncMotion",
                            "KrcVariableCommands");
                    }
                    catch (COMException e)
                    {
                        // The field is non-null only if the service was obtained, and then its
                        // error interface translates the COM error; otherwise the original
                        // exception is rethrown unchanged.
                        if (_syncMotion != null)
                            throw ComError.Handling(_syncMotion as IKSyncError, e);
                        else
                            throw;
                    }
                    finally
                    {
                        if (krcServiceFactory != null)
                            Marshal.ReleaseComObject(krcServiceFactory);
                    }
                }

                return _syncMotion;
            }
        }


        public static IAsyncResult BeginLin(string position, AsyncCallback callback, Object asyncState)
        {
            // The result must exist before the call because the service receives it as the object
            // to call back.
            KrcMotionAsyncResult krcAsyncResult = new KrcMotionAsyncResult(KrcMotionAsyncResult.Commands.Lin,
                                                                           callback, asyncState);

            // The same object is both the callback target and the holder of the job ID.
            AsyncMotion.Lin(krcAsyncResult, krcAsyncResult.JobID, position);

            return krcAsyncResult;
        }

        public static IAsyncResult BeginLinRel(string position, AsyncCallback callback, Object asyncState)
        {
            KrcMotionAsyncResult krcAsyncResult = new KrcMotionAsyncResult(KrcMotionAsyncResult.Commands.LinRel,
                                                                           callback, asyncState);

            AsyncMotion.LinRel(krcAsyncResult, krcAsyncResult.JobID, position);

            return krcAsyncResult;
        }

        public static IAsyncResult BeginPtp(string position, AsyncCallback callback, Object asyncState)
        {
            KrcMotionAsyncResult krcAsyncResult = new KrcMotionAsyncResult(KrcMotionAsyncResult.Commands.Ptp,
                                                                           callback, asyncState);

            AsyncMotion.Ptp(krcAsyncResult, krcAsyncResult.JobID, position);

            return krcAsyncResult;
        }

        public static IAsyncResult BeginPtpRel(string position, AsyncCallback callback, Object asyncState)
        {
            KrcMotionAsyncResult krcAsyncResult = new KrcMotionAsyncResult(KrcMotionAsyncResult.Commands.PtpRel,
                                                                           callback, asyncState);

            AsyncMotion.PtpRel(krcAsyncResult, krcAsyncResult.JobID, position);

            return krcAsyncResult;
        }


        /// <summary>
        /// Blocks until the service reports completion; throws if the result came from another
        /// Begin method or if End was already called for it.
        /// </summary>
        public static void EndLin(IAsyncResult asyncResult)
        {
            KrcMotionAsyncResult.CheckEndCommand(KrcMotionAsyncResult.Commands.Lin, asyncResult);
        }

        public static void EndLinRel(IAsyncResult asyncResult)
        {
            KrcMotionAsyncResult.CheckEndCommand(KrcMotionAsyncResult.Commands.LinRel, asyncResult);
        }

        public static void EndPtp(IAsyncResult asyncResult)
        {
            KrcMotionAsyncResult.CheckEndCommand(KrcMotionAsyncResult.Commands.Ptp, asyncResult);
        }

        public static void EndPtpRel(IAsyncResult asyncResult)
        {
            KrcMotionAsyncResult.CheckEndCommand(KrcMotionAsyncResult.Commands.PtpRel, asyncResult);
        }

        /// <summary>
        /// Blocks the calling thread on its own sync service instance.
        /// </summary>
        public static void Lin(string position)
        {
            try
            {
                SyncMotion.Lin(position);
            }
            catch (COMException e)
            {
                // SyncMotion returns this thread's existing instance here, whose error interface
                // is used to build the exception that replaces the COMException.
                throw ComError.Handling(SyncMotion as IKSyncError, e);
            }
        }

        public static void LinRel(string position)
        {
            try
            {
                SyncMotion.LinRel(position);
            }
            catch (COMException e)
            {
                throw ComError.Handling(SyncMotion as IKSyncError, e);
            }
        }

        public static void Ptp(string position)
        {
            try
            {
                SyncMotion.Ptp(position);
            }
            catch (COMException e)
            {
                throw ComError.Handling(SyncMotion as IKSyncError, e);
            }
        }

        public static void PtpRel(string position)
        {
            try
            {
                SyncMotion.PtpRel(position);
            }
            catch (COMException e)
            {
                throw ComError.Handling(SyncMotion as IKSyncError, e);
            }
        }

		#endregion 
    }
}
