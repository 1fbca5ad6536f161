/*
 * Keeps the process manipulator out of the way while a robot position is moved, copied or added.
 * BeginInteractionMessage disables it, and EndInteractionMessage re-enables it and redraws. A
 * redraw clears everything and rebuilds it, and is skipped while the manipulator reports busy.
 */
using Caliburn.Micro;
using System;
using LanviTix.ProgrammingCore.Programs.Observer;
using UX.LanviTix.ProcessLayer.Visualization3D.Overlay3D.ProcessData;
using TelveVo.Create3D;
using TelveVo.UX.Shared;

namespace UX.LanviTix.ProcessLayer.Visualization3D.Overlay3D.ProgramsObserverHandler
{
    public partial class ProcessDataProgramObserverHandler : ProgramsObserverHandlerBase, IHandle<BeginInteractionMessage>, IHandle<EndInteractionMessage>
    {
        /// <summary>
        /// The base class stores the manipulator as a ManipulatorBase, so every use here casts it
        /// back to ProcessManipulator.
        /// </summary>
        public ProcessDataProgramObserverHandler(IProgramsObserver programsObserver, ProcessManipulator pathVisualizerManipulator)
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
                ((ProcessManipulator) pathVisualizerManipulator).IsEnabled = false;
            }
        }

        public void Handle(EndInteractionMessage message)
        {
            if (message == null)
            {
                return;
            }
            if (MovingRobotPosition(message.Action))
            {
                ((ProcessManipulator) pathVisualizerManipulator).IsEnabled = true;
                VisualizeIfShould();
            }
        }

        /// <summary>
        /// Clearing before updating ensures nothing from the previous drawing remains.
        /// </summary>
        protected override void VisualizeIfShould()
        {
            if (((ProcessManipulator) pathVisualizerManipulator).IsBusy)
            {
                return;
            }
            ((ProcessManipulator) pathVisualizerManipulator).ClearAll();
            ((ProcessManipulator) pathVisualizerManipulator).UpdateAll();
        }

    }
}
