/*
 * Presents the debuggers of a debugger manager as groups keyed by group name and keeps the
 * window's selection in step with the manager. The constructor groups the existing debuggers and
 * then follows the manager's added and removed events, creating groups as they fill and dropping
 * them as they empty. The selected group is watched for changes of its own selected debugger.
 * Every such change, including a switch of group, is raised as a change of SelectedDebugger and
 * activates that debugger in the manager.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using JetBrains.Annotations;
using BelneVel.Contracts.DeviceInfoService;
using BelneVel.CoreUtil.Windows;

namespace BelneVel.Debugging
{
    /// <summary>
    /// The debug window: the debuggers of the debugger manager in groups (by their group name), the selected group and
    /// its selected debugger. Selecting a debugger activates it in the manager.
    /// </summary>
    public class DebugWindowViewModel : NotifyPropertyChanged
    {
        private readonly IDebuggerManager debuggerManager;
        private DebuggerGroupViewModel selectedGroup;

        public DebugWindowViewModel([NotNull] IDebuggerManager debuggerManager)
        {
            this.debuggerManager = debuggerManager ?? throw new ArgumentNullException(nameof(debuggerManager));
            this.Groups = new ObservableCollection<DebuggerGroupViewModel>();
            // Existing debuggers are grouped before the events are subscribed. The first group
            // created becomes the selected group.
            foreach (var debugger in debuggerManager.Debuggers)
            {
                this.AddDebugger(debugger);
            }

            debuggerManager.DebuggerAdded += this.OnDebuggerAdded;
            debuggerManager.DebuggerRemoved += this.OnDebuggerRemoved;
        }

        /// <summary>
        /// Gets the groups of debuggers.
        /// </summary>
        public ObservableCollection<DebuggerGroupViewModel> Groups { get; }

        /// <summary>
        /// Gets or sets the selected group.
        /// </summary>
        public DebuggerGroupViewModel SelectedGroup
        {
            get => this.selectedGroup;
            set
            {
                // Assigning the same group again does nothing, which avoids a second event
                // subscription and a repeated activation.
                if (ReferenceEquals(value, this.selectedGroup))
                {
                    return;
                }

                if (this.selectedGroup != null)
                {
                    this.selectedGroup.SelectedDebuggerChanged -= this.OnSelectedDebuggerChanged;
                }

                this.selectedGroup = value;
                if (this.selectedGroup != null)
                {
                    this.selectedGroup.SelectedDebuggerChanged += this.OnSelectedDebuggerChanged;
                }

                this.FirePropertyChanged(() => this.SelectedGroup);
                // Switching groups also changes SelectedDebugger, so this call notifies that
                // property and activates the new group's debugger, if it has one.
                this.OnSelectedDebuggerChanged(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// Gets the selected debugger of the selected group.
        /// </summary>
        public DebuggerViewModel SelectedDebugger => this.SelectedGroup?.SelectedDebugger;

        /// <summary>
        /// Selects the group of the debugger and the debugger in it.
        /// </summary>
        public void SelectDebugger(IDebugger debugger)
        {
            if (debugger == null)
            {
                return;
            }

            // The group is found by the debugger it contains; a debugger that is in no group is
            // ignored.
            var group = this.Groups.FirstOrDefault(g => g.Debuggers.Any(d => d.HasDebugger(debugger)));
            if (group == null)
            {
                return;
            }

            // The debugger is selected inside the group before the group is selected, so the
            // refresh run by the SelectedGroup setter already sees it. When the group is already
            // selected, the setter returns early, and the change arrives here only through the
            // group's SelectedDebuggerChanged event.
            group.SelectDebugger(debugger);
            this.SelectedGroup = group;
        }

        /// <summary>
        /// Selects the debugger of the given controller (a controller dropped onto the window).
        /// </summary>
        public void SelectDebugger(DeviceInfo deviceInfo)
        {
            if (deviceInfo == null)
            {
                return;
            }

            // Only KrcDebugger instances are searched, and the device id is compared ignoring
            // case. When none matches, null is passed on and nothing is selected.
            var debugger = this.Groups.SelectMany(g => g.Debuggers).Select(d => d.Debugger).OfType<KrcDebugger>()
                .FirstOrDefault(d => string.Equals(d.DeviceInfo.Id, deviceInfo.Id, StringComparison.OrdinalIgnoreCase));
            this.SelectDebugger(debugger);
        }

        private void AddDebugger(IDebugger debugger)
        {
            // Groups are matched by exact, case-sensitive group name.
            var group = this.Groups.FirstOrDefault(g => g.Name == debugger.GroupName);
            if (group == null)
            {
                group = new DebuggerGroupViewModel(debugger.GroupName);
                this.Groups.Add(group);
            }

            group.AddDebugger(debugger);
            if (this.SelectedGroup == null)
            {
                this.SelectedGroup = group;
            }
        }

        private void OnDebuggerAdded(object sender, DebuggerChangedEventArgs e)
        {
            this.AddDebugger(e.Debugger);
        }

        private void OnDebuggerRemoved(object sender, DebuggerChangedEventArgs e)
        {
            // A copy is iterated because empty groups are removed from Groups inside the loop. The
            // debugger is removed from every group, not only the first one that holds it.
            foreach (var group in this.Groups.ToList())
            {
                group.RemoveDebugger(e.Debugger);
                if (group.Debuggers.Count == 0)
                {
                    this.Groups.Remove(group);
                    if (ReferenceEquals(this.SelectedGroup, group))
                    {
                        // If the emptied group was the selected one, the first remaining group
                        // takes over, or null when none is left.
                        this.SelectedGroup = this.Groups.FirstOrDefault();
                    }
                }
            }
        }

        private void OnSelectedDebuggerChanged(object sender, EventArgs e)
        {
            // Notification is raised on every call, even when the debugger has not changed. A null
            // selection leaves the manager's active debugger as it is.
            this.FirePropertyChanged(() => this.SelectedDebugger);
            var debugger = this.SelectedDebugger?.Debugger;
            if (debugger != null)
            {
                this.debuggerManager.Activate(debugger);
            }
        }
    }
}
