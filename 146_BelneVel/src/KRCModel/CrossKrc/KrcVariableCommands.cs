/*
 * Reads and writes controller variables. ShowVar and ShowMultiVar read; SetVar, SetMultiVar and
 * EditVar write. Each runs synchronously through a per-thread sync COM service, or as a Begin/End
 * pair through one shared async service, and the overloads with a path argument call the DP
 * variants. StartSetInfo starts a job whose value GetSetInfoResult waits for; it then re-arms the
 * result so it can be called again, until CancelSetInfo cancels the job on the service and wakes
 * any waiters. The async result records the command that created it, values from the On callbacks,
 * and errors from OnError, which the End methods rethrow. In a WPF application, application exit
 * releases the async service and the exiting thread's sync service.
 */
using System;
using System.Collections.Specialized;
using System.Runtime.InteropServices;
using System.Windows;
using PrimaryInterOp.Cross3Krc;
using BelneVel.KRCModel.Messages;
using ICKAsyncVar = PrimaryInterOp.Cross3Krc.ICKAsyncVar2;
using ICKSyncVar = PrimaryInterOp.Cross3Krc.ICKSyncVar2;
using TKDialog = PrimaryInterOp.Cross3Krc.TKDialog;
using TKMessage = PrimaryInterOp.Cross3Krc.TKMessage;

namespace BelneVel.KRCModel.CrossKrc
{
    public static class KrcVariableCommands
    {

		#region Variables

        /// <summary>
        /// Shared across threads and created on first use by AsyncVar.
        /// </summary>
        private static ICKAsyncVar _asyncVar;
        /// <summary>
        /// Each thread has its own copy, starting as null, so SyncVar creates one service per
        /// calling thread.
        /// </summary>
        [ThreadStatic]
        private static ICKSyncVar _syncVar;

		#endregion 

		#region methods

        static KrcVariableCommands()
        {
            // With no WPF Application object, no exit handler is registered and OnApplicationExit
            // never runs.
            if (Application.Current != null)      // This is a WPF application...
                Application.Current.Exit += OnApplicationExit;
        }

        /// <summary>
        /// Also implements IKCallbackError, so an error reported by the service is stored on the
        /// result and thrown from End, CheckResult or GetSetInfoResult.
        /// </summary>
        private class KrcVariableAsyncResult : KrcAsyncResult, ICKCallbackVar2, IKCallbackError
        {

            /// <summary>
            /// Records which method created the result; both path and non-path overloads record the
            /// same value, so one End method serves both.
            /// </summary>
            internal readonly Commands command;

            internal bool isCanceled;

            public KrcVariableAsyncResult(Commands command, AsyncCallback ac, Object asyncState)
                : base(ac, asyncState)
            {
                this.command = command;
            }

            internal enum Commands
            {
                EditVar,
                SetInfo,
                SetMultiVar,
                SetVar,
                ShowMultiVar,
                ShowVar
            }

            public void OnEditVar(Int32 nID)
            {
                SetCompleted();
            }

            public void OnSetInfo(Int32 nID, String bstrVal)
            {
                // The value goes into Results[0], where EndShowVar-style readers and
                // GetSetInfoResult read it back.
                SetCompleted(new object[] {bstrVal});
            }

            public void OnSetMultiVar(Int32 nID)
            {
                SetCompleted();
            }

            public void OnSetVar(Int32 nID)
            {
                SetCompleted();
            }

            public void OnShowMultiVar(Int32 nID, Object varVals)
            {
                // The COM value arrives as an object and is cast to a string array.
                String[] vals = (String[]) varVals;

                // The string array is wrapped in an object[], so Results[0] holds the whole array.
                object[] results = new object[] {vals};

                SetCompleted(results);
            }

            public void OnShowVar(Int32 nID, String bstrVal)
            {
                SetCompleted(new object[] {bstrVal});
            }

            /// <summary>
            /// Dialog callbacks are accepted but do not complete the result.
            /// </summary>
            public void OnDialog(Int32 nID, ref TKDialog pDialogData)
            {
            }

            public void OnError(Int32 nID, ref TKMessage pErrorData)
            {
                // The error is stored before SetCompleted, so a waiter woken by completion finds
                // it when ThrowOnError runs.
                this.exception = new KRCException(new MessageDataImpl(pErrorData));

                SetCompleted();
            }

            /// <summary>
            /// Validates the result, refuses a second End call, then blocks and rethrows any stored
            /// error.
            /// </summary>
            internal static void CheckEndCommand(Commands command, IAsyncResult asyncResult)
            {
                KrcVariableAsyncResult krcAsyncResult = CheckResult(command, asyncResult);

                if (krcAsyncResult.endXXXCalled)
                    throw new InvalidOperationException(string.Format("End{0} called multiple!", command.ToString()));

                krcAsyncResult.endXXXCalled = true;

                krcAsyncResult.WaitForResult();
            }

