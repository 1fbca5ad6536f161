/*
 * Jumps the active component's robot to the position selected in the KRL teach context whenever
 * that context raises Changed, between Initialize and Exit. A change is ignored unless the context
 * is synchronized with its KRL module, the simulation is stopped, manipulation is in World mode,
 * an editor and a module are present and a position is selected.
 */
using System;
using System.ComponentModel.Composition;
using BelneVel.Krl2.DataModel;
using LanviTix.ProgrammingCore;
using LanviTix.ProgrammingCore.Conversion;
using TelveVo.Create3D;
using TelveVo.UX.Shared;

namespace LanviTix.Programming
{
    /// <summary>
    /// Moves the current robot to the current source line position.
    /// </summary>
    [Export(typeof(IPlugin))]
    public class KrlJogJumping : IPlugin
    {
        private readonly IProgrammingEnvironment programmingEnvironment;
        private readonly IRenderService renderService;
        /// <summary>
        /// Supplies the active manipulation mode; a jump only happens in World mode.
        /// </summary>
        private readonly IManipulateViewModel jogModel;

        [ImportingConstructor]
        public KrlJogJumping(
            [Import] IProgrammingEnvironment programmingEnvironment,
            [Import] IRenderService renderService,
            [Import] IManipulateViewModel jogModel)
        {
            this.programmingEnvironment = programmingEnvironment;
            this.renderService = renderService;
            this.jogModel = jogModel;
        }

        public void Initialize()
        {
            this.programmingEnvironment.KrlTeachContext.Changed += this.OnKrlTeachContextChanged;
        }

        public void Exit()
        {
            this.programmingEnvironment.KrlTeachContext.Changed -= this.OnKrlTeachContextChanged;
        }

        private void OnKrlTeachContextChanged(object sender, EventArgs e)
        {
            this.Jog(this.programmingEnvironment.KrlTeachContext);
        }

        private void Jog(LanviTix.ProgrammingCore.IKrlTeachContext krlTeachContext)
        {
            if (this.programmingEnvironment.KrlTeachContext.IsSynchronizedWithKrlModule == false)
            {
                return;
            }

            if (this.programmingEnvironment.SimulationControl.SimulationState != SimulationState.Stopped
               || jogModel.ActiveManipulationMode != ManipulationMode.World)
            {
                return;
            }

            if (krlTeachContext.ActiveEditor == null || krlTeachContext.KrlModule == null)
            {
                return;
            }

            IKrlStruct krlRobPos = krlTeachContext.GetSelectedPosition();
            if (krlRobPos == null)
            {
                return;
            }

            // Frame data is optional here: only a null position stops the jump, and the frame is
            // passed to MoveToPosition as returned.
            IKrlFDat krlFrame = krlTeachContext.GetSelectedFrameData();

            var controller = this.programmingEnvironment.ActiveComponent.GetRobotController();
            controller.MoveToPosition(krlRobPos, krlFrame);

            // A render is requested after the move so the robot's new pose is drawn.
            this.renderService.RequestRender();
        }
    }
}
