// Stand-in for the 3D host shared UI API (the host program is not available here): only the members this code calls.
using System.Threading.Tasks;

namespace TelveVo.UX.Shared
{
    public partial class BusyScope
    {
        /// <summary>Runs the task while the busy dialog shows; the stand-in shows no dialog, so no cancel button starts the cancel task.</summary>
        public void ShowDialog(Task task, Task cancelTask)
        {
            this.ShowDialog(task);
        }
    }
}
