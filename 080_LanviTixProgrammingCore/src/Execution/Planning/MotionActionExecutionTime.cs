using TelveVo.Create3D;

namespace LanviTix.ProgrammingCore.Execution.Planning
{
    /// <summary>
    /// Specifies the phase in motion execution at which a MotionAction should be executed.
    /// </summary>
    public enum MotionActionExecutionTime
    {
        /// <summary>
        /// Represents executing the motion action when the targetReached event fires.
        /// </summary>
        Initial,

        /// <summary>
        /// Represents executing the motion action just before calling rcs.SelectMotionType
        /// </summary>
        BeforeRcsSelectMotionType,

        /// <summary>
        /// Represents executing the motion action just before calling rcs.SetNextTarget
        /// </summary>
        BeforeRcsSetNextTarget,

        /// <summary>
        /// Represents executing the motion action just before calling rcs.ModifyLinkedObjectFrame
        /// </summary>
        AfterRcsModifyLinkedObjectFrame,
    }
}
