using Syritia.ObjectStore;

using BelneVel.Atoms.Kinematic;
using BelneVel.Atoms.KinematicMachine;
using BelneVel.Atoms.PhysicalObject;

namespace BelneVel.AtomsServices.Commands
{
    /// <summary>
    /// Attach a 'slave' to 'master's' flange or to couple the two objects mathematically.
    /// </summary>
    public interface IDefineMotionRelationCommand : ICommand
    {
        /// <summary>
        /// Check if the attaching tool to the flange of the master machine is allowed.
        /// </summary>
        /// <param name="master">
        /// The master to which the tool is attached.
        /// </param>
        /// <param name="slave">
        /// The tool that is attached to the master.
        /// </param>
        /// <returns>
        /// The flag.
        /// </returns>
        bool CanAttachToFlange(IKinematicMachine master, IPhysicalObject slave);

        /// <summary>
        /// Attach a tool to the end effector, so that it will be moved by the master.
        /// </summary>
        /// <param name="master">
        /// The master<see cref="IKinematicMachine"/> which moves the end effector.
        /// </param>
        /// <param name="slave">
        /// The <see cref="IPhysicalObject"/> which will be moved. This physical object has to have a <see cref="IGeometricPart"/>, which is auto-generated
        /// if you add a <see cref="ITcpReference"/>.
        /// </param>
        void AttachToFlange(IKinematicMachine master, IPhysicalObject slave);
        
        /// <summary>
        /// Attaches a physical object to a flange of a kinematic machine
        /// </summary>
        /// <param name="master">
        /// The master<see cref="IKinematicMachine"/> which moves the end effector.
        /// </param>
        /// <param name="slave">
        /// The <see cref="IPhysicalObject"/> which will be moved. This physical object has to have a <see cref="IGeometricPart"/>, which is auto-generated
        /// if you add a <see cref="ITcpReference"/>.
        /// </param>
        /// <param name="offset">Offset of <paramref name="slave"/> to the <paramref name="master"/>s flange. Usually identiy</param>
        void AttachToFlange(IKinematicMachine master, IPhysicalObject slave, Frame offset);
        
        /// <summary>
        /// Check if the coupling of two kinematic machines is allowed.
        /// Only the number of machines is check. Not supported &amp; mathematical coupling is not tested.
        /// </summary>
        /// <param name="master">
        /// The master that does the kinematic translations.
        /// </param>
        /// <param name="slave">
        /// The slave that move synchronously.
        /// </param>
        /// <returns>
        /// The flag.
        /// </returns>
        bool CanCoupleMathematically(IKinematicMachine master, IKinematicMachine slave);

        /// <summary>
        /// Common scenario X joints are coupled for Y axis, where X can be any number of joint: 1,2.
        /// Another one could be: A robot is mounted on a rectilinear system: 2 + 3 = 5.
        /// 2 machines should share the same motion.
        /// </summary>
        /// <param name="master">
        /// The master<see cref="IKinematicMachine"/>.
        /// </param>
        /// <param name="slave">
        /// The slave<see cref="IKinematicMachine"/> of the master .
        /// </param>
        void CoupleMathematically(IKinematicMachine master, IKinematicMachine slave);
    }
}
