/*
 * Keeps a 3D model placed in the world frame of a trajectory part. The constructor subscribes to
 * TransformationChanged on the part's Base, or failing that on the robot controller's world node.
 * Each event invokes the given callback, which can call UpdateTransformation to copy the new
 * matrix onto a model. Reset unsubscribes and drops both the part and the callback.
 */
using System;
using System.Windows.Media.Media3D;
using TelveVo.Create3D;
using UX.LanviTix.ProcessLayer.Visualization3D.Overlay3D.Path;

namespace UX.LanviTix.ProcessLayer.Visualization3D.Overlay3D.ManipulatorParts
{
    /// <summary>
    /// Helps the manipulator parts with transformation related stuff
    /// </summary>
    public class TransformationChangedHelper
    {
        /// <summary>
        /// Cleared by Reset, after which the event handlers have nothing to invoke.
        /// </summary>
        private Action updateTransformation;

        public TransformationChangedHelper(ITrajectoryViewPartData partData, Action updateTransformation)
        {
            PartData = partData;
            this.updateTransformation = updateTransformation;
            RegisterHandler(partData);
        }

        public ITrajectoryViewPartData PartData { get; private set; }

        public void UpdateTransformation(Model3D model)
        {
            if (model == null)
            {
                return;
            }

            // Base takes precedence over the robot controller; with neither, the model keeps its
            // current transform.
            if (PartData?.Base != null)
            {
                model.Transform = new MatrixTransform3D(Matrix.ToMedia3D(PartData.Base.TransformationInWorld));
            }
            else if (PartData?.RobotController != null)
            {
                // Unlike registration, this branch does not check IsValid.
                var transformation = PartData?.RobotController?.RobotWorldNode.TransformationInWorld;
                if (transformation != null)
                {
                    model.Transform = new MatrixTransform3D(Matrix.ToMedia3D(transformation.Value));
                }
            }
        }

        private void base_TransformationChanged(object sender, EventArgs e)
        {
            updateTransformation?.Invoke();
        }

        private void RegisterHandler(ITrajectoryViewPartData partData)
        {
            if (partData?.Base != null)
            {
                // Removing the handler first keeps it from being attached twice if the same object
                // is registered again.
                partData.Base.TransformationChanged -= base_TransformationChanged;
                partData.Base.TransformationChanged += base_TransformationChanged;
            }
            else if (partData?.RobotController != null && PartData.RobotController.IsValid)
            {
                partData.RobotController.RobotWorldNode.TransformationChanged -= RobotWorldNode_OnTransformationChanged;
                partData.RobotController.RobotWorldNode.TransformationChanged += RobotWorldNode_OnTransformationChanged;
            }
        }

        private void RobotWorldNode_OnTransformationChanged(object sender, EventArgs e)
        {
            updateTransformation?.Invoke();
        }

        /// <summary>
        /// Uses the same checks as RegisterHandler, applied to the current PartData, to find the
        /// handler to detach.
        /// </summary>
        private void UnregisterHandlers()
        {
            if (PartData?.Base != null)
            {
                PartData.Base.TransformationChanged -= base_TransformationChanged;
            }
            else if (PartData?.RobotController != null && PartData.RobotController.IsValid)
            {
                PartData.RobotController.RobotWorldNode.TransformationChanged -= RobotWorldNode_OnTransformationChanged;
            }
        }

        public void Reset()
        {
            // Must run before PartData is cleared, because it reads PartData to find the event
            // source.
            UnregisterHandlers();
            PartData = null;
            updateTransformation = null;
        }
    }
}