            internal static KrcVariableAsyncResult CheckResult(Commands command, IAsyncResult asyncResult)
            {
                KrcVariableAsyncResult krcAsyncResult = asyncResult as KrcVariableAsyncResult;

                // The cast comes first, and "as" gives null for both a null argument and a foreign
                // object; this check separates the null case.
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
            /// Called by CancelSetInfo and by GetSetInfoResult when waiting throws; it completes
            /// the result, marks it canceled and wakes waiters.
            /// </summary>
            internal void CancelResult()
            {
                isCompleted = true;
                isCanceled = true;
                waitHandle.Set();
            }

            /// <summary>
            /// Lets the next GetSetInfoResult block until a fresh callback arrives; once the result
            /// is canceled it does nothing, so later waits return at once.
            /// </summary>
            internal void ResetResult()
            {
                if (!isCanceled)
                {
                    isCompleted = false;
                    waitHandle.Reset();
                }
            }

            internal void WaitForResult()
            {
                // Skips waiting if the result is canceled or complete; ThrowOnError still runs in
                // every case.
                if (!isCanceled && !IsCompleted)
                    waitHandle.WaitOne();

                ThrowOnError();
            }
        }

        private static ICKAsyncVar AsyncVar
        {
            get
            {
                if (_asyncVar == null)
                {
                    KrcServiceFactory krcServiceFactory = null;

                    try
                    {
                        krcServiceFactory = new KrcServiceFactory();

                        _asyncVar = (ICKAsyncVar)krcServiceFactory.GetService(
                            "WBC_KrcLib.AsyncVar",
                            "KrcVariableCommands");
                    }
                    finally
                    {
                        // Only the factory is released here; the service stays referenced by the
                        // static field.
                        if (krcServiceFactory != null)
                            Marshal.ReleaseComObject(krcServiceFactory);
                    }
                }

                return _asyncVar;
            }
        }

        private static ICKSyncVar SyncVar
        {
            get
            {
                if (_syncVar == null)
                {
                    KrcServiceFactory krcServiceFactory = null;

                    try
                    {
                        krcServiceFactory = new KrcServiceFactory();

                        _syncVar = (ICKSyncVar)krcServiceFactory.GetService(
                            "WBC_KrcLib.SyncVar",
                            "KrcVariableCommands");
                    }
                    catch (COMException e)
                    {
                        // The field is non-null only if the service was obtained, and then its
                        // error interface translates the COM error; otherwise the original
                        // exception is rethrown.
                        if (_syncVar != null)
                            throw ComError.Handling(_syncVar as IKSyncError, e);
                        else
                            throw;
                    }
                    finally
                    {
                        if (krcServiceFactory != null)
                            Marshal.ReleaseComObject(krcServiceFactory);
                    }
                }

                return _syncVar;
            }
        }


        public static IAsyncResult BeginEditVar(string name, string value, AsyncCallback callback, Object asyncState)
        {
            KrcVariableAsyncResult krcAsyncResult = new KrcVariableAsyncResult(KrcVariableAsyncResult.Commands.EditVar,
                                                                               callback, asyncState);

            // The result object is both the service's callback target and the holder of the job
            // ID.
            AsyncVar.EditVar(krcAsyncResult, krcAsyncResult.JobID, name, value);

            return krcAsyncResult;
        }

        public static IAsyncResult BeginSetMultiVar(StringDictionary variables, AsyncCallback callback,
                                                    Object asyncState)
        {
            KrcVariableAsyncResult krcAsyncResult = new KrcVariableAsyncResult(KrcVariableAsyncResult.Commands.SetMultiVar,
                                                                               callback, asyncState);

            // StringDictionary stores keys in lower case, so the names sent are lower-cased. Its
            // Keys and Values enumerate in matching order, so index i of both arrays belongs to
            // the same entry.
            string[] variablenames = new String[variables.Count];
            string[] variableValues = new string[variables.Count];

            variables.Keys.CopyTo(variablenames, 0);
            variables.Values.CopyTo(variableValues, 0);

            AsyncVar.SetMultiVar(krcAsyncResult, krcAsyncResult.JobID, variablenames, variableValues);

            return krcAsyncResult;
        }

        public static IAsyncResult BeginSetVar(string variable, string value, AsyncCallback callback, Object asyncState)
        {
            KrcVariableAsyncResult krcAsyncResult = new KrcVariableAsyncResult(KrcVariableAsyncResult.Commands.SetVar,
                                                                               callback, asyncState);

            AsyncVar.SetVar(krcAsyncResult, krcAsyncResult.JobID, variable, value);

            return krcAsyncResult;
        }

