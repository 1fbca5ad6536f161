using Syritia.ObjectStore;

using BelneVel.Atoms.KinematicMachine;

namespace BelneVel.AtomsServices.Commands
{
    /// <summary>
    /// The remove motion master command.
    /// </summary>
    public interface IRemoveMotionMasterCommand : ICommand
    {
        /// <summary>
        /// A motionmaster to remove.
        /// </summary>
        IKinematicMachine MotionMaster { get; set; }

        /// <summary>
        /// A motionslave to remove.
        /// </summary>
        IKinematicMachine MotionSlave { get; set; }

        /// <summary>
        /// A method to remove a motionmaster and a motionslave.
        /// </summary>
        /// <param name="motionMaster">  motionmaster to remove </param>
        /// <param name="motionSlave">  motionslave to remove </param>
        void Execute(IKinematicMachine motionMaster, IKinematicMachine motionSlave);
    }
}
