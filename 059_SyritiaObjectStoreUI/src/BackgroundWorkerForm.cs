/*
 * Runs a caller's operation on a background thread while a modal progress dialog is shown, and
 * passes progress calls both to an inner progress service and to the dialog's bar and label. Work
 * claims the state field, starts the thread, may wait up to delayTime, and then shows the dialog
 * modally unless the thread has already finished. DoWork stores the result, error and outcome,
 * then sets EndState and closes the dialog if it is already showing. The UI thread and the worker
 * hand the state field over with Interlocked calls, so Shown and DoWork agree on which of them
 * closes the form. The IProgress members are called by the operation on the worker thread and post
 * UI changes with BeginInvoke.
 */
using System;
using System.Globalization;
using System.Threading;
using System.Windows.Forms;
using Syritia.Components;
using Syritia.ObjectStore;
using Syritia.ObjectStoreUI.Properties;

namespace Syritia.ObjectStoreUI
{
    /// <summary>
    /// Visible background worker.
    /// </summary>
    [global::System.Reflection.Obfuscation(Exclude = true, ApplyToMembers = false)]
    partial class BackgroundWorkerForm : Form, IBackgroundWorker, IProgress
    {
        /// <summary>
        /// Values of the state field: idle between runs, busy while the thread runs and no dialog
        /// has been seen, busy with dialog once Shown finds the run still going, and end once
        /// DoWork has finished. IsBusy is true for every value except IdleState.
        /// </summary>
        private const int IdleState = 0;
        private const int BusyState = 1;
        private const int BusyWithDialogState = 3;
        private const int EndState = 4;

        /// <summary>
        /// Written by DoWork on the worker thread and read by callers after Work returns.
        /// </summary>
        private Exception error;
        private object result;
        private int state;
        /// <summary>
        /// Set by the Cancel button on the UI thread and polled by the operation through
        /// CancelRequested; DoWork also reads it to report Cancelled when the operation returns
        /// normally.
        /// </summary>
        private bool cancelRequested;
        private BackgroundWorkerResult returnValue;
        private IProgress progressService;
        private IMarqueeService marqueeService;
        private Func<IProgress, object, object> workHandler;
        private Thread workerThread;
        /// <summary>
        /// True from the marquee Begin in Work until IProgress.Begin or EndMarqueeIfStillActive
        /// ends it, so Work does not end a marquee that is already over.
        /// </summary>
        private bool marqueeActive;

        /// <summary>
        /// Delegate types used to marshal calls from the worker thread onto the form's UI thread
        /// through Invoke or BeginInvoke.
        /// </summary>
        private delegate void CloseHandler();
        private delegate void SetCancelButtonVisibleHandler(bool value);
        private delegate void SetProgressBarMaximumHandler(int value);
        private delegate void SetVisibleHandler(bool value);
        private delegate void UpdateHandler(float taskCompleted, string message);

        #region Properties
        /// <summary>
        /// Gets the exception thrown by the last operation.
        /// </summary>
        public Exception Error
        {
            get { return this.error; }
        }

        /// <summary>
        /// Gets whether an operation is running.
        /// </summary>
        public bool IsBusy
        {
            get { return this.state != IdleState; }
        }

        /// <summary>
        /// Gets the result of the last operation.
        /// </summary>
        public object Result
        {
            get { return this.result; }
        }
        #endregion Properties

        #region Construction
        /// <summary>
        /// Initializes a new instance of the BackgroundWorkerForm class.
        /// </summary>
        public BackgroundWorkerForm()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Initializes a new instance of the BackgroundWorkerForm class.
        /// </summary>
        /// <param name="progress">Progress service.</param>
        /// <param name="marquee">Marquee service.</param>
        internal BackgroundWorkerForm(IProgress progress, IMarqueeService marquee)
            : this()
        {
            this.progressService = progress;
            this.marqueeService = marquee;
        }
        #endregion Construction

