using TelveVo.Create3D;

namespace LanviTix.ProgrammingCore.Exchange
{
    /// <summary>
    /// Swaps two robots in a cell. Call CanExchange first and pass its reason on to the user when
    /// it returns false.
    /// </summary>
    public interface IRobotExchange
    {
        /// <summary>
        /// Determines whether two <see cref="IRobot">robots</see> can be exchanged and explains the reason if not.
        /// </summary>
        /// <param name="robotA">First of the two robots.</param>
        /// <param name="robotB">Second of the two robots.</param>
        /// <param name="reason">Reason for not allowing the exchange.</param>
        /// <returns><c>true</c> if robots can be exchanged; <c>false</c> otherwise.</returns>
        bool CanExchange(IRobot robotA, IRobot robotB, out string reason);

        /// <summary>
        /// Exchange two <see cref="IRobot">robots</see> with each other.
        /// </summary>
        /// <param name="robotA">First of the two robots.</param>
        /// <param name="robotB">Second of the two robots.</param>
        void Exchange(IRobot robotA, IRobot robotB);
    }
}
