/*
 * Keeps one debug scope per KRL-capable robot component and keeps that set in step with the
 * application. The constructor subscribes to three sources. A program manager being added creates
 * a scope and raises RobotAdded. A component leaving the world has its scope removed and disposed,
 * and RobotRemoved is raised. Layout saving asks every tracked scope to save. GetRobotDebugScope
 * creates scopes on demand in the same dictionary, so a robot is tracked at most once.
 */
namespace LanviTix.ProgrammingCore.Debugging
{
    using System;
    using System.Collections.Concurrent;
    using System.ComponentModel.Composition;

    using TelveVo.Create3D;

    using LanviTix.ProgrammingCore.Conversion;
    using LanviTix.ProgrammingCore.Execution;
    using LanviTix.ProgrammingCore.Programs;

    [Export(typeof(IDebugManager))]
    internal class DebugManager : IDebugManager
    {
        /// <summary>
        /// Resolved only when the first scope is built, because each RobotDebugScope receives the
        /// simulation control value rather than the lazy wrapper.
        /// </summary>
        private readonly Lazy<ISimulationControl> simulationControl;
        /// <summary>
        /// Keyed by robot component. A concurrent dictionary is used because scopes may be created
        /// both from callers of GetRobotDebugScope and from the event handlers below.
        /// </summary>
        private readonly ConcurrentDictionary<ISimComponent, RobotDebugScope> managedRobots;

        [ImportingConstructor]
        public DebugManager(
            [Import] IApplication application,
            [Import] IProgramManagerProvider programManagerProvider,
            [Import] Lazy<ISimulationControl> simulationControl)
        {
            this.simulationControl = simulationControl;
            this.managedRobots = new ConcurrentDictionary<ISimComponent, RobotDebugScope>();

            application.LayoutSaving += this.OnLayoutSaving;
            programManagerProvider.ManagersChanged += this.OnProgramManagersChanged;
            application.World.ComponentRemoving += (s, e) => this.RemoveComponent(e.Component);
        }

        /// <inheritdoc/>
        public event EventHandler<DebugRobotEventArgs> RobotAdded;
        /// <inheritdoc/>
        public event EventHandler<DebugRobotEventArgs> RobotRemoved;

        /// <inheritdoc/>
        public IRobotDebugScope GetRobotDebugScope(ISimComponent component)
        {
            if (!IsKrlRobot(component))
            {
                return null;
            }

            // GetOrAdd returns the existing scope for a component already tracked. Scopes created
            // by this path raise no RobotAdded event; only OnProgramManagersChanged raises it.
            return this.managedRobots.GetOrAdd(component, (c) => new RobotDebugScope(c, this.simulationControl.Value));
        }

        private static bool IsKrlRobot(ISimComponent component)
        {
            if (component == null || !component.IsKssRobot())
            {
                return false;
            }

            // A KSS robot counts only if it also exposes a KRL executor; a null component is
            // rejected before any extension call.
            return component.GetKrlExecutor() != null;
        }

        private void OnLayoutSaving(object sender, LayoutSavingEventArgs e)
        {
            foreach (var scope in this.managedRobots.Values)
            {
                scope.Save();
            }
        }

        private void OnProgramManagersChanged(object sender, ProgramManagersChangedEventArgs e)
        {
            if (e.ChangeType != ProgramManagersChangeType.Added)
            {
                return;
            }

            if (!IsKrlRobot(e.ProgramManager.Component))
            {
                return;
            }

            var component = e.ProgramManager.Component;
            // Skipping components that are already tracked keeps RobotAdded from firing twice for
            // one robot, for example when an earlier GetRobotDebugScope call already made its
            // scope.
            if (this.managedRobots.ContainsKey(component))
            {
                return;
            }

            this.GetRobotDebugScope(component);
            this.RobotAdded?.Invoke(this, new DebugRobotEventArgs(component));
        }

        private void RemoveComponent(ISimComponent component)
        {
            // Components that never got a scope are ignored, so removing an ordinary component
            // raises no RobotRemoved event.
            if (!this.managedRobots.TryRemove(component, out var scope))
            {
                return;
            }

            scope?.Dispose();
            this.RobotRemoved?.Invoke(this, new DebugRobotEventArgs(component));
        }
    }
}
