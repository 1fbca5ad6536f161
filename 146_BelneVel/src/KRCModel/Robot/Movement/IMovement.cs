namespace BelneVel.KRCModel.Robot.Movement
{
    public delegate void MovementStateChangedEventHandler(object sender, MovementStateChangedEventArgs e);

    /// <summary>
    /// Unknown is 0, the default before any motion.
    /// </summary>
    public enum MovementState
    {
        Unknown = 0,
        Active = 1,
        Cancelled = 2,
        Reached = 3,
        /// <summary>
        /// The motion has ended at its target: the same as <see cref="Reached"/>.
        /// </summary>
        Finished = Reached,
    }

    /// <summary>
    /// Lin and Ptp take a target, LinRel and PtpRel an offset, each as a string, Frame or E6Axis.
    /// Only the string overloads accept skipCheckForStatusTurn.
    /// </summary>
    public interface IMovement
    {
        /// <summary>
        /// Reports changes of State.
        /// </summary>
        event MovementStateChangedEventHandler StateChanged;

        MovementState State { get; }

        void Cancel();

        /// <summary>
        /// Lins the specified position.
        /// </summary>
        /// <param name="position">The position to path to</param>
        /// <param name="skipCheckForStatusTurn">check not necessary for Tech Package, because just for ANTX mxCP numeric keypad actions must possible without interpreter completed, TextBox check performed before and just once the first action generated, further actions skipping the check</param>        
        void Lin(string position, bool skipCheckForStatusTurn);

        /// <summary>
        /// Lins the specified position.
        /// </summary>
        /// <param name="position">The position to path to</param>
        void Lin(string position);

        /// <summary>
        /// Lins the specified position.
        /// </summary>
        /// <param name="position">The position to path to</param>
        void Lin(Frame position);

        /// <summary>
        /// Lins the specified position.
        /// </summary>
        /// <param name="position">The position to path to</param>
        void Lin(E6Axis position);

        /// <summary>
        /// Lin the relative specified position.
        /// </summary>
        /// <param name="position">The position to path to</param>
        /// /// <param name="skipCheckForStatusTurn">check not necessary for Tech Package, because just for ANTX mxCP numeric keypad actions must possible without interpreter completed, TextBox check performed before and just once the first action generated, further actions skipping the check</param>        
        void LinRel(string position, bool skipCheckForStatusTurn);
        /// <summary>
        /// Lin the relative specified position.
        /// </summary>
        /// <param name="position">The position to path to</param>
        void LinRel(string position);

        /// <summary>
        /// Lin the relative specified position.
        /// </summary>
        /// <param name="position">The position to path to</param>
        void LinRel(Frame position);

        /// <summary>
        /// Lin the relative specified position.
        /// </summary>
        /// <param name="position">The position to path to</param>
        void LinRel(E6Axis position);

        /// <summary>
        /// Ptps the specified position.
        /// </summary>
        /// <param name="position">The position to path to</param>
        /// <param name="skipCheckForStatusTurn">check not necessary for Tech Package, because just for ANTX mxCP numeric keypad actions must possible without interpreter completed, TextBox check performed before and just once the first action generated, further actions skipping the check</param>        
        void Ptp(string position, bool skipCheckForStatusTurn);
        /// <summary>
        /// Ptps the specified position.
        /// </summary>
        /// <param name="position">The position to path to</param>
        void Ptp(string position);

        /// <summary>
        /// Ptps the specified position.
        /// </summary>
        /// <param name="position">The position to path to</param>
        void Ptp(Frame position);

        /// <summary>
        /// Ptps the specified position.
        /// </summary>
        /// <param name="position">The position to path to</param>
        void Ptp(E6Axis position);

        /// <summary>
        /// PTP the relative specified position.
        /// </summary>
        /// <param name="position">The position to path to</param>
        /// <param name="skipCheckForStatusTurn">check not necessary for Tech Package, because just for ANTX mxCP numeric keypad actions must possible without interpreter completed, TextBox check performed before and just once the first action generated, further actions skipping the check</param>        
        void PtpRel(string position, bool skipCheckForStatusTurn);

        /// <summary>
        /// PTP the relative specified position.
        /// </summary>
        /// <param name="position">The position to path to</param>
        void PtpRel(string position);

        /// <summary>
        /// PTP the relative specified position.
        /// </summary>
        /// <param name="position">The position to path to</param>
        void PtpRel(Frame position);

        /// <summary>
        /// PTP the relative specified position.
        /// </summary>
        /// <param name="position">The position to path to</param>
        void PtpRel(E6Axis position);
    }
}
