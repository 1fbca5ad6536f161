/*
 * Watches one robot controller's tool and base frames and merges everything into a single Changed
 * event. The constructor creates a RobotFrameObserver for each existing tool and base, then
 * subscribes to the controller's add and remove events. Frames added later get their own observer
 * and raise Added; frames being removed lose theirs and raise Removing. Property changes reported
 * by any frame observer are re-raised with this object as sender, and Dispose detaches from the
 * controller and disposes every frame observer.
 */
namespace LanviTix.RoboTeam.ToolBaseManagement
{
    using System;
    using System.Collections.Generic;
    using System.Diagnostics.CodeAnalysis;
    using System.Linq;
    using TelveVo.Create3D;
    using LanviTix.ProgrammingCore;
    using LanviTix.ProgrammingCore.RoboTeam;

    [SuppressMessage(
        "Major Code Smell",
        "S1006:Method overrides should not change parameter defaults",
        Justification = "we don't need default argument for this.")]
    internal class ControllerToolBaseObserver : IDisposable
    {
        /// <summary>
        /// One observer per frame; the 64 is only an initial capacity.
        /// </summary>
        private readonly Dictionary<IRobotFrame, RobotFrameObserver> monitors;

        private bool disposed;

        public ControllerToolBaseObserver(IRobotController robotController)
        {
            RobotController = robotController ?? throw new ArgumentNullException(nameof(robotController));

            this.monitors = new Dictionary<IRobotFrame, RobotFrameObserver>(64);

            foreach (var tool in robotController.Tools)
            {
                RegisterMonitor(tool);
            }

            foreach (var baseFrame in robotController.Bases)
            {
                RegisterMonitor(baseFrame);
            }

            RobotController.BaseAdded += OnBaseAdded;
            RobotController.BaseRemoving += OnBaseRemoving;

            RobotController.ToolAdded += OnToolAdded;
            RobotController.ToolRemoving += OnToolRemoving;
        }

        public event EventHandler<RobotFrameChangedEventArgs> Changed;

        public void Dispose()
        {
            Dispose(true);
            // ReSharper disable once GCSuppressFinalizeForTypeWithoutDestructor
            GC.SuppressFinalize(this);
        }

        public IRobotController RobotController { get; }

        /// <summary>
        /// Runs the cleanup at most once and only when disposing is true, while disposed is set
        /// either way. Keys are copied with ToArray because UnregisterMonitor removes entries,
        /// which would break enumeration of the live key collection.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (!this.disposed && disposing)
            {
                RobotController.BaseAdded -= OnBaseAdded;
                RobotController.BaseRemoving -= OnBaseRemoving;

                RobotController.ToolAdded -= OnToolAdded;
                RobotController.ToolRemoving -= OnToolRemoving;

                foreach (var robotFrame in this.monitors.Keys.ToArray())
                {
                    this.UnregisterMonitor(robotFrame);
                }

                this.monitors.Clear();
            }

            this.disposed = true;
        }

        private void OnToolAdded(object sender, RobotFrameAddedEventArgs e)
        {
            this.RegisterMonitor(e.RobotFrame);

            // Added and Removing events carry no property, with PropertyChangeType Added or
            // Removed.
            Changed?.Invoke(this, new RobotFrameChangedEventArgs(e.RobotFrame, RobotFrameChangeType.Added, null, PropertyChangeType.Added, null));
        }

        /// <summary>
        /// The observer is dropped before Removing is raised, so no further changes of that frame
        /// are forwarded once listeners learn of the removal.
        /// </summary>
        private void OnToolRemoving(object sender, RobotFrameRemovingEventArgs e)
        {
            this.UnregisterMonitor(e.RobotFrame);

            Changed?.Invoke(this, new RobotFrameChangedEventArgs(e.RobotFrame, RobotFrameChangeType.Removing, null, PropertyChangeType.Removed, null));
        }

        private void OnBaseAdded(object sender, RobotFrameAddedEventArgs e)
        {
            this.RegisterMonitor(e.RobotFrame);

            Changed?.Invoke(this, new RobotFrameChangedEventArgs(e.RobotFrame, RobotFrameChangeType.Added, null, PropertyChangeType.Added, null));
        }

        private void OnBaseRemoving(object sender, RobotFrameRemovingEventArgs e)
        {
            this.UnregisterMonitor(e.RobotFrame);

            Changed?.Invoke(this, new RobotFrameChangedEventArgs(e.RobotFrame, RobotFrameChangeType.Removing, null, PropertyChangeType.Removed, null));
        }

        private void OnChanged(object sender, RobotFrameChangedEventArgs e)
        {
            this.Changed?.Invoke(this, e);
        }

        /// <summary>
        /// Ignores a frame already tracked, so a frame listed as both tool and base, or added
        /// again, keeps one observer and forwards each change once.
        /// </summary>
        private void RegisterMonitor(IRobotFrame tool)
        {
            if (this.monitors.ContainsKey(tool))
            {
                return;
            }

            var monitor = new RobotFrameObserver(tool);
            monitor.Changed += OnChanged;

            this.monitors.Add(tool, monitor);
        }

        /// <summary>
        /// Does nothing for an untracked frame; otherwise it unsubscribes and disposes the observer
        /// before dropping it.
        /// </summary>
        private void UnregisterMonitor(IRobotFrame robotFrame)
        {
            if (!this.monitors.TryGetValue(robotFrame, out var monitor))
            {
                return;
            }

            monitor.Changed -= OnChanged;
            monitor.Dispose();
            this.monitors.Remove(robotFrame);
        }
    }
}
