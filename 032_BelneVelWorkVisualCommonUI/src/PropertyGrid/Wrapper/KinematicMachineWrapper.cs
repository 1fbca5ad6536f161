using BelneVel.Atoms.KinematicMachine;

namespace BelneVel.WorkVisualCommonUI.PropertyGrid.Wrapper
{
    /// <summary>
    /// Wrapper class for <see cref="IKinematicMachine"/> objects.
    /// </summary>
    public class KinematicMachineWrapper : ActiveDeviceWrapper<IKinematicMachine>
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="KinematicMachineWrapper"/>
        /// class.
        /// </summary>
        /// <param name="originalObject">Object to be wrapped.</param>
        public KinematicMachineWrapper(IKinematicMachine originalObject)
            : base(originalObject)
        {
        }
    }
}
