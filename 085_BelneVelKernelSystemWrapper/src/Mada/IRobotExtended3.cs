/*
 * Adds one operation returning ROBOT_RETURN_TYPE to the IRobotExtended2 contract.
 */
namespace BelneVel.KernelSystemWrapper.Mada
{
    public interface IRobotExtended3 : IRobotExtended2
    {
        /// <summary>
        /// Takes no arguments, so any outcome comes back as ROBOT_RETURN_TYPE.
        /// </summary>
        ROBOT_RETURN_TYPE CreateNullPid();
    }
}
