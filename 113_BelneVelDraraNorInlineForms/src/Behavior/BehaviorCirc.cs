namespace BelneVel.DraraNor.InlineForms.Behavior
{
    using BelneVel.DraraNor.InlineForms.Movement;

    /// <summary>
    /// A behavior class for the CIR-Movement.
    /// </summary>
    public class BehaviorCirc : BehaviorBase
    {
        #region Constructor

        /// <summary>
        /// Initializes a new instance of the <see cref="BehaviorCirc"/> class.
        /// </summary>
        /// <param name="movementBase">The base class movement.</param>
        public BehaviorCirc(MovementBase movementBase) : base(movementBase)
        {
        }
        #endregion

        #region HelpPointParameterName

        /// <summary>
        /// Gets the behavior specific help point parameter name.
        /// </summary>
        public override string HelpPointParameterName => "19";
        #endregion

        #region PointParameterName

        /// <summary>
        /// Gets the behavior specific point parameter name.
        /// </summary>
        public override string PointParameterName => "20";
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
        /// <returns>The concatenated point index and trigger number</returns>
        public override string GetPointAndTriggerParameter()
        {
            // The circular motion writes both its help point under "19" and its target point under
            // "20", matching this class's parameter names; the trigger key "21" comes from
            // TriggerParameter.
            return string.Format("19:{0}, 20:{1}, {2}", this.HelpPointIndex, this.PointIndex, this.TriggerParameter);
        }
        #endregion
    }
}
