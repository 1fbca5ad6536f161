using System;
using System.Diagnostics;
using System.Runtime.InteropServices;
using JetBrains.Annotations;
using BelneVel.KrcEventLog;
using BelneVel.KRCModel.Messages;
using BelneVel.KRCModel.Robot.Variables;
using KRCServices = PrimaryInterOp.Cross3Krc;

namespace BelneVel.KRCModel.Robot.Kcp
{
    /// <summary>
    /// Internal class for the hard keys.
    /// </summary>
    public class KcpKeysImpl : ModelElementImpl, IKcpKeys
    {
        #region Members
        /// <summary>
        /// KRC service object
        /// </summary>
        protected KRCServices.ICKAsyncKcpKey iAsyncKcpKey;

        /// <summary>
        /// logBook instance.
        /// </summary>
        protected Log logBook;

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="parent">Parent model element.</param>
        public KcpKeysImpl(ModelElementImpl parent)
            : base(parent)
        {
            // The factory is needed only to fetch the key service and is released straight after,
            // so it holds no COM reference for the object's lifetime.
            KRCServices.KrcServiceFactory krcServiceFactory = new KRCServices.KrcServiceFactory();
            // The "as" cast leaves the field null if the service does not implement
            // ICKAsyncKcpKey, and every key method then fails on first use.
            iAsyncKcpKey = krcServiceFactory.GetService("WBC_KrcLib.AsyncKcpKey", "BelneVel.KRCModel.Robot.Kcp.KcpKeys") as KRCServices.ICKAsyncKcpKey;
            Marshal.ReleaseComObject(krcServiceFactory);

            logBook = new Log("KcpKeys");
        }
        #endregion

        #region methods
        /// <summary>
        /// Simulates pressing the '6D' softkey.
        /// </summary>
        /// <param name="off">True, if the button is released.</param>
        public void Move6D(bool off)
        {
            // A new callback is made per call so controller errors reach the current root model's
            // message list; the 0 is passed through as the job id.
            iAsyncKcpKey.Move6D(this.CreateCallback(), 0, off);
        }

        /// <summary>
        /// Simulates pressing the axis keys.
        /// </summary>
        /// <param name="axis">Number of the axis.</param>
        /// <param name="plusDirection">True, if the plusDirection button is pressed.</param>
        /// <param name="key">Movekey state (pressed at last/first 25/50/75/100 percent of keystroke).</param>
        /// <param name="off">True, if the button is released.</param>
        public void MoveKey(int axis, bool plusDirection, int key, bool off)
        {
            this.iAsyncKcpKey.Move(this.CreateCallback(), 0, axis, plusDirection, key, off);
        }

        /// <summary>
        /// Simulates pressing the KCP Minus key.
        /// </summary>
        /// <param name="buttonReleased">Indicates if the key is released.</param>
        public void StartMinus(bool buttonReleased)
        {
            this.Start(KcpStartKey.StartMinus, buttonReleased);
        }

        /// <summary>
        /// Simulates pressing the KCP Plus key.
        /// </summary>
        /// <param name="buttonReleased">Indicates if the key is released.</param>
        public void StartPlus(bool buttonReleased)
        {
            this.Start(KcpStartKey.StartPlus, buttonReleased);
        }

        /// <summary>
        /// Simulates releasing the KCP Stop key.
        /// </summary>
        /// <param name="buttonReleased">Indicates if the key has been released.</param>
        public void Stop(bool buttonReleased)
        {
            // Stop always targets the robot interpreter, whatever interpreter the start keys
            // drove.
            iAsyncKcpKey.Stop(this.CreateCallback(), 0, KRCServices.EKInterpreter.eInterpreterRobot, buttonReleased);

            // only log when stop is triggered, not when button is released
            if (!buttonReleased)
            {
                LogKeyAction(LogDBEntries.LogStop);
            }
        }

        /// <summary>
        /// The event is raised when a start key is pressed.
        /// </summary>
        /// <remarks>
        /// The sender of the event is the KcpKeysImpl instance. Additionally, the corresponding <see cref="KcpStartKey"/> is sent as event argument.
        /// </remarks>
        public event EventHandler<KcpStartKeyPressedEventArgs> StartPressed;

        /// <summary>
        /// Releases the KRC service object.
        /// </summary>
        /// <param name="disposing">True if the method has been called directly or indirectly by a user's code.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposed)
            {
                return;
            }

            if (disposing)
            {
                GC.SuppressFinalize(this);
            }

