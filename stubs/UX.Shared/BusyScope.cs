// Stand-in for the 3D host shared UI API (the host program is not available here): only the members this code calls.
using System;
using System.Threading.Tasks;
using TelveVo.Create3D;

namespace TelveVo.UX.Shared
{
    /// <summary>
    /// The host's busy dialog around a long operation. Without a window here, showing the dialog
    /// runs the task and waits for its end.
    /// </summary>
    public partial class BusyScope : IDisposable
    {
        public BusyScope(bool isIndeterminate, string message, IApplication application, bool canCancel, bool isModal)
        {
            this.IsIndeterminate = isIndeterminate;
            this.Message = message;
            this.Application = application;
        }

        public bool IsIndeterminate { get; }

        public string Message { get; }

        public IApplication Application { get; }

        public void ShowDialog(Task task)
        {
            if (task.Status == TaskStatus.Created)
            {
                task.Start();
            }

            task.Wait();
        }

        public void Dispose()
        {
        }

        /// <summary>Shows the busy indicator; the host shows none here.</summary>
        public void Show()
        {
        }

        /// <summary>The text of the current step.</summary>
        public string ProgressMessage { get; private set; }

        /// <summary>The progress of the current step (0 to 100).</summary>
        public double Progress { get; private set; }

        /// <summary>Shows the step and its progress in the busy indicator.</summary>
        public void UpdateProgress(string message, double progress)
        {
            this.ProgressMessage = message;
            this.Progress = progress;
        }

        /// <summary>A modal busy dialog, with a cancel button when showCancel is set.</summary>
        public BusyScope(bool isIndeterminate, string message, IApplication application, bool showCancel)
            : this(isIndeterminate, message, application, showCancel, true)
        {
        }

        /// <summary>A modal busy dialog showing the progress of its steps (see UpdateProgress).</summary>
        public BusyScope(bool showDialog, string message, IApplication application)
            : this(false, message, application, false, showDialog)
        {
        }
    }
}