        public static IAsyncResult BeginSetVar(string path, string variable, string value, AsyncCallback callback,
                                               Object asyncState)
        {
            KrcVariableAsyncResult krcAsyncResult = new KrcVariableAsyncResult(KrcVariableAsyncResult.Commands.SetVar,
                            callback, asyncState);

            // Passes the extra path to the DP service call; the result still records SetVar, so
            // EndSetVar ends it.
            AsyncVar.SetVarDP(krcAsyncResult, krcAsyncResult.JobID, path, variable, value);

            return krcAsyncResult;
        }

        public static IAsyncResult BeginShowMultiVar(string[] variables, AsyncCallback callback, Object asyncState)
        {
            KrcVariableAsyncResult krcAsyncResult = new KrcVariableAsyncResult(KrcVariableAsyncResult.Commands.ShowMultiVar,
                                    callback, asyncState);

            AsyncVar.ShowMultiVar(krcAsyncResult, krcAsyncResult.JobID, variables);

            return krcAsyncResult;
        }

        public static IAsyncResult BeginShowVar(string variable, AsyncCallback callback, Object asyncState)
        {
            KrcVariableAsyncResult krcAsyncResult = new KrcVariableAsyncResult(KrcVariableAsyncResult.Commands.ShowVar,
                                    callback, asyncState);

            AsyncVar.ShowVar(krcAsyncResult, krcAsyncResult.JobID, variable);

            return krcAsyncResult;
        }

        public static IAsyncResult BeginShowVar(string path, string variable, AsyncCallback callback, Object asyncState)
        {
            KrcVariableAsyncResult krcAsyncResult = new KrcVariableAsyncResult(KrcVariableAsyncResult.Commands.ShowVar,
                                    callback, asyncState);

            // Records ShowVar like the non-path overload, so EndShowVar returns this value too.
            AsyncVar.ShowVarDP(krcAsyncResult, krcAsyncResult.JobID, path, variable);

            return krcAsyncResult;
        }

        /// <summary>
        /// Asks the service to stop the job, then completes the result locally so any blocked
        /// GetSetInfoResult caller wakes up; CheckResult throws first if an error was already
        /// stored.
        /// </summary>
        public static void CancelSetInfo(IAsyncResult asyncResult)
        {
            KrcVariableAsyncResult krcAsyncResult = KrcVariableAsyncResult.CheckResult(
                KrcVariableAsyncResult.Commands.SetInfo, asyncResult);

            AsyncVar.Cancel(krcAsyncResult.JobID);

            krcAsyncResult.CancelResult();
        }

        public static void EditVar(string name, string value)
        {
            try
            {
                // Blocks on the calling thread's own sync service.
                SyncVar.EditVar(name, value);
            }
            catch (COMException c)
            {
                // SyncVar returns this thread's existing instance, whose error interface builds
                // the exception that replaces the COMException.
                throw ComError.Handling(SyncVar as IKSyncError, c);
            }

        }

        public static void EndEditVar(IAsyncResult asyncResult)
        {
            KrcVariableAsyncResult.CheckEndCommand(KrcVariableAsyncResult.Commands.EditVar, asyncResult);
        }

        public static void EndSetMultiVar(IAsyncResult asyncResult)
        {
            KrcVariableAsyncResult.CheckEndCommand(KrcVariableAsyncResult.Commands.SetMultiVar, asyncResult);
        }

        public static void EndSetVar(IAsyncResult asyncResult)
        {
            KrcVariableAsyncResult.CheckEndCommand(KrcVariableAsyncResult.Commands.SetVar, asyncResult);
        }

        /// <summary>
        /// Blocks until OnShowMultiVar or OnError completes the result.
        /// </summary>
        public static String[] EndShowMultiVar(IAsyncResult asyncResult)
        {
            KrcVariableAsyncResult.CheckEndCommand(KrcVariableAsyncResult.Commands.ShowMultiVar, asyncResult);

            // Results[0] is the whole array, because OnShowMultiVar wrapped it in Results.
            return (string[]) ((KrcVariableAsyncResult) asyncResult).Results[0];
        }

        public static String EndShowVar(IAsyncResult asyncResult)
        {
            KrcVariableAsyncResult.CheckEndCommand(KrcVariableAsyncResult.Commands.ShowVar, asyncResult);

            // OnShowVar stored the single value at Results[0].
            return (string) ((KrcVariableAsyncResult) asyncResult).Results[0];
        }

