namespace Syritia.Components
{
    using System;
    using System.Collections.Generic;
    using System.Linq;

    /// <summary>
    /// An <see cref="IProgress"/> that keeps the running tasks (innermost first), the last message and
    /// the percentage of the innermost task, and raises <see cref="Progress"/> on each change.
    /// </summary>
    public class ProgressSink : IProgress
    {
        private readonly Stack<KeyValuePair<string, int>> tasks = new Stack<KeyValuePair<string, int>>();
        private readonly ProgressSink parent;
        private bool cancellationEnabled;
        private bool cancelRequested;

        public ProgressSink()
        {
        }

        private ProgressSink(ProgressSink parent)
        {
            this.parent = parent;
        }

        /// <summary>
        /// Raised when a task begins or ends or its progress or message changes.
        /// </summary>
        public event EventHandler Progress;

        /// <summary>
        /// Gets the names of the running tasks, innermost first.
        /// </summary>
        public IEnumerable<object> Tasks
        {
            get { return this.tasks.Select(t => (object)t.Key).ToList(); }
        }

        /// <summary>
        /// Gets the last message given with the progress.
        /// </summary>
        public string Message { get; private set; }

        /// <summary>
        /// Gets the percentage (0 to 100) of the innermost task.
        /// </summary>
        public double Percentage { get; private set; }

        public void Begin(string name, int maxSteps)
        {
            this.tasks.Push(new KeyValuePair<string, int>(name, Math.Max(1, maxSteps)));
            this.Percentage = 0;
            this.Message = string.Empty;
            this.OnProgress();
        }

        void IProgress.Progress(float stepsCompleted)
        {
            this.SetProgress(stepsCompleted, this.Message);
        }

        void IProgress.Progress(float stepsCompleted, string message)
        {
            this.SetProgress(stepsCompleted, message);
        }

        public IProgress CreateSubProgress()
        {
            var sub = new ProgressSink(this);
            sub.cancellationEnabled = this.cancellationEnabled;
            return sub;
        }

        public bool CancelRequested()
        {
            return this.cancelRequested || (this.parent != null && this.parent.CancelRequested());
        }

        public void EnableCancellation(bool enable)
        {
            this.cancellationEnabled = enable;
            if (!enable)
            {
                this.cancelRequested = false;
            }
        }

        /// <summary>
        /// Asks the running operation to stop; only while cancellation is enabled.
        /// </summary>
        public void Cancel()
        {
            if (this.cancellationEnabled)
            {
                this.cancelRequested = true;
            }
        }

        public void End()
        {
            if (this.tasks.Count > 0)
            {
                this.tasks.Pop();
            }

            this.Percentage = this.tasks.Count == 0 ? 100 : this.Percentage;
            this.OnProgress();
        }

        private void SetProgress(float stepsCompleted, string message)
        {
            var maxSteps = this.tasks.Count > 0 ? this.tasks.Peek().Value : 100;
            this.Percentage = Math.Max(0, Math.Min(100, stepsCompleted * 100.0 / maxSteps));
            this.Message = message ?? string.Empty;
            this.OnProgress();
        }

        private void OnProgress()
        {
            this.Progress?.Invoke(this, EventArgs.Empty);
            if (this.parent != null)
            {
                this.parent.Message = this.Tasks.OfType<string>().FirstOrDefault() ?? this.Message;
                this.parent.OnProgress();
            }
        }
    }
}
