using Syritia.ObjectStore;

using BelneVel.Atoms.KinematicMachine;

namespace BelneVel.AtomsServices.Commands
{
    /// <summary>
    /// A command to define a motionMaster andMotionSlave Relation in datastore
    /// </summary>
    public interface IDefineMotionMasterSlaveRelationCommand : ICommand
    {
        /// <summary>
        /// The motionmaster to use by this command.
        /// </summary>
        IKinematicMachine MotionMaster { get; set; }

        /// <summary>
        /// the motionslave to use by this command
        /// </summary>
        IKinematicMachine MotionSlave { get; set; }

        /// <summary>
        /// the method to execute to set the motionslave to the motionmaster.
        /// </summary>
        /// <param name="motionMaster"> the motion master of the kinematic machine relation </param>
        /// <param name="motionSlave"> the motion slave of the kinematic machine relation </param>
        void Execute(IKinematicMachine motionMaster, IKinematicMachine motionSlave);
    }
}
