/*
 * Captures a robot's jog state at construction: a manipulation target created for the robot, that
 * target's world transformation as Tcp, and the controller's current configuration. The instance
 * owns the target and disposes it on Dispose.
 */
using System;
using TelveVo.Create3D;

namespace LanviTix.ProgrammingCore.Exchange.Handlers
{
    class JogData : IDisposable
    {
        bool disposed;

        public JogData(IRobot robot, ITranslationRotationService translationRotationService)
        {
            ManipulationTarget = translationRotationService.CreateRobotManipulationTarget(robot);
            Tcp = ManipulationTarget.TransformationInWorld;
            Configuration = robot.RobotController.CurrentConfiguration;
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        public Matrix Tcp { get; }
        public IManipulationTarget ManipulationTarget { get; }
        public int Configuration { get; }

        /// <summary>
        /// The flag stops repeated calls from disposing the target again.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (!disposed && disposing)
            {
                ManipulationTarget.Dispose();
            }

            disposed = true;
        }
    }
}
