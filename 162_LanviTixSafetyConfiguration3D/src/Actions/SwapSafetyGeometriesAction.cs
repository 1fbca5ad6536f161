/*
 * Hides the geometry of safety components while a simulation runs and brings it back when the
 * simulation stops. When the state leaves Stop, every world component that passes
 * IsSafetySimComponent has its geometry sets cloned into UserGeometry and its Geometry cleared.
 * When the state returns to Stop, the same query rebuilds each root node and empties UserGeometry.
 * The safetyComponents field links the two steps, and it is reset to null after the restore.
 */
using Castle.Core.Internal;
using LanviTix.ProgrammingCore;
using LanviTix.SafetyConfiguration.Contracts.SimComponents;
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Linq;
using TelveVo.Create3D;
using TelveVo.UX.Shared;
using SimulationStateChangedEventArgs = LanviTix.ProgrammingCore.SimulationStateChangedEventArgs;

namespace LanviTix.SafetyConfiguration._3D.Actions
{
    [Export(typeof(IActionItem))]
    [PartCreationPolicy(CreationPolicy.Shared)]
    internal class SwapSafetyGeometriesAction : ActionItem
    {
        private readonly IApplication application;
        /// <summary>
        /// Holds a deferred LINQ query, so each enumeration filters application.World.Components
        /// again. It is null before the first start and after each restore.
        /// </summary>
        private IEnumerable<ISimComponent> safetyComponents;

        [ImportingConstructor]
        public SwapSafetyGeometriesAction([Import] IApplication application, [Import] ISimulationControl simulationControl) : base(nameof(SwapSafetyGeometriesAction))
        {
            this.application = application;

            simulationControl.SimulationStateChanged += SimulationControl_OnSimulationStateChanged;
        }

        private void SimulationControl_OnSimulationStateChanged(object sender, SimulationStateChangedEventArgs e)
        {
            // Fires once per transition out of Stop. A change between two non-Stop states matches
            // neither branch, so nothing is swapped twice.
            if (e.OldSimulationState == SimulationState.Stop && e.NewSimulationState != SimulationState.Stop)
            {
                SwapToUserGeometry(null, EventArgs.Empty);
            }

            if (e.OldSimulationState != SimulationState.Stop && e.NewSimulationState == SimulationState.Stop)
            {
                SwapToGeometry(null, EventArgs.Empty);
            }
        }

        private void SwapToGeometry(object sender, EventArgs e)
        {
            // Castle's IsNullOrEmpty covers null, so a stop with no earlier start does nothing.
            if (safetyComponents.IsNullOrEmpty())
            {
                return;
            }

            foreach (ISimComponent safetyComponent in safetyComponents)
            {
                safetyComponent.RootNode.Rebuild();
                safetyComponent.RootNode.UserGeometry.Clear();
            }

            // Clearing the field means a later stop cannot repeat the restore.
            safetyComponents = null;
        }

        private void SwapToUserGeometry(object sender, EventArgs e)
        {
            safetyComponents = application.World.Components.Where(x => x.IsSafetySimComponent());

            foreach (ISimComponent safetyComponent in safetyComponents)
            {
                // The sets are copied into UserGeometry before Geometry is cleared, so the shape
                // survives while Geometry is empty.
                safetyComponent.RootNode.Geometry.CloneGeometrySets(safetyComponent.RootNode.UserGeometry);
                safetyComponent.RootNode.Geometry.Clear();
            }
        }
    }
}
