using TelveVo.Create3D;

namespace LanviTix.ProgrammingCore.Conversion
{
    /// <summary>
    /// Specifies the base type of a <see cref="IProgramConversionContext"/>.
    /// </summary>
    public enum BaseType
    {
        /// <summary>
        /// The base is only related to the world coordinate system. This value corresponds to BASE_NO=0.
        /// </summary>
        Unspecified,

        /// <summary>
        /// The base is a world based coordinate system. This value corresponds to a valid BASE_NO, within
        /// the range 1 to 32.
        /// </summary>
        World,

        /// <summary>
        /// The base is a kinematic that is external to the robot. This value corresponds to the robot controller
        /// syntax EXT is in use; e.g. in BASE_NO= 5 EXT, where 5 is any valid
        /// value from 1 to 32.
        /// </summary>
        ExternalKinematic,

        /// <summary>
        /// The base is a component that is connected to a kinematic. This same component is also identified
        /// with the controller syntax BAS; e.g. BASE_NO = 7 BAS, where 7 is any valid value from 1 to 32.
        /// </summary>
        LinkedKinematic,
        // Name used by the RoboTeam code (147).
        Linked = LinkedKinematic,
        Unknown = Unspecified,
        BASE = World,
        TOOL = ExternalKinematic,
        EXTERNAL_TOOL = LinkedKinematic,
        Robot = ExternalKinematic,
        RobotAndAttachment = LinkedKinematic,
        Selected = 10,
        RobotEntity,
        BasedOn,
    }
}
