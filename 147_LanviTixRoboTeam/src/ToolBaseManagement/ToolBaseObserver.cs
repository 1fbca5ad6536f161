/*
 * Plugin that keeps one ControllerToolBaseObserver for each world component that has a robot with
 * a controller, and raises their Changed events as its own. Initialize subscribes to the world's
 * component added and removing events, and Exit removes them. An added component gets an observer;
 * a removing component's observer is unhooked and disposed.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using LanviTix.ProgrammingCore;
using LanviTix.ProgrammingCore.RoboTeam;
using TelveVo.Create3D;
using TelveVo.UX.Shared;

namespace LanviTix.RoboTeam.ToolBaseManagement
{
    /// <summary>
    /// Observes the tool bases of the robot controllers in the world.
    /// </summary>
    [Export(typeof(IPlugin))]
    [Export(typeof(IToolBaseObserver))]
    internal class ToolBaseObserver : IToolBaseObserver, IPlugin
    {
        private readonly IApplication application;
        /// <summary>
        /// Holds at most one observer per component, and only for components whose robot has a
        /// controller.
        /// </summary>
        private readonly Dictionary<ISimComponent, ControllerToolBaseObserver> monitors;

        [ImportingConstructor]
        public ToolBaseObserver(IApplication application)
        {
            this.application = application ?? throw new ArgumentNullException(nameof(application));
            monitors = new Dictionary<ISimComponent, ControllerToolBaseObserver>();
        }

        /// <summary>
        /// Occurs when a robot frame is changed.
        /// </summary>
        public event EventHandler<RobotFrameChangedEventArgs> Changed;

        /// <summary>
        /// Initialize the plugin.
        /// </summary>
        public void Initialize()
        {
            application.World.ComponentAdded += OnComponentAdded;
            application.World.ComponentRemoving += OnComponentRemoving;
        }

        /// <summary>
        /// Exit the plugin.
        /// </summary>
        public void Exit()
        {
            application.World.ComponentAdded -= OnComponentAdded;
            application.World.ComponentRemoving -= OnComponentRemoving;
        }

        private void OnComponentAdded(object sender, ComponentAddedEventArgs e)
        {
            RegisterMonitor(e.Component);
        }

        private void OnComponentRemoving(object sender, ComponentRemovingEventArgs e)
        {
            UnregisterMonitor(e.Component);
        }

        private void RegisterMonitor(ISimComponent component)
        {
            // Components without a robot, or whose robot has no controller, are skipped.
            IRobotController controller = component.GetRobot()?.RobotController;
            if (controller is null)
            {
                return;
            }

            // A component added twice keeps its first observer, so its events are not forwarded
            // twice.
            if (monitors.ContainsKey(component))
            {
                return;
            }

            var observer = new ControllerToolBaseObserver(controller);
            observer.Changed += OnChanged;
            monitors.Add(component, observer);
        }

        private void UnregisterMonitor(ISimComponent component)
        {
            // Components that never got an observer are ignored.
            if (!monitors.TryGetValue(component, out ControllerToolBaseObserver observer))
            {
                return;
            }

            // The entry is removed and unhooked before disposal, so it stops forwarding events.
            monitors.Remove(component);
            observer.Changed -= OnChanged;
            observer.Dispose();
        }

        private void OnChanged(object sender, RobotFrameChangedEventArgs e)
        {
            // Forwards the same event data, but with this observer as the sender instead of the
            // per-controller observer.
            Changed?.Invoke(this, e);
        }
    }
}
