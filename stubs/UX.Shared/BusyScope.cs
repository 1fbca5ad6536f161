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
    }
}