        #region IBackgroundWorker Members
        /// <summary>
        /// Runs an operation in a background thread.
        /// </summary>
        public BackgroundWorkerResult Work(string name, int delayTime, Func<IProgress, object, object> operation, object argument)
        {
            if (operation == null)
                throw new ArgumentNullException("operation");
            if (delayTime < 0)
                throw new ArgumentException("Delay time must be greater or equal zero.", "delayTime");
            // Allows one run at a time: the compare-exchange moves Idle to Busy atomically, and
            // any other current state means a run is in progress, so the call throws before the
            // form is changed.
            if (Interlocked.CompareExchange(ref this.state, BusyState, IdleState) != IdleState)
                throw new System.Runtime.InteropServices.InvalidOleVariantTypeException("Background worker is busy.");

            this.Name = name;
            this.workHandler = operation;
            this.Text = Application.ProductName;
            this.cancelRequested = false;
            this.error = null;
            this.result = null;

            // Cancel starts hidden and appears only when the operation calls
            // EnableCancellation(true); the bar is reset to 1..100 until Begin sets the real
            // maximum.
            this.buttonCancel.Enabled = true;
            this.buttonCancel.Visible = false;
            this.progressBar.Minimum = 1;
            this.progressBar.Maximum = 100;
            this.progressBar.Step = 1;
            this.progressBar.Value = 1;

            this.marqueeService.Begin();
            this.marqueeActive = true;
            this.progressBar.Style = ProgressBarStyle.Marquee;
            this.labelMessage.Text = string.Format(CultureInfo.CurrentUICulture, Resources.BackgroundWorkerPreparing, this.Name);
            this.marqueeService.SetMessage(this.labelMessage.Text);

            this.workerThread = new Thread(new ParameterizedThreadStart(DoWork));
            this.workerThread.Name = this.Name;
            // Copies the caller's cultures so that formatting and resource lookups inside the
            // operation match the UI thread.
            this.workerThread.CurrentCulture = Thread.CurrentThread.CurrentCulture;
            this.workerThread.CurrentUICulture = Thread.CurrentThread.CurrentUICulture;
            this.workerThread.IsBackground = true;
            this.workerThread.Start(argument);

            // With a delay, Work blocks for up to delayTime milliseconds; for example, delayTime
            // 500 and an operation that takes 200 ms leaves state at EndState, so no dialog is
            // shown. With zero delay the form is fully transparent until Begin calls
            // SetVisible(true).
            if (delayTime > 0)
            {
                this.Opacity = 1d;
                this.workerThread.Join(delayTime);
            }
            else
            {
                this.Opacity = 0d;
            }

            // If DoWork ends between this check and the dialog appearing, the Shown handler sees
            // EndState and closes the form.
            if (this.state != EndState)
                ShowDialog();

            // Once the modal loop ends, the state returns to idle so a new Work call is accepted,
            // and the marquee is ended if the operation never called Begin.
            Interlocked.Exchange(ref this.state, IdleState);
            EndMarqueeIfStillActive();
            return this.returnValue;
        }
        #endregion IBackgroundWorker Members

        private void EndMarqueeIfStillActive()
        {
            if (this.marqueeActive)
            {
                this.marqueeService.End();
                this.marqueeActive = false;
            }
        }

        private void DoWork(object argument)
        {
            try
            {
                // The operation receives this form as its IProgress, so its progress calls reach
                // both the dialog and progressService.
                this.result = this.workHandler(this, argument);
                // A normal return still counts as Cancelled if the user pressed Cancel meanwhile.
                this.returnValue = this.cancelRequested ? BackgroundWorkerResult.Cancelled : BackgroundWorkerResult.Completed;
            }
            catch (ThreadAbortException)
            {
                this.returnValue = BackgroundWorkerResult.Cancelled;
                // ResetAbort keeps the abort from being raised again, so the state hand-off below
                // still runs.
                Thread.ResetAbort();
            }
            catch (Exception exc)
            {
                // Other exceptions are kept in Error and not rethrown; Work returns Failed.
                this.error = exc;
                this.returnValue = BackgroundWorkerResult.Failed;
            }

            // Exchange sets EndState and returns the previous state. The dialog is open and must
            // be closed here only if Shown had already moved the state to BusyWithDialogState;
            // otherwise Work skips ShowDialog or Shown closes the form.
            if (Interlocked.Exchange(ref this.state, EndState) == BusyWithDialogState)
            {
                if (this.InvokeRequired)
                {
                    // Close must run on the UI thread; Invoke waits until it has run there.
                    this.Invoke(new CloseHandler(Close));
                    return;
                }
                Close();
            }
        }

        private void BackgroundWorkerImpl_FormClosing(object sender, FormClosingEventArgs e)
        {
            // Blocks closing until the run has ended, so the Cancel button and Escape (the form's
            // CancelButton) only request cancellation and the dialog stays open.
            e.Cancel = this.state != EndState;
        }