        /// <summary>
        /// Does not set the End flag, so it can be called repeatedly for the same SetInfo job, each
        /// time waiting for the next value.
        /// </summary>
        public static String GetSetInfoResult(IAsyncResult asyncResult)
        {
            KrcVariableAsyncResult krcAsyncResult = KrcVariableAsyncResult.CheckResult(
                KrcVariableAsyncResult.Commands.SetInfo, asyncResult);

            try
            {
                krcAsyncResult.WaitForResult();
            }
            catch
            {
                // On any failure the result is canceled so later calls do not block, and the
                // original exception is rethrown.
                krcAsyncResult.CancelResult();

                throw;
            }

            // Re-arms the result so the next call waits for a new OnSetInfo value.
            krcAsyncResult.ResetResult();

            // Returns the value stored by the latest OnSetInfo.
            return (String) krcAsyncResult.Results[0];
        }

        public static void SetMultiVar(StringDictionary variables)
        {
            try
            {
                // The same copy as in BeginSetMultiVar: keys arrive lower-cased, and the two
                // arrays line up by index.
                string[] variablenames = new string[variables.Count];
                string[] variableValues = new string[variables.Count];

                variables.Keys.CopyTo(variablenames, 0);
                variables.Values.CopyTo(variableValues, 0);

                SyncVar.SetMultiVar(variablenames, variableValues);
            }
            catch (COMException c)
            {
                throw ComError.Handling(SyncVar as IKSyncError, c);
            }
        }

        public static void SetVar(string variable, string value)
        {
            try
            {
                SyncVar.SetVar(variable, value);
            }
            catch (COMException c)
            {
                throw ComError.Handling(SyncVar as IKSyncError, c);
            }
        }

        public static void SetVar(string path, string variable, string value)
        {
            try
            {
                SyncVar.SetVarDP(path, variable, value);
            }
            catch (COMException c)
            {
                throw ComError.Handling(SyncVar as IKSyncError, c);
            }
        }

        public static String[] ShowMultiVar(string[] variables)
        {
            try
            {
                // The sync service returns an object that is cast to a string array.
                return (string[])SyncVar.ShowMultiVar(variables);
            }
            catch (COMException c)
            {
                throw ComError.Handling(SyncVar as IKSyncError, c);
            }
        }

        public static String ShowVar(String variable)
        {
            try
            {
                return SyncVar.ShowVar(variable);
            }
            catch (COMException c)
            {
                throw ComError.Handling(SyncVar as IKSyncError, c);
            }
        }

        public static String ShowVar(string path, String variable)
        {
            try
            {
                return SyncVar.ShowVarDP(path, variable);
            }
            catch (COMException c)
            {
                throw ComError.Handling(SyncVar as IKSyncError, c);
            }
        }

        public static IAsyncResult StartSetInfo(string variable, int minRecTime, AsyncCallback callback,
                                                Object asyncState)
        {
            KrcVariableAsyncResult krcAsyncResult = new KrcVariableAsyncResult(KrcVariableAsyncResult.Commands.SetInfo,
                                                                               callback, asyncState);

            // minRecTime is passed through unchanged to the service.
            AsyncVar.SetInfo(krcAsyncResult, krcAsyncResult.JobID, variable, minRecTime);

            return krcAsyncResult;
        }

        public static IAsyncResult StartSetInfo(string path, string variable, int minRecTime, AsyncCallback callback,
                                                Object asyncState)
        {
            KrcVariableAsyncResult krcAsyncResult = new KrcVariableAsyncResult(KrcVariableAsyncResult.Commands.SetInfo,
                                                                               callback, asyncState);

            AsyncVar.SetInfoDP(krcAsyncResult, krcAsyncResult.JobID, path, variable, minRecTime);

            return krcAsyncResult;
        }

        private static void OnApplicationExit(object sender, ExitEventArgs e)
        {
            // Runs on the thread that raises Exit, so only that thread's _syncVar is seen here;
            // other threads' sync services are untouched.
            int i;

            if (_syncVar != null)
            {
                // Releases the runtime callable wrapper and repeats while a positive reference
                // count is returned.
                i = Marshal.FinalReleaseComObject(_syncVar);
                while (i > 0)
                    i = Marshal.FinalReleaseComObject(_syncVar);

                // Cleared so that a later access to SyncVar on this thread creates a new service
                // instead of using the released wrapper.
                _syncVar = null;
            }

            if (_asyncVar != null)
            {
                i = Marshal.FinalReleaseComObject(_asyncVar);
                while (i > 0)
                    i = Marshal.FinalReleaseComObject(_asyncVar);

                // Cleared so that a later access to AsyncVar creates a new service.
                _asyncVar = null;
            }
        }

		#endregion 
    }
}
