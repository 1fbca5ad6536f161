/*
 * Drives the path visualizer from program and UI events. During a robot position move, copy or add
 * it turns on PartialUpdate, and at the end turns it off and redraws. A path visualization
 * configuration change also triggers a redraw. Every redraw goes through VisualizeIfShould, which
 * does nothing while the manipulator reports busy.
 */
using Caliburn.Micro;
using System;
using LanviTix.ProgrammingCore.Programs.Observer;
using UX.LanviTix.ProcessLayer.Shared.EventAggregatorMessages;
using UX.LanviTix.ProcessLayer.Visualization3D.Overlay3D.Path;
using TelveVo.Create3D;
using TelveVo.UX.Shared;

namespace UX.LanviTix.ProcessLayer.Visualization3D.Overlay3D.ProgramsObserverHandler
{
    public partial class ProgramsObserverHandler : ProgramsObserverHandlerBase, IHandle<BeginInteractionMessage>, 
        IHandle<EndInteractionMessage>, IHandle<PathVisualizationConfigurationChangedMessage>
    {
        public ProgramsObserverHandler(IProgramsObserver programsObserver, PathVisualizerManipulator pathVisualizerManipulator)
            : base(programsObserver, pathVisualizerManipulator)
        {
        }

        public void Handle(BeginInteractionMessage message)
        {
            if (message == null)
            {
                return;
            }
            if (MovingRobotPosition(message.Action))
            {
                ((PathVisualizerManipulator) pathVisualizerManipulator).PartialUpdate = true;
            }
        }

        /// <summary>
        /// PartialUpdate is switched off before VisualizeIfShould, so the redraw after the
        /// interaction runs with it off.
        /// </summary>
        public void Handle(EndInteractionMessage message)
        {
            if (message == null)
            {
                return;
            }
            if (MovingRobotPosition(message.Action))
            {
                ((PathVisualizerManipulator) pathVisualizerManipulator).PartialUpdate = false;
                VisualizeIfShould();
            }
        }

        /// <summary>
        /// Unlike the interaction handlers, this one has no null check because it never reads the
        /// message.
        /// </summary>
        public void Handle(PathVisualizationConfigurationChangedMessage message)
        {
            VisualizeIfShould();
        }

        protected override void VisualizeIfShould()
        {
            if (((PathVisualizerManipulator) pathVisualizerManipulator).IsBusy)
            {
                return;
            }
            ((PathVisualizerManipulator) pathVisualizerManipulator).Visualize();
        }

    }
}