        private void BackgroundWorkerImpl_Shown(object sender, EventArgs e)
        {
            // Moves Busy to BusyWithDialog when the dialog appears; if DoWork has already set
            // EndState, it found no dialog to close, so the form closes itself here.
            if (Interlocked.CompareExchange(ref this.state, BusyWithDialogState, BusyState) == EndState)
                Close();
        }

        private void buttonCancel_Click(object sender, EventArgs e)
        {
            // Disabled after one click; the operation chooses when to stop by polling
            // CancelRequested.
            this.buttonCancel.Enabled = false;
            this.cancelRequested = true;
        }

        #region IProgress Members
        /// <summary>
        /// Begins a task.
        /// </summary>
        public void Begin(string task, int maxTasks)
        {
            // Bar changes are posted to the UI thread when needed, while the marquee end and the
            // forwarding to progressService run on the calling thread.
            if (this.InvokeRequired)
            {
                this.BeginInvoke(new SetProgressBarMaximumHandler(SetProgressBarMaximum), new object[] { maxTasks });
                this.BeginInvoke(new SetVisibleHandler(SetVisible), new object[] { true });
            }
            else
            {
                SetProgressBarMaximum(maxTasks);
                SetVisible(true);
            }
            this.marqueeService.End();
            this.marqueeActive = false;
            this.progressService.Begin(task, maxTasks);
        }

        /// <summary>
        /// Reports progress.
        /// </summary>
        public void Progress(float tasksCompleted)
        {
            // Update receives a null message, which leaves the label text unchanged.
            this.progressService.Progress(tasksCompleted);
            if (this.InvokeRequired)
            {
                this.BeginInvoke(new UpdateHandler(Update), new object[] { tasksCompleted, null });
                return;
            }
            Update(tasksCompleted, null);
        }

        /// <summary>
        /// Reports progress with a message.
        /// </summary>
        public void Progress(float tasksCompleted, string message)
        {
            this.progressService.Progress(tasksCompleted, message);
            if (this.InvokeRequired)
            {
                this.BeginInvoke(new UpdateHandler(Update), new object[] { tasksCompleted, message });
                return;
            }
            Update(tasksCompleted, message);
        }

        /// <summary>
        /// Creates a sub-progress of the progress service.
        /// </summary>
        public IProgress CreateSubProgress()
        {
            // The sub-progress comes straight from progressService, so its reports do not move
            // this dialog's bar.
            return this.progressService.CreateSubProgress();
        }

        /// <summary>
        /// Gets whether cancellation was requested.
        /// </summary>
        public bool CancelRequested()
        {
            return this.cancelRequested;
        }

        /// <summary>
        /// Enables or disables cancellation.
        /// </summary>
        public void EnableCancellation(bool enable)
        {
            this.progressService.EnableCancellation(enable);
            if (this.InvokeRequired)
            {
                this.BeginInvoke(new SetCancelButtonVisibleHandler(SetCancelButtonVisible), new object[] { enable });
                return;
            }
            SetCancelButtonVisible(enable);
        }

        /// <summary>
        /// Ends the task.
        /// </summary>
        public void End()
        {
            this.progressService.End();
        }
        #endregion IProgress Members

        private void Update(float taskCompleted, string message)
        {
            // Clamps into the bar's range, because Value throws outside Minimum..Maximum; with
            // Maximum 10, 12.7 becomes 12 and then 10, and 0.5 becomes 0 and then Minimum 1.
            this.progressBar.Value = Math.Max(this.progressBar.Minimum, Math.Min(this.progressBar.Maximum, (int)taskCompleted));
            if (!string.IsNullOrEmpty(message))
                this.labelMessage.Text = message;
        }

        private void SetCancelButtonVisible(bool value)
        {
            if (this.buttonCancel.Visible != value)
                this.buttonCancel.Visible = value;
        }

        private void SetProgressBarMaximum(int value)
        {
            // Switching to Continuous stops the marquee animation; the comparisons skip setting
            // properties that already hold the value.
            if (this.progressBar.Style != ProgressBarStyle.Continuous)
                this.progressBar.Style = ProgressBarStyle.Continuous;
            if (this.progressBar.Maximum != value)
                this.progressBar.Maximum = value;
        }

        private void SetVisible(bool value)
        {
            // Reveals a form that Work showed at opacity 0 when delayTime was zero.
            double opacity = value ? 1d : 0d;
            if (opacity != this.Opacity)
                this.Opacity = opacity;
        }
    }
}
