namespace BelneVel.DraraNor.InlineForms.Behavior
{
    using BelneVel.DraraNor.InlineForms.Movement;

    /// <summary>
    /// This behavior class defines Movement type independent behavior.
    /// </summary>
    public class BehaviorDefault : BehaviorBase
    {
        #region Constructor

        /// <summary>
        /// Initializes a new instance of the <see cref="BehaviorDefault"/> class.
        /// </summary>
        /// <param name="movementBase">The base class movement.</param>
        public BehaviorDefault(MovementBase movementBase) : base(movementBase)
        {
        }
        #endregion

        #region HelpPointParameterName

        /// <summary>
        /// Gets the behavior specific help point parameter name.
        /// </summary>
        /// <returns>help point parameter</returns>
        public override string HelpPointParameterName => "20";
        #endregion

        #region PointParameterName

        /// <summary>
        /// Gets the behavior specific point parameter name.
        /// </summary>
        public override string PointParameterName => "19";
        #endregion

        #region TriggerParameterName

        /// <summary>
        /// Gets the ilf string for the trigger.
        /// </summary>
        public override string TriggerParameterName => "21";
        #endregion

        #region GetPointAndTriggerParameter()

        /// <summary>
        /// This method returns a string with the point index and trigger number parameters which
        /// change their order depending on the behavior.
        /// </summary>
        /// <returns>The concatenated point index and trigger number.</returns>
        public override string GetPointAndTriggerParameter()
        {
            // Without a help point the slot "20" is written as -1 so the line keeps the same
            // layout as the circular form, with the target point under "19".
            return string.Format("19:{0}, 20:-1, {1}", this.PointIndex, this.TriggerParameter);
        }
        #endregion
    }
}