            if (iAsyncKcpKey != null)
            {
                Marshal.ReleaseComObject(iAsyncKcpKey);
            }
        }

        #endregion
        #region helper methods
        /// <summary>
        /// Each request gets its own callback, and a root that is not an IKRCModel gives a callback
        /// that drops errors silently.
        /// </summary>
        private AsyncKcpKeyCallback CreateCallback()
        {
            return new AsyncKcpKeyCallback(parent.Root as IKRCModel);
        }

        /// <summary>
        /// Simulates a KCP start key.
        /// </summary>
        /// <remarks>
        /// Throws an exception if key is None.
        /// </remarks>
        /// <param name="key">The start key to be simulated.</param>
        /// <param name="buttonReleased">Indicates if the key is released or pressed.</param>
        /// <returns>Indicates whether the start key has been triggered (an handler may vote in the StartPressed event).</returns>
        public bool Start(KcpStartKey key, bool buttonReleased)
        {
            // None is rejected before any handler runs, so subscribers never see it.
            if (key == KcpStartKey.None)
            {
                throw new ArgumentNullException("key");
            }

            // if no one has subscribed, StartPressed is null
            if (StartPressed != null && !buttonReleased)
            {
                KcpStartKeyPressedEventArgs args = new KcpStartKeyPressedEventArgs(key);

                // calls all subscribed methods in subscribe-Order
                Delegate[] responders = StartPressed.GetInvocationList();
                bool cancel = false;
                foreach (Delegate responder in responders)
                {
                    // DynamicInvoke wraps a handler's exception in TargetInvocationException, so
                    // callers must unwrap it.
                    responder.DynamicInvoke(this, args);
                    // do not exit loop as handlers could still raise exceptions
                    if (args.Cancel)
                    {
                        cancel = true;
                    }
                }

                if (cancel)
                {
                    Trace.WriteLine("Kcp.Start has been canceled!");
                    return false;
                }
            }
            // Any key other than StartMinus counts as plus; the service receives the inverse, true
            // meaning backward.
            var isPlus = (key == KcpStartKey.StartMinus) ? false : true;

            this.iAsyncKcpKey.Start(this.CreateCallback(), 0, KRCServices.EKInterpreter.eInterpreterRobot, !isPlus, buttonReleased);

            // only log when start is triggered, not when button is released
            if (!buttonReleased)
            {
                // Press and release are both sent, but only the press is logged, so each keystroke
                // writes one log entry.
                LogKeyAction(key == KcpStartKey.StartMinus ? LogDBEntries.LogStartMinus : LogDBEntries.LogStart);
            }

            return true;
        }

        private void LogKeyAction(LogDBEntries entry)
        {
            logBook.WriteIfMatchesLogLevel(ELogLevel.See, LogType.Imessage, LogCategory.Setup, DateTime.Now, 
                (int)entry, "HardKey", entry.ToString(), string.Empty);
        }
        #endregion
    }

    /// <summary>
    /// Created only through CreateCallback and invoked from COM, so its members look unused to the
    /// IDE.
    /// </summary>
    [UsedImplicitly]
    internal class AsyncKcpKeyCallback : KRCServices.ICKCallbackKcpKey, KRCServices.IKCallbackError
    {
        private IKRCModel krcModel;

        public AsyncKcpKeyCallback(IKRCModel model)
        {
            this.krcModel = model;
        }

        #region ICKCallbackKcpKey Member

        /// <summary>
        /// Completion callbacks are ignored; only errors are forwarded.
        /// </summary>
        public void OnMove(Int32 nJobId)
        {
        }

        public void OnMove6D(Int32 nJobId)
        {
        }

        public void OnStart(Int32 nJobId)
        {
        }

        public void OnStop(Int32 nJobId)
        {
        }

        #endregion
        #region IKCallbackError Member

        public void OnDialog(Int32 nID, ref KRCServices.TKDialog pDialogData)
        {
        }

        /// <summary>
        /// Exceptions must not escape into the COM caller, so failures are only traced; a null
        /// model drops the message.
        /// </summary>
        public void OnError(Int32 nID, ref KRCServices.TKMessage pErrorData)
        {
            try
            {
                if (krcModel != null)
                {
                    krcModel.Messages.Add(new MessageDataImpl(pErrorData));
                }
            }
            catch (Exception Ex)
            {
                Trace.TraceError("KcpKeys ICKCallbackVar.OnError failed: {0}", Ex.ToString());
            }
        }

        #endregion
    }
}
